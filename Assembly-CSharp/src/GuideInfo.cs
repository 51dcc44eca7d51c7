/*
 * Data row for a guide entry: text, a type, a priority, a rank range, two timing values and a
 * sound; TimeCounter starts at -1.
 */
using System;
using UnityEngine;
using Dalsanex.Net.Constants;

public class GuideInfo : GameInfo
{
 	public string Title;
	public string Type;
	public int Priority;
	public int RankMin;
	public int RankMax;
	public string Desc;
	public int ActionTime;
	public int CancelTime;
	public string Sound;

	public int TimeCounter = -1;
}
