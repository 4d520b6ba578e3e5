/*
 * Holds the message box's fields: the widgets of its panels, the child names and fixed positions
 * used to lay out treasure and gacha content, the callbacks its buttons raise, and state kept
 * between calls. No methods live here; the rest of the partial class reads and writes these
 * fields. Several private properties are extra names over one backing field each, so assigning a
 * handler through any of them replaces it for all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_MessageBox : UIBase
{
    // Widgets linked by name in StartComponentLinks.
    public UIPanel Pnl_MB, Pnl_MB2, Pnl_Chest, Pnl_Valkyria, Pnl_CommonBuy, Pnl_UpBuildS, Pnl_TrainSlot, Pnl_ToolTipS,
        Pnl_MB3, Pnl_GuildSKill, Pnl_Kakusei, Pnl_General, Pnl_GeneralSkill, Pnl_Ask, Pnl_SkillSetting,
        Pnl_ChooseSkill;
    public TweenPosition Tween_Pos_Valkyria;
    /// <summary>
    /// Each name in a comma list is a separate field of the list's type, null until assigned; this
    /// one statement declares every label of every panel.
    /// </summary>
    public UILabel Lbl_Title, Lbl_Title2, Lbl_Buy_Title, Lbl_Message, Btn_OK_Lbl, Btn_OK_Lbl2, Btn_Cancel_Lbl,
        Btn_Cancel_Lbl2, Btn_Boost_Lbl, Btn_Boost_Num, Mail_Lbl_rubyNum, Lbl_Treasure, Valkyria_Label_Congratulations,
        Btn_Buy_Lbl, Lbl_UpBuildS, Lbl_Money, Lbl_BuyStone_Num, Lbl_BuyFood_Num, Lbl_SellGeneral_Num,
        Lbl_SellGeneral_Lest, Lbl_TipS, Valkyria_message, Btn_OK_Lbl3, Btn_Cancel_Lbl3, Lbl_Title3, Lbl_Message3,
        Lbl_GeneralSell, Lbl_GeneralMixture, Lbl_ExpandG_Bag, Label_GuildSkill_title, Label_GuildSkill_LV,
        Label_GuildSKill_Infotitle, Label_GuildSkill_Info, Label_GuildSkill_General, Label_KakuseiTitle,
        Label_Collocation, Label_shuffle, Label_Reassortment, Label_CostItem, Label_K_Ok, Label_HpBtnCount,
        Label_HpTitle, Label_HPCount, Label_HpCollocation, Label_HpPlus, Label_UDBtnCount, Label_UDTitle,
        Label_UDCount, Label_UDCollocation, Label_UDPlus, Label_BDBtnCount, Label_BDTitle, Label_BDCount,
        Label_BDCollocation, Label_BDPlus, Label_GeneralName, Label_GeneralLv, Label_General_Title, Label_General1_LV,
        Label_General1_Name, Label_General1_Other, Label_General2_LV, Label_General2_Name, Label_General2_Other,
        Label_General3_LV, Label_General3_Name, Label_General3_Other, Label_General4_LV, Label_General4_Name,
        Label_General4_Other, Label_GeneralSkill_General_Explain, Label_GeneralSkill_Unit_Explain,
        Label_GeneralSkill_Troop_Explain, Label_GeneralSkill_Explain, Label_AskTitle, Label_AskContent,
        Label_AskGeneralName, Label_AskGeneralLv, Label_AskGeneralHp, Label_AskGeneralUD, Label_AskGeneralBD,
        Label_GachaGeneralName, Label_GachaGeneralLv, Label_SkillSetting_Title, Label_SkillSetting1_Lv,
        Label_SkillSetting2_Lv, Label_SkillSetting3_Lv, Label_ChooseSkill_Name, Label_ChooseSkill_artical;
    /// <summary>
    /// Buttons and their scale, offset and sound parts come in parallel lists by name; for the
    /// second variant the 2 goes last, so Btn_OK2 pairs with Btn_OK_Scale2, Btn_OK_Offset2 and
    /// Btn_OK_Sound2.
    /// </summary>
    public UIButton Btn_OK, Btn_OK2, Btn_Cancel, Btn_Cancel2, Btn_Ruby, Btn_Boost, Btn_Back, Btn_Buy_Back, Btn_Buy,
        Btn_SkillSetting_Back;
    public UIButtonScale Btn_OK_Scale, Btn_OK_Scale2, Btn_Cancel_Scale, Btn_Cancel_Scale2, Btn_Ruby_Scale,
        Btn_Boost_Scale, Btn_Back_Scale, Btn_Buy_Back_Scale, Btn_Buy_Scale, Btn_SkillSetting_Back_Scale;
    public UIButtonOffset Btn_OK_Offset, Btn_OK_Offset2, Btn_Cancel_Offset, Btn_Cancel_Offset2, Btn_Ruby_Offset,
        Btn_Boost_Offset, Btn_Back_Offset, Btn_Buy_Back_Offset, Btn_Buy_Offset, Btn_SkillSetting_Back_Offset;
    public UIButtonSound Btn_OK_Sound, Btn_OK_Sound2, Btn_Cancel_Sound, Btn_Cancel_Sound2, Btn_Ruby_Sound,
        Btn_Boost_Sound, Btn_Back_Sound, Btn_Buy_Back_Sound, Btn_Buy_Sound, Btn_SkillSetting_Back_Sound;
    /// <summary>
    /// UIButtonDelegate carries the OnClick_Event and Tag other screens use; Btn_General_Back is
    /// one of these despite lacking the Delegate suffix, not a UIButton.
    /// </summary>
    public UIButtonDelegate Btn_OK_Delegate, Btn_OK_Delegate2, Btn_Cancel_Delegate, Btn_Cancel_Delegate2,
        Btn_Ruby_Delegate, Btn_Boost_Delegate, Btn_Back_Delegate, Btn_Buy_Back_Delegate, SSprite_Base_Delegate,
        SSprite_WirteBG_Delegate, SSprite_BG_Delegate, Btn_Buy_Delegate, Btn_OK3_Delegate, Btn_Cancel3_Delegate,
        Btn_GeneralSellDelegate, Btn_GeneralMixtureDelegate, Btn_ExpandG_BagDelegate, Sprite_GuildSKill_BG_Delegate,
        BtnKakuseiBackDelegate, BtnShuffleDelegate, BtnKakuseiOkDelegate, BtnHpDelegate, BtnUDDelegate, BtnBDDelegate,
        Btn_General_Back, Btn_General1Delegate, Btn_General2Delegate, Btn_General3Delegate, Btn_General4Delegate,
        BtnAskOkDelegate, BtnAskCancelDelegate, Btn_SkillSetting1_Delegate, Btn_SkillSetting2_Delegate,
        Btn_SkillSetting3_Delegate, Btn_SkillSetting_Back_Delegate, Btn_ChooseSkillOringin_Delegate,
        ChooseSkill_BG_Delegate;
    public UISprite Btn_OK_SSprite_BG, Btn_OK_SSprite_BG2, Btn_Cancel_SSprite_BG, Btn_Cancel_SSprite_BG2,
        Btn_Ruby_SSprite_BG, Btn_Boost_SSprite_BG, Btn_Back_SSprite_BG, Btn_Buy_Back_SSprite_BG,
        Mail_SSprite_rubyIcon, SSprite_BG, Sprite_Treasure, Btn_Buy_SSprite_BG, Sprite_Slot, SSprite_BuyStoneIcon,
        SSprite_BuyFoodIcon, Sprite_SellGeneralIcon, Valkyria_Sprite, Sprite_EQBG, Sprite_EQBG2, Sprite_EQBG3,
        Sprite_Star1, Sprite_Star2, Sprite_Star3, Sprite_Army1, Sprite_Army2, Sprite_T_Bg, Valkyria_BG1,
        SSprite_Upgrade_Target3, Sprite_ExpandG_Bag, Sprite_GuildSKill_BG, Sprite_GuildSkill_flowerL,
        Sprite_GuildSkill_flowerR, Sprite_GuildSkill_line01, Sprite_GuildSkill_line02, Sprite_GuildSkill_LVstar,
        Sprite_GuildSkill_Infostar, Sprite_Shuffle, Sprite_ShuffleDia, Sprite_CostItem, Sprite_K_Ok, Sprite_HpBtn,
        Sprite_HpBtnIcon, Sprite_UDBtn, Sprite_UDBtnIcon, Sprite_BDBtn, Sprite_BDBtnIcon, Sprite_GeneralName,
        Sprite_GeneralFlower01, Sprite_GeneralFlower02, Sprite_GeneralFlower03, Sprite_GeneralFlower04,
        Sprite_GeneralClass, Sprite_General, Sprite_General_back, Sprite_General1, Sprite_General1_Class,
        Sprite_General2, Sprite_General2_Class, Sprite_General3, Sprite_General3_Class, Sprite_General4,
        Sprite_General4_Class, Sprite_GeneralSkill_General_Icon, Sprite_GeneralSkill_Unit_Icon,
        Sprite_GeneralSkill_Troop_Icon, Sprite_AskGeneralBD2, Sprite_AskGeneralClass, Sprite_AskGeneral,
        Sprite_GachaGeneral, Sprite_GachaGeneralFlower01, Sprite_GachaGeneralFlower02, Sprite_GachaGeneralFlower03,
        Sprite_GachaGeneralFlower04, Sprite_GachaGeneralClass, Sprite_GachaGeneral_back, Sprite_GachaGeneralName,
        Sprite_SkillSetting_BG, Sprite_SkillSetting_TitleBG, Sprite_SkillSetting_Line, Sprite_SkillSetting_Flo1,
        Sprite_SkillSetting_Flo2, Sprite_SkillSetting1_BG, Sprite_SkillSetting1, Sprite_SkillSetting2_BG,
        Sprite_SkillSetting2, Sprite_SkillSetting3_BG, Sprite_SkillSetting3, Sprite_Btn_Back_SSprite_BG,
        Sprite_ChooseSkill_IconBG, Sprite_ChooseSkill_Icon, Sprite_ChooseSkill_BG, Sprite_ChooseSkill_Check,
        Sprite_ChooseSkill_BG2, Sprite_ChooseSkill_Choose;
    public UISlicedSprite SSprite_Base, SSprite_WirteBG;
    /// <summary>
    /// Obj_TipS is a TweenScale like the two treasure tweens, not a GameObject.
    /// </summary>
    public TweenScale TScale_Treasure, TScale_TreasureObj, Obj_TipS;
    public UIButtonTween Btn_TweenControl;
    /// <summary>
    /// UI_CoinPrefab.SetHero sets Hero and Grade only, so IsCopper keeps its earlier value across
    /// SetHero calls.
    /// </summary>
    public UI_CoinPrefab CoinScript;
    public UIDraggablePanel UnitListPanel_DraggablePanel;
    public UIGrid Grid_ChooseSkill;
    public UIDragPanelContents UnitCellOrigin;

    // Child names of the treasure template (also switch labels, hence const).
    public const string Name_Lbl_Treasure = "Lbl_Treasure", Name_Sprite_Treasure = "Sprite_Treasure", Name_Sprite_EQBG = "Sprite_EQBG",
        Name_Sprite_EQBG2 = "Sprite_EQBG2", Name_Sprite_EQBG3 = "Sprite_EQBG3", Name_Sprite_Star1 = "Sprite_Star1",
        Name_Sprite_Star2 = "Sprite_Star2", Name_Sprite_Star3 = "Sprite_Star3", Name_Sprite_Army1 = "Sprite_Army1",
        Name_Sprite_Army2 = "Sprite_Army2", Name_GachaCoin = "GachaCoin", Name_UnitCell_Root = "UnitCell_Root";
    /// <summary>
    /// Unlike the names above, it is a private instance field rather than const, so it cannot serve
    /// as a switch label and each box holds its own value.
    /// </summary>
    private string Name_GachaGeneral = "GachaGeneral";
    /// <summary>
    /// Vector3 cannot be const, so these are static readonly. The two resources sit at x -70 and 70
    /// on y -45; the boost stone drops 30, from y -45 to -75, in its over-line position; the
    /// treasure label moves from x 0 to -45 in its limit position; the three stars sit at x -25, 0
    /// and 25 with the middle one 6 lower, at z -6 against -5 for the rest.
    /// </summary>
    private static readonly Vector3 TWO_RES_POSITION1 = new Vector3(-70f, -45f, -5f), TWO_RES_POSITION2 = new Vector3(70f, -45f, -5f),
        NORMAL_BOOST_STONE_POSITION = new Vector3(0f, -45f, -5f), OVER_LINE_BOOST_STONE_POSITION = new Vector3(0f, -75f, -5f),
        NORMAL_TREASURE_LABEL_POSITION = new Vector3(0f, -80f, -5f), LIMIT_TREASURE_LABEL_POSITION = new Vector3(-45f, -80f, -5f),
        EQUIPMENT_STAR1_POSITION = new Vector3(-25f, -42f, -6f), EQUIPMENT_STAR2_POSITION = new Vector3(0f, -48f, -6f),
        EQUIPMENT_STAR3_POSITION = new Vector3(25f, -42f, -6f);
    /// <summary>
    /// Static, so one flag is shared by every message box; false until set.
    /// </summary>
    public static bool Dont_Open_Shop;

    /// <summary>
    /// A queue runs OK handlers first in, first out; it starts null, as no initializer creates it
    /// here.
    /// </summary>
    private Queue<Action> OK_Event_Queue;
    /// <summary>
    /// All six start null; raising one that is still null throws NullReferenceException.
    /// </summary>
    private Action CancelCB_Event, Boost_Event, Back_Event, Treasure_Event, Ok_Event, mCloseCBAct;
    private GenralHandler GeneralChange_Event;
    // Second names of the same handlers: what is added under one is raised under the other.
    private Action Cancel_Event { get { return this.CancelCB_Event; } set { this.CancelCB_Event = value; } }
    /// <summary>
    /// uo is a third name on CancelCB_Event, so CancelCB_Event, Cancel_Event and uo are one
    /// handler; setting any of them to null clears all three.
    /// </summary>
    private Action uo { get { return this.CancelCB_Event; } set { this.CancelCB_Event = value; } }
    /// <summary>
    /// uw reads and writes Treasure_Event itself.
    /// </summary>
    private Action uw { get { return this.Treasure_Event; } set { this.Treasure_Event = value; } }
    /// <summary>
    /// Buy_Event shares Ok_Event: assigning Buy_Event after Ok_Event leaves only the buy handler to
    /// run as the OK handler.
    /// </summary>
    private Action Buy_Event { get { return this.Ok_Event; } set { this.Ok_Event = value; } }
    /// <summary>
    /// uu likewise stands for GeneralChange_Event.
    /// </summary>
    private GenralHandler uu { get { return this.GeneralChange_Event; } set { this.GeneralChange_Event = value; } }

    private bool _IsFinishTreasurePlay, IsClicked, EditMode;
    /// <summary>
    /// Only m_fTreasurePlaySpeed has an initializer, 1; _UpdateTime starts at 0.
    /// </summary>
    private float _UpdateTime, m_fTreasurePlaySpeed = 1f;
    private UIStatus _Status = UIStatus.None;
    private BoostKind RefreshBoost = BoostKind.None;
    private RNet_Reward_Treasure[] _treasure;
    private MsgBox_TreasureTypes TreasureType;
    private Treasure[] TreasureAry;
    private Treasure TreasurePrefab;
    /// <summary>
    /// The initializer covers tmpNumCell only: it starts at 255, the largest byte, while _buyID and
    /// KakuseiItemNums start at 0; adding 1 to 255 wraps to 0 in unchecked code.
    /// </summary>
    private byte _buyID, KakuseiItemNums, tmpNumCell = 255;
    private RDBGeneralSpace KakuseiGeneral;
    private KakuseiCostType CurKCT;
    /// <summary>
    /// Starts as an empty list, so cells can be added at once, unlike UnityRankcomponents, which
    /// stays null until assigned.
    /// </summary>
    private List<GameObject> UnitCell_List = new List<GameObject>();
    private int UnitcellOneCount;
    private List<MonoBehaviour> UnityRankcomponents;
    /// <summary>
    /// Only MoneyColor is set, to white; the two slot colours start as default Color, all channels
    /// 0, so transparent black until assigned.
    /// </summary>
    private Color SkiilSlotBGColor, SkiilSlotChooseBGColor, MoneyColor = Color.white;
    private GameObject GeneralBtn;
    private RenderLight FlowerLight;
}
