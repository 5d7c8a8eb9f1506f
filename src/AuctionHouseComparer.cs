/*
 * Orders auction houses ascending by the top earning of their current level times their entrance
 * count; 3 entrances at 200 give 600, which sorts before 700.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AuctionHouseComparer : IComparer<scr_cs_auctionhouse>
{
	

	#region IComparer[scr_cs_auctionhouse] implementation
	public int Compare (scr_cs_auctionhouse x, scr_cs_auctionhouse y)
	{
		int xNum = x.Entrances.Length;
		int yNum = y.Entrances.Length;
		float xEarn = x.EarningRange[(int)x.Level].y * xNum;
		float yEarn = y.EarningRange[(int)y.Level].y * yNum;

		if (xEarn > yEarn)
			return 1;

		if (xEarn < yEarn)
			return -1;

		return 0;
	}
	#endregion
}
