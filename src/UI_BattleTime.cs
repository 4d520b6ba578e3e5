/*
 * Drives a battle heads-up display: an end-battle button, a timer, a command-value bar, troop and
 * item counters, a treasure panel, a versus name strip and a two-layer HP bar. Awake links fields
 * to child widgets by GameObject name and then wires click handlers, so those fields are filled
 * before Init uses them. Every frame, Update calls RefreshShow and then Update_ShowHp. RefreshShow
 * reads the static style chosen through SetUIStyle and the shared fight and save data.
 * Update_ShowHp makes the trailing HP bar drain in timed steps toward the value that SetHpAndMaxHp
 * sets. The same static style also decides what Click does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_BattleTime : UIBase
{

	/// <summary>
	/// The values 0, 1 and 2 of these three style constants are the case labels that Click and
	/// RefreshShow switch on.
	/// </summary>
	public const int STYLE_VIEW = 0;

	public const int STYLE_BATTLE = 1;

	public const int STYLE_REPLAY = 2;

	public const int NAME_STYLE_NORMAL = 0;

	public const int NAME_STYLE_REPLAY = 1;

	public const int NAME_STYLE_ALLIANCE = 2;

	public const int NAME_STYLE_NONE = 3;

	private const float DefaultPosX = 0f;

	private const float DefaultPosY = 0f;

	/// <summary>
	/// Equals the literal 100 that RefreshShow compares ViewTime against in style 0.
	/// </summary>
	private const int VIEWWARINGTIME = 100;

	/// <summary>
	/// Equals the literal 600 that RefreshShow compares BattleTime against in the other styles.
	/// </summary>
	private const int BATTLEWARINGTIME = 600;

	/// <summary>
	/// Equals the 15-unit left shift that NewPosition applies.
	/// </summary>
	private const int NewBattleTimeMoveX = 15;

	/// <summary>
	/// Equals the 0.01 floor written as a literal in SetHpAndMaxHp and Update_ShowHp.
	/// </summary>
	private const float ZEROHP = 0.01f;

	public delegate void eventZeroHp();

	/// <summary>
	/// Static, so one style is shared by every instance. It starts at 1, and Click and RefreshShow
	/// use their style-1/default branch until SetUIStyle is called.
	/// </summary>
	private static int _NowStyle = 1;

	public UIButton Btn_EndBattle;

	public UIButtonScale Btn_EndBattle_Scale;

	public UIButtonOffset Btn_EndBattle_Offset;

	public UIButtonSound Btn_EndBattle_Sound;

	public UIButtonDelegate Btn_EndBattle_Delegate;

	public UISlicedSprite SSprite_EndBattle_BG;

	public UILabel Lbl_EndBattle_Text;

	public UISlicedSprite SSprite_Time;

	public UILabel Lbl_Time;

	public UISlider Slider_ColdDown;

	public UISlicedSprite SSprite_Colddown_BG;

	public UISlicedSprite Foreground;

	public UILabel Lbl_Colddown_Text;

	public UISprite Sprite_LeaderShip;

	public UILabel Lbl_Attack;

	public UILabel Lbl_ALive;

	public UISlider Slider_DragonHP;

	public UISlider Slider_DragonHP2;

	public UISprite Sprite_DragonIcon;

	public UISprite SSprite_DragonHP_BG;

	public UISprite SSprite_DragonHP_FG;

	public UISprite SSprite_DragonHP_FG2;

	public UIPanel Panel_Treasure;

	public UILabel Lbl_Treasure;

	public UISprite Sprite_Treasure;

	public UISprite Sprite_TreasureBG;

	public UILabel Lbl_VS_Text_Center;

	public UILabel Lbl_VS_Text_Left;

	public UILabel Lbl_VS_Text_Right;

	public UISprite Sprite_VS_Text_Bg;

	/// <summary>
	/// The Btn_EndBattle positions below are also used by Set_VS_Name to place the versus strip, so
	/// the button and the strip swap places between name styles.
	/// </summary>
	private readonly Vector3 VS_Name_Left_Position = new Vector3(-60f, 0f, -5f);

	private readonly Vector3 VS_Name_Right_Position = new Vector3(60f, 0f, -5f);

	private readonly Vector3 Btn_EndBattle_Original_Position = new Vector3(0f, -95.8f, 0f);

	private readonly Vector3 Btn_EndBattle_Replay_Position = new Vector3(0f, -138.5f, 0f);

	private readonly Vector3 VS_Name_Center_Position = new Vector3(0f, 0f, -5f);

	private readonly Vector3 VS_Name_Center_Battle_Position = new Vector3(-94f, 0f, -5f);

	private readonly Vector3 VS_Name_Right_Battle_Position = new Vector3(-49f, 0f, -5f);

	public UILabel Lbl_ResChgObj;

	public UISprite Sprite_ResChgObj;

	public Component DragonHP;

	public UISprite S01;

	public UISprite S02;

	public UIButtonDelegate S02Delegate;

	public UISprite NS3;

	public UILabel Lbl_S03;

	public UIButtonPlayAnimation Lbl_S03_Ani;

	public UISlicedSprite SSprite_Time2;

	/// <summary>
	/// Last treasure count written to Lbl_Treasure. RefreshShow tweens the panel only when the
	/// fight data's count differs from this, and Open resets it to 0.
	/// </summary>
	private int ShowingTreasure;

	/// <summary>
	/// Environment.TickCount value of the last HP-drain step, which throttles Update_ShowHp to
	/// roughly one step per 200 ms.
	/// </summary>
	private int oldtick;

	/// <summary>
	/// Base layout positions. Open writes either these or copies shifted left by NewPosition,
	/// always starting from these values, so repeated opens never add up shifts.
	/// </summary>
	private readonly Vector3 O_S01_Position = new Vector3(95.5f, -31.5f, 0f);

	private readonly Vector3 O_S01_Lbl_Position = new Vector3(141.4f, -15f, -1f);

	private readonly Vector3 O_S02_Position = new Vector3(187.5f, -31f, 0f);

	private readonly Vector3 O_S02_Lbl_Position = new Vector3(230.3f, -15f, -1f);

	private readonly Vector3 O_Slider_ColdDown_Position = new Vector3(-231.8f, -28.2f, -5f);

	private readonly Vector3 O_Lbl_Time_Position = new Vector3(-2f, -24.18f, -5f);

	/// <summary>
	/// Raised at most once per subscription: Update_ShowHp sets it to null right after invoking it.
	/// </summary>
	public event eventZeroHp OnZeroHp;

	/// <summary>
	/// Queue of per-step decrements for the trailing bar Slider_DragonHP2. The first entry is
	/// applied and then removed on each throttled step.
	/// </summary>
	private List<float> DecHpList = new List<float>();

	/// <summary>
	/// Visits every component on every descendant, including inactive ones because of the true
	/// argument, and assigns fields by matching the owning GameObject's name. Where one object
	/// carries several wanted components, such as Btn_EndBattle or S02, type tests send each
	/// component to its own field.
	/// </summary>
	private void StartComponentLinks()
	{
		Component[] componentsInChildren = base.gameObject.GetComponentsInChildren<Component>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Component component = componentsInChildren[i];
			switch (component.gameObject.name)
			{
			case "Btn_EndBattle":
				if (componentsInChildren[i] is UIButton)
				{
					Btn_EndBattle = (componentsInChildren[i] as UIButton);
				}
				else if (componentsInChildren[i] is UIButtonScale)
				{
					Btn_EndBattle_Scale = (componentsInChildren[i] as UIButtonScale);
				}
				else if (componentsInChildren[i] is UIButtonOffset)
				{
					Btn_EndBattle_Offset = (componentsInChildren[i] as UIButtonOffset);
				}
				else if (componentsInChildren[i] is UIButtonSound)
				{
					Btn_EndBattle_Sound = (componentsInChildren[i] as UIButtonSound);
				}
				else if (componentsInChildren[i] is UIButtonDelegate)
				{
					Btn_EndBattle_Delegate = (componentsInChildren[i] as UIButtonDelegate);
				}
				break;
			case "SSprite_EndBattle_BG":
				SSprite_EndBattle_BG = (componentsInChildren[i] as UISlicedSprite);
				break;
			case "Lbl_EndBattle_Text":
				Lbl_EndBattle_Text = (componentsInChildren[i] as UILabel);
				break;
			case "SSprite_Time":
				SSprite_Time = (componentsInChildren[i] as UISlicedSprite);
				break;
			case "Lbl_Time":
				Lbl_Time = (componentsInChildren[i] as UILabel);
				break;
			case "Slider_ColdDown":
				Slider_ColdDown = (componentsInChildren[i] as UISlider);
				break;
			case "SSprite_Colddown_BG":
				SSprite_Colddown_BG = (componentsInChildren[i] as UISlicedSprite);
				break;
			case "Foreground":
				Foreground = (componentsInChildren[i] as UISlicedSprite);
				break;
			case "Lbl_Colddown_Text":
				Lbl_Colddown_Text = (componentsInChildren[i] as UILabel);
				break;
			case "Sprite_LeaderShip":
				Sprite_LeaderShip = (componentsInChildren[i] as UISprite);
				break;
			case "Lbl_Attack":
				Lbl_Attack = (componentsInChildren[i] as UILabel);
				break;
			case "Lbl_ALive":
				Lbl_ALive = (componentsInChildren[i] as UILabel);
				break;
			case "Panel_Treasure":
				Panel_Treasure = (componentsInChildren[i] as UIPanel);
				break;
			case "Lbl_Treasure":
				Lbl_Treasure = (componentsInChildren[i] as UILabel);
				break;
			case "Sprite_Treasure":
				Sprite_Treasure = (componentsInChildren[i] as UISprite);
				break;
			case "Sprite_TreasureBG":
				Sprite_TreasureBG = (componentsInChildren[i] as UISprite);
				break;
			case "Slider_DragonHP":
				Slider_DragonHP = (componentsInChildren[i] as UISlider);
				break;
			case "Slider_DragonHP2":
				Slider_DragonHP2 = (componentsInChildren[i] as UISlider);
				break;
			case "Sprite_DragonIcon":
				Sprite_DragonIcon = (componentsInChildren[i] as UISprite);
				break;
			case "SSprite_DragonHP_BG":
				SSprite_DragonHP_BG = (componentsInChildren[i] as UISprite);
				break;
			case "SSprite_DragonHP_FG":
				SSprite_DragonHP_FG = (componentsInChildren[i] as UISprite);
				break;
			case "SSprite_DragonHP_FG2":
				SSprite_DragonHP_FG2 = (componentsInChildren[i] as UISprite);
				break;
			case "Lbl_VS_Text_Center":
				Lbl_VS_Text_Center = (componentsInChildren[i] as UILabel);
				break;
			case "Lbl_VS_Text_Left":
				Lbl_VS_Text_Left = (componentsInChildren[i] as UILabel);
				break;
			case "Lbl_VS_Text_Right":
				Lbl_VS_Text_Right = (componentsInChildren[i] as UILabel);
				break;
			case "Sprite_VS_Text_Bg":
				Sprite_VS_Text_Bg = (componentsInChildren[i] as UISprite);
				break;
			case "DragonHP":
				// Keeps a component of the object named DragonHP as it comes; only its gameObject
				// is used afterwards.
				DragonHP = componentsInChildren[i];
				break;
			case "Lbl_ResChgObj":
				Lbl_ResChgObj = (componentsInChildren[i] as UILabel);
				break;
			case "Sprite_ResChgObj":
				Sprite_ResChgObj = (componentsInChildren[i] as UISprite);
				break;
			case "S01":
				if (componentsInChildren[i] is UISprite)
				{
					S01 = (componentsInChildren[i] as UISprite);
				}
				break;
			case "S02":
				if (componentsInChildren[i] is UISprite)
				{
					S02 = (componentsInChildren[i] as UISprite);
				}
				else if (componentsInChildren[i] is UIButtonDelegate)
				{
					S02Delegate = (componentsInChildren[i] as UIButtonDelegate);
				}
				break;
			// The object named S03 fills the field NS3.
			case "S03":
				if (componentsInChildren[i] is UISprite)
				{
					NS3 = (componentsInChildren[i] as UISprite);
				}
				break;
			case "Lbl_S03":
				Lbl_S03 = (componentsInChildren[i] as UILabel);
				break;
			case "Lbl_S03_Ani":
				if (componentsInChildren[i] is UIButtonPlayAnimation)
				{
					Lbl_S03_Ani = (componentsInChildren[i] as UIButtonPlayAnimation);
				}
				break;
			case "SSprite_Time2":
				SSprite_Time2 = (componentsInChildren[i] as UISlicedSprite);
				break;
			}
		}
	}

	public void Awake()
	{
		// Must run before Init, because Init dereferences the linked fields.
		StartComponentLinks();
		Init();
	}

	private void OnEnable()
	{
		// Each enable starts with both HP bars full and the trailing bar visible. Clearing the
		// queued steps keeps leftover decrements from a previous showing from being applied.
		Slider_DragonHP.sliderValue = 1f;
		Slider_DragonHP2.sliderValue = 1f;
		Slider_DragonHP2.gameObject.SetActive(true);
		this.DecHpList.Clear();
	}

	public void Init()
	{
		// Keeps the existing z and moves the panel to the local x/y origin.
		base.transform.localPosition = new Vector3(0f, 0f, base.transform.localPosition.z);
		GlobalFunction.SetTweenAlpha(Panel_Treasure.gameObject, UITweener.Style.Once, UITweener.Method.EaseIn, 0.5f, 0f, 1f);
		this.Btn_EndBattle_Delegate.OnClick_Event = Click;
		GlobalFunction.SetupSprite(this.Sprite_Treasure, 223, GlobalFunction.GetUnitPicName);
		DragonHP.gameObject.SetActive(false);
		this.Lbl_VS_Text_Center.text = "V.S";
		this.Lbl_VS_Text_Center.cachedTransform.localScale = new Vector3(40f, 40f, this.Lbl_VS_Text_Center.cachedTransform.localScale.z);
		this.S02Delegate.OnClick_Event = OnS02Click;
	}

	/// <summary>
	/// Sets the front HP bar to hp/maxhp with a floor of 0.01. For example, hp 30 of 200 gives
	/// 0.15. hp 1 of 1000 gives 0.001, which is raised to 0.01. A negative hp also lands on 0.01.
	/// </summary>
	public void SetHpAndMaxHp(int hp, int maxhp)
	{
		if (maxhp != 0)
		{
			if (hp != 0)
			{
				this.Slider_DragonHP.sliderValue = Math.Max((float)hp / (float)maxhp, 0.01f);
			}
			else
			{
				this.Slider_DragonHP.sliderValue = 0.01f;
			}
			// The HP group appears only once the bar is below full, so a fresh, undamaged target
			// keeps it hidden.
			if (this.Slider_DragonHP.sliderValue != 1f)
			{
				GlobalFunction.SetActiveCarefully(this.DragonHP.gameObject, true);
			}
			// Hides the group only when both the front bar and the trailing bar have reached the
			// floor, which lets the trailing drain finish first.
			if (this.Slider_DragonHP.sliderValue <= 0.01f && this.Slider_DragonHP2.sliderValue <= 0.01f)
			{
				this.DragonHP.gameObject.SetActive(false);
			}
		}
		else
		{
			this.Slider_DragonHP.sliderValue = 0.01f;
		}
	}

	/// <summary>
	/// Animates the trailing bar down to the front bar. The gap is split into six equal steps, or
	/// two when the front bar sits at the 0.01 floor, and one step is applied per throttled tick.
	/// For example, with trailing 1.0 and front 0.4, the gap 0.6 becomes six steps of 0.1, reaching
	/// 0.4 after about 1.2 s.
	/// </summary>
	private void Update_ShowHp()
	{
		int tickCount = Environment.TickCount;
		if (Math.Abs(tickCount - this.oldtick) > 200)
		{
			this.oldtick = tickCount;
			float f = this.Slider_DragonHP2.sliderValue - this.Slider_DragonHP.sliderValue;
			// The queue is rebuilt when the real gap is more than 0.03 larger than the remaining
			// steps cover. For example, after two steps (trailing 0.8, four 0.1 steps left), a hit
			// that drops the front bar to 0.2 makes the gap 0.6 against 0.4 planned, so the queue
			// is cleared and refilled with six steps of 0.1.
			if (this.DecHpList.Count != 0 && f - (float)this.DecHpList.Count * this.DecHpList[0] > 0.03f)
			{
				this.DecHpList.Clear();
			}
			if (this.DecHpList.Count == 0 && this.Slider_DragonHP2.sliderValue > this.Slider_DragonHP.sliderValue)
			{
				if (this.Slider_DragonHP.sliderValue != 0.01f)
				{
					f /= 6f;
					this.DecHpList.Add(f);
					this.DecHpList.Add(f);
					this.DecHpList.Add(f);
					this.DecHpList.Add(f);
					this.DecHpList.Add(f);
					this.DecHpList.Add(f);
				}
				else
				{
					f /= 2f;
					this.DecHpList.Add(f);
					this.DecHpList.Add(f);
				}
			}
			// When the trailing bar reaches the floor, subscribers are notified once and then
			// dropped, so later ticks at zero do not notify again.
			if (this.Slider_DragonHP2.sliderValue <= 0.01f)
			{
				this.DecHpList.Clear();
				if (this.OnZeroHp != null)
				{
					this.OnZeroHp();
					this.OnZeroHp = null;
				}
			}
			if (this.DecHpList.Count != 0)
			{
				// Clamping to the front bar's value keeps a step from overshooting below it.
				this.Slider_DragonHP2.sliderValue = Math.Max(this.Slider_DragonHP2.sliderValue - this.DecHpList[0], this.Slider_DragonHP.sliderValue);
				this.DecHpList.RemoveAt(0);
				// After the last step with the front bar at the floor, the trailing bar is pinned
				// to the floor and hidden.
				if (this.DecHpList.Count == 0 && this.Slider_DragonHP.sliderValue == 0.01f)
				{
					this.Slider_DragonHP2.sliderValue = 0.01f;
					this.Slider_DragonHP2.gameObject.SetActive(false);
					this.DecHpList.Clear();
				}
			}
		}
	}

	public void Update()
	{
		// Text and colours are refreshed before the HP drain step, on every frame.
		RefreshShow();
		Update_ShowHp();
	}

	public override void Open()
	{
		base.Open();
		// The treasure panel starts hidden, and ShowingTreasure is reset so the next nonzero count
		// in RefreshShow tweens it in again.
		this.Panel_Treasure.gameObject.SetActive(false);
		this.ShowingTreasure = 0;
		this.Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(false);
		// The end-battle button is hidden only when the BATTLE_DETAIL check passes, the battle is
		// a View with mission ID 1 to 3, and the NOVICENEWBIE check also passes. In every other
		// case it is shown.
		if (Main.BeginerManager.BeginerCheck(BeginerManager.TITLE.BATTLE_DETAIL, new object[0]))
		{
			if (Main.FightDataManager.BattleKind == FightDataManage.Kind.View && Main.FightDataManager.GetMissionID() >= 1 && Main.FightDataManager.GetMissionID() <= 3 && Main.BeginerManager.BeginerCheck(BeginerManager.TITLE.NOVICENEWBIE, new object[0]))
			{
				this.Btn_EndBattle_Delegate.gameObject.SetActive(false);
			}
			else
			{
				this.Btn_EndBattle_Delegate.gameObject.SetActive(true);
			}
		}
		else
		{
			this.Btn_EndBattle_Delegate.gameObject.SetActive(true);
		}
		// Outside replays, the second time sprite and the S03 counter are shown, and six widgets
		// move 15 units left. For example, S01 goes from x 95.5 to 80.5. Replays restore the base
		// positions and hide the S03 pair.
		if (Main.FightDataManager.BattleKind != FightDataManage.Kind.Replay)
		{
			this.SSprite_Time.gameObject.SetActive(false);
			this.SSprite_Time2.gameObject.SetActive(true);
			this.NS3.gameObject.SetActive(true);
			this.Lbl_S03.gameObject.SetActive(true);
			this.S01.gameObject.transform.localPosition = NewPosition(O_S01_Position);
			this.Lbl_ALive.gameObject.transform.localPosition = NewPosition(O_S01_Lbl_Position);
			this.S02.gameObject.transform.localPosition = NewPosition(O_S02_Position);
			this.Lbl_Attack.gameObject.transform.localPosition = NewPosition(O_S02_Lbl_Position);
			this.Slider_ColdDown.gameObject.transform.localPosition = NewPosition(O_Slider_ColdDown_Position);
			this.Lbl_Time.gameObject.transform.localPosition = NewPosition(O_Lbl_Time_Position);
		}
		else
		{
			this.SSprite_Time.gameObject.SetActive(true);
			this.SSprite_Time2.gameObject.SetActive(false);
			this.Lbl_S03.gameObject.SetActive(false);
			this.NS3.gameObject.SetActive(false);
			this.S01.gameObject.transform.localPosition = O_S01_Position;
			this.Lbl_ALive.gameObject.transform.localPosition = O_S01_Lbl_Position;
			this.S02.gameObject.transform.localPosition = O_S02_Position;
			this.Lbl_Attack.gameObject.transform.localPosition = O_S02_Lbl_Position;
			this.Slider_ColdDown.gameObject.transform.localPosition = O_Slider_ColdDown_Position;
			this.Lbl_Time.gameObject.transform.localPosition = O_Lbl_Time_Position;
		}
	}

	/// <summary>
	/// Returns a copy of the position moved 15 units left, with y and z unchanged.
	/// </summary>
	private Vector3 NewPosition(Vector3 Old_Position)
	{
		return new Vector3(Old_Position.x - 15f, Old_Position.y, Old_Position.z);
	}

	/// <summary>
	/// Unlike the parameterless Open, this overload only resets the treasure panel and the versus
	/// strip. It leaves the button visibility and the layout as they were.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		this.Panel_Treasure.gameObject.SetActive(false);
		this.ShowingTreasure = 0;
		this.Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(false);
	}

	public override void Close()
	{
		// The HP group is hidden before the base close in both Close overloads.
		DragonHP.gameObject.SetActive(false);
		base.Close();
	}

	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		DragonHP.gameObject.SetActive(false);
		// During a game restart, the close happens without playing the animation.
		if (Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}
		else
		{
			base.Close(AniPlayer);
		}
	}

	/// <summary>
	/// Applies to every instance, and takes effect on the next frame's RefreshShow and the next
	/// Click.
	/// </summary>
	public static void SetUIStyle(int Style)
	{
		_NowStyle = Style;
	}

	/// <summary>
	/// Both names are trimmed first, so neither may be null. In style 0, only the Left label is
	/// used: it shows the enemy name, left-pivoted at x -49, with the centre text at x -94. In
	/// style 1, the button and the strip swap positions, and the two names sit on either side of
	/// the centre text at x ±60. Any other style value hides the strip.
	/// </summary>
	public void Set_VS_Name(string player, string Enemy, bool IsAttaker, int BattleTime_Style)
	{
		player = player.Trim();
		Enemy = Enemy.Trim();
		switch (BattleTime_Style)
		{
		case 0:
			this.Btn_EndBattle.transform.localPosition = Btn_EndBattle_Original_Position;
			this.Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.transform.localPosition = Btn_EndBattle_Replay_Position;
			this.Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(true);
			this.Lbl_VS_Text_Right.cachedGameObject.SetActive(false);
			this.Lbl_VS_Text_Left.cachedGameObject.SetActive(true);
			this.Lbl_VS_Text_Left.pivot = UIWidget.Pivot.Left;
			this.Lbl_VS_Text_Left.transform.localPosition = VS_Name_Right_Battle_Position;
			this.Lbl_VS_Text_Center.transform.localPosition = VS_Name_Center_Battle_Position;
			this.Lbl_VS_Text_Left.text = Enemy;
			break;
		case 1:
			// For the attacker, the enemy is on the left and the player on the right. The appended
			// boss tag uses the label's colour markup and goes on the enemy name.
			if (IsAttaker)
			{
				if (Main.FightDataManager.DefIsboss == 1)
				{
					Enemy += "[ff0000] (BOSS)[-]";
				}
				this.Btn_EndBattle.transform.localPosition = Btn_EndBattle_Replay_Position;
				this.Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.transform.localPosition = Btn_EndBattle_Original_Position;
				this.Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(true);
				this.Lbl_VS_Text_Right.cachedGameObject.SetActive(true);
				this.Lbl_VS_Text_Left.cachedGameObject.SetActive(true);
				this.Lbl_VS_Text_Left.pivot = UIWidget.Pivot.Right;
				this.Lbl_VS_Text_Right.pivot = UIWidget.Pivot.Left;
				this.Lbl_VS_Text_Left.transform.localPosition = VS_Name_Left_Position;
				this.Lbl_VS_Text_Right.transform.localPosition = VS_Name_Right_Position;
				this.Lbl_VS_Text_Center.transform.localPosition = VS_Name_Center_Position;
				this.Lbl_VS_Text_Left.text = Enemy;
				this.Lbl_VS_Text_Right.text = player;
			}
			else
			{
				// For the defender, the Left label moves to x 60 with the enemy name and the Right
				// label moves to x -60 with the player name. The boss tag then goes on the
				// player's name.
				if (Main.FightDataManager.DefIsboss == 1)
				{
					player += "[ff0000] (BOSS)[-]";
				}
				this.Btn_EndBattle.transform.localPosition = Btn_EndBattle_Replay_Position;
				this.Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.transform.localPosition = Btn_EndBattle_Original_Position;
				this.Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(true);
				this.Lbl_VS_Text_Right.cachedGameObject.SetActive(true);
				this.Lbl_VS_Text_Left.cachedGameObject.SetActive(true);
				this.Lbl_VS_Text_Left.pivot = UIWidget.Pivot.Left;
				this.Lbl_VS_Text_Right.pivot = UIWidget.Pivot.Right;
				this.Lbl_VS_Text_Left.transform.localPosition = VS_Name_Right_Position;
				this.Lbl_VS_Text_Right.transform.localPosition = VS_Name_Left_Position;
				this.Lbl_VS_Text_Center.transform.localPosition = VS_Name_Center_Position;
				this.Lbl_VS_Text_Right.text = player;
				this.Lbl_VS_Text_Left.text = Enemy;
			}
			break;
		default:
			this.Btn_EndBattle.transform.localPosition = Btn_EndBattle_Original_Position;
			this.Sprite_VS_Text_Bg.cachedTransform.parent.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Ignores clicks whose sender is null or not a UIButtonDelegate. The action depends on the
	/// static style. Styles 0 and 1 ask for confirmation before acting, while style 2 ends the
	/// battle at once.
	/// </summary>
	private void Click(object Sender, object e)
	{
		if (Sender == null)
		{
			return;
		}
		UIButtonDelegate uIButtonDelegate = Sender as UIButtonDelegate;
		if ((UnityEngine.Object)uIButtonDelegate == (UnityEngine.Object)null)
		{
			return;
		}
		switch (_NowStyle)
		{
		case 0:
			GlobalFunction.MessageBox("放棄戰鬥", "確定放棄戰鬥?", delegate
			{
				// These listed battle kinds leave through ExitPvpBattle. Every other kind uses
				// EndBattle.
				if (Main.FightDataManager.BattleKind == FightDataManage.Kind.PVP || Main.FightDataManager.BattleKind == FightDataManage.Kind.Alliance || Main.FightDataManager.BattleKind == FightDataManage.Kind.View || Main.FightDataManager.BattleKind == FightDataManage.Kind.Challenge || Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle || Main.FightDataManager.BattleKind == FightDataManage.Kind.Education)
				{
					Main.FightDataManager.ExitPvpBattle();
				}
				else
				{
					Main.FightDataManager.EndBattle();
				}
			});
			break;
		case 1:
		default:
			if (Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle)
			{
				// Counts the troop slots with at least one unit sent. If anything was committed
				// (troops, a magic bottle or a general), the battle is finished and scored through
				// FinishBattle(false). Otherwise ExitPvpBattle is used. Both paths show the same
				// message.
				int num = 0;
				for (int i = 0; i < Main.FightDataManager.SendTotalTroopS.Length; i++)
				{
					if (Main.FightDataManager.SendTotalTroopS[i] > 0)
					{
						num++;
					}
				}
				if (num > 0 || Main.FightDataManager.MagicBottleUseNum > 0 || Main.FightDataManager.UseGeneralNum > 0)
				{
					GlobalFunction.MessageBox("放棄戰鬥", "是否結束此場戰役，並結算成果？", delegate
					{
						Main.FightDataManager.FinishBattle(false);
					});
					// Leaves the switch so that only the FinishBattle confirmation is shown.
					break;
				}
				GlobalFunction.MessageBox("放棄戰鬥", "是否結束此場戰役，並結算成果？", delegate
				{
					Main.FightDataManager.ExitPvpBattle();
				});
			}
			else
			{
				GlobalFunction.MessageBox("放棄戰鬥", "確定放棄戰鬥?", delegate
				{
					Main.FightDataManager.FinishBattle(false);
				});
			}
			break;
		case 2:
			Main.FightDataManager.EndBattle();
			break;
		}
	}

	/// <summary>
	/// Rewrites every label from the shared fight and save data on every frame. The command-value
	/// bar is ColdDown divided by N3 from parameter row 1. When N3 is 0 or less, it divides by 1,
	/// so the raw ColdDown value is used.
	/// </summary>
	private void RefreshShow()
	{
		switch (_NowStyle)
		{
		case 0:
			this.Lbl_EndBattle_Text.text = "離開";
			GlobalFunction.SetSprite(this.SSprite_EndBattle_BG, "BTN_001_N");
			if (Main.TableManager.GetParm(1).N3 > 0)
			{
				this.Slider_ColdDown.sliderValue = Main.FightDataManager.ColdDown / (float)Main.TableManager.GetParm(1).N3;
			}
			else
			{
				this.Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / 1f;
			}
			this.Lbl_Colddown_Text.text = $"指揮值：{Main.FightDataManager.ColdDown}";
			this.Foreground.color = Color.white;
			this.Lbl_Colddown_Text.color = Color.white;
			// Tech-education missions show a fixed attack value of 20 instead of the saved maximum
			// troop attack.
			if (GlobalFunction.CheckTechEducationMission(Main.FightDataManager.GetMissionID()))
			{
				this.Lbl_Attack.text = $"{20}";
			}
			else
			{
				this.Lbl_Attack.text = $"{Main.SaveData.TroopS.Max_TroopAttack}";
			}
			this.Lbl_ALive.text = $"{0}";
			this.Lbl_Attack.color = Color.white;
			this.Lbl_S03.text = $"{Main.SaveData.MagicBottleNum}";
			this.Lbl_S03.color = ((Main.SaveData.MagicBottleNum <= 0) ? Color.red : Color.white);
			if (Main.FightDataManager.ViewTime > 100)
			{
				this.Lbl_Time.color = Color.white;
			}
			else
			{
				this.Lbl_Time.color = Color.red;
			}
			// ViewTime is divided by 20 before being split into minutes and two-digit seconds. For
			// example, 2500 becomes 125, shown as "2:05s".
			int num = Main.FightDataManager.ViewTime / 20;
			int num2 = num / 60;
			int num3 = num % 60;
			this.Lbl_Time.text = $"{num2}:{num3:00}s";
			break;
		case 2:
			this.Lbl_EndBattle_Text.text = "結束重播";
			GlobalFunction.SetSprite(this.SSprite_EndBattle_BG, "BTN_001_N");
			if (Main.TableManager.GetParm(1).N3 > 0)
			{
				this.Slider_ColdDown.sliderValue = Main.FightDataManager.ColdDown / (float)Main.TableManager.GetParm(1).N3;
			}
			else
			{
				this.Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / 1f;
			}
			this.Lbl_Colddown_Text.text = $"指揮值：{Main.FightDataManager.ColdDown}";
			this.Lbl_Attack.text = $"{Main.FightDataManager.SendTroopNumber}";
			this.Lbl_ALive.text = $"{Main.FightDataManager.AliveTroopNumber}";
			// In replays, the S03 label shows the number of bottles used, but its red/white colour
			// still follows the saved bottle count.
			this.Lbl_S03.text = $"{Main.FightDataManager.MagicBottleUseNum}";
			this.Lbl_S03.color = ((Main.SaveData.MagicBottleNum <= 0) ? Color.red : Color.white);
			if (Main.FightDataManager.SendTroopNumber > 0)
			{
				this.Lbl_Attack.color = Color.white;
			}
			else
			{
				this.Lbl_Attack.color = Color.red;
			}
			// The timer turns red once BattleTime is 600 or less.
			if (Main.FightDataManager.BattleTime > 600)
			{
				this.Lbl_Time.color = Color.white;
			}
			else
			{
				this.Lbl_Time.color = Color.red;
			}
			this.Lbl_Time.text = GlobalFunction.FrameToTimeString(Main.FightDataManager.BattleTime);
			// While Colding is set, the command bar and its text are red.
			if (Main.FightDataManager.Colding)
			{
				this.Foreground.color = Color.red;
				this.Lbl_Colddown_Text.color = Color.red;
			}
			else
			{
				this.Foreground.color = Color.white;
				this.Lbl_Colddown_Text.color = Color.white;
			}
			break;
		default:
			// Guild story battles label the button with a different text and the BTN_008_N sprite.
			// All other kinds use BTN_001_N.
			if (Main.FightDataManager.BattleKind == FightDataManage.Kind.GuildStroyBattle)
			{
				this.Lbl_EndBattle_Text.text = "評分";
				GlobalFunction.SetSprite(this.SSprite_EndBattle_BG, "BTN_008_N");
			}
			else
			{
				this.Lbl_EndBattle_Text.text = "放棄";
				GlobalFunction.SetSprite(this.SSprite_EndBattle_BG, "BTN_001_N");
			}
			if (Main.TableManager.GetParm(1).N3 > 0)
			{
				this.Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / (float)Main.TableManager.GetParm(1).N3;
			}
			else
			{
				this.Slider_ColdDown.sliderValue = (float)Main.FightDataManager.ColdDown / 1f;
			}
			this.Lbl_Colddown_Text.text = $"指揮值：{Main.FightDataManager.ColdDown}";
			this.Lbl_Attack.text = $"{Main.FightDataManager.SendTroopNumber}";
			this.Lbl_ALive.text = $"{Main.FightDataManager.AliveTroopNumber}";
			this.Lbl_S03.text = $"{Main.SaveData.MagicBottleNum}";
			this.Lbl_S03.color = ((Main.SaveData.MagicBottleNum <= 0) ? Color.red : Color.white);
			if (Main.FightDataManager.SendTroopNumber > 0)
			{
				this.Lbl_Attack.color = Color.white;
			}
			else
			{
				this.Lbl_Attack.color = Color.red;
			}
			if (Main.FightDataManager.BattleTime > 600)
			{
				this.Lbl_Time.color = Color.white;
			}
			else
			{
				this.Lbl_Time.color = Color.red;
			}
			this.Lbl_Time.text = GlobalFunction.FrameToTimeString(Main.FightDataManager.BattleTime);
			if (Main.FightDataManager.Colding)
			{
				this.Foreground.color = Color.red;
				this.Lbl_Colddown_Text.color = Color.red;
			}
			else
			{
				this.Foreground.color = Color.white;
				this.Lbl_Colddown_Text.color = Color.white;
			}
			// The panel tweens only when the count changes: in when the new count is positive, out
			// when it is zero or less.
			if (this.ShowingTreasure != Main.FightDataManager.ShowingTreasure)
			{
				this.ShowingTreasure = Main.FightDataManager.ShowingTreasure;
				this.Lbl_Treasure.text = $"{this.ShowingTreasure}";
				if (this.ShowingTreasure > 0)
				{
					GlobalFunction.TweenTargetEvent(this.Panel_Treasure.gameObject, true);
				}
				else
				{
					GlobalFunction.TweenTargetEvent(this.Panel_Treasure.gameObject, false);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Returns without acting in two cases: when the mission ID is 3 or lower and neither save flag
	/// 149 nor 153 is set, or when a battle-mutual UI exists and either its shop delegate's Tag is
	/// nonzero or IsDontContSeries is set.
	/// </summary>
	public void OnS02Click(object Sender, object e)
	{
		if (Main.FightDataManager.GetMissionID() <= 3 && !Main.SaveData.FlagS.GetFlag_Infinity(149) && !Main.SaveData.FlagS.GetFlag_Infinity(153))
		{
			return;
		}
		if (Main.UIManager.UIBattleMutual != null && (Main.UIManager.UIBattleMutual.SHOP_Sprite_bbDelegate.Tag != 0 || Main.FightDataManager.IsDontContSeries))
		{
			return;
		}
		// Tag is set to 1 before the game UI with ID 31 is shown.
		this.S02Delegate.Tag = 1;
		Main.UIManager.ShowGameUI(31, true, false);
	}
}
