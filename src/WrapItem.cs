/*
 * Holds one wheel slot's prize and angular range, filling the prize type, amount and weight from a
 * config string.
 */
using UnityEngine;
using System;

public class WrapItem : MonoBehaviour
{

    public int ItemRank;
    public float MaxAngle;
    public float MinAngle;
    public int ItemType;
    public int ItemNum;


    public UILabel NumLabel;
    public UISprite Icon;

    public UISprite AdsIcon;
    public void Init(string data)
    {
        // Records are '#'-separated as type|num|rank. The segment after the last '#' is skipped
        // and each record overwrites the fields, so "1|500|3000#" gives type 1, amount 500 and
        // rank 3000.
        string[] TempString = data.Split('#');

        for (int i = 0;i< TempString.Length-1;i++)
        {

           
            string[] tempStr = TempString[i].Split('|');

            ItemType = Int32.Parse(tempStr[0]);
            ItemNum = Int32.Parse(tempStr[1]);
            ItemRank = Int32.Parse(tempStr[2]);

        }



        NumLabel.text = ItemNum.ToString();

        // Type 0 shows a count of 1 with the ad marker; types 1 to 3 use the gold, cash and chest
        // sprites.
        if (ItemType == 0)
        {
            Icon.spriteName = "gold";

            NumLabel.text = "1";
            NGUITools.SetActive(AdsIcon.gameObject, true);
        }
        else if (ItemType == 1)
        {
            Icon.spriteName = "gold";
            NGUITools.SetActive(AdsIcon.gameObject, false);
        }
        else if (ItemType == 2)
        {
            Icon.spriteName = "cash";
            NGUITools.SetActive(AdsIcon.gameObject, false);
            }
        else if (ItemType == 3)
        {
            Icon.spriteName = "chest";
            NGUITools.SetActive(AdsIcon.gameObject, false);
        }


    }
}
