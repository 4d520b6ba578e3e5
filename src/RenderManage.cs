/*
 * Holds a lazily created single instance with two lists: drawables that it updates and
 * depth-sorts, and light effects kept so they can be torn down together. Update runs every
 * drawable and advances a frame counter. Every fifth call it also sorts the drawables by
 * ViewPosition and writes each one's index into its Depth. Each Show method rejects ID 0, builds a
 * RenderLight, usually adds it to the light list, and calls InitLight before SetMovePosition,
 * since placement reads what InitLight loads. GameReStart empties both lists and destroys each
 * tracked light.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class RenderManage : IGameReStart
{
	private static RenderManage s_Instance;
	/// <summary>
	/// No logic here reads these flags; the constructor and Clear reset all five to false.
	/// </summary>
	public bool IsShowingSoldierCityTalk;
	public bool IsShowingSoldierAtkTalk;
	public bool IsShowingSoldierDefTalk;
	public bool IsShowingSoldierAtk_Fuound_Dragon;
	public bool IsShowingSheep;

	private List<RenderInterface> _RenderObjects;
	/// <summary>
	/// Filled by most Show methods; each RenderLight removes itself from this list in Destroy.
	/// </summary>
	private List<RenderLight> _LightObjects;
	/// <summary>
	/// Counter value at which the next depth sort is due.
	/// </summary>
	private int _NextRenderFrameCount;
	private int _RenderFrameCount;

	private RenderManage() {
		_RenderObjects = new List<RenderInterface>();
		_LightObjects = new List<RenderLight>();
		RenderFrameCount = 0;
		IsShowingSoldierCityTalk = false;
		IsShowingSoldierAtkTalk = false;
		IsShowingSoldierDefTalk = false;
		IsShowingSoldierAtk_Fuound_Dragon = false;
		IsShowingSheep = false;
	}

	/// <summary>
	/// The constructor is private, so this getter is the only way to get an instance, created on
	/// first access.
	/// </summary>
	public static RenderManage Instance {
		get {
			if (s_Instance == null) {
				s_Instance = new RenderManage();
			}
			return s_Instance;
		}
	}
	
	public void GameReStart()
	{
		// Drawables are only dropped, while lights are destroyed first.
		Clear();
		ClearLightObject();
	}

	public int RenderFrameCount {
		get { return _RenderFrameCount; }
		set { _RenderFrameCount = value; }
	}


	public void Update() {
		// A copy is iterated, so an object can register or deregister during its own Update.
		foreach (RenderInterface tmpObject in _RenderObjects.ToArray()) {
			tmpObject.Update();
		}
		RenderFrameCount += 1;
		// For example, a sort at count 10 makes the next one due at 15, skipping counts 11–14.
		if (_NextRenderFrameCount > RenderFrameCount){
			return;
		}
		
		_NextRenderFrameCount = RenderFrameCount + 5;
		// The largest ViewPosition gets Depth 0.
		_RenderObjects.Sort(this.RenderComparer);

		for (int i = 0; i < _RenderObjects.Count; i++) {
			_RenderObjects[i].Depth = i;
		}
	}

	public void Register(RenderInterface Obj) {
		_RenderObjects.Add(Obj);
	}

	public void DeRegister(RenderInterface Obj) {
		_RenderObjects.Remove(Obj);
	}

	public void DeRegisterLight(RenderLight Obj) {
		// Removing a light that is not in the list does nothing.
		_LightObjects.Remove(Obj);
	}
	
	public void Clear() {
		_RenderObjects.Clear();
		IsShowingSoldierCityTalk = false;
		IsShowingSoldierAtkTalk = false;
		IsShowingSoldierDefTalk = false;
		IsShowingSoldierAtk_Fuound_Dragon = false;
		IsShowingSheep = false;
	}
	// 清除某次战斗特效：如果战斗中发生城池切换
	
	public void ClearLightObject() {
		// Walks backward because each Destroy removes its light from this list. The final Clear
		// drops null slots.
		for (int i = _LightObjects.Count - 1; i >= 0; i--) {
			if (_LightObjects[i] != null) {
				_LightObjects[i].Destroy();
			}
		}
		_LightObjects.Clear();
	}
	
	/// <summary>
	/// Larger ViewPosition sorts first. On a tie, the smaller current Depth goes first, so the
	/// previous order holds. NaN values compare as equal.
	/// </summary>
	private int RenderComparer(RenderInterface XObject, RenderInterface YObject) {
		if (XObject.ViewPosition > YObject.ViewPosition) {
			return -1;
		}
		else if (XObject.ViewPosition < YObject.ViewPosition) {
			return 1;
		}
		else if (XObject.ViewPosition == YObject.ViewPosition) {
			if (XObject.Depth > YObject.Depth) {
				return 1;
			}
			else if (XObject.Depth < YObject.Depth) {
				return -1;
			}
			else {
				return 0;
			}
		}
		return 0;
	}
	
	// ---------------------------------------- method

	/// <summary>
	/// 顯示粒子
	/// </summary>
	/// <param name="LightID"></param>
	/// <param name="LoopType"></param>
	/// <param name="TargetPos"></param>
	/// <param name="StartPos"></param>
	/// <param name="FlyFrame"></param>
	/// <returns></returns>
	public RenderLight ShowLightObject(UInt16 LightID, byte LoopType, Vector3 TargetPos, Vector3 StartPos, int FlyFrame) {
		// ID 0 creates nothing and returns null.
		if (LightID == 0) {
			return null;
		}
		RenderLight tmpLight = new RenderLight();
		_LightObjects.Add(tmpLight);
		tmpLight.InitLight(LightID, LoopType);
		tmpLight.SetMovePosition(TargetPos, StartPos, FlyFrame);
		return tmpLight;
	}

	/// <summary>
	/// 顯示粒子
	/// </summary>
	/// <param name="LightID"></param>
	/// <param name="LoopType"></param>
	/// <param name="Target"></param>
	/// <returns></returns>
	public RenderLight ShowLightObject_FllowUnit(UInt16 LightID, byte LoopType, RenderContral Target) {
		if (LightID == 0) {
			return null;
		}
		RenderLight tmpLight = new RenderLight();
		_LightObjects.Add(tmpLight);
		tmpLight.InitLight(LightID, LoopType);
		// No path is set; only a Locus 0 light moves, by copying the target's position on each
		// update.
		tmpLight.SetFllowUnit(Target);
		return tmpLight;
	}

	public RenderLight ShowLightObject(UInt16 LightID, byte LoopType, byte MoveKind, Vector3 TargetPos,
	                                   Vector3 StartPos, System.Action aniPlayer, GameObject Parent = null) {
		if (LightID == 0) {
			return null;
		}

		RenderLight tmpLight = null;
		if (Parent == null) {
			tmpLight = new RenderLight();
		}
		else {
			// An explicit parent also resets the local scale and rotation.
			tmpLight = new RenderLight(Parent);
			tmpLight.Scale = Vector3.one;
			tmpLight.LocalEulerAngles = Vector3.zero;
		}
		_LightObjects.Add(tmpLight);
		tmpLight.InitLight(LightID, LoopType);
		// MoveKind is passed as the fly count. It sets the flight length for paths 1 and 2 and the
		// homing sub-mode for path 3.
		tmpLight.SetMovePosition(TargetPos, StartPos, MoveKind);
		// Set after InitLight, since InitLight clears any earlier callback.
		tmpLight.SetAnimationPlayer(aniPlayer);
		return tmpLight;
	}

	/// <summary>
	/// 顯示粒子 (方向與距離移動)
	/// </summary>
	/// <param name="LightID"></param>
	/// <param name="LoopType"></param>
	/// <param name="Direction"></param>
	/// <param name="MoveLength"></param>
	/// <param name="StartPos"></param>
	/// <param name="aniPlayer"></param>
	/// <param name="Parent"></param>
	/// <returns></returns>
	public RenderLight ShowLightMoveLengthObject(UInt16 LightID, byte LoopType, byte Direction, int MoveLength,
	                                             Vector3 StartPos, System.Action aniPlayer, GameObject Parent) {
		if (LightID == 0) {
			return null;
		}

		RenderLight tmpLight = null;
		tmpLight = new RenderLight(Parent);
		tmpLight.Scale = Vector3.one;
		tmpLight.LocalEulerAngles = Vector3.zero;
		_LightObjects.Add(tmpLight);
		tmpLight.InitLight(LightID, LoopType);
		// 2 is the only fly count the direction overload of SetMovePosition accepts.
		tmpLight.SetMovePosition(Direction, MoveLength, StartPos, 2);
		tmpLight.SetAnimationPlayer(aniPlayer);
		return tmpLight;
	}

	public RenderLight ShowLightObject(UInt16 LightID, byte LoopType, Vector3 TargetPos, Vector3 StartPos,
	                                   System.Action aniPlayer, GameObject Parent = null)
	{
		if (LightID == 0) {
			return null;
		}
		
		RenderLight tmpLight = null;
		if (Parent == null) {
			tmpLight = new RenderLight();
		}
		else {
			tmpLight = new RenderLight(Parent);
			tmpLight.Scale = Vector3.one;
			tmpLight.LocalEulerAngles = Vector3.zero;
		}
		_LightObjects.Add(tmpLight);
		tmpLight.InitLight(LightID, LoopType);
		// With fly count 0, paths 1 and 2 arrive on the next update, and path 3 uses homing
		// sub-mode 0.
		tmpLight.SetMovePosition(TargetPos, StartPos, 0);
		tmpLight.SetAnimationPlayer(aniPlayer);
		return tmpLight;
	}

	/// <summary>
	/// 顯示粒子
	/// </summary>
	/// <param name="LightID"></param>
	/// <param name="LoopType"></param>
	/// <param name="Parent"></param>
	/// <param name="TargetPos"></param>
	/// <param name="StartPos"></param>
	/// <param name="FlyFrame"></param>
	/// <returns></returns>
	public RenderLight ShowUILightObject(UInt16 LightID, byte LoopType, GameObject Parent, Vector3 TargetPos,
	                                     Vector3 StartPos, int FlyFrame = 0) {
		if (LightID == 0) {
			return null;
		}
		RenderLight tmpLight = new RenderLight(Parent);
		_LightObjects.Add(tmpLight);
		tmpLight.Scale = Vector3.one;
		tmpLight.LocalEulerAngles = Vector3.zero; 
		tmpLight.InitLight(LightID, LoopType);
		tmpLight.SetMovePosition(TargetPos, StartPos, FlyFrame);
		return tmpLight;
	}
	
	/// <summary>
	/// 顯示粒子
	/// </summary>
	/// <param name="LightID">特效ID</param>
	/// <param name="LoopType">循環方式</param>
	/// <param name="Parent">BT UI物件</param>
	/// <param name="TargetPos">目標地點</param>
	/// <param name="StartPos">起始地點</param>
	/// <param name="FlyFrame">飛行時間</param>
	/// <returns></returns>
	public RenderLight ShowUI_TOP2D_LightObject(UInt16 LightID, byte LoopType, GameObject Parent, Vector3 TargetPos,
	                                            Vector3 StartPos, int FlyFrame) {
		if (LightID == 0) {
			return null;
		}
		RenderLight tmpLight = new RenderLight(Parent);
		_LightObjects.Add(tmpLight);
		tmpLight.Scale = Vector3.one;
		tmpLight.LocalEulerAngles = Vector3.zero;
		tmpLight.InitLight(LightID, LoopType);
		tmpLight.SetMovePosition(TargetPos, StartPos, FlyFrame);
		
		// Needs a particle kind, since ParticleObj stays null for sprites. Only direct children
		// get the parent's layer.
		tmpLight.ParticleObj.transform.gameObject.layer = Parent.layer;
		foreach (Transform child in tmpLight.ParticleObj.transform) {
			child.gameObject.layer = Parent.layer;
		}
		return tmpLight;
	}

	public RenderLight ShowGroundLightObject(UInt16 LightID, byte LoopType, Vector3 TargetPos, 
	                                         Vector3 StartPos, int FlyFrame) {
		if (LightID == 0) {
			return null;
		}
		RenderLight tmpLight = new RenderLight(GlobalFunction.RenderSky);
		_LightObjects.Add(tmpLight);
		tmpLight.InitLight(LightID, LoopType);
		tmpLight.SetMovePosition(TargetPos, StartPos, FlyFrame);
		return tmpLight;
	}

	public void ShowGroundLightObject_In_Battle_Object(UInt16 LightID, byte LoopType, Vector3 TargetPos,
	                                                   Vector3 StartPos, int FlyFrame, ref RenderLight EffectObject, int LightType) {
		// Works on a caller-held effect slot, outside the light list. A LightType other than 0 or
		// 1 returns without any change.
		GameObject mRoot = null;		// 顯示位置
		switch (LightType){
		case 0:
			mRoot = GlobalFunction.RenderLight;
			break;
		case 1:
			mRoot = GlobalFunction.RenderSky;
			break;
		default:
			return;
		}

		if (LightID == 0) {
			return;
		}

		if (EffectObject == null) {
			EffectObject = new RenderLight(mRoot);
		}
		else {
			// Loop type 1 always replaces the old effect.
			if (LoopType == 1) {
				EffectObject.Destroy();
				EffectObject = new RenderLight(mRoot);
			}
			else {
				// Re-showing the same ID clears the particles on its direct children and
				// reactivates the unit without rebuilding it.
				if (EffectObject.LightID == LightID) {
					if (EffectObject.ParticleObj != null) {
						for (int i = 0; i < EffectObject.ParticleObj.transform.childCount; i++) {
							ParticleSystem tmpChildParticle = EffectObject.ParticleObj.transform.GetChild(i).GetComponent<ParticleSystem>();
							if(tmpChildParticle != null){
								tmpChildParticle.Clear();
							}
						}
					}
					GlobalFunction.SetActiveCarefully(EffectObject.UIUnit.cachedGameObject, true);
					return;
				}

				// A different ID replaces a particle effect. A sprite effect is reinitialised in
				// place.
				if (EffectObject.ParticleObj != null) {
					EffectObject.Destroy();
					EffectObject = new RenderLight(mRoot);
				}
			}
		}
		EffectObject.InitLight(LightID, LoopType);
		Vector3 targetPos = new Vector3(TargetPos.x, TargetPos.y, TargetPos.z);
		// Start and target are the same point, so the effect is placed at TargetPos.
		EffectObject.SetMovePosition(targetPos, targetPos, FlyFrame);
	}
	
	/// <summary>
	/// Left out of the light list, so ClearLightObject and GameReStart never destroy it.
	/// </summary>
	public RenderLight ShowUILightObjectNot_In_List(UInt16 LightID, byte LoopType, GameObject Parent, 
	                                                Vector3 TargetPos, Vector3 StartPos, int FlyFrame) {
		if (LightID == 0) {
			return null;
		}
		RenderLight tmpLight = new RenderLight(Parent);
		tmpLight.Scale = Vector3.one;
		tmpLight.LocalEulerAngles = Vector3.zero;
		tmpLight.InitLight(LightID, LoopType);
		tmpLight.SetMovePosition(TargetPos, StartPos, FlyFrame);
		return tmpLight;
	}
}
