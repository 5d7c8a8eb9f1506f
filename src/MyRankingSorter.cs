/*
 * Orders players ascending by cash plus asset value, so a sort using it puts the poorest player
 * first.
 */
using System.Collections;
using System.Collections.Generic;

public class MyRankingSorter : IComparer<scr_cs_player>
{
    public int Compare(scr_cs_player x, scr_cs_player y)
    {
        // Example: 500 cash plus 300 assets gives 800.
        float xValue = x.cash + x.AssetValue;
        float yValue = y.cash + y.AssetValue;
        if (xValue > yValue) {
            return 1;
        }
        else if(xValue < yValue ){
            return -1;
        }
        else{
            return 0;
        }
       
    }
}
