/*
 * Each public method puts this message box into one mode: it switches every sub-panel off except
 * the one it needs, hides or shows the shared buttons, and fills that mode's labels and sprites,
 * so any one mode fully replaces the one before it. Setup is the plain confirm dialog, with the OK
 * callback queued in OK_Event_Queue and the cancel callback added to uo. CreateUnitcell clones a
 * template cell into a grid and gathers every cell's MonoBehaviours into one flat list. Nested
 * enums and the Treasure struct give the modes shared names and per-slot widget groups.
 */
using RDBGeneralSpaceType = RDBGeneralSpace;
using UnityEngine;
using System.Collections.Generic;

public partial class UI_MessageBox : UIBase {

	/// <summary>
	/// Shows the plain Pnl_MB panel with fixed text saying the general bag is full,
	/// OK/Cancel/Boost/Back hidden, and GeneralBtn shown in their place.
	/// </summary>
	public void SetupGeneralBtn(){
		GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);
		Pnl_Chest.gameObject.SetActive(false);
		Pnl_MB2.gameObject.SetActive(false);
		Pnl_MB3.gameObject.SetActive(false);
		Pnl_MB.gameObject.SetActive(true);
		Pnl_Valkyria.gameObject.SetActive(false);
		Pnl_CommonBuy.gameObject.SetActive(false);
		Pnl_ToolTipS.gameObject.SetActive(false);
		Pnl_Kakusei.gameObject.SetActive(false);
		Pnl_General.gameObject.SetActive(false);
		Pnl_Ask.gameObject.SetActive(false);
		Pnl_GuildSKill.gameObject.SetActive(false);
		Pnl_GeneralSkill.gameObject.SetActive(false);
		GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

		Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);

		Lbl_Title.text = "訊息";
		Lbl_Message.text = "將領背包已滿";

		Btn_OK.gameObject.SetActive(false);
		Btn_Cancel.gameObject.SetActive(false);
		Btn_Boost.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(false);
		
		GlobalFunction.SetActiveCarefully(GeneralBtn, true);
		GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);

		// Both lines ask CanExpandG_Bag separately: when expansion is not possible the expand
		// sprite turns gray and Tag2 becomes 0, otherwise white and 1.
		Sprite_ExpandG_Bag.color = !GlobalFunction.CanExpandG_Bag() ? GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR : Color.white;
		Btn_ExpandG_BagDelegate.Tag2 = !GlobalFunction.CanExpandG_Bag() ? 0 : 1;
	}
	/// <summary>
	/// Shows only Pnl_Ask and fills it from the saved general at aGeneralIdx in
	/// GeneralBag.GeneralS, with all four shared buttons hidden.
	/// </summary>
	public void SetAskUI(ushort aGeneralIdx){
		GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);
		Pnl_Chest.gameObject.SetActive(false);
		Pnl_MB2.gameObject.SetActive(false);
		Pnl_MB3.gameObject.SetActive(false);
		Pnl_MB.gameObject.SetActive(false);
		Pnl_Valkyria.gameObject.SetActive(false);
		Pnl_CommonBuy.gameObject.SetActive(false);
		Pnl_ToolTipS.gameObject.SetActive(false);
		Pnl_Kakusei.gameObject.SetActive(false);
		Pnl_General.gameObject.SetActive(false);
		Pnl_Ask.gameObject.SetActive(true);
		Pnl_GuildSKill.gameObject.SetActive(false);
		Pnl_GeneralSkill.gameObject.SetActive(false);
		GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

		Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);

		Btn_OK.gameObject.SetActive(false);
		Btn_Cancel.gameObject.SetActive(false);
		Btn_Boost.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(false);
		
		GlobalFunction.SetActiveCarefully(GeneralBtn, false);
		GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
		RDBGeneralSpaceType rdb = Main.SaveData.GeneralBag.GeneralS[aGeneralIdx];
		GlobalFunction.SetGeneralStyle(rdb.GeneralID, null, null, null, null, null, Sprite_AskGeneralClass, Sprite_AskGeneral,null, Label_AskGeneralName);

		// The bonus is appended with NGUI color markup only when positive, so a name "X" with
		// TotalPlus 3 becomes "X[FF0000](+3)[-]", shown red.
		if (rdb.TotalPlus > 0)
			Label_AskGeneralName.text = string.Format("{0}[FF0000](+{1})[-]", Label_AskGeneralName.text, rdb.TotalPlus);

		GlobalFunction.SetGeneralLv(Label_AskGeneralLv, rdb.ClassLevel , rdb.Lv, false, string.Empty);

		// The three values start at zero and are filled by reference before being written to the
		// labels.
		int hp = 0;
		int ud = 0;
		int bd = 0;
		GlobalFunction.CalcGeneralThreeAttr_ForUI(rdb, ref hp, ref ud, ref bd);

		Label_AskGeneralHp.text = string.Format("HP {0}", hp.ToString());
		Label_AskGeneralUD.text = ud.ToString();
		Label_AskGeneralBD.text = bd.ToString();
	}

	/// <summary>
	/// Unlike the other modes, the shared background SSprite_BG is turned off here, and a click on
	/// the guild-skill background closes the box through OnCloseClick2.
	/// </summary>
	public void SetupGuildSKillUI(string title, byte lv, string info, byte effectSet9){
		GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, false);
		Pnl_Chest.gameObject.SetActive(false);
		Pnl_MB2.gameObject.SetActive(false);
		Pnl_MB3.gameObject.SetActive(false);
		Pnl_MB.gameObject.SetActive(false);
		Pnl_Valkyria.gameObject.SetActive(false);
		Pnl_CommonBuy.gameObject.SetActive(false);
		Pnl_ToolTipS.gameObject.SetActive(false);
		Pnl_Kakusei.gameObject.SetActive(false);
		Pnl_General.gameObject.SetActive(false);
		Pnl_Ask.gameObject.SetActive(false);
		Pnl_GuildSKill.gameObject.SetActive(true);
		Pnl_GeneralSkill.gameObject.SetActive(false);
		GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);
		// lv is a byte, so this catches only 0: the panel is hidden, the box closed and an error
		// logged about the unlock level in the guild skill table, before any label is written.
		if(lv <= 0){
			Pnl_GuildSKill.gameObject.SetActive(false);
			Close();
			Debug.LogError("公會技能表的開放等級欄位填錯了");
			return;
		}

		Label_GuildSkill_LV.text = string.Format ("公會等級需求 : [ffff59]{0}[-]" , lv);
		Label_GuildSkill_title.text = title;
		Label_GuildSKill_Infotitle.text = "技能資訊:";
		Label_GuildSkill_Info.text = info;
		// effectSet9 picks one of three texts: 0 says the skill has no effect on generals, 100 or
		// more leaves the line empty, and 1 to 99 shows a reduction, e.g. 30 gives "-30％".
		if(effectSet9 <= 0){
			Label_GuildSkill_General.text = "此技能對將領無效";
		}else if(effectSet9 >= 100){
			Label_GuildSkill_General.text = string.Empty;
		}else{
			Label_GuildSkill_General.text = string.Format ("此技能對將領效果-{0}％" , effectSet9);
		}

		Sprite_GuildSKill_BG_Delegate.OnClick_Event = OnCloseClick2;
	}
	#region 重寫的訊息方塊
	/// <summary>
	/// Title and message go to Lbl_Title and Lbl_Message, picMessage and picNum to the sell-general
	/// labels, and picName names the icon sprite; okDelegate runs through OK_Event_Queue and
	/// cancelDelegate through uo.
	/// </summary>
	public void Setup(string title, string message, string picMessage, string picNum, string picName, System.Action okDelegate, System.Action cancelDelegate){
		GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);
		Pnl_Chest.gameObject.SetActive(false);
		Pnl_MB2.gameObject.SetActive(false);
		Pnl_MB3.gameObject.SetActive(false);
		Pnl_MB.gameObject.SetActive(true);
		Pnl_Valkyria.gameObject.SetActive(false);
		Pnl_CommonBuy.gameObject.SetActive(false);
		Pnl_ToolTipS.gameObject.SetActive(false);
		Pnl_Kakusei.gameObject.SetActive(false);
		Pnl_General.gameObject.SetActive(false);
		Pnl_Ask.gameObject.SetActive(false);
		Pnl_GuildSKill.gameObject.SetActive(false);
		Pnl_GeneralSkill.gameObject.SetActive(false);
		GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

		Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);

		Lbl_Title.text = title;
		Lbl_Message.text = message;
		Lbl_SellGeneral_Lest.text = picMessage;
		GlobalFunction.SetSprite(Sprite_SellGeneralIcon, picName, string.Empty);

		Lbl_SellGeneral_Num.text = picNum;

		Btn_OK.gameObject.SetActive(true);
		Btn_Cancel.gameObject.SetActive(true);
		Btn_Boost.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(false);

		GlobalFunction.SetActiveCarefully(GeneralBtn, false);
		GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, true);

		Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);
		
		// Title and message are written again here: an empty title becomes
		// CONSTSTRING.UI_MB_UNTITLED and a null message becomes an empty string.
		Lbl_Title.text = title != string.Empty ? title : CONSTSTRING.UI_MB_UNTITLED;
		Lbl_Message.text = (message != null ? message : string.Empty);
		
		// okDelegate is queued even when null, while cancelDelegate is added to uo only when
		// non-null.
		OK_Event_Queue.Enqueue(okDelegate);

		// OK sits at x = -100 and Cancel at x = 100, keeping their y and z, so the two buttons
		// stand side by side.
		Vector3 v3Tmp = Btn_OK.transform.localPosition;
		Btn_OK.transform.localPosition = new Vector3(-100, v3Tmp.y, v3Tmp.z);

		if( cancelDelegate != null ){
			uo += cancelDelegate;
		}
		Btn_Cancel_Lbl.text = CONSTSTRING.UI_COMMON_CANCEL;
		v3Tmp = Btn_Cancel.transform.localPosition;
		Btn_Cancel.transform.localPosition = new Vector3(100, v3Tmp.y, v3Tmp.z);
	}

	#endregion

	public delegate void GenralHandler(ushort index);

	/// <summary>
	/// Makes Datalength copies of the parent of Sprite_ChooseSkill_IconBG under Grid_ChooseSkill,
	/// names each from Name_UnitCell_Root plus a three-digit index (i = 7 gives "_007"), and adds
	/// it to UnitCell_List.
	/// </summary>
	void CreateUnitcell(int Datalength){
		GameObject itemd;
		for( int i = 0; i < Datalength ; ++i ){
			itemd = Instantiate(Sprite_ChooseSkill_IconBG.transform.parent.gameObject) as GameObject;
			itemd.transform.parent = Grid_ChooseSkill.transform;
			itemd.transform.localPosition = new Vector3(0, 0, -3);
			itemd.transform.localScale = Vector3.one;
			itemd.name = string.Format("{0}_{1:000}", Name_UnitCell_Root, i);
			UnitCell_List.Add(itemd);
			itemd.SetActive(true);
		}
		
		// UnitCell_List must hold at least one cell here; the count of MonoBehaviours in its last
		// cell, inactive ones included, becomes UnitcellOneCount.
		var mba = UnitCell_List[UnitCell_List.Count - 1].GetComponentsInChildren<MonoBehaviour>(true);
		UnitcellOneCount = mba.Length;
		
		// The flat list is rebuilt from every cell in UnitCell_List, including cells added by
		// earlier calls, in list order.
		UnityRankcomponents = new List<MonoBehaviour>();
		for(int i = 0; i < UnitCell_List.Count; ++i){
			mba = UnitCell_List[i].GetComponentsInChildren<MonoBehaviour>(true);
			UnityRankcomponents.AddRange(mba);
		}
		
		// After the template is hidden, the grid is sorted and repositioned and the draggable
		// panel reset so the new cells are laid out from the start.
		GlobalFunction.SetActiveCarefully(UnitCellOrigin.gameObject, false);
		Grid_ChooseSkill.sorted = true;
		Grid_ChooseSkill.Reposition();
		UnitListPanel_DraggablePanel.ResetPosition();
	}

	//------------------搬搬搬------------------
	enum KakuseiCostType : int{
		Item = 1,
		Point = 2,
	}

	/// <summary>
	/// Values count up from 0 in order, so None, marked as waiting for setup, is 14.
	/// </summary>
	public enum BoostKind : int{
		BuildBuilding =0, //蓋建築加速
		TroopUpgrading, //部隊升級加速
		TroopTraining, //訓練部隊加速
		BuidingUpgradeOrTechUnlock, //建築升等加速
		TroopUpgrade, //兵戎
		ExploreFood, //援糧探索
		ExploreStone, //金錫檜探索
		Merge, //合併加速
		CreateGuild, //會社膚成立
		DSkillLvUp, //技能升級加速
		AddGeneralMorale, //將領增加鬥志
		AddGeneralBag, //將領背包擴充
		MixtureGeneral, //合成將領
		SoulAlchemy, //将魂融统
		None, //等待初始化
	}
	/// <summary>
	/// None takes the next value after Kakusei, so it is 6.
	/// </summary>
	public enum UIStatus : byte {
		ShowTreasure = 0,
		ChangeTreasure = 1,
		FinishChangeTreasure = 2,
		HideTreasure = 3,
		CloseTreasure = 4,
		Kakusei = 5,
		None
	}

	/// <summary>
	/// Groups the widgets of one treasure slot: the scale tween, icon, text and backgrounds, star
	/// and army sprites, a general block with its icon, name, level, class and flower sprites, and
	/// a coin block with its script.
	/// </summary>
	struct Treasure {
		public TweenScale TScaleObj;
		public UISprite Texture;
		public UILabel Text;
		public UISprite TextureBG;
		public UISprite TextureBG2;
		public UISprite TextureC;
		public UISprite Star1;
		public UISprite Star2;
		public UISprite Star3;
		public UISprite Army1;
		public UISprite Army2;
		public GameObject GeneralObj;
		public UISprite GeneralIcon;
		public UISprite GeneralBG;
		public UILabel GeneralName;
		public UISprite GeneralNameICON;
		public UILabel GeneralLV;
		public UISprite GeneralFlower1;
		public UISprite GeneralFlower2;
		public UISprite GeneralFlower3;
		public UISprite GeneralFlower4;
		public UISprite GeneralClass;
		public GameObject CoinObj;
		public UI_CoinPrefab Coin_Script;
	}

}
