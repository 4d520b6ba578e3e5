/*
 * Configures one shared message-box widget into different dialog layouts: plain messages, one- and
 * two-button confirmations, boost prompts with cost rows, treasure and Valkyria reward displays, a
 * Valkyria talk panel and a common buy dialog. Each Setup variant shows the background, turns on
 * the panel group it needs and turns the other panels off, then fills labels, positions buttons
 * and stores callbacks in OK_Event_Queue, Cancel_Event, Boost_Event, Back_Event, Treasure_Event or
 * Buy_Event. The same labels, buttons and background click delegates are reused across calls, and
 * a variant only resets what it touches. Button positions, background handlers and earlier
 * callbacks can therefore carry over from the previous setup. Awake makes the tooltip panel close
 * the box after its reverse tween, and OnGUI calls Check_RefreshBoost on every GUI event.
 */
using System;
using UnityEngine;


public partial class UI_MessageBox : UIBase
{
    /// <summary>
    /// Unity can call OnGUI several times per frame, once per GUI event, so Check_RefreshBoost may
    /// run more than once per frame while the component is enabled.
    /// </summary>
    public void OnGUI()
    {
        Check_RefreshBoost();
    }

    public void Awake()
    {
        // Component links are started before Init, and the lines below read Pnl_ToolTipS and
        // Obj_TipS only after both calls, so those fields must be usable by that point.
        this.StartComponentLinks();

        this.Init();

        // A click on the tooltip panel plays Obj_TipS backwards (Play(false)). This starts the
        // dismiss animation rather than closing the box at once.
        UIEventListener.Get(Pnl_ToolTipS.gameObject,int.MaxValue,int.MaxValue).onClick = delegate(GameObject sender)
        {
            this.Obj_TipS.Play(false);
        };

        // Close runs only when the finished tween was playing in reverse. When a forward play
        // finishes, the box stays open, so the tooltip closes only after the reverse animation
        // started by the click above completes.
        this.Obj_TipS.onFinished = delegate(UITweener tw)
        {
            if (tw.direction == AnimationOrTween.Direction.Reverse)
            {
                Close();
            }
        };
    }

	/// <summary>
	/// Read-only view of _IsFinishTreasurePlay. Both treasure setups below reset it to false before
	/// building the chest display.
	/// </summary>
	public bool IsFinishTreasurePlay { get { return _IsFinishTreasurePlay; } }

    /// <summary>
    /// メッセージのみ表示
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="closeEvent">If set to <c>true</c> can close.</param>
    public void Setup(string title, string message, bool closeEvent)
    {
        // Message-only layout: Pnl_MB is the only main panel shown and every button is hidden. The
        // box can only be dismissed through the background click handlers assigned below when
        // closeEvent is true.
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

        // A null title falls back to the untitled constant and a null message to an empty string.
        // An empty title is shown as empty.
        Lbl_Title.text = title ?? CONSTSTRING.UI_MB_UNTITLED;
        Lbl_Message.text = message ?? String.Empty;

        Btn_OK.gameObject.SetActive(false);
        Btn_Cancel.gameObject.SetActive(false);

		Btn_Boost.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        // The stone-cost row and the sell icon are hidden through their parent objects, so a cost
        // display left from a boost setup does not remain visible.
        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
        if (closeEvent)
        {
			// All three background sprites get OnCloseClick. When closeEvent is false these
			// handlers are not assigned here and keep whatever an earlier call set.
			SSprite_WirteBG_Delegate.OnClick_Event = OnCloseClick;
			SSprite_BG_Delegate.OnClick_Event = OnCloseClick;
			SSprite_Base_Delegate.OnClick_Event = OnCloseClick;
        }
    }

    /// <summary>
    /// Single-button confirmation on Pnl_MB. The OK label gets the default text, okDelegate is
    /// queued, and the OK button is centred horizontally while Cancel, Boost, Back and the general
    /// button stay hidden.
    /// </summary>
    public void Setup(string title, string message, Action okDelegate)
    {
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
        Lbl_Title.text = title ?? CONSTSTRING.UI_MB_UNTITLED;
        Lbl_Message.text = message ?? String.Empty;

        this.Btn_OK_Lbl.text = CONSTSTRING.UI_COMMON_OK;
        // okDelegate is enqueued as given, null included. Each call adds one entry to
        // OK_Event_Queue rather than replacing earlier entries.
        OK_Event_Queue.Enqueue(okDelegate);

        Vector3 pos = Btn_OK.transform.localPosition;
        // Only x changes, to 0; y and z keep the button's current local values, so vertical
        // placement depends on what earlier layouts left.
        Btn_OK.transform.localPosition = new Vector3(0, pos.y, pos.z);

        Btn_OK.gameObject.SetActive(true);
        Btn_Cancel.gameObject.SetActive(false);

        Btn_Boost.gameObject.SetActive(false);
        Btn_Back.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
    }

    /// <summary>
    /// Two-button shortcut that forwards to the custom two-choice overload with the default OK and
    /// Cancel captions. That overload shows these captions unless they are empty strings.
    /// </summary>
    public void Setup(string title, string message, Action okDelegate, Action cancelDelegate)
    {
        Setup(title, message, CONSTSTRING.UI_COMMON_OK, CONSTSTRING.UI_COMMON_CANCEL, okDelegate, cancelDelegate);
    }

    /// <summary>
    /// Two-button layout on Pnl_MB3 with its own title, message and caption labels, plus a sprite
    /// named by Texurename. It still drives the shared Btn_OK and Btn_Cancel objects,
    /// OK_Event_Queue and Cancel_Event.
    /// </summary>
    public void Setup(string title, string message, string LeftButtonName, string RightButtonName, Action LeftButtonDelegate, Action RightButtonDelegate, string Texurename, bool canClose = true)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(true);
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

        // Only an exact empty string falls back to the default. A null title, LeftButtonName or
        // RightButtonName is passed through, and the title is not checked against null the way the
        // message is.
        Lbl_Title3.text = title != string.Empty ? title : CONSTSTRING.UI_MB_UNTITLED;
        Lbl_Message3.text = message ?? String.Empty;
        Btn_OK_Lbl3.text = LeftButtonName != string.Empty ? LeftButtonName : CONSTSTRING.UI_COMMON_OK;
        Btn_Cancel_Lbl3.text = RightButtonName != string.Empty ? RightButtonName : CONSTSTRING.UI_COMMON_CANCEL;
        GlobalFunction.SetSprite(SSprite_Upgrade_Target3, Texurename, string.Empty);
        OK_Event_Queue.Enqueue(LeftButtonDelegate);

        Vector3 pos = Btn_OK.transform.localPosition;
        // Buttons sit symmetrically at x = -110 and x = 110, keeping their y and z. This is wider
        // than the ±100 used by the Pnl_MB two-choice layout.
        Btn_OK.transform.localPosition = new Vector3(-110, pos.y, pos.z);

        if (RightButtonDelegate != null)
        {
            // RightButtonDelegate is combined into Cancel_Event with +=, so any handler already in
            // Cancel_Event is kept alongside it.
            this.Cancel_Event += RightButtonDelegate;
        }
        // Only the main background sprite gets OnCloseClick2 here; the white and base sprite
        // handlers are left unchanged. With canClose false, the background handler is not assigned
        // either.
        if (canClose)
            SSprite_BG_Delegate.OnClick_Event = OnCloseClick2;

        // The Pnl_MB cancel caption is set as well as Btn_Cancel_Lbl3, so both caption labels
        // carry the right-hand text.
        this.Btn_Cancel_Lbl.text = RightButtonName != string.Empty ? RightButtonName : CONSTSTRING.UI_COMMON_CANCEL;

        pos = Btn_Cancel.transform.localPosition;
        Btn_Cancel.transform.localPosition = new Vector3(110, pos.y, pos.z);

        Btn_OK.gameObject.SetActive(true);
        Btn_Cancel.gameObject.SetActive(true);
    }

    /// <summary>
    /// カスタム二択表示
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="btnOK">Button O.</param>
    /// <param name="btnCancrl">Button Cancrl.</param>
    /// <param name="okDelegate">Ok delegate.</param>
    /// <param name="cancelDelegate">Cancel delegate.</param>
    public void Setup(string title, string message, 
        string btnOK, string btnCancrl, 
        Action okDelegate, Action cancelDelegate)
    {
        // Custom two-choice layout on Pnl_MB with caller-supplied captions. An empty title or
        // caption falls back to its default text.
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
        Lbl_Title.text = title != string.Empty ? title : CONSTSTRING.UI_MB_UNTITLED;
        Lbl_Message.text = message ?? String.Empty;

        // Example: btnOK "" shows the default OK text, while btnOK "Retry" shows "Retry". A null
        // btnOK is not equal to the empty string, so it is passed through.
        this.Btn_OK_Lbl.text = btnOK != string.Empty ? btnOK : CONSTSTRING.UI_COMMON_OK;
        OK_Event_Queue.Enqueue(okDelegate);

        Vector3 pos = Btn_OK.transform.localPosition;
        // OK goes to x = -100 here and Cancel to x = 100 below, both keeping their current y and
        // z.
        Btn_OK.transform.localPosition = new Vector3(-100, pos.y, pos.z);

        if (cancelDelegate != null)
        {
            // cancelDelegate is added with +=, so a handler already in Cancel_Event stays attached
            // and both run when the delegate is invoked.
            this.Cancel_Event += cancelDelegate;
        }

        this.Btn_Cancel_Lbl.text = btnCancrl != string.Empty ? btnCancrl : CONSTSTRING.UI_COMMON_CANCEL;

        pos = Btn_Cancel.transform.localPosition;
        Btn_Cancel.transform.localPosition = new Vector3(100, pos.y, pos.z);

        Btn_OK.gameObject.SetActive(true);
        Btn_Cancel.gameObject.SetActive(true);

		Btn_Boost.gameObject.SetActive(false);
		Btn_Back.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
    }

    /// <summary>
    /// カスタム二択＆高速化ボタン付き表示
    /// </summary>
    /// <param name="kind">Kind.</param>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="money">Money.</param>
    /// <param name="boostDelegate">Boost delegate.</param>
    /// <param name="backDelegate">Back delegate.</param>
	public void Setup(BoostKind kind, string title, string message, string money, Action boostDelegate, Action backDelegate)
	{
        // Boost prompt: Pnl_MB shows a Boost and a Back button in place of OK and Cancel. The
        // Boost caption is cleared and its number label shows money.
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
        // The stone-cost row is hidden in this layout; the stone-cost overload further down shows
        // it instead.
        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(false);
		// RefreshBoost records which kind of boost this prompt is for.
		RefreshBoost = kind;

		// Unlike the plain layouts, the title has no fallback, so a null or empty title is
		// displayed as given.
		Lbl_Title.text = title;
		Lbl_Message.text = message ?? String.Empty;

		Btn_Boost_Lbl.text = string.Empty;
		Btn_Boost_Num.text = money;

        if (boostDelegate != null)
        {
            // Both handlers are combined with +=, so repeated calls of this overload accumulate
            // handlers on Boost_Event and Back_Event.
            Boost_Event += boostDelegate;
        }

        var pos = Btn_Boost.transform.localPosition;
        // Boost is centred at x = 0 with its y and z kept; Back is shown without being moved.
        Btn_Boost.transform.localPosition = new Vector3(0, pos.y, pos.z);

        if (backDelegate != null)
        {
            Back_Event += backDelegate;
        }
        Btn_Boost.gameObject.SetActive(true);
        Btn_Back.gameObject.SetActive(true);

		Btn_OK.gameObject.SetActive(false);
		Btn_Cancel.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
	}

    /// <summary>
    /// カスタム二択＆高速化2素材ボタン付き表示
    /// </summary>
    /// <param name="kind">Kind.</param>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="CostStone">Cost stone.</param>
    /// <param name="CostFood"></param>
    /// <param name="money">Money.</param>
    /// <param name="boostDelegate">Boost delegate.</param>
    /// <param name="backDelegate">Back delegate.</param>
    public void Setup(BoostKind kind, string title, string message, string CostStone,string CostFood, string money, Action boostDelegate, Action backDelegate) 
    {
        // Builds the full stone-cost boost layout first, then repositions the stone and food rows
        // depending on which costs are positive. Positions set here override the line-count-based
        // position chosen by that call.
        Setup(kind, title, message, CostStone, money, boostDelegate, backDelegate);

        // If both costs are positive, the food row goes to TWO_RES_POSITION1 and the stone row to
        // TWO_RES_POSITION2. If only one is positive, that row alone takes
        // NORMAL_BOOST_STONE_POSITION; if neither is, no position changes. Example: if ToInt
        // yields 30 for CostStone and 0 for CostFood, the stone row moves to the normal position
        // and the food row is hidden.
        if ((CostStone.ToInt()) > 0 &&
        (CostFood.ToInt()) > 0)
        {
            Lbl_BuyFood_Num.cachedTransform.parent.gameObject.transform.localPosition = TWO_RES_POSITION1;
            Lbl_BuyStone_Num.cachedTransform.parent.gameObject.transform.localPosition = TWO_RES_POSITION2;
        }
        else if ((CostStone.ToInt()) > 0 && (CostFood.ToInt() <= 0))
        {
            Lbl_BuyStone_Num.cachedTransform.parent.gameObject.transform.localPosition = NORMAL_BOOST_STONE_POSITION;
        }
        else if ((CostStone.ToInt()) <= 0 && (CostFood.ToInt() > 0))
        {
            Lbl_BuyFood_Num.cachedTransform.parent.gameObject.transform.localPosition = NORMAL_BOOST_STONE_POSITION;
        }

        // Visibility is decided separately from position, so a non-positive stone cost hides the
        // stone row that the delegated overload had just switched on.
        Lbl_BuyFood_Num.cachedTransform.parent.gameObject.SetActive((CostFood.ToInt()) > 0);
        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive((CostStone.ToInt()) > 0);
 
        // The food text and icon are filled even when the food row is hidden.
        Lbl_BuyFood_Num.text = CostFood;
        GlobalFunction.SetSprite(SSprite_BuyFoodIcon, "ICON_008", String.Empty);
    }

    /// <summary>
    /// カスタム二択＆高速化素材付き表示
    /// </summary>
    /// <param name="kind">Kind.</param>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="CostStone">Cost stone.</param>
    /// <param name="money">Money.</param>
    /// <param name="boostDelegate">Boost delegate.</param>
    /// <param name="backDelegate">Back delegate.</param>
    public void Setup(BoostKind kind, string title, string message, string CostStone, string money, Action boostDelegate, Action backDelegate)
    {
        // Stone-cost boost layout, like the plain boost prompt but with the stone-cost row shown
        // and filled with CostStone. The row's position depends on the message length and its icon
        // on the boost kind.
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

        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(true);
        Lbl_BuyStone_Num.text = CostStone;

        RefreshBoost = kind;

		Lbl_Title.text = title;
		Lbl_Message.text = message ?? String.Empty;

		Btn_Boost_Lbl.text = string.Empty;
		Btn_Boost_Num.text = money;

        if (boostDelegate != null)
        {
            // boostDelegate is assigned with = rather than +=, so a non-null delegate replaces
            // whatever Boost_Event held. A null boostDelegate leaves the previous handler in
            // place.
            Boost_Event = boostDelegate;
        }

        var pos = Btn_Boost.transform.localPosition;
        Btn_Boost.transform.localPosition = new Vector3(0, pos.y, pos.z);

        if (backDelegate != null)
        {
            // Back_Event follows the same replacement rule: a non-null backDelegate discards
            // earlier handlers, and a null one keeps them.
            Back_Event = backDelegate;
        }

        Btn_Boost.gameObject.SetActive(true);
        Btn_Back.gameObject.SetActive(true);

		Btn_OK.gameObject.SetActive(false);
		Btn_Cancel.gameObject.SetActive(false);

        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);

        // Measured after Lbl_Message.text is set above, so it reflects the current message: the y
        // of the processed text's printed size is truncated to an int. Example: y = 4.9 becomes 4
        // and keeps the normal position, while 5.2 becomes 5 and moves the row to the over-line
        // position.
        var lineCount = (int)Lbl_Message.font.CalculatePrintedSize(Lbl_Message.processedText, true, UIFont.SymbolStyle.None).y;
        if (lineCount >= 5)
        {
            Lbl_BuyStone_Num.cachedTransform.parent.gameObject.transform.localPosition = OVER_LINE_BOOST_STONE_POSITION;
        }
        else
        {
            Lbl_BuyStone_Num.cachedTransform.parent.gameObject.transform.localPosition = NORMAL_BOOST_STONE_POSITION;
        }

        // For AddGeneralBag and AddGeneralMorale the icon's atlas is cleared instead of assigning
        // a sprite. Every other kind gets the stone icon sprite by name.
        if (kind == BoostKind.AddGeneralBag || kind == BoostKind.AddGeneralMorale)
        {
            SSprite_BuyStoneIcon.atlas = null;
        }
        else
            GlobalFunction.SetSprite(SSprite_BuyStoneIcon, "ICON_009", String.Empty);
    }

    /// <summary>
    /// カスタム二択＆キャンセルで宝箱付き表示
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="message">Message.</param>
    /// <param name="okDelegate">Ok delegate.</param>
    /// <param name="cancelDelegate">Cancel delegate.</param>
    /// <param name="canGetDiamond">Can get diamond.</param>
    public void Setup(string title, string message, Action okDelegate, Action cancelDelegate, bool canGetDiamond)
    {
        // Two-choice layout on Pnl_MB whose stone-cost row doubles as a reward line, shown only
        // when canGetDiamond is true.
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
        if (canGetDiamond)
        {
            // The icon sprite is chosen from canGetDiamond even though the row and the icon's
            // parent are hidden when it is false.
            GlobalFunction.SetSprite(SSprite_BuyStoneIcon, "ICON_016", string.Empty);
        }
        else
        {
            GlobalFunction.SetSprite(SSprite_BuyStoneIcon, "ICON_009", string.Empty);
        }
        // Depth 5 is set on every call, so the icon draws at that depth regardless of earlier
        // setups.
        SSprite_BuyStoneIcon.depth = 5;
        Lbl_BuyStone_Num.cachedTransform.parent.gameObject.SetActive(canGetDiamond);
        // The label text is a fixed prefix followed by field N1 of table parameter 101 from the
        // table manager.
        Lbl_BuyStone_Num.text = "領取  " + Main.TableManager.GetParm(101).N1;
        SSprite_BuyStoneIcon.cachedTransform.parent.gameObject.SetActive(canGetDiamond);


        Lbl_Title.text = title;
        Lbl_Message.text = message ?? String.Empty;

        Btn_Boost_Lbl.text = string.Empty;
        // The OK handler is enqueued as given, null included, while the cancel handler below is
        // only added when non-null.
        OK_Event_Queue.Enqueue(okDelegate);
        if (cancelDelegate != null)
        {
            this.Cancel_Event += cancelDelegate;
        }

        Btn_Boost.gameObject.SetActive(false);
        Btn_Back.gameObject.SetActive(false);

        // OK gets an absolute local position with fixed y and z, unlike the other layouts, which
        // keep y and z. Cancel is not moved and keeps its previous position.
        Btn_OK.transform.localPosition = new Vector3(-106, -125, -2);

        Btn_OK.gameObject.SetActive(true);
        Btn_Cancel.gameObject.SetActive(true);
        GlobalFunction.SetActiveCarefully(GeneralBtn, false);
        GlobalFunction.SetActiveCarefully(Sprite_SellGeneralIcon.cachedTransform.parent.gameObject, false);
    }

    /// <summary>
    /// 宝箱付き表示
    /// </summary>
    /// <param name="treasureS">Treasure s.</param>
    /// <param name="canClose">If set to <c>true</c> can close.</param>
    /// <param name="treasureFinish">Treasure finish.</param>
    /// <param name="aType">Treasure type.</param>
    public void Setup(RNet_Reward_Treasure[] treasureS, bool canClose, Action treasureFinish, MsgBox_TreasureTypes aType = MsgBox_TreasureTypes.None)
    {
        // Treasure display on Pnl_Chest. The type is stored first and is also passed to
        // InstantiateTreasureObj at the end.
        TreasureType = aType;
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(true);
        Pnl_MB2.gameObject.SetActive(false);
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

    	// Reset before the chest objects are built, so IsFinishTreasurePlay reads false for this
    	// new display.
    	_IsFinishTreasurePlay = false;

        if (treasureFinish != null)
        {
            // treasureFinish is combined into Treasure_Event with +=, so handlers added by earlier
            // setups remain attached.
            this.Treasure_Event += treasureFinish;
        }

		// A new array of the same length is built, and each element's ChestKind, Kind, Num and ID
		// are filled from the input at the same index. treasureS must be non-null because its
		// Length is read; an empty array yields an empty _treasure.
		_treasure = new RNet_Reward_Treasure[treasureS.Length];
		for (int i = 0; i < _treasure.Length; ++i)
		{
			_treasure[i].ChestKind = treasureS[i].ChestKind;
			_treasure[i].Kind = treasureS[i].Kind;
			_treasure[i].Num = treasureS[i].Num;
			_treasure[i].ID = treasureS[i].ID;
		}

        // With canClose, only the main background gets OnCloseClick; otherwise its handler is left
        // unchanged.
        if (canClose)
            SSprite_BG_Delegate.OnClick_Event = OnCloseClick;

        // The objects are created after _treasure is filled, and _Status switches to ShowTreasure
        // only after that.
        InstantiateTreasureObj(aType);

        _Status = UIStatus.ShowTreasure;
    }

	/// <summary>
    /// ヴァルキリーシナリオ報酬付き表示
	/// </summary>
	/// <param name="treasureS">Treasure s.</param>
	/// <param name="canClose">If set to <c>true</c> can close.</param>
	/// <param name="treasureFinish">Treasure finish.</param>
	public void SetupValkyria(RNet_Reward_Treasure[] treasureS, bool canClose, Action treasureFinish)
	{
        // Valkyria reward display: both the chest panel and the Valkyria panel are shown. The
        // congratulations label and first background are turned on here, and the talk layout turns
        // them off.
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(true);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);
        Pnl_MB.gameObject.SetActive(false);
        Pnl_Valkyria.gameObject.SetActive(true);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

		_IsFinishTreasurePlay = false;

        Valkyria_Label_Congratulations.gameObject.SetActive(true);
        Valkyria_BG1.gameObject.SetActive(true);

        if (treasureFinish != null)
        {
            this.Treasure_Event += treasureFinish;
        }

        // For this layout the treasure label is moved to LIMIT_TREASURE_LABEL_POSITION and pivoted
        // on its left edge.
        Lbl_Treasure.cachedTransform.localPosition = LIMIT_TREASURE_LABEL_POSITION;
        Lbl_Treasure.pivot = UIWidget.Pivot.Left;

        _treasure = new RNet_Reward_Treasure[treasureS.Length];
        for (int i = 0; i < _treasure.Length; ++i)
        {
            _treasure[i].ChestKind = treasureS[i].ChestKind;
            _treasure[i].Kind = treasureS[i].Kind;
            _treasure[i].Num = treasureS[i].Num;
            _treasure[i].ID = treasureS[i].ID;
        }

        if (canClose)
            SSprite_BG_Delegate.OnClick_Event = OnCloseClick;

        // The chest objects are always built with the None treasure type here.
        InstantiateTreasureObj(MsgBox_TreasureTypes.None);

        // The Valkyria position tween is started forward, and its easing is set to EaseIn right
        // after.
        GlobalFunction.TweenTargetEvent(Tween_Pos_Valkyria.gameObject, true);
        Tween_Pos_Valkyria.method = UITweener.Method.EaseIn;

        //ダイヤ演出を即表示する。
        var effect = Main.RenderManager.ShowUI_TOP2D_LightObject(63, 
                                                                 1, 
                                                                 this.gameObject, 
                                                                 this.gameObject.transform.position + new Vector3(0.0f, 0.0f, -0.1f), 
                                                                 this.gameObject.transform.position + new Vector3(0.0f, 0.0f, -0.1f),
                                                                 0);

		// The background object stays active from the top of the method, but its sprite component
		// is disabled, so it is not rendered for this layout.
		SSprite_BG.enabled = false;

        Main.SoundManager.PlaySound(13);

        // _Status is set last, after the tween, the light effect and the sound have been started.
        _Status = UIStatus.ShowTreasure;

    }

    /// <summary>
    /// Text-only Valkyria panel. The chest panel stays hidden, and the congratulations label and
    /// first background are switched off, so a previous SetupValkyria's reward decoration is not
    /// shown.
    /// </summary>
    public void SetupValkyriaTalk(string message, bool closeEvent)
    {
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);
        Pnl_MB.gameObject.SetActive(false);
        Pnl_Valkyria.gameObject.SetActive(true);
        Pnl_CommonBuy.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);
        // The message is assigned as given, with no null fallback.
        Valkyria_message.text = message;
        Valkyria_Label_Congratulations.gameObject.SetActive(false);
        Valkyria_BG1.gameObject.SetActive(false);

        if (closeEvent)
        { 
            // With closeEvent, only the main background closes the box; otherwise its handler is
            // left as it was.
            SSprite_BG_Delegate.OnClick_Event = OnCloseClick;
        }
    }
    /// <summary>
    /// 共通購入（Buy）ダイアログ
    /// </summary>
    /// <param name="buyID">Buy ID.</param>
    /// <param name="title">Title.</param>
    /// <param name="buy">Buy delegate.</param>
	public void Setup(Byte buyID, string title, Action buy)
	{
        // Common buy dialog on Pnl_CommonBuy. Only the title is set directly, and RefreshBuy is
        // called at the end, after _buyID and Buy_Event are updated.
        GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);

        Pnl_Chest.gameObject.SetActive(false);
        Pnl_CommonBuy.gameObject.SetActive(true);
        Pnl_MB.gameObject.SetActive(false);
        Pnl_MB2.gameObject.SetActive(false);
        Pnl_MB3.gameObject.SetActive(false);
        Pnl_Valkyria.gameObject.SetActive(false);
        Pnl_ToolTipS.gameObject.SetActive(false);
        Pnl_Kakusei.gameObject.SetActive(false);
        Pnl_General.gameObject.SetActive(false);
        Pnl_Ask.gameObject.SetActive(false);
        Pnl_GuildSKill.gameObject.SetActive(false);
        Pnl_GeneralSkill.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);

		Lbl_Buy_Title.text = title;
		// Stored before RefreshBuy is called, so the new ID is already in place for that call.
		_buyID = buyID;

		if (buy != null)
		{
			// buy is combined into Buy_Event with +=, so a buy handler from an earlier setup stays
			// attached.
			Buy_Event += buy;
		}

		RefreshBuy();
	}
}
