/*
 * Drives one message box that can show several panels: a two-button confirm, a floating tooltip,
 * and a skill quick-setting list. Each Setup method turns on one panel and hides the rest, then
 * fills labels and registers callbacks. Button clicks, wired once in Init, fire those callbacks
 * and usually close the box. OK_Event_Queue is the main shared state: Setup2 adds one action per
 * call, each OK press takes one, and Close empties it along with the other event fields. Open
 * resets the per-show flags but keeps queued actions, so anything set up before Open survives
 * until a press or Close.
 */
using System;
using System.Collections.Generic;
using GameAssets;
using UnityEngine;

public partial class UI_MessageBox
	: UIBase
{
	/// <summary>
	/// Shows the two-button panel (Pnl_MB2) with the background and hides the other panels. A null
	/// okDelegate is still queued, and OnOKClick skips it, so each call still uses up one OK press.
	/// CancelCB_Event is combined with +=, so calling this twice without a Close in between makes
	/// both cancel handlers run on one press.
	/// </summary>
	public void Setup2(string title, string okText, Action okDelegate, Action cancelDelegate)
	{
		GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);
		Pnl_Chest.gameObject.SetActive(false);
		Pnl_MB2.gameObject.SetActive(true);
		Pnl_MB3.gameObject.SetActive(false);
		Pnl_MB.gameObject.SetActive(false);
		Pnl_Valkyria.gameObject.SetActive(false);
		Pnl_CommonBuy.gameObject.SetActive(false);
		Pnl_ToolTipS.gameObject.SetActive(false);
		Pnl_Kakusei.gameObject.SetActive(false);
		Pnl_General.gameObject.SetActive(false);
		Pnl_Ask.gameObject.SetActive(false);
		Pnl_GuildSKill.gameObject.SetActive(false);
		Pnl_GeneralSkill.gameObject.SetActive(false);
		GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);
		this.Lbl_Title2.text = title;
		this.Btn_OK_Lbl2.text = okText;
		this.OK_Event_Queue.Enqueue(okDelegate);
		if (cancelDelegate != null)
		{
			this.CancelCB_Event += cancelDelegate;
		}
		// The cancel caption is always the shared constant; only the OK caption comes from the
		// caller.
		this.Btn_Cancel_Lbl2.text = CONSTSTRING.UI_COMMON_CANCEL;
		this.Btn_OK2.gameObject.SetActive(true);
		this.Btn_Cancel2.gameObject.SetActive(true);
	}

    #region SetupTipS
    /// <summary>
    /// Shows only the tooltip panel, with no background sprite. It places the tip object at a
    /// world-space point and takes its text from the mail table row MailID.
    /// </summary>
    public void SetupTipS(Vector3 point, ushort MailID)
	{
		GlobalFunction.SetActiveCarefully(this.SSprite_BG.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_Chest.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_MB2.gameObject, false);
		this.Pnl_MB3.gameObject.SetActive(false);
		GlobalFunction.SetActiveCarefully(this.Pnl_MB.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_Valkyria.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_CommonBuy.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_ToolTipS.gameObject, true);
		GlobalFunction.SetActiveCarefully(this.Pnl_Kakusei.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_General.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_Ask.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_GuildSKill.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_GeneralSkill.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_SkillSetting.gameObject, false);
		this.Obj_TipS.transform.position = point;
		// Play(true) runs the tip's animation forward from its current state each time it is
		// shown.
		this.Obj_TipS.Play(true);
		// The row is read with no null check, so MailID must exist in the mail table.
		this.Lbl_TipS.text = Main.TableManager.GetMailData(MailID).message;
	}
    #endregion

    #region SetupSkillSetting
    /// <summary>
    /// Shows only the skill-setting panel. The slots are prepared first through SetSkillSlot, then
    /// RefreshSkillLaunchData builds and fills one cell per SkillLaunchData entry.
    /// </summary>
    public void SetupSkillSetting()
	{
		GlobalFunction.SetActiveCarefully(this.SSprite_BG.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_Chest.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_MB2.gameObject, false);
		this.Pnl_MB3.gameObject.SetActive(false);
		GlobalFunction.SetActiveCarefully(this.Pnl_MB.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_Valkyria.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_CommonBuy.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_ToolTipS.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_Kakusei.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_General.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_Ask.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_GuildSKill.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_GeneralSkill.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_SkillSetting.gameObject, true);
		this.Label_SkillSetting_Title.text = "技能快捷設定";
		this.SetSkillSlot(false, MainSceneManager.SkillLaunchData);
		this.RefreshSkillLaunchData();
	}

	/// <summary>
	/// Fills one list cell per SkillLaunchData entry. The per-cell widget fields (icon, name, text,
	/// BG delegate) are shared and are reassigned on every pass of the outer loop, so SetSkillList
	/// writes into cell i only while iteration i is running.
	/// </summary>
	public void RefreshSkillLaunchData()
	{
        // Adds only the missing cells. For example, with 2 existing cells and 5 entries,
        // CreateUnitcell(3) is called; extra cells are never removed here.
        if (this.UnitCell_List.Count < MainSceneManager.SkillLaunchData.Length)
		{
			this.CreateUnitcell(MainSceneManager.SkillLaunchData.Length - this.UnitCell_List.Count);
		}
		for (int i = 0; i < this.UnitCell_List.Count; i++)
		{
			for (int j = 0; j < this.UnitcellOneCount; j++)
			{
				// UnityRankcomponents is a flat array with UnitcellOneCount components per cell.
				// For example, with 8 per cell, cell 2 uses indices 16 to 23.
				MonoBehaviour monoBehaviour = this.UnityRankcomponents[j + this.UnitcellOneCount * i];
				string key;
				// Components are told apart by their GameObject name; unknown names are ignored.
				switch (key = monoBehaviour.name)
				{
				case  "Sprite_ChooseSkill_IconBG":
					this.Sprite_ChooseSkill_IconBG = (monoBehaviour as UISprite);
					break;
				case  "Sprite_ChooseSkill_Icon":
					this.Sprite_ChooseSkill_Icon = (monoBehaviour as UISprite);
					break;
				case  "Sprite_ChooseSkill_BG":
					// One object with this name carries both a UISprite and a UIButtonDelegate, so
					// the component type decides which field it fills.
					if (monoBehaviour is UISprite)
					{
						this.Sprite_ChooseSkill_BG = (monoBehaviour as UISprite);
					}
					else if (monoBehaviour is UIButtonDelegate)
					{
						this.ChooseSkill_BG_Delegate = (monoBehaviour as UIButtonDelegate);
					}
					break;
				case  "Label_ChooseSkill_Name":
					if (monoBehaviour is UILabel)
					{
						this.Label_ChooseSkill_Name = (monoBehaviour as UILabel);
					}
					break;
				case  "Label_ChooseSkill_artical":
					if (monoBehaviour is UILabel)
					{
						this.Label_ChooseSkill_artical = (monoBehaviour as UILabel);
					}
					break;
				case  "Sprite_ChooseSkill_Check":
					this.Sprite_ChooseSkill_Check = (monoBehaviour as UISprite);
					break;
				case  "Sprite_ChooseSkill_BG2":
					this.Sprite_ChooseSkill_BG2 = (monoBehaviour as UISprite);
					break;
				case  "Sprite_ChooseSkill_Choose":
					this.Sprite_ChooseSkill_Choose = (monoBehaviour as UISprite);
					break;
				}
			}
			// The tag stores the cell index, so OnClickSkillCell can tell which SkillLaunchData
			// entry was clicked.
			this.ChooseSkill_BG_Delegate.Tag = i;
			this.SetSkillList(MainSceneManager.SkillLaunchData[i].Kind, MainSceneManager.SkillLaunchData[i].ID, MainSceneManager.SkillLaunchData[i].LV, i);
			// Plain assignment replaces the handler, so refreshing again does not stack click
			// handlers.
			this.ChooseSkill_BG_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClickSkillCell);
		}
	}

	/// <summary>
	/// Writes the icon, name and description of the current cell based on SkillKind: 1 is a fixed
	/// skill whose level comes from save data, 2 is a guild skill, and 3 is a hero coin's attack
	/// skill. Any other kind leaves the cell's widgets unchanged.
	/// </summary>
	private void SetSkillList(byte SkillKind, ushort SkillID, byte SkillLV, int Index)
	{
		switch (SkillKind)
		{
		case 1:
		{
			GlobalFunction.SetSprite(this.Sprite_ChooseSkill_Icon, "GS_014", string.Empty);
			this.Label_ChooseSkill_Name.text = string.Format("{0} LV{1}", "燄之龍息", Main.SaveData.DSkillLv);
			EffectData effectData = Main.TableManager.GetEffectData((ushort)SkillID);
			// The effect's explain value is converted to ushort and used as a mail-table key to
			// get the description.
			this.Label_ChooseSkill_artical.text = Main.TableManager.GetMailData(Convert.ToUInt16(effectData.explain)).message;
			break;
		}
		case 2:
		{
			// Without a guild the cell is left untouched, so its widgets keep whatever they showed
			// before.
			if (Main.SaveData.GuildID <= 0)
			{
				return;
			}
			// The guild skill table is keyed one higher than SkillID, while ActiveSkill is indexed
			// by SkillID itself. For example, SkillID 0 reads table row 1 and ActiveSkill[0].
			GuildSkillData guildSkillData = Main.TableManager.GetGuildSkillData((ushort)(SkillID + 1));
			GlobalFunction.SetSprite(this.Sprite_ChooseSkill_Icon, guildSkillData.PicName, string.Empty);
			this.Label_ChooseSkill_Name.text = guildSkillData.SkillName;
			// The effect row is the skill's base effect ID plus the current level minus one. For
			// example, a base of 500 at Lv 3 reads effect 502.
			EffectData effectData2 = Main.TableManager.GetEffectData((ushort)((int)guildSkillData.SkillID + (int)(Main.SaveData.GuildInfo.Base.ActiveSkill[(int)SkillID].Lv - 1)));
			MailData mailData = Main.TableManager.GetMailData(effectData2.explain);
			// The trimmed mail text uses the effect ID as its {0} placeholder before
			// GlobalFunction.FormatString post-processes it.
			string text = GlobalFunction.FormatString(string.Format(mailData.message.Trim(), effectData2.ID));
			this.Label_ChooseSkill_artical.text = text;
			break;
		}
		case 3:
		{
			// Here SkillID is an index into the player's hero coin bag, not a table key.
			RDBHeroCoin rDBHeroCoin = Main.SaveData.CoinBag.CoinS[(int)SkillID];
			GlobalFunction.SetSprite(this.Sprite_ChooseSkill_Icon, rDBHeroCoin.GetHeroData().PicName, string.Empty);
			HeroData heroData = Main.TableManager.GetHeroData(rDBHeroCoin.ID);
			this.Label_ChooseSkill_Name.text = heroData.HeroName;
			EffectData effectData3 = Main.TableManager.GetEffectData(rDBHeroCoin.GetAtkSkillID());
			this.Label_ChooseSkill_artical.text = Main.TableManager.GetMailData(effectData3.explain).message.Trim();
			break;
		}
		}
	}
    #endregion

    /// <summary>
    /// Sets the boost button's cost label again from the manager or UI that owns the cost named by
    /// RefreshBoost. If that source is null, the old text stays.
    /// </summary>
    public void Check_RefreshBoost()
	{
		if (this.RefreshBoost == UI_MessageBox.BoostKind.None)
		{
			return;
		}
		switch (this.RefreshBoost)
		{
		case UI_MessageBox.BoostKind.BuildBuilding:
			if (Main.BuildingManager != null)
			{
				this.Btn_Boost_Num.text = Main.BuildingManager.Get_LowCostForBuild().ToString();
				GlobalFunction.SetSprite(this.SSprite_BuyStoneIcon, "ICON_009", string.Empty);
			}
			break;
		case UI_MessageBox.BoostKind.TroopUpgrading:
			if (Main.UIManager.UITroop != null)
			{
				this.Btn_Boost_Num.text = Main.UIManager.UITroop.BoostUpgradeMoney.ToString();
				GlobalFunction.SetSprite(this.SSprite_BuyStoneIcon, "ICON_009", string.Empty);
			}
			break;
		case UI_MessageBox.BoostKind.TroopTraining:
			if (Main.UIManager.UITroop != null)
			{
				this.Btn_Boost_Num.text = Main.UIManager.UITroop.BoostTrainMoney.ToString();
				GlobalFunction.SetSprite(this.SSprite_BuyStoneIcon, "ICON_009", string.Empty);
			}
			break;
		case UI_MessageBox.BoostKind.BuidingUpgradeOrTechUnlock:
			if (Main.UIManager.UILvupDetail != null)
			{
				this.Btn_Boost_Num.text = Main.UIManager.UILvupDetail.NeedCostMoney().ToString();
				GlobalFunction.SetSprite(this.SSprite_BuyStoneIcon, "ICON_009", string.Empty);
			}
			break;
		case UI_MessageBox.BoostKind.TroopUpgrade:
			if (Main.UIManager.UITroop != null)
			{
				this.Btn_Boost_Num.text = Main.UIManager.UITroop.NeedCostMoney().ToString();
				GlobalFunction.SetSprite(this.SSprite_BuyStoneIcon, "ICON_009", string.Empty);
			}
			break;
		case UI_MessageBox.BoostKind.ExploreFood:
			if (Main.UIManager.UIExplore != null)
			{
				this.Btn_Boost_Num.text = Main.UIManager.UIExplore.NeedCostMoney(0).ToString();
				// ExploreFood reads cost kind 0 and uses a different icon from every other case,
				// which all use ICON_009.
				GlobalFunction.SetSprite(this.SSprite_BuyStoneIcon, "ICON_008", string.Empty);
			}
			break;
		case UI_MessageBox.BoostKind.ExploreStone:
			if (Main.UIManager.UIExplore != null)
			{
				this.Btn_Boost_Num.text = Main.UIManager.UIExplore.NeedCostMoney(1).ToString();
				GlobalFunction.SetSprite(this.SSprite_BuyStoneIcon, "ICON_009", string.Empty);
			}
			break;
		}
		// At dragon level 4 or below, troop training shows a fixed text instead of a number unless
		// either beginner check passes. That text is not "0", so the box stays open in this case.
		if ((int)Main.SaveData.DrogenLv <= 4 && this.RefreshBoost == UI_MessageBox.BoostKind.TroopTraining && !Main.BeginerManager.BeginerCheck(BeginnerGoalType.BTN1A, new object[0]) && !Main.BeginerManager.BeginerCheck(BeginnerGoalType.BH2, new object[0]))
		{
			this.Btn_Boost_Num.text = "免費";
		}
		else if (this.Btn_Boost_Num.text == "0")
		{
			this.Close();
		}
	}

	/// <summary>
	/// Resets the per-show state. The callback queue and events are not cleared here; Close does
	/// that.
	/// </summary>
	public override void Open()
	{
		base.Open();
		this._IsFinishTreasurePlay = false;
		this.mCloseCBAct = null;
		this._UpdateTime = 0f;
		this._Status = UI_MessageBox.UIStatus.None;
		this.IsClicked = false;
		this.Lbl_BuyFood_Num.cachedTransform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same reset as the parameterless Open, for an animated open.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		this._IsFinishTreasurePlay = false;
		this.mCloseCBAct = null;
		this._UpdateTime = 0f;
		this._Status = UI_MessageBox.UIStatus.None;
		this.IsClicked = false;
		this.Lbl_BuyFood_Num.cachedTransform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Undoes everything a Setup or treasure display changed, so the next Setup starts from
	/// defaults. Every callback and the OK queue are dropped, the treasure label is re-centred, and
	/// all treasure tweens go back to speed 1.
	/// </summary>
	public override void Close()
	{
		base.Close();
		this.Lbl_Treasure.pivot = UIWidget.Pivot.Center;
		this.Lbl_Treasure.cachedTransform.localPosition = UI_MessageBox.NORMAL_TREASURE_LABEL_POSITION;
		this._UpdateTime = 0f;
		this._Status = UI_MessageBox.UIStatus.None;
		// IsClicked is true after closing and false after opening.
		this.IsClicked = true;
		this.OK_Event_Queue.Clear();
		this.CancelCB_Event = null;
		this.Boost_Event = null;
		this.Back_Event = null;
		this.Ok_Event = null;
		this.SSprite_WirteBG_Delegate.OnClick_Event = null;
		this.SSprite_BG_Delegate.OnClick_Event = null;
		this.SSprite_Base_Delegate.OnClick_Event = null;
		this.SSprite_BG.enabled = true;
		if (this._treasure != null)
		{
			this._treasure = null;
		}
		this._buyID = 0;
		this.TreasureType = MsgBox_TreasureTypes.None;
		this.m_fTreasurePlaySpeed = 1f;
		if (this.TreasureAry != null)
		{
			for (int i = 0; i < this.TreasureAry.Length; i++)
			{
				this.TreasureAry[i].TScaleObj.playSpeed = 1f;
			}
		}
		this.Lbl_BuyFood_Num.cachedTransform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// During a game restart the box closes at once without the animation; otherwise it animates.
	/// The reset that follows matches the other Close.
	/// </summary>
	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		if (Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}
		else
		{
			base.Close(AniPlayer);
		}
		this.Lbl_Treasure.pivot = UIWidget.Pivot.Center;
		this.Lbl_Treasure.cachedTransform.localPosition = UI_MessageBox.NORMAL_TREASURE_LABEL_POSITION;
		this._UpdateTime = 0f;
		this._Status = UI_MessageBox.UIStatus.None;
		this.IsClicked = true;
		this.OK_Event_Queue.Clear();
		this.CancelCB_Event = null;
		this.Boost_Event = null;
		this.Back_Event = null;
		this.Ok_Event = null;
		this.SSprite_WirteBG_Delegate.OnClick_Event = null;
		this.SSprite_BG_Delegate.OnClick_Event = null;
		this.SSprite_Base_Delegate.OnClick_Event = null;
		this.SSprite_BG.enabled = true;
		if (this._treasure != null)
		{
			this._treasure = null;
		}
		this._buyID = 0;
		this.TreasureType = MsgBox_TreasureTypes.None;
		this.m_fTreasurePlaySpeed = 1f;
		if (this.TreasureAry != null)
		{
			for (int i = 0; i < this.TreasureAry.Length; i++)
			{
				this.TreasureAry[i].TScaleObj.playSpeed = 1f;
			}
		}
		this.Lbl_BuyFood_Num.cachedTransform.parent.gameObject.SetActive(false);
	}

    /// <summary>
    /// Wires every button once. The main buttons use +=, so running this a second time would make
    /// each of them fire its handler twice. Later buttons use plain assignment.
    /// </summary>
    private void Init()
	{
		if (this.OK_Event_Queue == null)
		{
			// The queue is created lazily here, so Setup2 and the OK handlers rely on Init having
			// run first.
			this.OK_Event_Queue = new Queue<Action>();
		}
		this.Btn_Ruby.gameObject.SetActive(false);
		this.Btn_OK_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnOKClick);
		this.Btn_Cancel_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnCancelClick);
		this.Btn_Boost_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnBoostClick);
		this.Btn_Back_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnBackClick);
		this.Btn_Buy_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnBuyClick);
		this.Btn_OK_Delegate2.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnOKClick2);
		// All three cancel buttons share OnCancelClick, and the third OK button shares OnOKClick.
		// Only the second OK button uses OnOKClick2, which never closes the box.
		this.Btn_Cancel_Delegate2.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnCancelClick);
		this.Btn_OK3_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnOKClick);
		this.Btn_Cancel3_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnCancelClick);
		this.Btn_Buy_Back_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnBackClick);
		this.Btn_SkillSetting_Back_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnBackClick);
		this.InitTreasePrefab();
		this.Valkyria_Label_Congratulations.text = "恭喜你獲得寶箱";
		GlobalFunction.SetSprite(this.Valkyria_Sprite, "Valkyrja", string.Empty);
		this.Valkyria_Sprite.type = UISprite.Type.Simple;
		this.Valkyria_Sprite.MakePixelPerfect();
		// The treasure tween grows from 0.01 scale to full size with an ease-out over 0.5.
		base.SetwTweenScale_Value(this.TScale_Treasure, UITweener.Method.EaseOut, 0.5f, new Vector3(0.01f, 0.01f, 1f), Vector3.one);
		GlobalFunction.SetActiveCarefully(this.Pnl_Kakusei.gameObject, false);
		this.BtnKakuseiBackDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnCloseClick);
		this.BtnShuffleDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnShuffleClick);
		this.BtnKakuseiOkDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnKakuseiOKClick);
		// The three point buttons share one handler and are told apart by Tag 1, 2 and 3.
		this.BtnHpDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnKakuseiPoint);
		this.BtnHpDelegate.Tag = 1;
		this.BtnUDDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnKakuseiPoint);
		this.BtnUDDelegate.Tag = 2;
		this.BtnBDDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnKakuseiPoint);
		this.BtnBDDelegate.Tag = 3;
		this.Label_KakuseiTitle.text = "覺醒";
		this.Label_shuffle.text = "重新配點";
		this.Label_K_Ok.text = "確定";
		// Parameter row 82 supplies the shared cost count (N3), the re-assign cost (N4) and the
		// item whose icon (N2) all three buttons show.
		RParm parm = Main.TableManager.GetParm(82);
		// Each bonus is the product of the same column in rows 83 and 38. For example, 10 times 5
		// shows +50.
		this.Label_HpTitle.text = string.Format("生命值 +{0}", Main.TableManager.GetParm(83).N1 * Main.TableManager.GetParm(38).N1);
		this.Label_UDTitle.text = string.Format("對人攻擊力 +{0}", Main.TableManager.GetParm(83).N2 * Main.TableManager.GetParm(38).N2);
		this.Label_BDTitle.text = string.Format("對建築物攻擊力 +{0}", Main.TableManager.GetParm(83).N3 * Main.TableManager.GetParm(38).N3);
		this.Label_HpBtnCount.text = parm.N3.ToString();
		this.Label_UDBtnCount.text = parm.N3.ToString();
		this.Label_BDBtnCount.text = parm.N3.ToString();
		this.Label_Reassortment.text = parm.N4.ToString();
		GlobalFunction.SetSprite(this.Sprite_HpBtnIcon, Main.TableManager.GetItemData((ushort)parm.N2).IconName, string.Empty);
		GlobalFunction.SetSprite(this.Sprite_UDBtnIcon, Main.TableManager.GetItemData((ushort)parm.N2).IconName, string.Empty);
		GlobalFunction.SetSprite(this.Sprite_BDBtnIcon, Main.TableManager.GetItemData((ushort)parm.N2).IconName, string.Empty);
		GlobalFunction.SetActiveCarefully(this.Pnl_General.cachedGameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_GeneralSkill.gameObject, false);
		GlobalFunction.SetActiveCarefully(this.Pnl_SkillSetting.gameObject, false);
		this.Btn_General_Back.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnCloseClick);
		this.Btn_General1Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnChangeGeneralClick);
		this.Btn_General2Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnChangeGeneralClick);
		this.Btn_General3Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnChangeGeneralClick);
		this.Btn_General4Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnChangeGeneralClick);
		this.Label_GeneralSkill_Explain.text = "技能分成針對將領、部隊、系列兵種 \n將領出場後技能加成效果才會出現";
		GlobalFunction.SetSprite(this.Sprite_GeneralSkill_General_Icon, "PR009", string.Empty);
		this.Label_GeneralSkill_General_Explain.text = "針對出場的[ffff00]將領[-]提升能力";
		GlobalFunction.SetSprite(this.Sprite_GeneralSkill_Unit_Icon, "PR002", string.Empty);
		this.Label_GeneralSkill_Unit_Explain.text = "針對有此圖示的[ffff00]系列兵種[-]提升能力[B8B8B8](例如：槍兵類兵種)[-]";
		GlobalFunction.SetSprite(this.Sprite_GeneralSkill_Troop_Icon, "P021", string.Empty);
		this.Label_GeneralSkill_Troop_Explain.text = "針對圖像顯示的[ffff00]部隊[-]提升能力\n[B8B8B8](例如：一階魔法師部隊)[-]";
		this.Lbl_GeneralSell.text = "販賣將領";
		this.Lbl_GeneralMixture.text = "強化";
		this.Lbl_ExpandG_Bag.text = "擴增背包";
		// GeneralBtn is the grandparent of the expand-bag label, two transforms up, and starts
		// hidden.
		this.GeneralBtn = this.Lbl_ExpandG_Bag.gameObject.transform.parent.parent.gameObject;
		GlobalFunction.SetActiveCarefully(this.GeneralBtn, false);
		GlobalFunction.SetActiveCarefully(this.Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
		// Tags 1 to 3 pick the branch in OnGeneralFunClick.
		this.Btn_GeneralSellDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnGeneralFunClick);
		this.Btn_GeneralSellDelegate.Tag = 1;
		this.Btn_GeneralMixtureDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnGeneralFunClick);
		this.Btn_GeneralMixtureDelegate.Tag = 2;
		this.Btn_ExpandG_BagDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnGeneralFunClick);
		this.Btn_ExpandG_BagDelegate.Tag = 3;
		this.Label_AskTitle.text = "[FF4646]警告";
		this.Label_AskContent.text = "做為素材的將領將會消失，確定要繼續嗎?";
		this.BtnAskOkDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnAskOkClick);
		this.BtnAskCancelDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnCloseClick);
		GlobalFunction.SetSprite(this.Sprite_AskGeneralBD2, "PR008", string.Empty);
		// Keeps the slot background's authored color as the normal color and sets yellow as the
		// chosen color.
		this.SkiilSlotBGColor = this.Sprite_SkillSetting1_BG.color;
		this.SkiilSlotChooseBGColor = Color.yellow;
		this.Btn_SkillSetting1_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClickSkillSlot1);
		this.Btn_SkillSetting2_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClickSkillSlot2);
		this.Btn_SkillSetting3_Delegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClickSkillSlot3);
	}

	/// <summary>
	/// Builds the TreasurePrefab value from the scene's treasure widgets and starts it hidden, with
	/// its scale tween disabled.
	/// </summary>
	private void InitTreasePrefab()
	{
		this.TreasurePrefab = default(UI_MessageBox.Treasure);
		this.TreasurePrefab.TScaleObj = this.TScale_TreasureObj;
		this.TreasurePrefab.Texture = this.Sprite_Treasure;
		this.TreasurePrefab.Text = this.Lbl_Treasure;
		this.TreasurePrefab.TextureBG = this.Sprite_EQBG;
		this.TreasurePrefab.TextureBG2 = this.Sprite_EQBG3;
		this.TreasurePrefab.TextureC = this.Sprite_EQBG2;
		this.TreasurePrefab.Star1 = this.Sprite_Star1;
		this.TreasurePrefab.Star2 = this.Sprite_Star2;
		this.TreasurePrefab.Star3 = this.Sprite_Star3;
		this.TreasurePrefab.Army1 = this.Sprite_Army1;
		this.TreasurePrefab.Army2 = this.Sprite_Army2;
		this.TreasurePrefab.TScaleObj.gameObject.SetActive(false);
		this.TreasurePrefab.TScaleObj.enabled = false;
		this.TreasurePrefab.GeneralIcon = this.Sprite_GachaGeneral;
		this.TreasurePrefab.GeneralBG = this.Sprite_GachaGeneral_back;
		this.TreasurePrefab.GeneralName = this.Label_GachaGeneralName;
		this.TreasurePrefab.GeneralLV = this.Label_GachaGeneralLv;
		this.TreasurePrefab.GeneralFlower1 = this.Sprite_GachaGeneralFlower01;
		this.TreasurePrefab.GeneralFlower2 = this.Sprite_GachaGeneralFlower02;
		this.TreasurePrefab.GeneralFlower3 = this.Sprite_GachaGeneralFlower03;
		this.TreasurePrefab.GeneralFlower4 = this.Sprite_GachaGeneralFlower04;
		this.TreasurePrefab.GeneralClass = this.Sprite_GachaGeneralClass;
		this.TreasurePrefab.GeneralNameICON = this.Sprite_GachaGeneralName;
		this.TreasurePrefab.CoinObj = this.CoinScript.gameObject;
		this.TreasurePrefab.Coin_Script = this.CoinScript;
	}

	/// <summary>
	/// The box closes after the buy callback only if the common-buy panel is still active, so the
	/// callback can keep it open by hiding that panel.
	/// </summary>
	private void OnBuyClick(object sender, object e)
	{
		if (this.Ok_Event != null)
		{
			this.Ok_Event();
		}
		if (this.Pnl_CommonBuy.gameObject.activeSelf)
		{
			this.Close();
		}
	}

    private void OnOKClick(object sender, object e)
	{
		// Each OK press takes exactly one queued action. Queue.Dequeue throws
		// InvalidOperationException if the queue is empty.
		Action action = this.OK_Event_Queue.Dequeue();
		if (action != null)
		{
			action();
		}
		// The box closes only when no actions are left and no boost is pending. Two queued actions
		// therefore need two presses.
		if (this.OK_Event_Queue.Count == 0 && this.Boost_Event == null)
		{
			this.Close();
		}
		// This runs after Close, which does not reset Lbl_Message. A shortage message still sends
		// the player to the store's diamond section.
		if (this.Lbl_Message.text.Equals(CONSTSTRING.UI_HINT_UPGRADECLICK_006) || this.Lbl_Message.text.Equals("鑽石不足"))
		{
			// Dont_Open_Shop skips the store jump once and is then cleared.
			if (Dont_Open_Shop)
			{
				Dont_Open_Shop = false;
			}
			else
			{
				if (Main.UIManager.UIOnlineStore == null)
				{
					// UI 13 is shown here only to create the store when it does not exist yet.
					Main.UIManager.ShowGameUI(13, true, false);
				}
				if (Main.UIManager.UIOnlineStore.gameObject.activeInHierarchy)
				{
					if (Main.UIManager.UIOnlineStore != null)
					{
						Main.UIManager.UIOnlineStore.MoveToDiamondZone();
					}
				}
				else
				{
					// When the store is not visible, it is opened and the scroll uses the variant
					// that waits for the opening animation.
					Main.UIManager.ShowGameUI(13, true, false);
					if (Main.UIManager.UIOnlineStore != null)
					{
						Main.UIManager.UIOnlineStore.MoveToDiamondZone_After_Animetion();
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs one queued action like OnOKClick, but never closes the box and never opens the store.
	/// </summary>
	private void OnOKClick2(object sender, object e)
	{
		Action action = this.OK_Event_Queue.Dequeue();
		if (action != null)
		{
			action();
		}
	}

	/// <summary>
	/// Passes the clicked button's Tag as a ushort to GeneralChange_Event, then always closes, even
	/// with no listener.
	/// </summary>
	private void OnChangeGeneralClick(object sender, object e)
	{
		UIButtonDelegate uibuttonDelegate = sender as UIButtonDelegate;
		if (uibuttonDelegate == null)
		{
			return;
		}
		if (this.GeneralChange_Event != null)
		{
			this.GeneralChange_Event((ushort)uibuttonDelegate.Tag);
		}
		this.Close();
	}

	private void OnCancelClick(object sender, object e)
	{
		// Runs every handler combined by Setup2. Close then clears them all.
		if (this.CancelCB_Event != null)
		{
			this.CancelCB_Event();
		}
		this.Close();
	}

	/// <summary>
	/// Starts the skill transfer on the general UI and leaves this box open.
	/// </summary>
	private void OnAskOkClick(object sender, object e)
	{
		UIButtonDelegate uibuttonDelegate = sender as UIButtonDelegate;
		if (uibuttonDelegate == null)
		{
			return;
		}
		Main.UIManager.UIGeneralCommon.DoTransSkill();
	}

    #region OnGeneralFunClick
    /// <summary>
    /// Runs the general-panel action picked by the button's Tag. Tags 1 and 2 close the box
    /// afterwards, tag 3 returns without closing, and unknown tags just close.
    /// </summary>
    private void OnGeneralFunClick(object sender, object e)
    {
        UIButtonDelegate uibuttonDelegate = sender as UIButtonDelegate;
        if (uibuttonDelegate == null)
        {
            return;
        }
        switch (uibuttonDelegate.Tag)
        {
            case 1:
                // If UIGeneral does not exist yet, UI 74 is shown and closed right away so the
                // instance exists before its sell handler runs.
                if (Main.UIManager.UIGeneral == null)
                {
                    Main.UIManager.ShowGameUI(74, true, false);
                    Main.UIManager.CloseGameUI(74);
                }
                Main.UIManager.UIGeneral.OnSellClick(new object(), null);
                break;
            case 2:
                Main.UIManager.ShowGameUI(74, true, false);
                Main.UIManager.UIGeneral.OpenMixtureTab();
                break;
            case 3:
                // The bag expansion runs only when Tag2 is 1; in both cases the box stays open.
                if (uibuttonDelegate.Tag2 == 1)
                {
                    if (Main.UIManager.UIGeneral == null)
                    {
                        Main.UIManager.ShowGameUI(74, true, false);
                        Main.UIManager.CloseGameUI(74);
                    }
                    Main.UIManager.UIGeneral.OnBagPlusClick(new object(), null);
                }
                return;
            default:
                break;
        }
        this.Close();
    }
    #endregion

    /// <summary>
    /// Boost_Event fires once and is then cleared, so a second press does nothing until it is set
    /// again. Clearing it also lets a later OK press close the box.
    /// </summary>
    private void OnBoostClick(object sender, object e)
	{
		if (this.Boost_Event != null)
		{
			this.Boost_Event();
			this.Boost_Event = null;
		}
		this.RefreshBoost = UI_MessageBox.BoostKind.BuildBuilding;
		int key = 0;
		// The analytics event is logged only when the label is an integer. The fixed free-training
		// text does not parse, so nothing is logged for it.
		if (int.TryParse(this.Btn_Boost_Num.text, out key))
		{
			GoogleAnalytics.instance.LogEvent("Event", "消耗鑽石", "介面消費", "一鍵消費", key, null);
		}
	}

	/// <summary>
	/// Runs Back_Event, resets RefreshBoost to BuildBuilding, sets OldSkillLaunchData to the
	/// current SkillLaunchData, and closes.
	/// </summary>
	private void OnBackClick(object sender, object e)
	{
		if (this.Back_Event != null)
		{
			this.Back_Event();
		}
		this.RefreshBoost = UI_MessageBox.BoostKind.BuildBuilding;
		MainSceneManager.OldSkillLaunchData = MainSceneManager.SkillLaunchData;
		this.Close();
	}
}
