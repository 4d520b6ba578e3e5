/*
 * Drives one visual effect: either a sprite animation shown on the inherited UI unit (kind 0), or
 * a particle object attached under that unit (any other kind). The effect moves along a path
 * picked by the table's Locus value. Callers construct it, call InitLight to load the table row,
 * then call a SetMovePosition overload, which reads the kind and Locus that InitLight stored. Each
 * Update call runs UpdateLight, which first moves the unit and then steps the frame counter every
 * _FrameTime render frames. Arrival, or running out of frames without looping, calls Destroy,
 * which runs the stored callback once, leaves the manager's light list and destroys the particle
 * object.
 */
using System;

using UnityEngine;

public class RenderLight : RenderContral {
	/// <summary>
	/// Depth passed to ScreenToWorldPoint when homing sub-mode 0 turns its stored screen target
	/// back into a main-camera world point.
	/// </summary>
	private const float CAMERA_OFFSET		= 1000f;
	/// <summary>
	/// Half-width, in screen pixels, of the square IsArriveTarget accepts as arrival.
	/// </summary>
	private const float DEVIATION_VALUE		= 40f;

	/// <summary>
	/// 0 selects sprite frames; any other value selects the particle path. The direction overload
	/// of SetMovePosition accepts only 1.
	/// </summary>
	private byte _LightKind = 0;
	private UInt16 _LightID;

	private GameObject _ParticleObj;

	// 幀播放
	private byte _LightNumber;
	/// <summary>
	/// Render frames each frame stays before _NextTime triggers the next one.
	/// </summary>
	private byte _FrameTime;



	// Fllow Locus 下無效
	private Vector3 _TargetPos;
	private Vector3 _StartPos;
	private Vector3 _TargetVec;
	private Vector3 _StartVec;
	private Vector3 _MoveSpeed;
	/// <summary>
	/// Render frame count at which a straight or curved flight snaps to its target and ends.
	/// </summary>
	private int _MoveArrivalFrame;
	/// <summary>
	/// For Locus 2 this is the total flight length; for Locus 3 it selects the homing sub-mode 0, 1
	/// or 2.
	/// </summary>
	private int _FlyCount;



	/// <summary>
	/// Path mode: 0 follows Target if one is set, 1 is a straight line, 2 is a Hermite curve, 3 is
	/// homing.
	/// </summary>
	private byte _Locus = 0;

	// 02 Locus 下有效
	private byte _Parabola = 0;
	/// <summary>
	/// Total Y turn in degrees spread over a particle curve, twice the initial tilt, so the
	/// particle swings from +theta to -theta.
	/// </summary>
	private float _ParabolaTheta;

	// 03 Locus 下有效
	private float _TurnSpeedValue = 20f;
	/// <summary>
	/// Scratch values recomputed on every homing update.
	/// </summary>
	private Vector3 _CurPos;
	private Vector3 _MoveToward;
	private Vector3 _Target;

	private Vector3 _MoveDir = Vector3.zero;
	/// <summary>
	/// Used only by homing sub-mode 0. Lerping by deltaTime toward a point 800 units away moves
	/// about 800 × deltaTime per call, e.g. about 13.3 units at 60 fps.
	/// </summary>
	private int _MoveSpeedValue = 800;


	private byte _Border = 0;

	/// <summary>
	/// Locus 0 copies this unit's position on each update; null leaves the effect in place.
	/// </summary>
	private RenderContral Target;

	/// <summary>
	/// Run once by Destroy and then cleared.
	/// </summary>
	private event Action _AniPlayer;

	/// <summary>
	/// 不綁父物件
	/// </summary>
	public RenderLight() {
		// The unit goes under the root found by name and takes that root's layer.
		_UIUnit.gameObject.transform.parent = GameObject.Find("Render RootAlpha").gameObject.transform;
		_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
	}

	/// <summary>
	/// 綁父物件
	/// </summary>
	/// <param name="Parent">父層</param>
	public RenderLight(GameObject Parent) {
		// A null parent falls back to the same root the parameterless constructor uses.
		if (Parent == null) {
			Parent = GameObject.Find("Render RootAlpha").gameObject;
		}

		_UIUnit.gameObject.transform.parent = Parent.transform;
		_UIUnit.gameObject.layer = _UIUnit.transform.parent.gameObject.layer;
	}
	/// <summary>
	/// 粒子物件
	/// </summary>
	public GameObject ParticleObj {
		get { return _ParticleObj; }
	}
	/// <summary>
	/// 特效ID
	/// </summary>
	public UInt16 LightID {
		get { return _LightID; }
	}
	/// <summary>
	/// 位置
	/// </summary>
	public override Vector3 Position {
		get { return UIUnit.gameObject.transform.position; }
		set { UIUnit.gameObject.transform.position = value; }
	}
	/// <summary>
	/// 角度
	/// </summary>
	public override Quaternion Rotation {
		get { return UIUnit.gameObject.transform.rotation; }
		set { UIUnit.gameObject.transform.rotation = value; }
	}
	/// <summary>
	/// 角度
	/// </summary>
	public override void Rotate(float X, float Y, float Z) {
		UIUnit.gameObject.transform.Rotate(X, Y, Z);
	}
	/// <summary>
	/// 死亡
	/// </summary>
	public override void Destroy() {
		// The callback runs first and only if one was set. Clearing _IsInited stops UpdateLight
		// and SetLightTexture afterwards.
		if (_AniPlayer != null) {
			_AniPlayer();
			_AniPlayer = null;
			_IsInited = false;
		}

		// This removes the effect from the manager's list, which is why ClearLightObject walks
		// that list backward.
		Main.RenderManager.DeRegisterLight(this);
		base.Destroy();

		if (_ParticleObj != null) {
			GameObject.Destroy(_ParticleObj);
		}
		// Cleared so a repeated Destroy skips the particle object.
		_ParticleObj = null;
	}
	/// <summary>
	/// 更新
	/// </summary>
	public override void Update() {
		UpdateLight();
	}

	/// <summary>
	/// 初始化特效
	/// </summary>
	/// <param name="vLightID">特效ID</param>
	/// <param name="LoopType">幀播放類型</param>
	public void InitLight(UInt16 vLightID, byte LoopType) {
		// Drops any earlier callback, so only one set after this call runs on Destroy.
		_AniPlayer = null;

		this._LightID = vLightID;

		LightData tmpData = Main.TableManager.GetLightData(vLightID);

		// A row with ID 0 stops initialisation here, leaving the remaining fields as they were.
		if (tmpData.ID == 0) {
			return;
		}

		_LightKind = tmpData.Kind;

		if (tmpData.Kind == 0) {
			_TextureName = tmpData.PicName;
			_LightNumber = tmpData.LightNumber;
			_FrameTime = tmpData.FrameTime;
			_NowFrame = 1;
			// The first frame change is due _FrameTime frames from now, e.g. count 100 and
			// FrameTime 3 gives 103.
			_NextTime = GlobalFunction.RenderFrameCount + _FrameTime;
			_LoopType = LoopType;
			_Locus = tmpData.Locus;
			// Uses the same texture_direction_frame pattern as SetLightTexture.
			string tmpSpriteName = string.Format("{0}_{1}_{2}",_TextureName, _DirectionName, _NowFrame);
			// Moving sprites are forced to loop type 0, so their animation wraps and only arrival
			// ends them.
			switch (_Locus) {	// 0無,1直線,2拋物線,3定位
			case 1:
				Init(tmpSpriteName, UIWidget.Pivot.Bottom);
				_LoopType = 0;
				break;
			case 2:
				Init(tmpSpriteName, UIWidget.Pivot.Center);
				_LoopType = 0;
				break;
			case 0:
			default:
				Init(tmpSpriteName, UIWidget.Pivot.Bottom);
				break;
			}
			if (_IsInited == false) {
				_DefaultTexture = string.Empty;
			}
		}
		else {
			// The particle object sits at the unit's origin with unit scale and no rotation, so
			// moving or rotating the unit carries it.
			_ParticleObj = Main.ParticleManager.GetParticle(tmpData.PicName);
			this._IsInited = true;

			_ParticleObj.transform.parent = _UIUnit.gameObject.transform;

			_ParticleObj.transform.localPosition = Vector3.zero;
			_ParticleObj.transform.localScale = Vector3.one;
			_ParticleObj.transform.localEulerAngles = Vector3.zero;

			// 特效循環
			if (LoopType == 0) {
				if (_ParticleObj.GetComponent<ParticleSystem>() != null) {
					_ParticleObj.GetComponent<ParticleSystem>().loop = true;
				}

				foreach (Transform child in _ParticleObj.transform) {
					if (child.GetComponent<ParticleSystem>() != null) {
						child.GetComponent<ParticleSystem>().loop = true;
					}
				}
			}
			_LightNumber = tmpData.LightNumber;
			_FrameTime = tmpData.FrameTime;
			_NowFrame = 1;
			_NextTime = GlobalFunction.RenderFrameCount + _FrameTime;
			_LoopType = LoopType;
			_Locus = tmpData.Locus;
			// Straight and curved particles always loop. Homing keeps the caller's loop type,
			// which decides what arrival does.
			switch (_Locus) {	// 0無,1直線,2拋物線,3定位
			case 1:
				_LoopType = 0;		// 特效循環
				break;
			case 2:
				_LoopType = 0;		// 特效循環
				break;
			case 3:
				// 不變
				break;
			}
		}
	}
	/// <summary>
	/// 設定播放
	/// </summary>
	/// <param name="aniPlayer">播放函式</param>
	public void SetAnimationPlayer(Action aniPlayer) {
		// A null callback leaves the current one unchanged.
		if (aniPlayer == null) {
			return;
		}

		_AniPlayer = aniPlayer;
	}
	/// <summary>
	/// 設定追蹤目標
	/// </summary>
	/// <param name="Target">目標</param>
	public void SetFllowUnit(RenderContral Target) {
		this.Target = Target;
	}

	/// <summary>
	/// 改變位置
	/// </summary>
	/// <param name="TargetPos">目標位置</param>
	/// <param name="StartPos">初始位置</param>
	/// <param name="FlyFrame">飛行幀數</param>
	public void SetMovePosition(Vector3 TargetPos, Vector3 StartPos, int FlyFrame) {
		if (_LightKind == 0) {
			SetMovePosition_Texture(TargetPos, StartPos, FlyFrame);
		}
		else {
			SetMovePosition_Particle(TargetPos, StartPos, FlyFrame);
		}
	}
	/// <summary>
	/// 改變位置
	/// </summary>
	/// <param name="Direction">8方向</param>
	/// <param name="MoveLength">距離</param>
	/// <param name="StartPos">初始位置</param>
	/// <param name="FlyFrame">飛行幀數</param>
	public void SetMovePosition(byte Direction, int MoveLength, Vector3 StartPos, int FlyFrame) {
		// Only kind 1 with fly count 2 is placed; any other call returns without moving the
		// effect.
		if (_LightKind != 1) {
			return;					// 不支援
		}

		if (FlyFrame != 2) {
			return;					// 不支援
		}

		SetMovePosition_Particle(Direction, MoveLength, StartPos, FlyFrame);
	}

	/// <summary>
	/// 改變位置 UI 特效
	/// </summary>
	/// <param name="TargetPos">目標位置</param>
	/// <param name="StartPos">初始位置</param>
	/// <param name="FlyFrame">飛行幀數</param>
	private void SetMovePosition_Texture(Vector3 TargetPos, Vector3 StartPos, int FlyFrame) {
		// Sprites use the target shifted by -1 on each axis. For example, start (0,0,0), target
		// (101,51,1) and 10 frames give a step of (10,5,0).
		switch (_Locus) { // 0無,1直線,2拋物線,3定位
		case 0:
			_Direction = 1; // 特效向右
			break;
		case 1:
			_Direction = GlobalFunction.GetTargetDir(TargetPos, StartPos);
			_TargetPos = new Vector3(TargetPos.x - 1, TargetPos.y - 1 , TargetPos.z - 1);
			_MoveSpeed = (_TargetPos - StartPos) / FlyFrame;
			_MoveArrivalFrame = GlobalFunction.RenderFrameCount + FlyFrame;
			break;
		case 2:
			_Direction = GlobalFunction.GetTargetDir(TargetPos, StartPos);
			// _Parabola keeps the raw direction for UpdateLight's rotation. The drawn direction
			// folds 1 into 0 and 3 into 2.
			_Parabola = GlobalFunction.GetTargetDir(TargetPos, StartPos);
			if(_Direction == 1) {
				_Direction = 0;
			}
			if(_Direction == 3) {
				_Direction = 2;
			}
			_TargetPos = new Vector3(TargetPos.x - 1, TargetPos.y - 1 , TargetPos.z - 1);
			_StartPos = new Vector3(StartPos.x - 1, StartPos.y - 1 , StartPos.z - 1);
			_TargetVec = GlobalFunction.GetHermiteTargetVector(TargetPos, StartPos);
			_StartVec = GlobalFunction.GetHermiteStartVector(TargetPos, StartPos);
			_MoveSpeed = (_TargetPos - StartPos) / FlyFrame;
			_MoveArrivalFrame = GlobalFunction.RenderFrameCount + FlyFrame;
			// Kept so UpdateLight can turn the frames remaining into a 0–1 curve parameter.
			_FlyCount = FlyFrame;
			break;
		}

		Position = new Vector3(StartPos.x - 1, StartPos.y - 1 , StartPos.z -1);
		GlobalFunction.SetCameraRotate(_UIUnit.gameObject);

		// Directions 2 and 3 mirror the sprite with a negative x scale. Others force x positive,
		// so repeated calls never flip it twice.
		if (_Direction == 2 || _Direction == 3) {
			Vector3 tmpScaleValue = _UIUnit.cachedTransform.localScale;
			_UIUnit.cachedTransform.localScale = new Vector3(- Mathf.Abs(tmpScaleValue.x), tmpScaleValue.y, tmpScaleValue.z);
		}
		else {
			Vector3 tmpScaleValue = _UIUnit.cachedTransform.localScale;
			_UIUnit.cachedTransform.localScale = new Vector3(Mathf.Abs(tmpScaleValue.x), tmpScaleValue.y, tmpScaleValue.z);
		}

		SetLightTexture();
	}
	/// <summary>
	/// 改變位置 特效物件
	/// </summary>
	/// <param name="Direction">方向</param>
	/// <param name="MoveLength">移動距離</param>
	/// <param name="StartPos">初始位置</param>
	/// <param name="FlyFrame">飛行時間</param>
	private void SetMovePosition_Particle(byte Direction, int MoveLength, Vector3 StartPos, int FlyFrame) {
		// With Locus 3 and count 2, z is zeroed and the target is the start moved MoveLength along
		// one of eight directions. For example, direction 4, length 100 and start (10,20,5) give
		// target (110,120,0). Diagonals are not normalised, so they travel about 141.
		switch (_Locus) { // 0無,1直線,2拋物線,3定位
		case 3:
			_FlyCount = FlyFrame;
			switch (_FlyCount) { // 0無,1定位
			case 2:
				StartPos.z = 0;
				_StartPos = StartPos;
				Vector3 tmpStartPos = StartPos;
				switch (Direction) {
				case 0: // 右
					tmpStartPos += new Vector3(1, 0, 0) * MoveLength;
					break;
				case 1: // 左
					tmpStartPos += new Vector3(-1, 0, 0) * MoveLength;
					break;
				case 2: // 上
					tmpStartPos += new Vector3(0, 1, 0) * MoveLength;
					break;
				case 3: // 下
					tmpStartPos += new Vector3(0, -1, 0) * MoveLength;
					break;
				case 4: // 右上
					tmpStartPos += new Vector3(1, 1, 0) * MoveLength;
					break;
				case 5: // 右下
					tmpStartPos += new Vector3(1, -1, 0) * MoveLength;
					break;
				case 6: // 左上
					tmpStartPos += new Vector3(-1, 1, 0) * MoveLength;
					break;
				case 7: // 左下
					tmpStartPos += new Vector3(-1, -1, 0) * MoveLength;
					break;
				}
				_TargetPos = tmpStartPos;
				break;
			}
			break;
		}

		// Other Locus values place the effect at whatever _StartPos held before.
		Position = _StartPos;
	}
	/// <summary>
	/// 改變位置 特效物件
	/// </summary>
	/// <param name="TargetPos">目標位置</param>
	/// <param name="StartPos">初始位置</param>
	/// <param name="FlyFrame">飛行幀數</param>
	private void SetMovePosition_Particle(Vector3 TargetPos, Vector3 StartPos, int FlyFrame) {
		// acos of the dot product of the unit vectors gives 0–180 degrees from +x, and a negative
		// y flips the sign; (0,-1) gives -90. Equal start and target normalise to zero, giving 90.
		Vector3 tmpPositon = TargetPos - StartPos;
		Vector3 originalPositon = new Vector3(1, 0, 0);
		originalPositon.Normalize();
		tmpPositon.Normalize();
		//夾角弧度
		float radian = Mathf.Acos(Vector3.Dot(originalPositon, tmpPositon));
		//弧度轉角度
		radian = radian / Mathf.PI * 180;
		if (tmpPositon.y < 0) {
			radian = -radian;
		}

		switch (_Locus) { // 0無,1直線,2拋物線,3定位
		case 0:
			break;
		case 1:
			// Faces the heading, then steps like the sprite path but without the -1 shift.
			Rotate(0, 0, radian);
			_TargetPos = new Vector3(TargetPos.x, TargetPos.y, TargetPos.z);
			_MoveSpeed = (_TargetPos - StartPos) / FlyFrame;
			_MoveArrivalFrame = GlobalFunction.RenderFrameCount + FlyFrame;
			break;
		case 2:
			_TargetPos = TargetPos;
			_StartPos = StartPos;
			// Tangents bulge along z, and each has a z component of 600. For a unit heading,
			// |start tangent| = 60·√101 ≈ 603.0, so theta = asin(600/603.0) ≈ 84.3 degrees.
			_TargetVec = new Vector3(tmpPositon.x, tmpPositon.y, 10) * 60;
			_StartVec = new Vector3(tmpPositon.x, tmpPositon.y, -10) * 60;
			_MoveSpeed = (_TargetPos - StartPos) / FlyFrame;
			_MoveArrivalFrame = GlobalFunction.RenderFrameCount + FlyFrame;
			_FlyCount = FlyFrame;

			float tmpTheta = Mathf.Asin(600 / _StartVec.magnitude);
			tmpTheta = Mathf.Abs(tmpTheta / Mathf.PI * 180);

			_ParabolaTheta = tmpTheta * 2; // 轉向圓心拉長弧度 

			Rotate(0, 0, radian);
			Rotate(0, tmpTheta, 0);
			break;
		case 3:
			_FlyCount = FlyFrame;
			switch (_FlyCount) { // 0無,1定位
			case 0:
				// Sub-mode 0 stores a UI-camera screen point. Sub-mode 1 stores world positions
				// with the start at z = 0. Sub-mode 2 keeps what the direction overload set.
				Vector3 screenPoint = GlobalFunction.UICamera.WorldToScreenPoint(TargetPos);
				_TargetPos = screenPoint;
				break;
			case 1:
				StartPos.z = 0;
				_StartPos = StartPos;
				_TargetPos = TargetPos;
				break;
			case 2:
				break;
			}
			break;
		}
		Position = new Vector3(StartPos.x, StartPos.y, StartPos.z);
	}
	/// <summary>
	/// 更新特效
	/// </summary>
	private void UpdateLight() {
		// Skips effects that are uninitialised, including those that ended below.
		if (_IsInited == false){
			return;
		}

		if (_UIUnit == null) {
			return;
		}

		switch (_Locus) { // 0無,1直線,2拋物線,3定位
		case 0:
			if (Target != null) {
				Position = Target.Position;
			}
			break;
		case 1:
			// Each call before the arrival frame adds one step. After that the effect snaps to the
			// target, clears _IsInited and is destroyed.
			if (GlobalFunction.RenderFrameCount < _MoveArrivalFrame) {
				Position += _MoveSpeed;
			}
			else {
				Position = _TargetPos;
				_IsInited = false;
				Destroy();
				return;
			}
			break;
		case 2:
			if (GlobalFunction.RenderFrameCount < _MoveArrivalFrame) {
				
				// This is the elapsed share of the flight, e.g. FlyCount 20 with 5 frames left
				// gives 0.75.
				float timeValue = 1 - (float)(_MoveArrivalFrame - GlobalFunction.RenderFrameCount) / _FlyCount;
				Position = GlobalFunction.Vector3Hermite(_StartPos, _StartVec, _TargetPos, _TargetVec, timeValue);
				if (_LightKind == 0) {
					// Over the flight, sprites turn a total of 90 or 120 degrees about z, negative
					// for 0 and 1 and positive for 2 and 3. Particles turn a total of
					// -_ParabolaTheta about Y.
					switch (_Parabola) { // 拋物線方向:0左上 1左下, 2右上 3右下
					case 0:
						Rotate(0, 0, -(90f / _FlyCount));
						break;
					case 1:
						Rotate(0, 0, -(120f / _FlyCount));
						break;
					case 2:
						Rotate(0, 0, 90f / _FlyCount);
						break;
					case 3:
						Rotate(0, 0, 120f / _FlyCount);
						break;
					}
				}
				else {
					Rotate(0, -(_ParabolaTheta / _FlyCount), 0);
				}
			}
			else {

				Position = _TargetPos;
				_IsInited = false;
				Destroy();
				return;
			}
			break;
		case 3:
			switch (_FlyCount) { // 0無,1定位
			// Aims at the main-camera world point under the screen target. The effect ends once
			// its main-camera screen point is within DEVIATION_VALUE of that target.
			case 0:
				_CurPos = Position;
				_MoveToward = GlobalFunction.MainCamera.ScreenToWorldPoint(new Vector3(_TargetPos.x, _TargetPos.y, CAMERA_OFFSET));
				_MoveDir = _MoveToward - _CurPos;
				_MoveDir.Normalize();
				_Target = _MoveDir * _MoveSpeedValue + _CurPos;

				Position = Vector3.Lerp(_CurPos, _Target, Time.deltaTime);

				Vector3 screenPoint = GlobalFunction.MainCamera.WorldToScreenPoint(Position);
				if (IsArriveTarget(screenPoint, _TargetPos, DEVIATION_VALUE)) {
					Destroy();
					return;
				}
				break;
			case 1:
				_CurPos = Position;
				// Maps the world target to the screen through the main camera, then back through
				// the UI camera. Each call moves about deltaTime along a unit direction, e.g.
				// 0.017 units at 60 fps.
				_MoveToward = GlobalFunction.UICamera.ScreenToWorldPoint(GlobalFunction.MainCamera.WorldToScreenPoint(_TargetPos));
				_MoveDir = _MoveToward - _CurPos;
				_MoveDir.z = 0;
				_MoveDir.Normalize();
				_Target = _MoveDir + _CurPos;

				Position = Vector3.Lerp(_CurPos, _Target, Time.deltaTime);

				Vector3 locateScreenPoint = GlobalFunction.UICamera.WorldToScreenPoint(Position);
				_MoveToward = GlobalFunction.UICamera.WorldToScreenPoint(_MoveToward);
				_MoveToward.z = 0;
				// On arrival, loop type 0 restarts from _StartPos and loop type 1 destroys the
				// effect. Any other value keeps it moving.
				if (IsArriveTarget(locateScreenPoint, _MoveToward, DEVIATION_VALUE)) {
					if (_LoopType == 0) {
						Position = _StartPos;
						return;
					}
					if (_LoopType == 1) {
						Destroy();
						return;
					}
				}
				break;
			case 2:
				// Treats the stored target directly as a UI-camera world point; the arrival rules
				// match sub-mode 1.
				_CurPos = Position;
				_MoveToward = _TargetPos;
				_MoveDir = _MoveToward - _CurPos;
				_MoveDir.z = 0;
				_MoveDir.Normalize();
				_Target = _MoveDir + _CurPos;

				Position = Vector3.Lerp(_CurPos, _Target, Time.deltaTime);

				Vector3 moveScreenPoint = GlobalFunction.UICamera.WorldToScreenPoint(Position);
				_MoveToward = GlobalFunction.UICamera.WorldToScreenPoint(_MoveToward);
				_MoveToward.z = 0;
				if (IsArriveTarget(moveScreenPoint, _MoveToward, DEVIATION_VALUE)) {
					if (_LoopType == 0) {
						Position = _StartPos;
						return;
					}
					if (_LoopType == 1) {
						Destroy();
						return;
					}
				}
				break;
			}
			break;
		}

		// Frame counting runs for particles too. With LightNumber 4, FrameTime 3 and a nonzero
		// loop type, the effect ends on the fifth change, 12 frames after start.
		if (GlobalFunction.RenderFrameCount < _NextTime) {
			return;
		}

		_NowFrame++;
		if (_NowFrame > _LightNumber) {
			if (_LoopType == 0) {
				_NowFrame = 1;
			}
			else {
				_IsInited = false;
				Destroy();
				return;
			}
		}

		SetLightTexture();
		_NextTime = GlobalFunction.RenderFrameCount + _FrameTime;
	}
	/// <summary>
	/// 到達位置
	/// </summary>
	/// <param name="curPos">當前位置</param>
	/// <param name="tarPos">目標位置</param>
	/// <param name="deviationValue">誤差值</param>
	/// <returns>是否到達</returns>
	private bool IsArriveTarget(Vector3 curPos, Vector3 tarPos, float deviationValue) {
		// Compares x and y only, strictly inside the bound: a gap of (39, -10) arrives, (40, 0)
		// does not.
		if (curPos.x - tarPos.x < deviationValue && curPos.x - tarPos.x > -deviationValue
		    && curPos.y - tarPos.y < deviationValue && curPos.y - tarPos.y > -deviationValue) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// 更新材質
	/// </summary>
	private void SetLightTexture() {
		if(!_IsInited){
			return;	
		}
		
		if (_LightKind != 0) {
			return;
		}

		string tmpSpriteName = string.Format("{0}_{1}_{2}", _TextureName, _DirectionName, _NowFrame);
		_UIUnit.spriteName = tmpSpriteName;
		// MakePixelPerfect resizes the widget to the new sprite's size.
		_UIUnit.MakePixelPerfect();
	}
}
