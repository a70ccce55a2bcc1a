/*
 * Loads weighted video rewards and picks one at random in proportion to its weight, telling the
 * server which was picked.
 */
using PlayerIOClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class VideoRewardConf
{
    public List<string> RewardsList;
    public List<int> RewardsValueList;

    private int sum = 0;

    public VideoRewardConf()
    {
    }

    public void Load()
    {
        if (RewardsList == null)
        {
            RewardsList = new List<string>();
            RewardsValueList = new List<int>();
        }

        string tempS;
        int tempIndex;

        sum = 0;
        DataManager.Instance.Client.BigDB.Load("MixConfigure", "VideoReward", delegate (DatabaseObject obj)
        {
            DatabaseArray array = obj.GetArray("arr");
            RewardsList = new List<string>();
            for (int i = 0; i < array.Count; i++)
            {
                tempS = array.GetString(i);
                // An entry splits after its last '#': "gold#5" gives name "gold#" and weight 5;
                // with no '#' the whole string is parsed as the weight.
                tempIndex = tempS.LastIndexOf('#') + 1;

                RewardsValueList.Add(int.Parse(tempS.Substring(tempIndex)));
                // Weights become running totals: weights 5, 3, 2 are stored as 5, 8, 10, and sum
                // ends at 10.
                sum += RewardsValueList[i];
                RewardsValueList[i] = sum;
                RewardsList.Add(tempS.Substring(0, tempIndex));
            }
        },delegate (PlayerIOError value) {
            this.Load();
        });
    }

    public AssetStruct GetRandomReward()
    {
        // Range excludes sum, so nums runs 0 to 9 in that example; 6 picks the second entry, whose
        // total 8 is the first above it.
        int nums = UnityEngine.Random.Range(0, sum);
        for (int i = 0; i < RewardsValueList.Count; i++)
        {
            if (nums < RewardsValueList[i])
            {
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqGetTurntableReward(RewardsList[i]);
                return new AssetStruct(RewardsList[i]);
            }
        }
        // Null when nothing was loaded or every weight is zero.
        return null;
    }
}
