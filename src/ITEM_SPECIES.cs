// Item species (Item.csv). Others used as numbers: 1 food, 2 stone, 8 troop, 9 item, 11 common
// item, 14 second item bag.
public enum ITEM_SPECIES : byte
{
    EQUIP = 12,
    DEBRIS = 13,
    SOCCER = 15,
    CAST = 16,
    GENERAL = 17,
}
