/*
 * Applies a server push of activity progress. The handler first asks the store binding to price
 * any gift product IDs not yet in its price table. It then parses a '#'-separated list of
 * '|'-separated records and writes each record's fields onto the matching activity object in
 * ActivityManager. Finally it lets an open shop or activity popup redraw from those objects and
 * refreshes the red-dot indicators.
 */
using UnityEngine;
using Protocol;
using System.Collections.Generic;

namespace Protocol
{
    public class RltActivityProgressInfo : RltProtocolBase
    {
        /// <summary>
        /// Raw progress text. The handler reads it as records split by '#' with fields split by
        /// '|', and it must be set before handler runs.
        /// </summary>
        private string activityInfo;

        public string ActivityInfo
        {
            get
            {
                return activityInfo;
            }
            set
            {
                activityInfo = value;
            }
        }

        /// <summary>
        /// Activity objects are looked up by the ID in each record's first field, so the server's
        /// IDs must match the keys already loaded into ActivityManager.map.
        /// </summary>
        public override void handler()
        {
            PopUpActivityUI.IsLoad = true;
            
            // The price query runs before any record is parsed, so it is driven only by the loaded
            // gift list, not by this message's contents.
            InitGiftData();
            Debug.Log(activityInfo + "---");
            
            string[] str = activityInfo.Split('#');
            // The loop stops one short of the array, so the segment after the final '#' is
            // dropped. For "3|1#" the split gives ["3|1", ""] and only "3|1" is parsed.
            for (int i = 0; i < str.Length - 1; i++)
            {
                string[] info = str[i].Split('|');
                // int.Parse throws on a non-numeric ID, which aborts the rest of the handler,
                // including the UI refreshes below.
                int ID = int.Parse(info[0]);
                // Records whose ID is not in the map are skipped silently.
                if (ActivityManager.Instance.map.ContainsKey(ID))
                {
                    // The activity's stored type decides the field layout: type 0 takes a count
                    // and a sign time, type 1 a mark, types 4 and 5 a mark then a count (long for
                    // type 5). Any other type is ignored.
                    switch (ActivityManager.Instance.map[ID].type)
                    {
                        case 0:
                            (ActivityManager.Instance.map[ID] as ActivitySign).Count = int.Parse(info[1]);
                            (ActivityManager.Instance.map[ID] as ActivitySign).LastSignTime = System.DateTime.Parse(info[2]);
                            break;
                        case 1:
                            (ActivityManager.Instance.map[ID] as LTGift).Mark = int.Parse(info[1]);
                            // Only an open ShopUI is told the new mark; otherwise the value just
                            // waits on the LTGift object.
                            if (UIManager.Instance.ContainsUI("ShopUI"))
                            {
                                (UIManager.Instance.GetUI("ShopUI") as ShopUI).RefreshGift((ActivityManager.Instance.map[ID] as LTGift).Mark);
                            }
                            break;
                        case 4:
                            (ActivityManager.Instance.map[ID] as LTAchieveCondition1).Mark = int.Parse(info[1]);
                            (ActivityManager.Instance.map[ID] as LTAchieveCondition1).Count = int.Parse(info[2]);
                            break;
                        case 5:
                            (ActivityManager.Instance.map[ID] as LTAchieveCondition2).Mark = int.Parse(info[1]);
                            (ActivityManager.Instance.map[ID] as LTAchieveCondition2).Count = long.Parse(info[2]);
                            break;
                    }
                }
            }
            if (UIManager.Instance.ContainsUI("PopUpActivityUI"))
            {
                (UIManager.Instance.GetUI("PopUpActivityUI") as PopUpActivityUI).RefreshData();
            }
            RedIconManager.Instance.RefreshReadIconChange();
        }


        /// <summary>
        /// Walks ActivitiesList in order and, for each type-1 activity, gathers product IDs missing
        /// from PriceDic. The list is shared across gifts, so a later query repeats earlier IDs:
        /// gifts missing A, then B, query [A] and then [A, B].
        /// </summary>
        private void InitGiftData()
        {
            string data = string.Empty;
            List<string> list = new List<string>();
            for (int i = 0; i < ActivityManager.Instance.ActivitiesList.list.Count; i++)
            {
                if (ActivityManager.Instance.map.ContainsKey(ActivityManager.Instance.ActivitiesList.list[i]))
                {
                    if (ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]].type == 1)
                    {
                        LTGift gift = ActivityManager.Instance.map[ActivityManager.Instance.ActivitiesList.list[i]] as LTGift;
                        for (int j = 0; j < gift.GitftID.Count; j++)
                        {
                            if (!GoogleAndAppStroeSDKBinding.PriceDic.ContainsKey(gift.GitftID[j]))
                            {
                                list.Add(gift.GitftID[j]);
                            }
                        }
                        // data is never reassigned here, so the query fires only when at least one
                        // ID has been collected.
                        if(data != string.Empty||list.Count!=0)
                        {
                             string[] shulist = list.ToArray();
                            GoogleAndAppStroeSDKBinding.QueryInventory(shulist);
                        }
                        
                    }
                }
                
            }
        }
    }
}
