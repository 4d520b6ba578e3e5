/*
 * Fills the message box's reward slots and switches it between its awakening point panel,
 * attack-general chooser and general-skill explanation panel. ChangeTreasure plays an effect and
 * tweens every slot out. FinishChangeTreasure then refills each slot through SetTreasure and
 * tweens it back in. SetTreasure takes its sprite name from GetTreasureTextrue and its caption
 * from GetTreasureInfo, then hands species-specific decoration to SetEQInfo. _treasure and
 * TreasureAry are walked with one shared index, so TreasureAry must be at least as long as
 * _treasure. Each public Setup method activates its own panel and deactivates the listed sibling
 * panels before filling it.
 */
using UnityEngine;

public partial class UI_MessageBox : UIBase{

	#region Valkyria
	/// <summary>
	/// Shows only the chest picture for a reward slot, choosing the sprite by ChestKind alone and
	/// ignoring the reward's Kind, ID and Num.
	/// </summary>
	void SetTreasureChest (ref RNet_Reward_Treasure Treasure, ref Treasure Obj)
	{
		// ChestKind 0 means an empty slot, so every layer of the slot is hidden, including the
		// general card and coin objects.
		if (Treasure.ChestKind == 0)
		{
			Obj.Texture.gameObject.SetActive(false);
			Obj.TextureBG.gameObject.SetActive(false);
			Obj.TextureBG2.gameObject.SetActive(false);
			Obj.TextureC.gameObject.SetActive(false);
			Obj.Star1.gameObject.SetActive(false);
			Obj.Star2.gameObject.SetActive(false);
			Obj.Star3.gameObject.SetActive(false);
			Obj.Army1.gameObject.SetActive(false);
			Obj.Army2.gameObject.SetActive(false);
			Obj.GeneralObj.SetActive(false);
			Obj.CoinObj.SetActive(false);
		}
		else
		{
			Obj.Texture.gameObject.SetActive(true);
			// The color is reset to white on every non-empty chest, which clears any tint the
			// widget carried before.
			Obj.Texture.color = Color.white;
			// Kinds 1 to 4 each map to a fixed sprite index, taken from the unit-picture set or
			// the sale-icon set. Any other nonzero kind falls through to the final else branch.
			if (Treasure.ChestKind == 1)
			{
				GlobalFunction.SetupSprite(Obj.Texture, 224, GlobalFunction.GetUnitPicName);
				Obj.Texture.MakePixelPerfect();
			}
			else if (Treasure.ChestKind == 2)
			{
				GlobalFunction.SetupSprite(Obj.Texture, 223, GlobalFunction.GetUnitPicName);
				Obj.Texture.MakePixelPerfect();
			}
			else if (Treasure.ChestKind == 3)
			{
				GlobalFunction.SetupSprite(Obj.Texture, 15, GlobalFunction.GetSaleIconName);
				Obj.Texture.MakePixelPerfect();
			}
			else if (Treasure.ChestKind == 4)
			{
				GlobalFunction.SetupSprite(Obj.Texture, 14, GlobalFunction.GetSaleIconName);
				Obj.Texture.MakePixelPerfect();
			}
			else
			{
				GlobalFunction.SetupSprite(Obj.Texture, 223, GlobalFunction.GetUnitPicName);
				Obj.Texture.MakePixelPerfect();
			}
		}

	}
	/// <summary>
	/// First half of a two-step slot refresh: it plays a light effect at each slot and tweens the
	/// slot out. The slot contents are left unchanged until FinishChangeTreasure runs.
	/// </summary>
	void ChangeTreasure ()
	{
		// With no reward array there are no slots to animate, so the sound is skipped too.
		if (_treasure == null)
			return;
		for (int i = 0; i < _treasure.Length; ++i)
		{
			// The effect is placed at the slot's world position pushed 1 unit along z, and it is
			// passed as both position arguments.
			Main.RenderManager.ShowUILightObject(55, 1, TreasureAry[i].TScaleObj.gameObject,
				TreasureAry[i].TScaleObj.gameObject.transform.position + new Vector3(0.0f, 0.0f, 1.0f), TreasureAry[i].TScaleObj.gameObject.transform.position + new Vector3(0.0f, 0.0f, 1.0f));
			TweenTargetEvent(TreasureAry[i].TScaleObj.gameObject, false);
		}
		Main.SoundManager.PlaySound(17);
	}
	/// <summary>
	/// Second half of the refresh: it writes _treasure[i] into TreasureAry[i] and tweens each slot
	/// back in. It runs after ChangeTreasure, so the new contents appear while the slot is hidden.
	/// </summary>
	void FinishChangeTreasure ()
	{
		if (_treasure == null)
			return;
		for (int i = 0; i < _treasure.Length; ++i)
		{
			SetTreasure(ref _treasure[i], ref TreasureAry[i]);
			TweenTargetEvent(TreasureAry[i].TScaleObj.gameObject, true);
		}
	}
	
	/// <summary>
	/// Fills one reward slot. ChestKind 0 hides everything. Otherwise it sets the icon and caption,
	/// then lets SetEQInfo turn the extra layers on or off for the item's species.
	/// </summary>
	void SetTreasure(ref RNet_Reward_Treasure Treasure, ref Treasure Obj)
	{
		if (Treasure.ChestKind == 0)
		{
			Obj.Texture.gameObject.SetActive(false);
			Obj.TextureBG.gameObject.SetActive(false);
			Obj.TextureBG2.gameObject.SetActive(false);
			Obj.TextureC.gameObject.SetActive(false);
			Obj.Star1.gameObject.SetActive(false);
			Obj.Star2.gameObject.SetActive(false);
			Obj.Star3.gameObject.SetActive(false);
			Obj.Army1.gameObject.SetActive(false);
			Obj.Army2.gameObject.SetActive(false);
			Obj.GeneralObj.SetActive(false);
			Obj.CoinObj.SetActive(false);
			// Returning here keeps the item-table lookup in SetEQInfo from running for an empty
			// slot.
			return;
		}
		string _script = GetTreasureTextrue(Treasure);
		// Rewards with no icon name return early with only the icon hidden. That covers Point
		// rewards, item or medal ID 0 and unknown kinds. Text and the other layers keep whatever
		// they showed before.
		if (string.IsNullOrEmpty(_script))
		{
			Obj.Texture.gameObject.SetActive(false);
			return;
		}
		Obj.Texture.gameObject.SetActive(true);
		GlobalFunction.SetSprite(Obj.Texture, _script, "");
		Obj.Texture.MakePixelPerfect();
		// This line is reached only after a non-empty icon name, so an Item reward here always has
		// a nonzero ID for GetTreasureInfo's lookup.
		Obj.Text.text = GetTreasureInfo(Treasure);

		// SetEQInfo runs last because, for general and soccer items, it hides the icon that was
		// just enabled.
		SetEQInfo(Treasure, ref Obj);
	}

	/// <summary>
	/// Maps a reward to a sprite name. The empty string is the "no icon" signal that SetTreasure
	/// checks.
	/// </summary>
	string GetTreasureTextrue (RNet_Reward_Treasure Treasure)
	{
		if (Treasure.ChestKind == 0)
			return string.Empty;
		switch (Treasure.Kind)
		{
		case (byte)eTreasure.Item:
			if (Treasure.ID == 0)
				return string.Empty;
			ItemData _data = Main.TableManager.GetItemData(Treasure.ID);
			return _data.IconName;
		case (byte)eTreasure.General:
			return "SALE006";
		case (byte)eTreasure.Coin:
			return "SALE009";
		case (byte)eTreasure.Dia:
			return "SALE003";
		case (byte)eTreasure.Point:
			// Point rewards have no icon and reach the empty return below.
			break;
		case (byte)eTreasure.Medal:
			if (Treasure.ID == 0)
				return string.Empty;
			// The medal sprite name is "P" plus the ID padded to three digits: ID 7 gives "P007"
			// and ID 1234 gives "P1234".
			return string.Format("P{0:000}", Treasure.ID);
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Builds the caption under the icon. Items show their table name and count, and every other
	/// known kind shows the amount with a plus sign.
	/// </summary>
	string GetTreasureInfo (RNet_Reward_Treasure Treasure)
	{
		if (Treasure.ChestKind == 0)
			return string.Empty;
		switch (Treasure.Kind)
		{
		case (byte)eTreasure.Item:
			ItemData _data = Main.TableManager.GetItemData(Treasure.ID);
			// For example, an item with Num 5 becomes "<item name> x5". This case does not check
			// for ID 0; SetTreasure only calls it after an icon was found, which rules out ID 0.
			return string.Format("{0} x{1}", _data.Name, Treasure.Num);
		case (byte)eTreasure.General:
		case (byte)eTreasure.Coin:
		case (byte)eTreasure.Dia:
		case (byte)eTreasure.Point:
		case (byte)eTreasure.Medal:
			// A coin reward with Num 300 reads "+300". Unknown kinds fall out of the switch and
			// return an empty caption.
			return string.Format("+{0}", Treasure.Num);
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Shows a single shared light effect over the chest panel when any reward is a legend-grade
	/// general or a gold soccer coin, and hides it otherwise.
	/// </summary>
	void NeedFlower(RNet_Reward_Treasure[] vTreasureS)
	{
		bool bFlower = false;
		
		for(int i = 0; i < vTreasureS.Length; ++i)
		{
			// Every entry's ID is looked up as an item ID, whatever its Kind, and only the item's
			// species decides the outcome.
			ItemData kItem = Main.TableManager.GetItemData(vTreasureS[i].ID);
			
			switch(kItem.Species)
			{
				case (byte)ITEM_SPECIES.GENERAL:
					// For general items, Parm2 holds the general-table ID whose class is compared.
					GeneralData kGeneral = Main.TableManager.GetGeneralData(kItem.Parm2);
					
					if(kGeneral.GeneralClass == (byte)GENERAL_GRADE.LEGEND)
					{
						bFlower = true;
					}
					break;
				case (byte)ITEM_SPECIES.SOCCER:
					if((eCOIN_GRADE)kItem.Parm3 == eCOIN_GRADE.GOLD )
						bFlower = true;
					break;
			}
		}
		
		if(bFlower)
		{
			// The effect is created once and reused. It is recreated only when the reference or
			// its UIUnit is null.
			if(FlowerLight == null || FlowerLight.UIUnit == null)
			{
				FlowerLight = Main.RenderManager.ShowUILightObject(63, 0, Pnl_Chest.gameObject, Pnl_Chest.gameObject.transform.position, Pnl_Chest.gameObject.transform.position);
				// Local z of -10 places the effect in front of the chest panel's contents.
				FlowerLight.UIUnit.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
			}
			
			GlobalFunction.SetActiveCarefully(FlowerLight.UIUnit.cachedGameObject, true);
		}
		else
		{
			// When no qualifying reward is present, the effect is hidden, if one exists, rather
			// than destroyed, so a later call can show it again.
			if(FlowerLight != null && FlowerLight.UIUnit != null)
			{
				GlobalFunction.SetActiveCarefully(FlowerLight.UIUnit.cachedGameObject, false);
			}
		}
	}

	/// <summary>
	/// Sets up the icon, background, stars, general card and coin layers for the item Treasure.ID
	/// refers to. It returns false only for species without special handling, after hiding all
	/// those extra layers; every other species returns true.
	/// </summary>
	bool SetEQInfo(RNet_Reward_Treasure Treasure, ref Treasure obj)
	{
		ItemData data = Main.TableManager.GetItemData (Treasure.ID);

		switch(data.Species)
		{ 
			case (byte)ITEM_SPECIES.EQUIP:  // 장비.. 이펙트 붙임.. 별과 bg 영향 받음..
				// bg 붙임
				obj.TextureBG.cachedGameObject.SetActive(true);
				obj.TextureBG2.cachedGameObject.SetActive(false);
				
				// c 붙임
				obj.TextureC.cachedGameObject.SetActive(true);

				// 별붙임
				obj.Star1.cachedGameObject.SetActive(true);
				obj.Star2.cachedGameObject.SetActive(true);
				obj.Star3.cachedGameObject.SetActive(true);

				obj.Army1.cachedGameObject.SetActive(false);
				obj.Army2.cachedGameObject.SetActive(false);
	
				obj.GeneralObj.SetActive(false);
				obj.CoinObj.SetActive(false);

				// One depth below the center sprite keeps the background drawn behind it.
				obj.TextureBG.depth = obj.TextureC.depth - 1;
				GlobalFunction.SetEqiStarAndBG(Treasure.ID, true, obj.Star1, obj.Star2, obj.Star3, null, obj.TextureBG, null);

				GlobalFunction.SetSprite(obj.TextureC, GLOBALCONST.EQUIPMENT_BG_CENTER, "");

				// The scales are multiplied onto the current localScale. The background is sized
				// from the icon's already-enlarged scale times 1.2, and the center from its own
				// pixel-perfect size times 1.42.
				obj.Texture.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f;
				obj.TextureBG.MakePixelPerfect();
				obj.TextureBG.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f;
				obj.TextureC.MakePixelPerfect();
				obj.TextureC.cachedTransform.localScale = obj.TextureC.cachedTransform.localScale * 1.42f;

				// Fixed star positions are applied after SetEqiStarAndBG, so they replace any
				// positions that call may have set.
				obj.Star1.cachedTransform.localPosition = EQUIPMENT_STAR1_POSITION;
				obj.Star2.cachedTransform.localPosition = EQUIPMENT_STAR2_POSITION;
				obj.Star3.cachedTransform.localPosition = EQUIPMENT_STAR3_POSITION;
				break;
			case (byte)ITEM_SPECIES.DEBRIS: // 장비 파편.. 이펙트 붙임
				// bg 붙임
				obj.TextureBG.cachedGameObject.SetActive(true);
				obj.TextureBG2.cachedGameObject.SetActive(true);
				
				// c 붙임
				obj.TextureC.cachedGameObject.SetActive(false);

				// 별안붙임
				obj.Star1.cachedGameObject.SetActive(false);
				obj.Star2.cachedGameObject.SetActive(false);
				obj.Star3.cachedGameObject.SetActive(false);

				obj.Army1.cachedGameObject.SetActive(false);
				obj.Army2.cachedGameObject.SetActive(false);
				
				obj.GeneralObj.SetActive(false);
				obj.CoinObj.SetActive(false);

				GlobalFunction.SetSprite_and_Value_For_Debris(data, null, null, obj.TextureBG2, obj.TextureBG, null, null);
					
				obj.Texture.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f;
				obj.TextureBG.MakePixelPerfect();
				// The debris background also takes the extra factor GLOBALCONST.EQI_CENTER_DERIS
				// on top of the 1.2 enlargement. TextureBG2 uses the plain 1.2.
				obj.TextureBG.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f * GLOBALCONST.EQI_CENTER_DERIS;
				obj.TextureBG2.MakePixelPerfect();
				obj.TextureBG2.cachedTransform.localScale = obj.Texture.cachedTransform.localScale * 1.2f;

				break;
			case (byte) ITEM_SPECIES.CAST:
				obj.TextureBG.cachedGameObject.SetActive(false);
				obj.TextureBG2.cachedGameObject.SetActive(false);
				
				obj.TextureC.cachedGameObject.SetActive(false);
				
				obj.Star1.cachedGameObject.SetActive(false);
				obj.Star2.cachedGameObject.SetActive(false);
				obj.Star3.cachedGameObject.SetActive(false);

				obj.Army1.cachedGameObject.SetActive(false);
				obj.Army2.cachedGameObject.SetActive(false);

				obj.GeneralObj.SetActive(false);
				obj.CoinObj.SetActive(false);

				// Cast items show only the icon, recolored through ItemIconChgColor.
				GlobalFunction.ItemIconChgColor(Treasure.ID, obj.Texture, true);
				
				break;
			case (byte)ITEM_SPECIES.GENERAL :

				// General items replace the icon and caption with the general card, which is
				// filled from the item's Parm2 general ID.
				GlobalFunction.SetActiveCarefully(obj.Texture.cachedGameObject, false);
				obj.Text.cachedGameObject.SetActive(false);

				obj.TextureBG.cachedGameObject.SetActive(false);
				obj.TextureBG2.cachedGameObject.SetActive(false);
				obj.TextureC.cachedGameObject.SetActive(false);
				
				obj.Star1.cachedGameObject.SetActive(false);
				obj.Star2.cachedGameObject.SetActive(false);
				obj.Star3.cachedGameObject.SetActive(false);

				obj.Army1.cachedGameObject.SetActive(false);
				obj.Army2.cachedGameObject.SetActive(false);
				
				obj.GeneralObj.SetActive(true);
				obj.CoinObj.SetActive(false);

				obj.GeneralName.text = data.Name;
				// Num is shown as the level here, so Num 3 reads "Lv.3" instead of the "+3"
				// caption.
				obj.GeneralLV.text = string.Format("Lv.{0}", Treasure.Num);

				// general type을 보냄..
				GlobalFunction.SetGeneralStyle(data.Parm2, obj.GeneralFlower1, obj.GeneralFlower2, 
       				obj.GeneralFlower3, obj.GeneralFlower4, obj.GeneralNameICON, obj.GeneralClass,
          				obj.GeneralIcon, obj.GeneralBG, obj.GeneralName);

				GeneralData GeneralInfo = Main.TableManager.GetGeneralData(data.Parm2);

				if(GeneralInfo.GeneralClass == (byte)GENERAL_GRADE.LEGEND)
				{
					// Legend generals also get a light effect on the card's parent object.
					Main.RenderManager.ShowUILightObject(72, 0, obj.GeneralObj.transform.parent.gameObject, obj.GeneralObj.transform.parent.gameObject.transform.position,
					                                     obj.GeneralObj.transform.parent.gameObject.transform.position);
				}
				break;
			case (byte)ITEM_SPECIES.SOCCER :

				GlobalFunction.SetActiveCarefully(obj.Texture.cachedGameObject, false);

				obj.TextureBG.cachedGameObject.SetActive(false);
				obj.TextureBG2.cachedGameObject.SetActive(false);
				obj.TextureC.cachedGameObject.SetActive(false);
				
				obj.Star1.cachedGameObject.SetActive(false);
				obj.Star2.cachedGameObject.SetActive(false);
				obj.Star3.cachedGameObject.SetActive(false);

				obj.Army1.cachedGameObject.SetActive(false);
				obj.Army2.cachedGameObject.SetActive(false);
				
				obj.GeneralObj.SetActive(false);
				obj.CoinObj.SetActive(true);

				// Parm3 selects the coin grade and Parm2 the hero. A gold coin is set with grade 1
				// and an extra light effect, a copper coin with grade 0. Any other grade leaves
				// Coin_Script as it was.
				switch((eCOIN_GRADE)data.Parm3)
				{
					case eCOIN_GRADE.GOLD:
						obj.Coin_Script.SetHero((HeroNameList)data.Parm2, 1);
						obj.Coin_Script.IsCopper = false;

						Main.RenderManager.ShowUILightObject(72, 0, obj.CoinObj.transform.parent.gameObject, obj.CoinObj.transform.parent.gameObject.transform.position,
						                                     obj.CoinObj.transform.parent.gameObject.transform.position);
						break;
					case eCOIN_GRADE.COPPER:
						obj.Coin_Script.SetHero((HeroNameList)data.Parm2, 0);
						obj.Coin_Script.IsCopper = true;
						break;
				}
				break;
			default:
				obj.TextureBG.cachedGameObject.SetActive(false);
				obj.TextureBG2.cachedGameObject.SetActive(false);
				obj.TextureC.cachedGameObject.SetActive(false);
				
				obj.Star1.cachedGameObject.SetActive(false);
				obj.Star2.cachedGameObject.SetActive(false);
				obj.Star3.cachedGameObject.SetActive(false);

				obj.Army1.cachedGameObject.SetActive(false);
				obj.Army2.cachedGameObject.SetActive(false);

				obj.GeneralObj.SetActive(false);
				obj.CoinObj.SetActive(false);

				return false;
		}

		return true;
	}
	
	/// <summary>
	/// Tweens the whole treasure container out, unlike ChangeTreasure, which animates each slot.
	/// </summary>
	void HideTreasure ()
	{
		TweenTargetEvent(TScale_Treasure.gameObject, false);
	}
	#endregion
	
	#region Kakusei
	/// <summary>
	/// Fills the awakening panel for a general's point allocation. With bResetItemNums, it first
	/// snapshots the owned cost-item count and a copy of the general, and disables the confirm
	/// button through Tag2 0.
	/// </summary>
	public void SetupKakuseiUI(RDBGeneralSpace vGeneral, bool bResetItemNums = false)
	{
		if(bResetItemNums)
		{
			// The cost item's ID comes from parameter N2, and its owned quantity is read from
			// saved item data at that index.
			KakuseiItemNums = Main.SaveData.ItemS.Quant[Main.TableManager.GetParm((int)ePARM.ASKUPWORDITMECOUNT).N2];
			KakuseiGeneral = vGeneral.CopySelf();
			BtnKakuseiOkDelegate.Tag2 = 0;
		}
			
		// Only Pnl_Kakusei is turned on; the other listed panels are turned off.
		GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);
		Pnl_Chest.gameObject.SetActive(false);
		Pnl_MB2.gameObject.SetActive(false);
		Pnl_MB3.gameObject.SetActive(false);
		Pnl_MB.gameObject.SetActive(false);
		Pnl_Valkyria.gameObject.SetActive(false);
		Pnl_CommonBuy.gameObject.SetActive(false);
		Pnl_ToolTipS.gameObject.SetActive(false);
		Pnl_General.gameObject.SetActive(false);
		Pnl_Kakusei.gameObject.SetActive(true);
		Pnl_Ask.gameObject.SetActive(false);
		Pnl_GuildSKill.gameObject.SetActive(false);
		Pnl_GeneralSkill.gameObject.SetActive(false);
		
		GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);
		
		GlobalFunction.SetGeneralStyle(vGeneral.GeneralID, Sprite_GeneralFlower01, Sprite_GeneralFlower02, Sprite_GeneralFlower03, Sprite_GeneralFlower04,
			Sprite_GeneralName, Sprite_GeneralClass, Sprite_General, Sprite_General_back, Label_GeneralName);

		GlobalFunction.SetGeneralLv(Label_GeneralLv, vGeneral.ClassLevel, vGeneral.Lv);
		BtnShuffleDelegate.Tag = vGeneral.ServerIndex;
		
		// The reassortment label is blue when gold covers parameter N4 and red otherwise. The
		// color is divided by 255, so (0, 49, 105, 255) becomes about (0, 0.19, 0.41, 1).
		Label_Reassortment.color = Main.SaveData.Gold >= Main.TableManager.GetParm((int)ePARM.ASKUPWORDITMECOUNT).N4 ?
			new Color(0f, 49f, 105f, 255f) / 255f : Color.red;
		
		int nHPAtk, nUDAtk, nBDAtk;
		nHPAtk = nUDAtk = nBDAtk = 0;
		GlobalFunction.CalcGeneralThreeAttr_ForUI(vGeneral, ref nHPAtk, ref nUDAtk, ref nBDAtk);
		
		RParm PlusValue = Main.TableManager.GetParm((int)ePARM.KAKUSE_PALSPER);
		RParm ExValue = Main.TableManager.GetParm((int)ePARM.EXPOWERUP);
		// Each base value is the computed total minus the allocated bonus, where bonus = points ×
		// KAKUSE_PALSPER value × EXPOWERUP value. With nHPAtk 500, HpPlus 3, N1 10 and N1 2, the
		// label shows 440 and "+60".
		Label_HPCount.text = (nHPAtk - vGeneral.HpPlus * PlusValue.N1 * ExValue.N1) .ToString();
		Label_UDCount.text = (nUDAtk - vGeneral.HumanPlus * PlusValue.N2 * ExValue.N2).ToString();
		Label_BDCount.text = (nBDAtk - vGeneral.BuildingPlus * PlusValue.N3 * ExValue.N3).ToString();
		Label_HpPlus.text = "+" + (vGeneral.HpPlus * PlusValue.N1 * ExValue.N1) .ToString();
		Label_UDPlus.text = "+" + (vGeneral.HumanPlus * PlusValue.N2 * ExValue.N2).ToString();
		Label_BDPlus.text = "+" + (vGeneral.BuildingPlus * PlusValue.N3 * ExValue.N3).ToString();
		
		// Shows points used against the cap in parameter N1, for example "10/20".
		Label_Collocation.text = string.Format("已分配：{0}/{1}", vGeneral.TotalPlus, Main.TableManager.GetParm((int) ePARM.ASKUPWORDITMECOUNT).N1);
		Label_HpCollocation.text = string.Format("目前配點:{0}", vGeneral.HpPlus);
		Label_UDCollocation.text = string.Format("目前配點:{0}", vGeneral.HumanPlus);
		Label_BDCollocation.text = string.Format("目前配點:{0}", vGeneral.BuildingPlus);
		
		// The cost icons on the three add buttons appear only in item-cost mode, when there are no
		// reset points.
		GlobalFunction.SetActiveCarefully(Sprite_HpBtnIcon.gameObject, vGeneral.ResetPlusVal <= 0);
		GlobalFunction.SetActiveCarefully(Sprite_UDBtnIcon.gameObject, vGeneral.ResetPlusVal <= 0);
		GlobalFunction.SetActiveCarefully(Sprite_BDBtnIcon.gameObject, vGeneral.ResetPlusVal <= 0);
		
		// The shuffle button state reads TotalPlus from the saved general at ServerIndex, not from
		// vGeneral. It is greyed out, with Tag2 0, when no points are allocated there.
		Sprite_Shuffle.color = Main.SaveData.GeneralBag.GeneralS[vGeneral.ServerIndex].TotalPlus <= 0 ? GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR : Color.white;
		Sprite_ShuffleDia.color = Main.SaveData.GeneralBag.GeneralS[vGeneral.ServerIndex].TotalPlus <= 0 ? GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR : Color.white;
		
		BtnShuffleDelegate.Tag2 = Main.SaveData.GeneralBag.GeneralS[vGeneral.ServerIndex].TotalPlus <= 0 ? 0 : 1;
		// The confirm button is grey while its Tag2 is 0, which is the value set by a reset call.
		Sprite_K_Ok.color = BtnKakuseiOkDelegate.Tag2 == 0 ? GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR : Color.white;
		
		// When reset points remain, allocation is paid in points: the item sprite's atlas is
		// cleared, each add button shows a cost of 1 point, and CurKCT records Point.
		if(vGeneral.ResetPlusVal > 0)
		{
			Sprite_CostItem.atlas = null;
			Label_CostItem.text = string.Format("點數 : {0}", vGeneral.ResetPlusVal);
			Label_CostItem.transform.localPosition = new Vector3(-60.0f, 0, -5.0f);
			
			Label_HpBtnCount.text = "1 點數";
			Label_BDBtnCount.text = "1 點數";
			Label_UDBtnCount.text = "1 點數";
			Label_HpBtnCount.transform.localPosition = new Vector3(3.0f, -2.5f, -5.0f);
			Label_BDBtnCount.transform.localPosition = new Vector3(3.0f, -2.5f, -5.0f);
			Label_UDBtnCount.transform.localPosition = new Vector3(3.0f, -2.5f, -5.0f);
			
			CurKCT = KakuseiCostType.Point;
		}
		else
		{
			// Otherwise each allocation costs N3 of the item whose ID is N2, and the snapshot
			// count is shown as the stock. The button labels move right to leave room for the item
			// icon.
			GlobalFunction.SetSprite(Sprite_CostItem, Main.TableManager.GetItemData((ushort)Main.TableManager.GetParm((int)ePARM.ASKUPWORDITMECOUNT).N2).IconName);
			Label_CostItem.text = string.Format(": {0}", KakuseiItemNums);
			Label_CostItem.transform.localPosition = new Vector3(-13.0f, 0, -5.0f);
			Label_HpBtnCount.text = Main.TableManager.GetParm((int) ePARM.ASKUPWORDITMECOUNT).N3.ToString();
			Label_BDBtnCount.text = Main.TableManager.GetParm((int) ePARM.ASKUPWORDITMECOUNT).N3.ToString();
			Label_UDBtnCount.text = Main.TableManager.GetParm((int) ePARM.ASKUPWORDITMECOUNT).N3.ToString();
			Label_HpBtnCount.transform.localPosition = new Vector3(21.0f, -2.5f, -5.0f);
			Label_BDBtnCount.transform.localPosition = new Vector3(21.0f, -2.5f, -5.0f);
			Label_UDBtnCount.transform.localPosition = new Vector3(21.0f, -2.5f, -5.0f);
			
			CurKCT = KakuseiCostType.Item;
		}
		
		// The add buttons are enabled when the stock covers N3 and the cap N1 is not reached, or
		// when reset points remain. For example, stock 5, N3 2, TotalPlus 10 and N1 10 gives
		// disabled unless ResetPlusVal is above 0.
		bool bBtnbusy = KakuseiItemNums >= Main.TableManager.GetParm((int) ePARM.ASKUPWORDITMECOUNT).N3 && vGeneral.TotalPlus < Main.TableManager.GetParm((int) ePARM.ASKUPWORDITMECOUNT).N1;
		bBtnbusy = (bBtnbusy || vGeneral.ResetPlusVal > 0) ? true : false;
		// Tag2 1 marks an enabled button, and the matching sprites turn white instead of grey.
		BtnHpDelegate.Tag2 = bBtnbusy ? 1 : 0;
		BtnUDDelegate.Tag2 = bBtnbusy ? 1 : 0;
		BtnBDDelegate.Tag2 = bBtnbusy ? 1 : 0;
		
		Sprite_HpBtn.color = bBtnbusy ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		Sprite_UDBtn.color = bBtnbusy ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		Sprite_BDBtn.color = bBtnbusy ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		
		Sprite_HpBtnIcon.color = bBtnbusy ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		Sprite_UDBtnIcon.color = bBtnbusy ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		Sprite_BDBtnIcon.color = bBtnbusy ? Color.white : GLOBALCONST.GENERAL_GARY_BACKGROUND_COLOR;
		
		byte bHeroNPCID = Main.TableManager.GetGeneralData(vGeneral.GeneralID).NpcID;
		bool bIsBuild = Main.TableManager.GetDataInfo(bHeroNPCID).ArmyType == (byte)eArmyType.BUILD;
		// The building-damage row is hidden when the general's NPC has the BUILD army type.
		GlobalFunction.SetActiveCarefully(Label_BDTitle.gameObject.transform.parent.gameObject, !bIsBuild);
	}
	#endregion
	//BGN
	public void SetupChangeAtkGeneral(string title, GenralHandler handler)
	{
		// Shows the attack-general chooser and fills four slots from the saved attack lineup. Only
		// Pnl_General is turned on.
		GlobalFunction.SetActiveCarefully(SSprite_BG.gameObject, true);
		Pnl_Chest.gameObject.SetActive(false);
		Pnl_MB2.gameObject.SetActive(false);
		Pnl_MB3.gameObject.SetActive(false);
		Pnl_MB.gameObject.SetActive(false);
		Pnl_Valkyria.gameObject.SetActive(false);
		Pnl_CommonBuy.gameObject.SetActive(false);
		Pnl_ToolTipS.gameObject.SetActive(false);
		Pnl_Kakusei.gameObject.SetActive(false);
		Pnl_General.gameObject.SetActive(true);
		Pnl_Ask.gameObject.SetActive(false);
		Pnl_GuildSKill.gameObject.SetActive(false);
		Pnl_GeneralSkill.gameObject.SetActive(false);
		
		GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);
		
		Label_General_Title.text = title;
		// The handler is kept in uu for the slot buttons to use after this method returns.
		uu = handler;
		
		// AtkGeneral[0..3] hold indexes into GeneralS, so exactly four lineup entries are read,
		// and each must index a valid general.
		RDBGeneralBag BagBasic = Main.SaveData.GeneralBag;
		// Each button's Tag is its slot number, 0 to 3.
		Btn_General1Delegate.Tag = 0;
		GlobalFunction.SetSprite(Sprite_General1, BagBasic.GeneralS[(int)BagBasic.AtkGeneral[0]].IconName);
		GlobalFunction.SetGeneralLv(Label_General1_LV, BagBasic.GeneralS[(int)BagBasic.AtkGeneral[0]].ClassLevel,BagBasic.GeneralS[(int)BagBasic.AtkGeneral[0]].Lv);
		Label_General1_Name.text = BagBasic.GeneralS[(int)BagBasic.AtkGeneral[0]].Name;
		// The [FF0000]…[-] markup colors the text red, so TotalPlus 4 renders as a red "(+4)".
		Label_General1_Other.text = string.Format("[FF0000](+{0})[-]", BagBasic.GeneralS[(int)BagBasic.AtkGeneral[0]].TotalPlus.ToString());
		GlobalFunction.SetSprite(Sprite_General1_Class,GlobalFunction.GetGeneralClassNameByLevel(BagBasic.GeneralS[(int)BagBasic.AtkGeneral[0]].ClassLevel));
		
		Btn_General2Delegate.Tag = 1;
		GlobalFunction.SetSprite(Sprite_General2, BagBasic.GeneralS[(int)BagBasic.AtkGeneral[1]].IconName);
		GlobalFunction.SetGeneralLv(Label_General2_LV, BagBasic.GeneralS[(int)BagBasic.AtkGeneral[1]].ClassLevel,BagBasic.GeneralS[(int)BagBasic.AtkGeneral[1]].Lv);
		Label_General2_Name.text = BagBasic.GeneralS[(int)BagBasic.AtkGeneral[1]].Name;
		Label_General2_Other.text = string.Format("[FF0000](+{0})[-]", BagBasic.GeneralS[(int)BagBasic.AtkGeneral[1]].TotalPlus.ToString());
		GlobalFunction.SetSprite(Sprite_General2_Class, GlobalFunction.GetGeneralClassNameByLevel(BagBasic.GeneralS[(int)BagBasic.AtkGeneral[1]].ClassLevel));
		
		Btn_General3Delegate.Tag = 2;
		GlobalFunction.SetSprite(Sprite_General3, BagBasic.GeneralS[(int)BagBasic.AtkGeneral[2]].IconName);
		GlobalFunction.SetGeneralLv(Label_General3_LV, BagBasic.GeneralS[(int)BagBasic.AtkGeneral[2]].ClassLevel,BagBasic.GeneralS[(int)BagBasic.AtkGeneral[2]].Lv);
		Label_General3_Name.text = BagBasic.GeneralS[(int)BagBasic.AtkGeneral[2]].Name;
		Label_General3_Other.text = string.Format("[FF0000](+{0})[-]", BagBasic.GeneralS[(int)BagBasic.AtkGeneral[2]].TotalPlus.ToString());
		GlobalFunction.SetSprite(Sprite_General3_Class, GlobalFunction.GetGeneralClassNameByLevel(BagBasic.GeneralS[(int)BagBasic.AtkGeneral[2]].ClassLevel));
		
		Btn_General4Delegate.Tag = 3;
		GlobalFunction.SetSprite(Sprite_General4, BagBasic.GeneralS[(int)BagBasic.AtkGeneral[3]].IconName);
		GlobalFunction.SetGeneralLv(Label_General4_LV, BagBasic.GeneralS[(int)BagBasic.AtkGeneral[3]].ClassLevel,BagBasic.GeneralS[(int)BagBasic.AtkGeneral[3]].Lv);
		Label_General4_Name.text = BagBasic.GeneralS[(int)BagBasic.AtkGeneral[3]].Name;
		Label_General4_Other.text = string.Format("[FF0000](+{0})[-]", BagBasic.GeneralS[(int)BagBasic.AtkGeneral[3]].TotalPlus.ToString());
		GlobalFunction.SetSprite(Sprite_General4_Class,GlobalFunction.GetGeneralClassNameByLevel(BagBasic.GeneralS[(int)BagBasic.AtkGeneral[3]].ClassLevel));
	}
	//END
	
	//BGN
	public void SetupGeneralSkillExplan()                                                           // 무장 능력 설명
	{
		// Shows the general-skill explanation panel alone and makes the background act as its
		// close control.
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
		Pnl_Ask.gameObject.SetActive(false);
		Pnl_GuildSKill.gameObject.SetActive(false);
		Pnl_GeneralSkill.gameObject.SetActive(true);
		
		GlobalFunction.SetActiveCarefully(Pnl_SkillSetting.gameObject, false);
		
		
		// This replaces the background's click handler with OnCloseClick, so a tap outside the
		// panel runs OnCloseClick.
		SSprite_BG_Delegate.OnClick_Event = OnCloseClick;
		
		
	}
	//END
}
