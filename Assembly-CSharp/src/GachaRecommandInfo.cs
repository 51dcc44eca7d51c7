/*
 * Hands out its Items in rotation: a random start on the first call, then the next index on each
 * call, wrapping back to zero.
 */
using System;
using System.Collections.Generic;


public class GachaRecommandInfo : GameInfo
{
	public List<string> Items;

	int nLastChar = -1;
	
	public string GetRandomID()
	{
		if(nLastChar == -1)
		{
			nLastChar = Utils.RandomRange(0, Items.Count-1);
		}else{
			nLastChar++;
			if(nLastChar >= Items.Count)
			{
				nLastChar = 0;
			}
		}
		return Items[nLastChar];
	}
}
