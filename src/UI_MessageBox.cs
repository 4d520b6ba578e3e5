/*
 * Links the message box's widgets to fields by name. One pass visits every MonoBehaviour under
 * this object, inactive ones included, and routes it by the name of the GameObject that holds it.
 * When one object carries several components, such as a button with its scale, offset, sound and
 * delegate scripts, type tests pick a field for each. Simpler cases cast with as and store
 * whatever results, null included. Objects whose name matches no case are skipped, and a field is
 * written only when its object is found, so read these fields only after a pass.
 */
using UnityEngine;

public partial class UI_MessageBox : UIBase
{
   
    /// <summary>
    /// Takes no input and returns nothing; all of its effect lands on fields. Calling it again
    /// rescans the hierarchy and overwrites each field whose object is still present. A field whose
    /// object has since been removed or renamed is never cleared, so it keeps the reference from
    /// the earlier call.
    /// </summary>
    void StartComponentLinks()
    {
        // Passing true includes components on inactive GameObjects, so panels that start hidden
        // are still linked on the first pass. Unity also returns components on this GameObject
        // itself, not only on its children. The array is a snapshot taken at call time, so widgets
        // added to the hierarchy later stay unlinked until the method runs again.
        MonoBehaviour[] monos = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < monos.Length; ++i)
        {
            // Matching goes by the GameObject's name, not the component's type, so every component
            // on one object reaches the same case. Names compare exactly and case-sensitively. For
            // example, Pnl_GuildSKill and Label_GuildSkill_title differ in capitalisation, and the
            // hierarchy must spell them the same way. This local hides the component's inherited
            // name property inside the loop.
            var name = monos[i].gameObject.name;
            // With no default case, any other name falls through and is ignored. If two objects
            // share a name, both are visited and the one later in the array wins. For example, two
            // children named Lbl_Title would leave Lbl_Title holding the second label returned,
            // and the first would go unlinked.
            switch (name)
            {
                // Plain cases like this one cast with as and store the result without a type test.
                // If the object named Pnl_MB carries only a UIPanel among its MonoBehaviours, the
                // field gets it. If another script sits on the same object, that script's
                // iteration stores null, and the field ends up holding whichever of the two comes
                // later in the array.
                case "Pnl_MB":
                Pnl_MB = monos[i] as UIPanel;
                break;
                
                case "Pnl_MB2":
                Pnl_MB2 = monos[i] as UIPanel;
                break;
                
                case "Pnl_Chest":
                Pnl_Chest = monos[i] as UIPanel;
                break;
                
                case "Pnl_Valkyria":
                // The object named Pnl_Valkyria is read for two component types, a UIPanel and a
                // TweenPosition, and each goes to its own field. Any other script on that object
                // fails both tests and changes nothing. Because of these tests, a third component
                // cannot overwrite either field with null, unlike in the plain cases.
                if (monos[i] is UIPanel)
                {
                    Pnl_Valkyria = monos[i] as UIPanel;
                }
                else if (monos[i] is TweenPosition)
                {
                    Tween_Pos_Valkyria = monos[i] as TweenPosition;
                }
                break;
                
                case "Pnl_CommonBuy":
                Pnl_CommonBuy = monos[i] as UIPanel;
                break;
                
                case "Lbl_Title":
                Lbl_Title = monos[i] as UILabel;
                break;
                
                case "Lbl_Title2":
                Lbl_Title2 = monos[i] as UILabel;
                break;
                
                case "Lbl_Buy_Title":
                Lbl_Buy_Title = monos[i] as UILabel;
                break;
                
                case "Lbl_Message":
                Lbl_Message = monos[i] as UILabel;
                break;
                
                // The chain handles five component types that can sit on the Btn_OK object. It
                // tests them in a fixed order and stops at the first match, so one component fills
                // at most one field. For example, a UIButtonSound fails the UIButton,
                // UIButtonScale and UIButtonOffset tests, then lands in Btn_OK_Sound. A component
                // of any other type falls through and leaves every field as it was.
                case "Btn_OK":
                if (monos[i] is UIButton)
                {
                Btn_OK = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_OK_Scale = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_OK_Offset = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_OK_Sound = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_OK_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                // The background sprite and the label of the first OK button live on separate
                // child objects with their own names. They are matched here by plain casts,
                // independent of the type chain above, so each child should carry just the one
                // widget its field expects.
                case "Btn_OK_SSprite_BG":
                Btn_OK_SSprite_BG = monos[i] as UISprite;
                break;
                
                case "Btn_OK_Lbl":
                Btn_OK_Lbl = monos[i] as UILabel;
                break;
                
                // This is the same five-way split as Btn_OK, for the second button set. The suffix
                // sits at the end of the field name (Btn_OK_Scale2, Btn_OK_Offset2) rather than
                // after Btn_OK, so searching for the object name alone will not find every field
                // this case fills.
                case "Btn_OK2":
                if (monos[i] is UIButton)
                {
                Btn_OK2 = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_OK_Scale2 = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_OK_Offset2 = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_OK_Sound2 = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_OK_Delegate2 = monos[i] as UIButtonDelegate;
                }
                break;
                
                // This is the sprite and label pair for the second OK button, again on children
                // with their own names and linked by plain casts.
                case "Btn_OK_SSprite_BG2":
                Btn_OK_SSprite_BG2 = monos[i] as UISprite;
                break;
                
                case "Btn_OK_Lbl2":
                Btn_OK_Lbl2 = monos[i] as UILabel;
                break;
                
                // The first Cancel button uses the same five-way type chain as the OK buttons. It
                // has its own set of fields, so OK and Cancel never share component references
                // even when their objects carry identical scripts.
                case "Btn_Cancel":
                if (monos[i] is UIButton)
                {
                Btn_Cancel = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_Cancel_Scale = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_Cancel_Offset = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_Cancel_Sound = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_Cancel_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Btn_Cancel_SSprite_BG":
                Btn_Cancel_SSprite_BG = monos[i] as UISprite;
                break;
                
                case "Btn_Cancel_Lbl":
                Btn_Cancel_Lbl = monos[i] as UILabel;
                break;
                
                // This is the second Cancel button, matching Btn_OK2 in layout and in where the 2
                // suffix sits in its field names.
                case "Btn_Cancel2":
                if (monos[i] is UIButton)
                {
                Btn_Cancel2 = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_Cancel_Scale2 = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_Cancel_Offset2 = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_Cancel_Sound2 = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_Cancel_Delegate2 = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Btn_Cancel_SSprite_BG2":
                Btn_Cancel_SSprite_BG2 = monos[i] as UISprite;
                break;
                
                case "Btn_Cancel_Lbl2":
                Btn_Cancel_Lbl2 = monos[i] as UILabel;
                break;
                
                // Btn_Ruby runs through the standard five-way chain. Only its background sprite is
                // linked by a separate case below, so any child widget under a name not listed
                // here stays unlinked.
                case "Btn_Ruby":
                if (monos[i] is UIButton)
                {

                Btn_Ruby = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_Ruby_Scale = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_Ruby_Offset = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_Ruby_Sound = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_Ruby_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Btn_Ruby_SSprite_BG":
                Btn_Ruby_SSprite_BG = monos[i] as UISprite;
                break;
                
                // Btn_Boost runs through the five-way chain and has three separately named
                // children below: a background sprite and two labels.
                case "Btn_Boost":
                if (monos[i] is UIButton)
                {

                Btn_Boost = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_Boost_Scale = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_Boost_Offset = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_Boost_Sound = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_Boost_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Btn_Boost_SSprite_BG":
                Btn_Boost_SSprite_BG = monos[i] as UISprite;
                break;
                
                case "Btn_Boost_Lbl":
                Btn_Boost_Lbl = monos[i] as UILabel;
                break;
                
                // Btn_Boost_Num is a second label next to Btn_Boost_Lbl. Both are plain UILabel
                // casts, so their objects are each expected to carry a single label.
                case "Btn_Boost_Num":
                Btn_Boost_Num = monos[i] as UILabel;
                break;
                
                // Btn_Back and Btn_Buy_Back each fill their own five fields from the same type
                // chain. Their background sprites come from separately named objects.
                case "Btn_Back":
                if (monos[i] is UIButton)
                {

                Btn_Back = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_Back_Scale = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_Back_Offset = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_Back_Sound = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_Back_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Btn_Back_SSprite_BG":
                Btn_Back_SSprite_BG = monos[i] as UISprite;
                break;
                
                case "Btn_Buy_Back":
                if (monos[i] is UIButton)
                {

                Btn_Buy_Back = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_Buy_Back_Scale = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_Buy_Back_Offset = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_Buy_Back_Sound = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_Buy_Back_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                // The case label reads Btn_But_Back_SSprite_BG while the field is
                // Btn_Buy_Back_SSprite_BG. The field is filled only from an object whose name
                // matches the label exactly. Renaming the scene object to match the field name
                // would leave this field unlinked.
                case "Btn_But_Back_SSprite_BG":
                Btn_Buy_Back_SSprite_BG = monos[i] as UISprite;
                break;
                
                // The mail ruby icon and its count label are linked by plain casts. Nothing here
                // ties them to the ruby button, only their own object names.
                case "Mail_SSprite_rubyIcon":
                Mail_SSprite_rubyIcon = monos[i] as UISprite;
                break;
                
                case "Mail_Lbl_rubyNum":
                Mail_Lbl_rubyNum = monos[i] as UILabel;
                break;
                
                // The test admits any UISprite, but the stored value is cast to UISlicedSprite. If
                // the object's sprite is a UISprite that is not a UISlicedSprite, the test passes
                // and the field is set to null. A UIButtonDelegate on the same object goes to its
                // own field.
                case "SSprite_Base":
                if (monos[i] is UISprite)
                {
                SSprite_Base = monos[i] as UISlicedSprite;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                SSprite_Base_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                // This follows the same pattern as SSprite_Base. SSprite_WirteBG stores only a
                // UISlicedSprite, and its delegate field takes the UIButtonDelegate from the same
                // object.
                case "SSprite_WirteBG":
                if (monos[i] is UISprite)
                {
                SSprite_WirteBG = monos[i] as UISlicedSprite;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                SSprite_WirteBG_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                // Unlike the two cases above, this one stores the sprite as a UISprite, so any
                // sprite subtype on SSprite_BG is kept rather than turned into null.
                case "SSprite_BG":
                if (monos[i] is UISprite)
                {
                SSprite_BG = monos[i] as UISprite;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                SSprite_BG_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                // These are two separate TweenScale components on two differently named objects.
                // Plain casts mean each object should carry a single MonoBehaviour.
                case "TScale_Treasure":
                TScale_Treasure = monos[i] as TweenScale;
                break;
                
                case "TScale_TreasureObj":
                TScale_TreasureObj = monos[i] as TweenScale;
                break;
                
                // C# case labels must be compile-time constants, so Name_Lbl_Treasure and the
                // other Name_ identifiers used below are constant strings. The matched object's
                // name must equal their value exactly.
                case Name_Lbl_Treasure:
                Lbl_Treasure = monos[i] as UILabel;
                break;
                
                case Name_Sprite_Treasure:
                Sprite_Treasure = monos[i] as UISprite;
                break;
                
                // Btn_TweenControl is read only as a UIButtonTween. Any other script on that
                // object would overwrite the field with null, since the cast is not type-tested.
                case "Btn_TweenControl":
                Btn_TweenControl = monos[i] as UIButtonTween;
                break;
                
                case "Valkyria_Label_Congratulations":
                Valkyria_Label_Congratulations = monos[i] as UILabel;
                break;
                
                case "Btn_Buy":
                if (monos[i] is UIButton)
                {

                Btn_Buy = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_Buy_Scale = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_Buy_Offset = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_Buy_Sound = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_Buy_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Btn_Buy_SSprite_BG":
                Btn_Buy_SSprite_BG = monos[i] as UISprite;
                break;
                
                case "Btn_Buy_Lbl":
                Btn_Buy_Lbl = monos[i] as UILabel;
                break;
                
                // This starts a run of plain casts for the building, training slot, stone, food
                // and general-sale widgets. Each object name maps to one field, so these objects
                // should each hold just the component their field expects.
                case "Pnl_UpBuildS":
                Pnl_UpBuildS = monos[i] as UIPanel;
                break;
                
                case "Lbl_UpBuildS":
                Lbl_UpBuildS = monos[i] as UILabel;
                break;
                
                case "Lbl_Money":
                Lbl_Money = monos[i] as UILabel;
                break;
                
                case "Pnl_TrainSlot":
                Pnl_TrainSlot = monos[i] as UIPanel;
                break;
                
                case "Sprite_Slot":
                Sprite_Slot = monos[i] as UISprite;
                break;
                
                case "SSprite_BuyStoneIcon":
                SSprite_BuyStoneIcon = monos[i] as UISprite;
                break;
                
                case "Lbl_BuyStone_Num":
                Lbl_BuyStone_Num = monos[i] as UILabel;
                break;
                
                case "SSprite_BuyFoodIcon":
                SSprite_BuyFoodIcon = monos[i] as UISprite;
                break;
                
                case "Lbl_BuyFood_Num":
                Lbl_BuyFood_Num = monos[i] as UILabel;
                break;
                
                case "Lbl_SellGeneral_Num":
                Lbl_SellGeneral_Num = monos[i] as UILabel;
                break;
                
                case "Sprite_SellGeneralIcon":
                Sprite_SellGeneralIcon = monos[i] as UISprite;
                break;
                
                case "Lbl_SellGeneral_Lest":
                Lbl_SellGeneral_Lest = monos[i] as UILabel;
                break;
                
                case "Valkyria_Sprite":
                Valkyria_Sprite = monos[i] as UISprite;
                break;
                
                // These three background sprites, the three star sprites and the two army sprites
                // are all matched through constant names. Renaming one in the hierarchy means the
                // matching constant must change as well.
                case Name_Sprite_EQBG:
                Sprite_EQBG = monos[i] as UISprite;
                break;
                
                case Name_Sprite_EQBG2:
                Sprite_EQBG2 = monos[i] as UISprite;
                break;
                
                case Name_Sprite_EQBG3:
                Sprite_EQBG3 = monos[i] as UISprite;
                break;
                
                case Name_Sprite_Star1:
                Sprite_Star1 = monos[i] as UISprite;
                break;
                
                case Name_Sprite_Star2:
                Sprite_Star2 = monos[i] as UISprite;
                break;
                
                case Name_Sprite_Star3:
                Sprite_Star3 = monos[i] as UISprite;
                break;
                
                case Name_Sprite_Army1:
                Sprite_Army1 = monos[i] as UISprite;
                break;
                
                case Name_Sprite_Army2:
                Sprite_Army2 = monos[i] as UISprite;
                break;
                
                // The type test keeps only a UIPanel. Another script on Pnl_ToolTipS is skipped
                // instead of writing null over the panel, which a plain cast would do.
                case "Pnl_ToolTipS":
                if (monos[i] is UIPanel)
                {
                Pnl_ToolTipS = monos[i] as UIPanel;
                }
                break;
                
                case "Sprite_T_Bg":
                Sprite_T_Bg = monos[i] as UISprite;
                break;
                
                case "Lbl_TipS":
                Lbl_TipS = monos[i] as UILabel;
                break;
                
                // The object named Obj_TipS is read as a TweenScale. The field holds that tween
                // component, not the GameObject its name suggests.
                case "Obj_TipS":
                Obj_TipS = monos[i] as TweenScale;
                break;
                
                case "Valkyria_message":
                Valkyria_message = monos[i] as UILabel;
                break;
                
                case "Valkyria_BG1":
                Valkyria_BG1 = monos[i] as UISprite;
                break;
                
                // The third message box links its panel here. Its buttons, labels and sprite below
                // are all type-tested, so extra scripts on those objects are ignored.
                case "Pnl_MB3":
                Pnl_MB3 = monos[i] as UIPanel;
                break;
                
                // Unlike the first two button sets, the third set keeps only the UIButtonDelegate
                // of Btn_OK3. Any UIButton, scale, offset or sound scripts on that object are
                // visited but never stored.
                case "Btn_OK3":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_OK3_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Btn_OK_Lbl3":
                if (monos[i] is UILabel)
                {
                Btn_OK_Lbl3 = monos[i] as UILabel;
                }
                break;
                
                // Btn_Cancel3 mirrors Btn_OK3. Its delegate is the only component kept from its
                // object.
                case "Btn_Cancel3":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_Cancel3_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Btn_Cancel_Lbl3":
                if (monos[i] is UILabel)
                {
                Btn_Cancel_Lbl3 = monos[i] as UILabel;
                }
                break;
                
                case "Lbl_Title3":
                if (monos[i] is UILabel)
                {
                Lbl_Title3 = monos[i] as UILabel;
                }
                break;
                
                case "Lbl_Message3":
                if (monos[i] is UILabel)
                {
                Lbl_Message3 = monos[i] as UILabel;
                }
                break;

                // This target sprite belongs to the third box and is type-tested, so only a
                // UISprite on that object is stored.
                case "SSprite_Upgrade_Target3":
                if (monos[i] is UISprite)
                {
                SSprite_Upgrade_Target3 = monos[i] as UISprite;
                }
                break;
                
                // For the sell, mixture and bag-expansion buttons, only the UIButtonDelegate is
                // kept. Their field names drop the underscore before Delegate, unlike
                // Btn_OK_Delegate.
                case "Btn_GeneralSell":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_GeneralSellDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Lbl_GeneralSell":
                Lbl_GeneralSell = monos[i] as UILabel;
                break;
                
                case "Btn_GeneralMixture":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_GeneralMixtureDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Lbl_GeneralMixture":
                Lbl_GeneralMixture = monos[i] as UILabel;
                break;
                
                // The bag-expansion button keeps only its delegate, while its sprite and label
                // come from separately named objects through plain casts.
                case "Btn_ExpandG_Bag":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_ExpandG_BagDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_ExpandG_Bag":
                Sprite_ExpandG_Bag = monos[i] as UISprite;
                break;
                
                case "Lbl_ExpandG_Bag":
                Lbl_ExpandG_Bag = monos[i] as UILabel;
                break;
                
                // The guild-skill panel and its labels use mixed capitalisation across names
                // (SKill and Skill). Each label must match its case exactly or it stays unlinked.
                case "Pnl_GuildSKill":
                Pnl_GuildSKill = monos[i] as UIPanel;
                break;
                
                case "Label_GuildSkill_title":
                Label_GuildSkill_title = monos[i] as UILabel;
                break;
                
                case "Label_GuildSkill_LV":
                Label_GuildSkill_LV = monos[i] as UILabel;
                break;
                
                case "Label_GuildSKill_Infotitle":
                Label_GuildSKill_Infotitle = monos[i] as UILabel;
                break;
                
                case "Label_GuildSkill_Info":
                Label_GuildSkill_Info = monos[i] as UILabel;
                break;
                
                case "Label_GuildSkill_General":
                Label_GuildSkill_General = monos[i] as UILabel;
                break;
                
                // This background object supplies two fields, its sprite and a UIButtonDelegate.
                // Components of other types on it are skipped.
                case "Sprite_GuildSKill_BG":
                if (monos[i] is UISprite)
                {
                Sprite_GuildSKill_BG = monos[i] as UISprite;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Sprite_GuildSKill_BG_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                // These flower, line and star sprites are decoration for the guild-skill panel,
                // each on its own object and linked by a plain cast.
                case "Sprite_GuildSkill_flowerL":
                Sprite_GuildSkill_flowerL = monos[i] as UISprite;
                break;
                
                case "Sprite_GuildSkill_flowerR":
                Sprite_GuildSkill_flowerR = monos[i] as UISprite;
                break;
                
                case "Sprite_GuildSkill_line01":
                Sprite_GuildSkill_line01 = monos[i] as UISprite;
                break;
                
                case "Sprite_GuildSkill_line02":
                Sprite_GuildSkill_line02 = monos[i] as UISprite;
                break;
                
                case "Sprite_GuildSkill_LVstar":
                Sprite_GuildSkill_LVstar = monos[i] as UISprite;
                break;
                
                case "Sprite_GuildSkill_Infostar":
                Sprite_GuildSkill_Infostar = monos[i] as UISprite;
                break;
                
                // The Kakusei panel is type-tested, so only a UIPanel on that object is stored.
                case "Pnl_Kakusei":
                if (monos[i] is UIPanel)
                {
                Pnl_Kakusei = monos[i] as UIPanel;
                }
                break;
                
                // The object is named like a sprite, but only its UIButtonDelegate is kept, in
                // BtnKakuseiBackDelegate. Any sprite on the same object is not linked by this
                // case.
                case "Sprite_KakuseiBack":
                if (monos[i] is UIButtonDelegate)
                {
                BtnKakuseiBackDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Label_KakuseiTitle":
                Label_KakuseiTitle = monos[i] as UILabel;
                break;
                
                case "Label_Collocation":
                Label_Collocation = monos[i] as UILabel;
                break;
                
                case "Label_shuffle":
                Label_shuffle = monos[i] as UILabel;
                break;
                
                // The shuffle button keeps only its delegate. The two shuffle sprites below are
                // type-tested so that a delegate or other script on them cannot overwrite them
                // with null.
                case "Btn_Shuffle":
                if (monos[i] is UIButtonDelegate)
                {
                BtnShuffleDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_Shuffle":
                if (monos[i] is UISprite)
                {
                Sprite_Shuffle = monos[i] as UISprite;
                }
                break;

                case "Sprite_ShuffleDia":
                if (monos[i] is UISprite)
                {
                Sprite_ShuffleDia = monos[i] as UISprite;
                }
                break;
                
                case "Label_Reassortment":
                Label_Reassortment = monos[i] as UILabel;
                break;
                
                case "Sprite_CostItem":
                Sprite_CostItem = monos[i] as UISprite;
                break;
                
                case "Label_CostItem":
                Label_CostItem = monos[i] as UILabel;
                break;
                
                // The Kakusei OK button keeps only its delegate. Its sprite and label are separate
                // objects named Sprite_K_Ok and Label_K_Ok.
                case "Btn_KakuseiOK":
                if (monos[i] is UIButtonDelegate)
                {
                BtnKakuseiOkDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_K_Ok":
                Sprite_K_Ok = monos[i] as UISprite;
                break;
                
                case "Label_K_Ok":
                Label_K_Ok = monos[i] as UILabel;
                break;
                
                // The Hp group has a button, a button sprite, an icon and five labels. Only the
                // button's UIButtonDelegate and the type-tested button sprite are protected from
                // null overwrites, while the icon and labels are plain casts.
                case "Btn_Hp":
                if (monos[i] is UIButtonDelegate)
                {
                BtnHpDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_HpBtn":
                if (monos[i] is UISprite)
                {
                Sprite_HpBtn = monos[i] as UISprite;
                }
                break;
                
                case "Sprite_HpBtnIcon":
                Sprite_HpBtnIcon = monos[i] as UISprite;
                break;
                
                case "Label_HpBtnCount":
                Label_HpBtnCount = monos[i] as UILabel;
                break;
                
                case "Label_HpTitle":
                Label_HpTitle = monos[i] as UILabel;
                break;
                
                case "Label_HPCount":
                Label_HPCount = monos[i] as UILabel;
                break;
                
                case "Label_HpCollocation":
                Label_HpCollocation = monos[i] as UILabel;
                break;
                
                case "Label_HpPlus":
                Label_HpPlus = monos[i] as UILabel;
                break;
                
                // The UD group repeats the Hp layout name for name, with UD in place of Hp. It
                // follows the same rules about which cases are type-tested.
                case "Btn_UD":
                if (monos[i] is UIButtonDelegate)
                {
                BtnUDDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_UDBtn":
                if (monos[i] is UISprite)
                {
                Sprite_UDBtn = monos[i] as UISprite;
                }
                break;
                
                case "Sprite_UDBtnIcon":
                Sprite_UDBtnIcon = monos[i] as UISprite;
                break;
                
                case "Label_UDBtnCount":
                Label_UDBtnCount = monos[i] as UILabel;
                break;
                
                case "Label_UDTitle":
                Label_UDTitle = monos[i] as UILabel;
                break;
                
                case "Label_UDCount":
                Label_UDCount = monos[i] as UILabel;
                break;
                
                case "Label_UDCollocation":
                Label_UDCollocation = monos[i] as UILabel;
                break;
                
                case "Label_UDPlus":
                Label_UDPlus = monos[i] as UILabel;
                break;
                
                // The BD group repeats the same layout again with BD. Three near-identical groups
                // mean a change to one layout usually needs the same change here and in the two
                // groups above.
                case "Btn_BD":
                if (monos[i] is UIButtonDelegate)
                {
                BtnBDDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_BDBtn":
                if (monos[i] is UISprite)
                {
                Sprite_BDBtn = monos[i] as UISprite;
                }
                break;
                
                case "Sprite_BDBtnIcon":
                Sprite_BDBtnIcon = monos[i] as UISprite;
                break;
                
                case "Label_BDBtnCount":
                Label_BDBtnCount = monos[i] as UILabel;
                break;
                
                case "Label_BDTitle":
                Label_BDTitle = monos[i] as UILabel;
                break;
                
                case "Label_BDCount":
                Label_BDCount = monos[i] as UILabel;
                break;
                
                case "Label_BDCollocation":
                Label_BDCollocation = monos[i] as UILabel;
                break;
                
                case "Label_BDPlus":
                Label_BDPlus = monos[i] as UILabel;
                break;
                
                // These general display sprites and labels are all plain casts. Their Gacha
                // counterparts further down are type-tested instead.
                case "Sprite_GeneralName":
                Sprite_GeneralName = monos[i] as UISprite;
                break;
                
                case "Sprite_GeneralFlower01":
                Sprite_GeneralFlower01 = monos[i] as UISprite;
                break;
                
                case "Sprite_GeneralFlower02":
                Sprite_GeneralFlower02 = monos[i] as UISprite;
                break;
                
                case "Sprite_GeneralFlower03":
                Sprite_GeneralFlower03 = monos[i] as UISprite;
                break;
                
                case "Sprite_GeneralFlower04":
                Sprite_GeneralFlower04 = monos[i] as UISprite;
                break;
                
                case "Sprite_GeneralClass":
                Sprite_GeneralClass = monos[i] as UISprite;
                break;
                
                case "Sprite_General":
                Sprite_General = monos[i] as UISprite;
                break;
                
                case "Sprite_General_back":
                Sprite_General_back = monos[i] as UISprite;
                break;
                
                case "Label_GeneralName":
                Label_GeneralName = monos[i] as UILabel;
                break;
                
                case "Label_GeneralLv":
                Label_GeneralLv = monos[i] as UILabel;
                break;
                
                // The general panel is type-tested, so only a UIPanel on that object is stored.
                case "Pnl_General":
                if (monos[i] is UIPanel)
                {
                Pnl_General = monos[i] as UIPanel;
                }
                break;
                
                case "Label_General_Title":
                Label_General_Title = monos[i] as UILabel;
                break;

                // The field Btn_General_Back has no Delegate suffix, but it holds the object's
                // UIButtonDelegate. Other scripts on the back button are skipped.
                case "Btn_General_Back":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_General_Back = monos[i] as UIButtonDelegate;
                }
                break;
                
                // General slot 1 has a button delegate, a portrait sprite, level, name and other
                // labels, and a class sprite. Slots 2 to 4 below repeat this six-object layout
                // with the slot number in each name.
                case "Btn_General1":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_General1Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_General1":
                Sprite_General1 = monos[i] as UISprite;
                break;
                
                case "Label_General1_LV":
                Label_General1_LV = monos[i] as UILabel;
                break;
                
                case "Label_General1_Name":
                Label_General1_Name = monos[i] as UILabel;
                break;
                
                case "Sprite_General1_Class":
                Sprite_General1_Class = monos[i] as UISprite;
                break;
                
                case "Label_General1_Other":
                Label_General1_Other = monos[i] as UILabel;
                break;
                
                // Slot 2 follows the same layout and rules as slot 1.
                case "Btn_General2":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_General2Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_General2":
                Sprite_General2 = monos[i] as UISprite;
                break;
                
                case "Label_General2_LV":
                Label_General2_LV = monos[i] as UILabel;
                break;
                
                case "Label_General2_Name":
                Label_General2_Name = monos[i] as UILabel;
                break;
                
                case "Sprite_General2_Class":
                Sprite_General2_Class = monos[i] as UISprite;
                break;
                
                case "Label_General2_Other":
                Label_General2_Other = monos[i] as UILabel;
                break;
                
                // Slot 3 follows the same layout and rules as slot 1.
                case "Btn_General3":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_General3Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_General3":
                Sprite_General3 = monos[i] as UISprite;
                break;
                
                case "Label_General3_LV":
                Label_General3_LV = monos[i] as UILabel;
                break;
                
                case "Label_General3_Name":
                Label_General3_Name = monos[i] as UILabel;
                break;
                
                case "Sprite_General3_Class":
                Sprite_General3_Class = monos[i] as UISprite;
                break;
                
                case "Label_General3_Other":
                Label_General3_Other = monos[i] as UILabel;
                break;
                
                // Slot 4 is the last general slot and follows the same layout and rules as slot 1.
                case "Btn_General4":
                if (monos[i] is UIButtonDelegate)
                {
                Btn_General4Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_General4":
                Sprite_General4 = monos[i] as UISprite;
                break;
                
                case "Label_General4_LV":
                Label_General4_LV = monos[i] as UILabel;
                break;
                
                case "Label_General4_Name":
                Label_General4_Name = monos[i] as UILabel;
                break;
                
                case "Sprite_General4_Class":
                Sprite_General4_Class = monos[i] as UISprite;
                break;
                
                case "Label_General4_Other":
                Label_General4_Other = monos[i] as UILabel;
                break;
                
                // The general-skill panel holds three icon and explanation pairs, for general,
                // unit and troop, plus one overall explanation label. All of these except the
                // panel are plain casts.
                case "Pnl_GeneralSkill":
                if (monos[i] is UIPanel)
                {
                Pnl_GeneralSkill = monos[i] as UIPanel;
                }
                break;
                
                case "Sprite_GeneralSkill_General_Icon":
                Sprite_GeneralSkill_General_Icon = monos[i] as UISprite;
                break;
                
                case "Label_GeneralSkill_General_Explain":
                Label_GeneralSkill_General_Explain = monos[i] as UILabel;
                break;
                
                case "Sprite_GeneralSkill_Unit_Icon":
                Sprite_GeneralSkill_Unit_Icon = monos[i] as UISprite;
                break;
                
                case "Label_GeneralSkill_Unit_Explain":
                Label_GeneralSkill_Unit_Explain = monos[i] as UILabel;
                break;
                
                case "Sprite_GeneralSkill_Troop_Icon":
                Sprite_GeneralSkill_Troop_Icon = monos[i] as UISprite;
                break;
                
                case "Label_GeneralSkill_Troop_Explain":
                Label_GeneralSkill_Troop_Explain = monos[i] as UILabel;
                break;
                
                case "Label_GeneralSkill_Explain":
                Label_GeneralSkill_Explain = monos[i] as UILabel;
                break;
                
                // The Ask panel is type-tested. Its labels and sprites below are plain casts, and
                // its two button objects keep only their delegates.
                case "Pnl_Ask":
                if (monos[i] is UIPanel)
                {
                Pnl_Ask = monos[i] as UIPanel;
                }
                break;
                
                case "Label_AskTitle":
                Label_AskTitle = monos[i] as UILabel;
                break;
                
                case "Label_AskContent":
                Label_AskContent = monos[i] as UILabel;
                break;
                
                case "Label_AskGeneralName":
                Label_AskGeneralName = monos[i] as UILabel;
                break;
                
                case "Label_AskGeneralLv":
                Label_AskGeneralLv = monos[i] as UILabel;
                break;
                
                case "Label_AskGeneralHp":
                Label_AskGeneralHp = monos[i] as UILabel;
                break;
                
                case "Label_AskGeneralUD":
                Label_AskGeneralUD = monos[i] as UILabel;
                break;
                
                case "Label_AskGeneralBD":
                Label_AskGeneralBD = monos[i] as UILabel;
                break;
                
                case "Sprite_AskGeneralBD2":
                Sprite_AskGeneralBD2 = monos[i] as UISprite;
                break;
                
                case "Sprite_AskGeneralClass":
                Sprite_AskGeneralClass = monos[i] as UISprite;
                break;
                
                case "Sprite_AskGeneral":
                Sprite_AskGeneral = monos[i] as UISprite;
                break;
                
                // These button objects are named like sprites, but only their UIButtonDelegate
                // components are kept, in BtnAskOkDelegate and BtnAskCancelDelegate.
                case "Sprite_AskOk":
                if (monos[i] is UIButtonDelegate)
                {
                BtnAskOkDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Sprite_AskCancel":
                if (monos[i] is UIButtonDelegate)
                {
                BtnAskCancelDelegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                // Every case in the gacha general group tests the type before storing. A second
                // script on any of these objects is therefore ignored instead of overwriting the
                // field with null.
                case "Sprite_GachaGeneral":
                if (monos[i] is UISprite)
                {
                Sprite_GachaGeneral = monos[i] as UISprite;
                }
                break;
                
                case "Label_GachaGeneralName":
                if (monos[i] is UILabel)
                {
                Label_GachaGeneralName = monos[i] as UILabel;
                }
                break;
                
                case "Label_GachaGeneralLv":
                if (monos[i] is UILabel)
                {
                Label_GachaGeneralLv = monos[i] as UILabel;
                }
                break;
                
                case "Sprite_GachaGeneralFlower01":
                if (monos[i] is UISprite)
                {
                Sprite_GachaGeneralFlower01 = monos[i] as UISprite;
                }
                break;
                
                case "Sprite_GachaGeneralFlower02":
                if (monos[i] is UISprite)
                {
                Sprite_GachaGeneralFlower02 = monos[i] as UISprite;
                }
                break;
                
                case "Sprite_GachaGeneralFlower03":
                if (monos[i] is UISprite)
                {
                Sprite_GachaGeneralFlower03 = monos[i] as UISprite;
                }
                break;
                
                case "Sprite_GachaGeneralFlower04":
                if (monos[i] is UISprite)
                {
                Sprite_GachaGeneralFlower04 = monos[i] as UISprite;
                }
                break;
                
                case "Sprite_GachaGeneralClass":
                if (monos[i] is UISprite)
                {
                Sprite_GachaGeneralClass = monos[i] as UISprite;
                }
                break;
                
                case "Sprite_GachaGeneral_back":
                if (monos[i] is UISprite)
                {
                Sprite_GachaGeneral_back = monos[i] as UISprite;
                }
                break;
                
                case "Sprite_GachaGeneralName":
                if (monos[i] is UISprite)
                {
                Sprite_GachaGeneralName = monos[i] as UISprite;
                }
                break;
                
                // The coin widget is matched through the constant Name_GachaCoin and read as a
                // UI_CoinPrefab. This is a plain cast, so that object should carry no other
                // MonoBehaviour.
                case Name_GachaCoin:
                CoinScript = monos[i] as UI_CoinPrefab;
                break;
                
                // The skill-setting panel, its backgrounds, title, line and flower sprites are all
                // plain casts.
                case "Pnl_SkillSetting":
                Pnl_SkillSetting = monos[i] as UIPanel;
                break;
                
                case "Sprite_SkillSetting_BG":
                Sprite_SkillSetting_BG = monos[i] as UISprite;
                break;
                
                case "Sprite_SkillSetting_TitleBG":
                Sprite_SkillSetting_TitleBG = monos[i] as UISprite;
                break;
                
                case "Label_SkillSetting_Title":
                Label_SkillSetting_Title = monos[i] as UILabel;
                break;
                
                case "Sprite_SkillSetting_Line":
                Sprite_SkillSetting_Line = monos[i] as UISprite;
                break;
                
                case "Sprite_SkillSetting_Flo1":
                Sprite_SkillSetting_Flo1 = monos[i] as UISprite;
                break;
                
                case "Sprite_SkillSetting_Flo2":
                Sprite_SkillSetting_Flo2 = monos[i] as UISprite;
                break;
                
                // The three skill-setting buttons cast straight to UIButtonDelegate without a type
                // test. If such a button also carries another script, which component survives
                // depends on array order, and the field may end up null.
                case "Btn_SkillSetting1":
                Btn_SkillSetting1_Delegate = monos[i] as UIButtonDelegate;
                break;
                
                case "Sprite_SkillSetting1_BG":
                Sprite_SkillSetting1_BG = monos[i] as UISprite;
                break;
                
                case "Sprite_SkillSetting1":
                Sprite_SkillSetting1 = monos[i] as UISprite;
                break;
                
                case "Label_SkillSetting1_Lv":
                Label_SkillSetting1_Lv = monos[i] as UILabel;
                break;
                
                case "Btn_SkillSetting2":
                Btn_SkillSetting2_Delegate = monos[i] as UIButtonDelegate;
                break;
                
                case "Sprite_SkillSetting2_BG":
                Sprite_SkillSetting2_BG = monos[i] as UISprite;
                break;
                
                case "Sprite_SkillSetting2":
                Sprite_SkillSetting2 = monos[i] as UISprite;
                break;
                
                case "Label_SkillSetting2_Lv":
                Label_SkillSetting2_Lv = monos[i] as UILabel;
                break;
                
                case "Btn_SkillSetting3":
                Btn_SkillSetting3_Delegate = monos[i] as UIButtonDelegate;
                break;
                
                case "Sprite_SkillSetting3_BG":
                Sprite_SkillSetting3_BG = monos[i] as UISprite;
                break;
                
                case "Sprite_SkillSetting3":
                Sprite_SkillSetting3 = monos[i] as UISprite;
                break;
                
                case "Label_SkillSetting3_Lv":
                Label_SkillSetting3_Lv = monos[i] as UILabel;
                break;
                
                // The skill-setting back button goes through the full five-way chain, like Btn_OK.
                case "Btn_SkillSetting_Back":
                if (monos[i] is UIButton)
                {

                Btn_SkillSetting_Back = monos[i] as UIButton;
                }
                else if (monos[i] is UIButtonScale)
                {
                Btn_SkillSetting_Back_Scale = monos[i] as UIButtonScale;
                }
                else if (monos[i] is UIButtonOffset)
                {
                Btn_SkillSetting_Back_Offset = monos[i] as UIButtonOffset;
                }
                else if (monos[i] is UIButtonSound)
                {
                Btn_SkillSetting_Back_Sound = monos[i] as UIButtonSound;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                Btn_SkillSetting_Back_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                // Sprite_Btn_Back_SSprite_BG is a separate object and field from
                // Btn_Back_SSprite_BG. The two are not interchangeable.
                case "Sprite_Btn_Back_SSprite_BG":
                Sprite_Btn_Back_SSprite_BG = monos[i] as UISprite;
                break;
                
                // This object supplies both a UIPanel and a UIDraggablePanel. The draggable one is
                // stored in UnitListPanel_DraggablePanel, a field whose name does not follow the
                // object's name.
                case "Pnl_ChooseSkill":
                if (monos[i] is UIPanel)
                {
                Pnl_ChooseSkill = monos[i] as UIPanel;
                }
                else if (monos[i] is UIDraggablePanel)
                {
                UnitListPanel_DraggablePanel = monos[i] as UIDraggablePanel;
                }
                break;
                
                case "Grid_ChooseSkill":
                Grid_ChooseSkill = monos[i] as UIGrid;
                break;
                
                // The object matched through Name_UnitCell_Root is read as a UIDragPanelContents
                // and stored in UnitCellOrigin.
                case Name_UnitCell_Root:
                UnitCellOrigin = monos[i] as UIDragPanelContents;
                break;
                
                // This case label contains the word Delegate even though it is an object name. The
                // hierarchy must use that exact string for the field to be linked.
                case "Btn_ChooseSkillOringin_Delegate":
                Btn_ChooseSkillOringin_Delegate = monos[i] as UIButtonDelegate;
                break;
                
                case "Sprite_ChooseSkill_IconBG":
                Sprite_ChooseSkill_IconBG = monos[i] as UISprite;
                break;
                
                case "Sprite_ChooseSkill_Icon":
                Sprite_ChooseSkill_Icon = monos[i] as UISprite;
                break;
                
                // The choose-skill background supplies a sprite and a UIButtonDelegate to separate
                // fields. Any other script on it is ignored.
                case "Sprite_ChooseSkill_BG":
                if (monos[i] is UISprite)
                {
                Sprite_ChooseSkill_BG = monos[i] as UISprite;
                }
                else if (monos[i] is UIButtonDelegate)
                {
                ChooseSkill_BG_Delegate = monos[i] as UIButtonDelegate;
                }
                break;
                
                case "Label_ChooseSkill_Name":
                Label_ChooseSkill_Name = monos[i] as UILabel;
                break;
                
                case "Label_ChooseSkill_artical":
                Label_ChooseSkill_artical = monos[i] as UILabel;
                break;
                
                case "Sprite_ChooseSkill_Check":
                Sprite_ChooseSkill_Check = monos[i] as UISprite;
                break;
                
                case "Sprite_ChooseSkill_BG2":
                Sprite_ChooseSkill_BG2 = monos[i] as UISprite;
                break;
                
                // This is the last case. Any name after it in the hierarchy with no case is
                // visited and dropped, and the loop ends once every component in the snapshot has
                // been examined.
                case "Sprite_ChooseSkill_Choose":
                Sprite_ChooseSkill_Choose = monos[i] as UISprite;
                break;
             }
          }
    }
}
