namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Kinds of equipment, as the "type" of an equip change and of HeroBaseEquip.Type.
    /// </summary>
    public enum ItemTypes {
        Weapon,
        Armor,
        Accessory,
        Costume
    }
}
