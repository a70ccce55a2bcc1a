/*
 * Handles a server grant of assets described by a code string that AssetStruct parses into cue
 * fragments, cues, boxes, coins and cash. Each kind is shown in whichever screen is open, or in a
 * popup, and local data is updated. A final step either asks the room for a coin and cash refresh
 * or corrects the local cash value.
 */
using Protocol;
using PlayerIOClient;

namespace Protocol
{
    public class RltGotAssets : RltProtocolBase
    {
        private string assetsCode;
        public RltGotAssets()
        {
            
        }

        /// <summary>
        /// 0_cueid,cueid,cueid,,0_fragID,fragID,fragID,coins_cash
        /// </summary>
        public string AssetsCode
        {
            set
            {
                assetsCode = value;
            }
            get
            {
                return assetsCode;
            }
        }

        public override void handler()
        {
            // Stays true only when the grant has no fragments and no coin or cash effect. In that
            // case the room is asked to refresh coins and cash at the end.
            bool isChange = true;
            AssetStruct assetStruct = new AssetStruct(assetsCode);
            if(UIManager.Instance.ContainsUI("Loading"))
                UIManager.Instance.Hide("Loading");
            if (assetStruct.fragsCueID.Count > 0)
            {
                for (int i = 0; i < assetStruct.fragsCueID.Count; i++)
                {
                    // The number of fragments actually added. -1 means the count could not be
                    // obtained.
                    int chipNum = CueFragsManager.Instance.AddFragsNumber(assetStruct.fragsCueID[i]);

                    if (UIManager.Instance.ContainsUI("OpenBoxUI"))
                    {
                        (UIManager.Instance.GetUI("OpenBoxUI") as OpenBoxUI).GotFrag(assetStruct.fragsCueID[i], (int)assetStruct.coins, chipNum);
                    }
                    else
                    {
                        UIManager.Instance.CreateUI("PopUpGotFragUI");
                        PopUpGotFragUI popUpGotFragUI = UIManager.Instance.GetUI("PopUpGotFragUI") as PopUpGotFragUI;

                        if (chipNum == -1)
                            popUpGotFragUI.Init(assetStruct.fragsCueID[i], 888, chipNum, false);             // 获取可以增加碎片的数量失败，按一次最大的碎片数进行显示 
                        else
                            popUpGotFragUI.Init(assetStruct.fragsCueID[i], (int)assetStruct.coins, chipNum, false);
                        popUpGotFragUI.SetActivity_SignInShow();
                    }
                }
                // A fragment grant makes the final step correct cash instead of requesting a
                // refresh.
                isChange = false;
            }
            if (assetStruct.cueID.Count > 0)
            {
                for (int i = 0; i < assetStruct.cueID.Count; i++)
                {
                    // Each granted cue becomes a new unused asset stamped with the current UTC
                    // time and is added to the owned list.
                    CueAsset asset = new CueAsset();
					asset.GotTime = System.DateTime.UtcNow;
                    asset.Id = assetStruct.cueID[i];
                    asset.UsedTimes = 0;
                    PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Add(asset);

                    NewTimeLimitCue.Instance.WhenBuyCue(asset);

                    if(!UIManager.Instance.ContainsUI("TechnologyUI") && !UIManager.Instance.ContainsUI("OpenBoxUI"))
                    {//在科技界面内购买球杆时，已有UI界面提示
                        UIManager.Instance.CreateUI("PopUpGotFragUI");
                        (UIManager.Instance.GetUI("PopUpGotFragUI") as PopUpGotFragUI).OnPressOpenActivtyCuesUI(assetStruct.cueID[i]);
                        // A box that comes with a cue claim is added here once and zeroed, so the
                        // box block below does not add or show it again.
                        if (assetStruct.box > 0)
                        {//领取球杆时，赠送球盒
                            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Box += assetStruct.box;
                            assetStruct.box = 0;
                            
                        }
                    }
                    if (UIManager.Instance.ContainsUI("TechnologyUI"))
                    {//在科技界面购买球杆时，刷新科技界面
                        (UIManager.Instance.GetUI("TechnologyUI") as TechnologyUI).RefreshCues(assetStruct.cueID[i]);
                    }
                }
            }
            // With a rank reward pending, the popup shows PopupRankRewardUI.BoxNum, but the box
            // count still grows by the amount in the grant.
            if (assetStruct.box > 0)
            {//领取赠送球盒
                
                UIManager.Instance.CreateUI("PopupGetBoxUI");
                if (PopupRankRewardUI.IsClaimReward)
                {//领取排行榜奖励品类型---领取球盒
                    (UIManager.Instance.GetUI("PopupGetBoxUI") as PopupGetBoxUI).Init(PopupRankRewardUI.BoxNum);
                }
                else
                {//从新手任务或签到任务获得的球盒
                    (UIManager.Instance.GetUI("PopupGetBoxUI") as PopupGetBoxUI).Init(assetStruct.box);
                }

                PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Box += assetStruct.box;

                
                if (UIManager.Instance.ContainsUI("OpenBoxUI"))
                {//开球界面刷新獲取球盒界面
                    (UIManager.Instance.GetUI("OpenBoxUI") as OpenBoxUI).SetBoxUIShow();
                }
                
            }
			// The coin and cash effect plays unless fragments were shown inside the open box
			// screen. Either coins or cash above 0 is enough.
			if ((assetStruct.fragsCueID.Count == 0 || !UIManager.Instance.ContainsUI("OpenBoxUI")) && (assetStruct.coins>0|| assetStruct.cash >0))
            {//新手领取金币和钻石
                GoldAndDiamongManager.Instance.SetGoldOrDiamondEffect(assetStruct.coins, assetStruct.cash);
                isChange = false;
            }
            //如果不是从新手或签到界面获得数据
            if (isChange)
            {
                // Zero amounts, so this only asks the room to update coins and cash on the client.
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ChangeCoinsCashInClient(0, 0);
            }
            else if (PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets != null)
            {//如果游戏钻石书与当前记录的钻石数不一样，更新钻石数        
                // The local cash value is only lowered to match the room's stored Cash, never
                // raised. For example, 120 locally and 100 in the room gives 100.
                if (PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash > PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets.GetInt("Cash"))
                {
                    PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCoinsAssets.GetInt("Cash");
                }
            }
        }
    }
}
