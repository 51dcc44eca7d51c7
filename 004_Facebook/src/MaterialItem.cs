/// <summary>
/// A material (soulstone, rune, ...) in the player's bag.
/// </summary>
public class MaterialItem : InvenItem
{
}
