using System;
using UnityEngine;

/// <summary>
/// A costume's card.
/// </summary>
public class CostumeCard : MonoBehaviour
{
	/// <summary>
	/// The costume's sale has ended (SaleEnd is a date before now); one with no SaleEnd is always on sale.
	/// </summary>
	public static bool isOverSaleSeason(CostumeInfo info)
	{
		return !info.SaleEnd.IsNullOrEmpty() && DateTime.Parse(info.SaleEnd) < DateTime.Now;
	}
}
