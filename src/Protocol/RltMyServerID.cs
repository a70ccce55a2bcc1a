/*
 * Applies the server's login data. It stores the optional feature mask, the player's server ID and
 * the server clock, then loads the player's own base record. Once that record arrives, the
 * callback sets the login state to IN, decides once per device whether the player is new or
 * returning, and fills in and uploads a missing country.
 */
using PlayerIOClient;
using System;
using UnityEngine;

namespace Protocol
{
    public class RltMyServerID : RltProtocolBase
    {
        private string myServerID;
        private string serverTime;
        private long mask = 0;
        public string MyServerID
        {
            get
            {
                return this.myServerID;
            }
            set
            {
                this.myServerID = value;
            }
        }

        public string ServerTime
        {
            get
            {
                return this.serverTime;
            }
            set { this.serverTime = value; }
        }

        public long Mask
        {
            get
            {
                return mask;
            }
            set
            {
                mask = value;
            }
        }

        public override void handler()
        {
            // A mask of 0 leaves the existing SwitchMask unchanged, so only a nonzero mask from
            // the server replaces it.
            if (mask != 0)
            {
                DataManager.Instance.VersionConf.SwitchMask = mask;
            }
            PlayerDataManager.Instance.currRoledata.serverID = myServerID;
            // DateTime.Parse throws a FormatException if serverTime can't be parsed, and the base
            // record load below then never starts.
            TimeManager.Instance.ServerTime = DateTime.Parse(serverTime);
            
            //获取自己的信息
            PlayerDataManager.Instance.currRoledata.userbase.Load(myServerID, delegate
            {
                DataManager.Instance.LoginState = LoginType.IN;
                //设置是否为新玩家
                if(PlayerPrefs.GetInt("OldPlayer", 0) == 0)
                {
                    // The OldPlayer preference is 0 only until it is first decided here. A level
                    // of 1 or less stores -1 and any higher level stores 1, and later logins keep
                    // that stored value.
                    if(PlayerDataManager.Instance.currRoledata.userbase.Level <= 1)
                    {
                        PlayerPrefs.SetInt("OldPlayer", -1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("OldPlayer", 1);
                    }
                }

                if(PlayerPrefs.GetInt("OldPlayer", 0) == -1)
                {
                    DataManager.Instance.IsOldPlayer = false;
                }
                else if(PlayerPrefs.GetInt("OldPlayer", 0) == 1)
                {
                    DataManager.Instance.IsOldPlayer = true;
                }
                // A null or empty country is filled from the store SDK binding and sent to the
                // server, so this upload happens only while the country is still unset.
                if (string.IsNullOrEmpty(PlayerDataManager.Instance.currRoledata.userbase.Country))
                {
                    PlayerDataManager.Instance.currRoledata.userbase.Country =
                        GoogleAndAppStroeSDKBinding.GetCurrCountry();
                    PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqSetCountry(PlayerDataManager.Instance.currRoledata.userbase.Country);
                }
            }, null, false);
        }
    }
}
