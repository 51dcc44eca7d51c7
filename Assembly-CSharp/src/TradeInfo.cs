using System.Collections.Generic;

/// <summary>
/// A TradeData row: the materials given (GiveMaterials, each an id and an amount) for one of the material
/// TakeItemId.
/// </summary>
public class TradeInfo
{
	public class GiveMaterial
	{
		public string Id;
		public int Amount;
	}

	public string Id;
	public List<GiveMaterial> GiveMaterials = new List<GiveMaterial>();
	public string TakeItemId;
}
