/*
 * Runs several modes of the message box: closing or speeding up a treasure reveal, sending shuffle
 * and awakening requests, assigning skills from a list of cells to three launch slots, pricing a
 * purchase by buy ID, and a timed status machine that plays the treasure reveal. Update waits
 * until _UpdateTime, runs the step for _Status and then either jumps with GotoStatus or moves on
 * with NextStatus, which increments the enum, so the declared order of UIStatus sets the sequence.
 * Step delays are multiplied by m_fTreasurePlaySpeed. InstantiateTreasureObj builds TreasureAry
 * from _treasure before ShowTreasure indexes both by the same positions. The skill handlers share
 * tmpNumCell and EditMode and write straight into the static MainSceneManager.SkillLaunchData.
 */
using System;
using UnityEngine;

public partial class UI_MessageBox : UIBase
{
	/// <summary>
	/// With a treasure reveal built, a click during playback does not close the box; it speeds
	/// playback up instead. Only when the status is CloseTreasure or None does it close, mark the
	/// reveal finished and invoke the uw callback.
	/// </summary>
	private void OnCloseClick(object sender, object e)
	{
		if (this.TreasureAry != null)
		{
			// GotoStatus with a delay of 0 sets _UpdateTime to now, so Update runs the
			// ChangeTreasure step on its next frame instead of waiting out the remaining delay.
			if (this._Status == UI_MessageBox.UIStatus.ChangeTreasure)
			{
				this.GotoStatus(UI_MessageBox.UIStatus.ChangeTreasure, 0f);
			}
			if (this._Status != UI_MessageBox.UIStatus.CloseTreasure)
			{
				if (this._Status != UI_MessageBox.UIStatus.None)
				{
					// Later steps multiply their delays by this factor, so ShowTreasure's 1.5
					// seconds becomes 0.45 and ChangeTreasure's 0.5 becomes 0.15. The item tweens
					// also run at eight times speed.
					this.m_fTreasurePlaySpeed = 0.3f;
					for (int i = 0; i < this.TreasureAry.Length; i++)
					{
						this.TreasureAry[i].TScaleObj.playSpeed = 8f;
					}
					return;
				}
			}
			// Same sequence as the CloseTreasure case in Update. uw is cleared after the call so a
			// later close cannot fire it a second time.
			this.Close();
			this._IsFinishTreasurePlay = true;
			if (this.uw != null)
			{
				this.uw();
			}
			this.uw = null;
		}
		else
		{
			this.Close();
		}
	}
	private void OnCloseClick2(object sender, object e)
	{
		this.Close();
	}
	/// <summary>
	/// A Tag of zero or less, or a Tag2 of 0, makes the click do nothing. When Gold is below N4 of
	/// parameter 82, the box closes and game UI 13 opens at its diamond zone instead of sending the
	/// request.
	/// </summary>
	private void OnShuffleClick(object sender, object e)
	{
		if (this.BtnShuffleDelegate.Tag <= 0)
		{
			return;
		}
		if (this.BtnShuffleDelegate.Tag2 == 0)
		{
			return;
		}
		if (Main.SaveData.Gold < Main.TableManager.GetParm(82).N4)
		{
			this.Close();
			Main.UIManager.ShowGameUI(13, true, false);
			if (Main.UIManager.UIOnlineStore != null)
			{
				Main.UIManager.UIOnlineStore.MoveToDiamondZone_After_Animetion();
			}
			return;
		}
		// Tag is cast to ushort for the message, so it has to fit in 16 bits to reach the server
		// unchanged.
		Main.NetManage.SendMsg_016_002_005((ushort)this.BtnShuffleDelegate.Tag);
	}
	/// <summary>
	/// Tag2 of 0 marks the OK button as inactive. OnKakuseiPoint sets it to 1 once a point has been
	/// spent, so the request is only sent after at least one change.
	/// </summary>
	private void OnKakuseiOKClick(object sender, object e)
	{
		UIButtonDelegate uIButtonDelegate = sender as UIButtonDelegate;
		if (uIButtonDelegate == null)
		{
			return;
		}
		if (uIButtonDelegate.Tag2 == 0)
		{
			return;
		}
		Main.NetManage.SendMsg_016_002_004(this.KakuseiGeneral);
		Main.UIManager.CloseGameUI(14);
	}
	private void OnKakuseiPoint(object sender, object e)
	{
		UIButtonDelegate uIButtonDelegate = sender as UIButtonDelegate;
		if (uIButtonDelegate == null)
		{
			return;
		}
		if (uIButtonDelegate.Tag2 == 0)
		{
			return;
		}
		// Tag 1 raises HpPlus, 2 raises HumanPlus and 3 raises BuildingPlus. Any other tag adds
		// nothing, yet the cost below is still taken.
		switch (uIButtonDelegate.Tag)
		{
		case 1:
			this.KakuseiGeneral.HpPlus += 1;
			break;
		case 2:
			this.KakuseiGeneral.HumanPlus += 1;
			break;
		case 3:
			this.KakuseiGeneral.BuildingPlus += 1;
			break;
		}
		// In Point mode one ResetPlusVal is spent only while it is above zero. In Item mode N3 of
		// parameter 82 is subtracted from the item count on every click.
		switch (this.CurKCT)
		{
		case UI_MessageBox.KakuseiCostType.Point:
			if (this.KakuseiGeneral.ResetPlusVal > 0)
			{
				this.KakuseiGeneral.ResetPlusVal -= 1;
			}
			break;
		case UI_MessageBox.KakuseiCostType.Item:
			this.KakuseiItemNums -= (byte)Main.TableManager.GetParm(82).N3;
			break;
		}
		// Enables the OK button, then redraws the awakening UI from the modified KakuseiGeneral.
		this.BtnKakuseiOkDelegate.Tag2 = 1;
		this.SetupKakuseiUI(this.KakuseiGeneral, false);
	}
	/// <summary>
	/// UnityRankcomponents is a flat array holding UnitcellOneCount components per cell, so cell i
	/// uses indices i*UnitcellOneCount up to one less than the next multiple. With 8 per cell, cell
	/// 2 uses 16 to 23. The inner loop points the shared ChooseSkill fields at cell i's widgets by
	/// GameObject name before they are used. tmpNumCell is reset to 255, meaning no cell selected.
	/// Passing 255 selects nothing and hides every check mark.
	/// </summary>
	private void SetSkillCell(bool bEdit, byte numCell)
	{
		this.tmpNumCell = 255;
		for (int i = 0; i < this.UnitCell_List.Count; i++)
		{
			for (int j = 0; j < this.UnitcellOneCount; j++)
			{
				UnityEngine.MonoBehaviour monoBehaviour = this.UnityRankcomponents[j + this.UnitcellOneCount * i];
				string name;
				if ((name = monoBehaviour.name) != null)
				{
					switch (name)
					{
					case "Sprite_ChooseSkill_IconBG":
						this.Sprite_ChooseSkill_IconBG = (monoBehaviour as UISprite);
						break;
					case "Sprite_ChooseSkill_Icon":
						this.Sprite_ChooseSkill_Icon = (monoBehaviour as UISprite);
						break;
					case "Sprite_ChooseSkill_BG":
						// Two components on the same object share this name, so the type decides
						// which field receives it.
						if (monoBehaviour is UISprite)
						{
							this.Sprite_ChooseSkill_BG = (monoBehaviour as UISprite);
						}
						else
						{
							if (monoBehaviour is UIButtonDelegate)
							{
								this.ChooseSkill_BG_Delegate = (monoBehaviour as UIButtonDelegate);
							}
						}
						break;
					case "Label_ChooseSkill_Name":
						if (monoBehaviour is UILabel)
						{
							this.Label_ChooseSkill_Name = (monoBehaviour as UILabel);
						}
						break;
					case "Label_ChooseSkill_artical":
						if (monoBehaviour is UILabel)
						{
							this.Label_ChooseSkill_artical = (monoBehaviour as UILabel);
						}
						break;
					case "Sprite_ChooseSkill_Check":
						this.Sprite_ChooseSkill_Check = (monoBehaviour as UISprite);
						break;
					case "Sprite_ChooseSkill_BG2":
						this.Sprite_ChooseSkill_BG2 = (monoBehaviour as UISprite);
						break;
					case "Sprite_ChooseSkill_Choose":
						this.Sprite_ChooseSkill_Choose = (monoBehaviour as UISprite);
						break;
					}
				}
			}
			// Every cell's check mark is hidden first; only the selected cell's mark may be shown
			// again below.
			this.Sprite_ChooseSkill_Check.gameObject.SetActive(false);
			if (numCell == i)
			{
				this.tmpNumCell = numCell;
				// An Index of 0 means not assigned to a slot. The selected cell is marked 255 so
				// the slot handlers accept it as the skill to place. Indexes 1 to 3 stay as they
				// are.
				if (MainSceneManager.SkillLaunchData[i].Index == 0)
				{
					MainSceneManager.SkillLaunchData[i].Index = 255;
				}
				this.Sprite_ChooseSkill_Check.gameObject.SetActive(bEdit);
			}
		}
	}
	/// <summary>
	/// Each click toggles EditMode, so a second click leaves edit mode. The cell is still stored in
	/// tmpNumCell in that case, and only its check mark stays hidden.
	/// </summary>
	private void OnClickSkillCell(object sender, object e)
	{
		if (sender == null)
		{
			return;
		}
		UIButtonDelegate uIButtonDelegate = sender as UIButtonDelegate;
		this.EditMode = !this.EditMode;
		this.SetSkillCell(this.EditMode, (byte)uIButtonDelegate.Tag);
		this.SetSkillSlot(this.EditMode, MainSceneManager.SkillLaunchData);
	}
	/// <summary>
	/// Redraws the three launch slots from scratch. All icons and level labels are hidden, and the
	/// backgrounds take the choose colour in edit mode or the normal colour otherwise. Each entry
	/// whose Index is 1, 2 or 3 then fills that slot with its level and picture and resets that
	/// slot's background to normal. Entries with 0 or 255 leave the slots empty.
	/// </summary>
	private void SetSkillSlot(bool bEdit, MainSceneManager.SkillLaunchDataBase[] SkillLaunchData)
	{
		this.Sprite_SkillSetting1.gameObject.SetActive(false);
		this.Sprite_SkillSetting2.gameObject.SetActive(false);
		this.Sprite_SkillSetting3.gameObject.SetActive(false);
		this.Label_SkillSetting1_Lv.gameObject.SetActive(false);
		this.Label_SkillSetting2_Lv.gameObject.SetActive(false);
		this.Label_SkillSetting3_Lv.gameObject.SetActive(false);
		this.Sprite_ChooseSkill_Choose.gameObject.SetActive(false);
		if (bEdit)
		{
			this.Sprite_SkillSetting1_BG.color = this.SkiilSlotChooseBGColor;
			this.Sprite_SkillSetting2_BG.color = this.SkiilSlotChooseBGColor;
			this.Sprite_SkillSetting3_BG.color = this.SkiilSlotChooseBGColor;
		}
		else
		{
			this.Sprite_SkillSetting1_BG.color = this.SkiilSlotBGColor;
			this.Sprite_SkillSetting2_BG.color = this.SkiilSlotBGColor;
			this.Sprite_SkillSetting3_BG.color = this.SkiilSlotBGColor;
		}
		for (int i = 0; i < SkillLaunchData.Length; i++)
		{
			switch (SkillLaunchData[i].Index)
			{
			case 1:
				this.Sprite_SkillSetting1_BG.color = this.SkiilSlotBGColor;
				this.Label_SkillSetting1_Lv.text = "LV:" + SkillLaunchData[i].LV.ToString();
				GlobalFunction.SetSprite(this.Sprite_SkillSetting1, MainSceneManager.SkillLaunchData[i].PicName, string.Empty);
				this.Sprite_SkillSetting1.gameObject.SetActive(true);
				this.Label_SkillSetting1_Lv.gameObject.SetActive(true);
				break;
			case 2:
			{
				this.Sprite_SkillSetting2_BG.color = this.SkiilSlotBGColor;
				this.Label_SkillSetting2_Lv.text = "LV:" + SkillLaunchData[i].LV.ToString();
				GlobalFunction.SetSprite(this.Sprite_SkillSetting2, MainSceneManager.SkillLaunchData[i].PicName, string.Empty);
				this.Sprite_SkillSetting2.gameObject.SetActive(true);
				this.Label_SkillSetting2_Lv.gameObject.SetActive(true);
				break;
			}
			case 3:
				this.Sprite_SkillSetting3_BG.color = this.SkiilSlotBGColor;
				this.Label_SkillSetting3_Lv.text = "LV:" + SkillLaunchData[i].LV.ToString();
				GlobalFunction.SetSprite(this.Sprite_SkillSetting3, MainSceneManager.SkillLaunchData[i].PicName, string.Empty);
				this.Sprite_SkillSetting3.gameObject.SetActive(true);
				this.Label_SkillSetting3_Lv.gameObject.SetActive(true);
				break;
			}
		}
	}
	/// <summary>
	/// Needs a selected cell. In edit mode, every other entry holding slot 1 is cleared back to 0,
	/// so the slot holds at most one skill. The selected skill then moves to slot 1 from wherever
	/// it was. For example, if cell 2 had Index 3, the entry in slot 1 becomes 0, cell 2 becomes 1
	/// and slot 3 is left empty.
	/// </summary>
	private void OnClickSkillSlot1(object sender, object e)
	{
		if (this.tmpNumCell == 255)
		{
			return;
		}
		if (this.EditMode)
		{
			this.Sprite_SkillSetting1_BG.color = this.SkiilSlotBGColor;
			this.Sprite_SkillSetting2_BG.color = this.SkiilSlotBGColor;
			this.Sprite_SkillSetting3_BG.color = this.SkiilSlotBGColor;
			for (int i = 0; i < MainSceneManager.SkillLaunchData.Length; i++)
			{
				if (MainSceneManager.SkillLaunchData[i].Index == 1)
				{
					MainSceneManager.SkillLaunchData[i].Index = 0;
				}
			}
			// If the selected entry already had Index 1, the loop above set it to 0, so this check
			// also puts it back in slot 1.
			if (MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 0 || MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 2 || MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 3 || MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 255)
			{
				MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index = 1;
			}
		}
		// Placing a skill ends edit mode, and the 255 passed next clears the selection and check
		// marks before the slots are redrawn.
		this.EditMode = !this.EditMode;
		this.SetSkillCell(this.EditMode, 255);
		this.SetSkillSlot(this.EditMode, MainSceneManager.SkillLaunchData);
	}
	/// <summary>
	/// Same flow as OnClickSkillSlot1 for slot 2: entries holding 2 are cleared and the selected
	/// cell takes Index 2.
	/// </summary>
	private void OnClickSkillSlot2(object sender, object e)
	{
		if (this.tmpNumCell == 255)
		{
			return;
		}
		if (this.EditMode)
		{
			this.Sprite_SkillSetting1_BG.color = this.SkiilSlotBGColor;
			this.Sprite_SkillSetting2_BG.color = this.SkiilSlotBGColor;
			this.Sprite_SkillSetting3_BG.color = this.SkiilSlotBGColor;
			for (int i = 0; i < MainSceneManager.SkillLaunchData.Length; i++)
			{
				if (MainSceneManager.SkillLaunchData[i].Index == 2)
				{
					MainSceneManager.SkillLaunchData[i].Index = 0;
				}
			}
			if (MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 0 || MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 1 || MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 3 || MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 255)
			{
				MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index = 2;
			}
		}
		this.EditMode = !this.EditMode;
		this.SetSkillCell(this.EditMode, 255);
		this.SetSkillSlot(this.EditMode, MainSceneManager.SkillLaunchData);
	}
	/// <summary>
	/// Same flow as OnClickSkillSlot1 for slot 3: entries holding 3 are cleared and the selected
	/// cell takes Index 3.
	/// </summary>
	private void OnClickSkillSlot3(object sender, object e)
	{
		if (this.tmpNumCell == 255)
		{
			return;
		}
		if (this.EditMode)
		{
			this.Sprite_SkillSetting1_BG.color = this.SkiilSlotBGColor;
			this.Sprite_SkillSetting2_BG.color = this.SkiilSlotBGColor;
			this.Sprite_SkillSetting3_BG.color = this.SkiilSlotBGColor;
			for (int i = 0; i < MainSceneManager.SkillLaunchData.Length; i++)
			{
				if (MainSceneManager.SkillLaunchData[i].Index == 3)
				{
					MainSceneManager.SkillLaunchData[i].Index = 0;
				}
			}
			if (MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 0 || MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 1 || MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 2 || MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index == 255)
			{
				MainSceneManager.SkillLaunchData[(int)this.tmpNumCell].Index = 3;
			}
		}
		this.EditMode = !this.EditMode;
		this.SetSkillCell(this.EditMode, 255);
		this.SetSkillSlot(this.EditMode, MainSceneManager.SkillLaunchData);
	}
	/// <summary>
	/// Buy IDs 21 to 23 show the build-slot panel with its count text, and 24 to 30 show the
	/// train-slot panel. Each gets its price from OnlineStore with a default SaleResourceData. Any
	/// other ID leaves the panels unchanged and shows a price of 0.
	/// </summary>
	private void RefreshBuy()
	{
		int num = 0;
		switch (this._buyID)
		{
		case 21:
			this.Pnl_UpBuildS.gameObject.SetActive(true);
			this.Pnl_TrainSlot.gameObject.SetActive(false);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 21);
			this.Lbl_UpBuildS.text = this.ShowBuildSLv();
			break;
		case 22:
			this.Pnl_UpBuildS.gameObject.SetActive(true);
			this.Pnl_TrainSlot.gameObject.SetActive(false);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 22);
			this.Lbl_UpBuildS.text = this.ShowBuildSLv();
			break;
		case 23:
			this.Pnl_UpBuildS.gameObject.SetActive(true);
			this.Pnl_TrainSlot.gameObject.SetActive(false);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 23);
			this.Lbl_UpBuildS.text = this.ShowBuildSLv();
			break;
		case 24:
			this.Pnl_UpBuildS.gameObject.SetActive(false);
			this.Pnl_TrainSlot.gameObject.SetActive(true);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 24);
			break;
		case 25:
			this.Pnl_UpBuildS.gameObject.SetActive(false);
			this.Pnl_TrainSlot.gameObject.SetActive(true);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 25);
			break;
		case 26:
			this.Pnl_UpBuildS.gameObject.SetActive(false);
			this.Pnl_TrainSlot.gameObject.SetActive(true);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 26);
			break;
		case 27:
			this.Pnl_UpBuildS.gameObject.SetActive(false);
			this.Pnl_TrainSlot.gameObject.SetActive(true);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 27);
			break;
		case 28:
			this.Pnl_UpBuildS.gameObject.SetActive(false);
			this.Pnl_TrainSlot.gameObject.SetActive(true);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 28);
			break;
		case 29:
			this.Pnl_UpBuildS.gameObject.SetActive(false);
			this.Pnl_TrainSlot.gameObject.SetActive(true);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 29);
			break;
		case 30:
			this.Pnl_UpBuildS.gameObject.SetActive(false);
			this.Pnl_TrainSlot.gameObject.SetActive(true);
			num = OnlineStore.Inst.GetPriceByID(default(SaleResourceData), 30);
			break;
		}
		this.Lbl_Money.text = num.ToString();
		// The price turns red when the player's Gold cannot cover it, otherwise it takes
		// MoneyColor.
		if (Main.SaveData.Gold < num)
		{
			this.Lbl_Money.color = Color.red;
		}
		else
		{
			this.Lbl_Money.color = this.MoneyColor;
		}
	}
	/// <summary>
	/// Used count is the number of Build_LvUpS entries with a non-zero Serial. The total starts at
	/// the array length plus one and loses one for each of flags 66, 67 and 68 that is not set. For
	/// example, with length 3 and only flag 68 set, the total is 3 + 1 - 2 = 2. The total is
	/// wrapped in a yellow colour code.
	/// </summary>
	private string ShowBuildSLv()
	{
		int num = 0;
		for (int i = 0; i < (int)Main.SaveData.Build_LvUpS.Length; i++)
		{
			if (Main.SaveData.Build_LvUpS[i].Serial != 0)
			{
				num++;
			}
		}
		int num2 = (int)(Main.SaveData.Build_LvUpS.Length + 1);
		if (!Main.SaveData.FlagS.GetFlag_Infinity(68))
		{
			num2--;
		}
		if (!Main.SaveData.FlagS.GetFlag_Infinity(67))
		{
			num2--;
		}
		if (!Main.SaveData.FlagS.GetFlag_Infinity(66))
		{
			num2--;
		}
		return string.Format(CONSTSTRING.UI_MAIN_LVUP, num, "[FFFF00]" + num2);
	}
	/// <summary>
	/// Does nothing until Time.time reaches _UpdateTime. Each reveal case runs its step and
	/// schedules the next status after a delay scaled by m_fTreasurePlaySpeed.
	/// </summary>
	private void Update()
	{
		if (this._UpdateTime > Time.time)
		{
			return;
		}
		switch (this._Status)
		{
		case UI_MessageBox.UIStatus.ShowTreasure:
			if (this._treasure == null)
			{
				this.GotoStatus(UI_MessageBox.UIStatus.None, 0f);
				return;
			}
			// An empty treasure array ends the machine at None without showing anything.
			if (this._treasure.Length > 0)
			{
				float StatusTime = 1.5f * this.m_fTreasurePlaySpeed;
				this.ShowTreasure();
				this.NextStatus(StatusTime);
				return;
			}
			this.GotoStatus(UI_MessageBox.UIStatus.None, 0f);
			return;
		case UI_MessageBox.UIStatus.ChangeTreasure:
		{
			float StatusTime2 = 0.5f * this.m_fTreasurePlaySpeed;
			this.ChangeTreasure();
			this.NextStatus(StatusTime2);
			return;
		}
		case UI_MessageBox.UIStatus.FinishChangeTreasure:
		{
			float StatusTime3 = 2f * this.m_fTreasurePlaySpeed;
			this.FinishChangeTreasure();
			this.NextStatus(StatusTime3);
			return;
		}
		case UI_MessageBox.UIStatus.HideTreasure:
		{
			// Gacha reveals stop at None here, so they skip HideTreasure and the CloseTreasure
			// step that would close the box and fire uw.
			if (this.TreasureType == MsgBox_TreasureTypes.Gacha)
			{
				this.GotoStatus(UI_MessageBox.UIStatus.None, 0f);
				return;
			}
			float StatusTime4 = 0.5f * this.m_fTreasurePlaySpeed;
			this.HideTreasure();
			this.NextStatus(StatusTime4);
			return;
		}
		case UI_MessageBox.UIStatus.CloseTreasure:
			this.Close();
			this._IsFinishTreasurePlay = true;
			if (this.uw != null)
			{
				this.uw();
			}
			this.uw = null;
			break;
		// Kakusei is a resting state; the box stays in it until a handler changes the status.
		case UI_MessageBox.UIStatus.Kakusei:
			break;
		default:
			return;
		}
	}
	/// <summary>
	/// Jumps to any status. The delay is measured from now, and 0 means the next Update runs it.
	/// </summary>
	private void GotoStatus(UI_MessageBox.UIStatus Status, float StatusTime)
	{
		this._UpdateTime = Time.time + StatusTime;
		this._Status = Status;
	}
	/// <summary>
	/// Moves to the next UIStatus member by its numeric value.
	/// </summary>
	private void NextStatus(float StatusTime)
	{
		this._UpdateTime = Time.time + StatusTime;
		this._Status += 1;
	}
	/// <summary>
	/// Destroys the clones from a previous reveal, resets the speed factor to 1 and clones
	/// TScale_TreasureObj once per _treasure entry, so _treasure must be set first. Each clone's
	/// child widgets are found by name and cached in its Treasure entry. The clone is parented next
	/// to the template at local origin and starts hidden with its tween disabled.
	/// </summary>
	private void InstantiateTreasureObj(MsgBox_TreasureTypes aType = MsgBox_TreasureTypes.None)
	{
		if (this.TreasureAry != null)
		{
			for (int i = 0; i < this.TreasureAry.Length; i++)
			{
				UnityEngine.Object.Destroy(this.TreasureAry[i].TScaleObj.gameObject);
			}
		}
		this.m_fTreasurePlaySpeed = 1f;
		this.TreasureAry = new UI_MessageBox.Treasure[this._treasure.Length];
		for (int j = 0; j < this._treasure.Length; j++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.TScale_TreasureObj.gameObject) as GameObject;
			Transform transform = gameObject.transform.FindChild(Name_Sprite_Treasure);
			Transform transform2 = gameObject.transform.FindChild(Name_Lbl_Treasure);
			Transform transform3 = gameObject.transform.FindChild(Name_Sprite_EQBG);
			Transform transform4 = gameObject.transform.FindChild(Name_Sprite_EQBG2);
			Transform transform5 = gameObject.transform.FindChild(Name_Sprite_EQBG3);
			Transform transform6 = gameObject.transform.FindChild(Name_Sprite_Star1);
			Transform transform7 = gameObject.transform.FindChild(Name_Sprite_Star2);
			Transform transform8 = gameObject.transform.FindChild(Name_Sprite_Star3);
			Transform transform9 = gameObject.transform.FindChild(Name_Sprite_Army1);
			Transform transform10 = gameObject.transform.FindChild(Name_Sprite_Army2);
			this.TreasureAry[j].TScaleObj = gameObject.GetComponent<TweenScale>();
			this.TreasureAry[j].TScaleObj.playSpeed = 1f;
			this.TreasureAry[j].Texture = transform.GetComponent<UISprite>();
			this.TreasureAry[j].Text = transform2.GetComponent<UILabel>();
			this.TreasureAry[j].TextureBG = transform3.GetComponent<UISprite>();
			this.TreasureAry[j].TextureBG2 = transform5.GetComponent<UISprite>();
			this.TreasureAry[j].TextureC = transform4.GetComponent<UISprite>();
			this.TreasureAry[j].Star1 = transform6.GetComponent<UISprite>();
			this.TreasureAry[j].Star2 = transform7.GetComponent<UISprite>();
			this.TreasureAry[j].Star3 = transform8.GetComponent<UISprite>();
			this.TreasureAry[j].Army1 = transform9.GetComponent<UISprite>();
			this.TreasureAry[j].Army2 = transform10.GetComponent<UISprite>();
			Transform transform11 = gameObject.transform.FindChild(this.Name_GachaGeneral);
			this.TreasureAry[j].GeneralObj = transform11.gameObject;
			Transform transform12 = transform11.FindChild(this.Sprite_GachaGeneral.name);
			this.TreasureAry[j].GeneralIcon = transform12.GetComponent<UISprite>();
			Transform transform13 = transform11.FindChild(this.Label_GachaGeneralName.name);
			this.TreasureAry[j].GeneralName = transform13.GetComponent<UILabel>();
			Transform transform14 = transform11.FindChild(this.Label_GachaGeneralLv.name);
			this.TreasureAry[j].GeneralLV = transform14.GetComponent<UILabel>();
			Transform transform15 = transform11.FindChild(this.Sprite_GachaGeneral_back.name);
			this.TreasureAry[j].GeneralBG = transform15.GetComponent<UISprite>();
			Transform transform16 = transform11.FindChild(this.Sprite_GachaGeneralFlower01.name);
			this.TreasureAry[j].GeneralFlower1 = transform16.GetComponent<UISprite>();
			Transform transform17 = transform11.FindChild(this.Sprite_GachaGeneralFlower02.name);
			this.TreasureAry[j].GeneralFlower2 = transform17.GetComponent<UISprite>();
			Transform transform18 = transform11.FindChild(this.Sprite_GachaGeneralFlower03.name);
			this.TreasureAry[j].GeneralFlower3 = transform18.GetComponent<UISprite>();
			Transform transform19 = transform11.FindChild(this.Sprite_GachaGeneralFlower04.name);
			this.TreasureAry[j].GeneralFlower4 = transform19.GetComponent<UISprite>();
			Transform transform20 = transform11.FindChild(this.Sprite_GachaGeneralClass.name);
			this.TreasureAry[j].GeneralClass = transform20.GetComponent<UISprite>();
			Transform transform21 = transform11.FindChild(this.Sprite_GachaGeneralName.name);
			this.TreasureAry[j].GeneralNameICON = transform21.GetComponent<UISprite>();
			Transform transform22 = gameObject.transform.FindChild(Name_GachaCoin);
			this.TreasureAry[j].CoinObj = transform22.gameObject;
			this.TreasureAry[j].Coin_Script = this.TreasureAry[j].CoinObj.GetComponent<UI_CoinPrefab>();
			this.TreasureAry[j].TScaleObj.enabled = false;
			// The tween scales from (0.01, 1, 1) to one over 0.5 seconds with ease-in, so each
			// item opens horizontally when played.
			this.SetwTweenScale_Value(this.TreasureAry[j].TScaleObj, UITweener.Method.EaseIn, 0.5f, new Vector3(0.01f, 1f, 1f), Vector3.one);
			gameObject.transform.parent = this.TScale_TreasureObj.transform.parent;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.SetActive(false);
			// Only Explore reveals of chests with ChestKind 1 get a light effect. IDs 743 to 763
			// use effect 103 and IDs 764 to 907 use effect 104; any other ID gets none.
			if (aType == MsgBox_TreasureTypes.Explore)
			{
				if (this._treasure[j].ChestKind == 1)
				{
					ushort num;
					if (this._treasure[j].ID >= 743 && this._treasure[j].ID <= 763)
					{
						num = 103;
					}
					else
					{
						if (this._treasure[j].ID >= 764 && this._treasure[j].ID <= 907)
						{
							num = 104;
						}
						else
						{
							num = 0;
						}
					}
					if (num != 0)
					{
						Vector3 v = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(this.GetExploreLightPos(j));
						// The effect is placed at the item's layout position converted to camera
						// space, moved 0.1 toward the camera, and attached to the message box.
						Main.RenderManager.ShowLightObject(num, 1, Main.UIManager.UIMessageBox.gameObject.transform.position + v + new Vector3(0f, 0f, -0.1f), Main.UIManager.UIMessageBox.gameObject.transform.position + v + new Vector3(0f, 0f, -0.1f), null, Main.UIManager.UIMessageBox.gameObject);
					}
				}
			}
		}
		// Every clone is hidden with its text cleared, ready for ShowTreasure to fill and play it.
		for (int k = 0; k < this.TreasureAry.Length; k++)
		{
			this.TreasureAry[k].TScaleObj.gameObject.SetActive(false);
			this.TreasureAry[k].Text.text = string.Empty;
		}
	}
	private void SetwTweenScale_Value(TweenScale Obj, UITweener.Method Method, float Duration, Vector3 From, Vector3 To)
	{
		Obj.method = Method;
		Obj.duration = Duration;
		Obj.from = From;
		Obj.to = To;
	}
	/// <summary>
	/// Reuses the single Btn_TweenControl to play any object's tween. It sets the direction and
	/// target, then triggers the control's click.
	/// </summary>
	private void TweenTargetEvent(GameObject Obj, bool Forward)
	{
		if (Forward)
		{
			this.Btn_TweenControl.playDirection = AnimationOrTween.Direction.Forward;
		}
		else
		{
			this.Btn_TweenControl.playDirection = AnimationOrTween.Direction.Reverse;
		}
		this.Btn_TweenControl.tweenTarget = Obj;
		this.Btn_TweenControl.OnClick();
	}
	/// <summary>
	/// Uses the same grid as ShowTreasure: rows of five, with each row starting at x = -(count in
	/// row - 1) * 100. The first row sits at y 100 when there are more than five items, otherwise
	/// at 0, and the second row is 235 lower. Spacing is 320 with the Valkyria panel active,
	/// otherwise 200. For example, with 7 items, index 6 is in a two-item second row starting at
	/// -100, so it lands at (100, -135).
	/// </summary>
	private Vector3 GetExploreLightPos(int index)
	{
		int num = (Math.Min(this._treasure.Length, 5) - 1) * -100;
		int num2 = (this._treasure.Length <= 5) ? 0 : 100;
		Vector3 vector = new Vector3((float)num, (float)num2, 0f);
		if (index >= 5)
		{
			int num3 = Mathf.Max(this._treasure.Length - 5, 0);
			num = (Math.Min(num3, 5) - 1) * -100;
			num2 -= 235;
			vector = new Vector3((float)num, (float)num2, 0f);
		}
		if (this.Pnl_Valkyria.gameObject.activeSelf)
		{
			return vector + new Vector3(320f, 0f, 0f) * (float)(index % 5);
		}
		return vector + new Vector3(200f, 0f, 0f) * (float)(index % 5);
	}
	/// <summary>
	/// With no treasure, only the plain message panel is shown. Otherwise each entry is filled from
	/// its data and its flip tween is played forward. The entries are laid out in rows of five at z
	/// -5, and then the container tween and the flower decoration run.
	/// </summary>
	private void ShowTreasure()
	{
		if (this._treasure == null)
		{
			this.Pnl_Chest.gameObject.SetActive(false);
			this.Pnl_MB2.gameObject.SetActive(false);
			this.Pnl_MB3.gameObject.SetActive(false);
			this.Pnl_MB.gameObject.SetActive(true);
			this.Pnl_Valkyria.gameObject.SetActive(false);
			return;
		}
		for (int i = 0; i < this._treasure.Length; i++)
		{
			this.SetTreasureChest(ref this._treasure[i], ref this.TreasureAry[i]);
			this.TweenTargetEvent(this.TreasureAry[i].TScaleObj.gameObject, true);
		}
		if (this._treasure.Length > 0)
		{
			int num = (Math.Min(this._treasure.Length, 5) - 1) * -100;
			int num2 = (this._treasure.Length <= 5) ? 0 : 100;
			Vector3 a = new Vector3((float)num, (float)num2, -5f);
			for (int j = 0; j < this._treasure.Length; j++)
			{
				// At every fifth entry a new row starts. Its start x comes from the items left
				// after the first five, and it sits 235 below the previous row.
				if (j % 5 == 0 && j > 0)
				{
					int num3 = Mathf.Max(this._treasure.Length - 5, 0);
					num = (Math.Min(num3, 5) - 1) * -100;
					num2 -= 235;
					a = new Vector3((float)num, (float)num2, -5f);
				}
				if (this.Pnl_Valkyria.gameObject.activeSelf)
				{
					this.TreasureAry[j].TScaleObj.transform.localPosition = a + new Vector3(320f, 0f, 0f) * (float)(j % 5);
				}
				else
				{
					this.TreasureAry[j].TScaleObj.transform.localPosition = a + new Vector3(200f, 0f, 0f) * (float)(j % 5);
				}
			}
		}
		this.TweenTargetEvent(this.TScale_Treasure.gameObject, true);
		this.NeedFlower(this._treasure);
	}
}
