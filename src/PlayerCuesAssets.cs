/*
 * Builds the list of cues a player owns. For another player it uses TableBase's generic loader on
 * the CuesList field of the record with that id. For the current player it reads the room's cues
 * object, seeding and saving a starter cue when there is none. Both branches then call
 * NewTimeLimitCue.WhenLogin and PopupBestOfferUI.HalfPricCue and set
 * MainRightTopUI.IsCuesDataLoadFinish.
 */
using PlayerIOClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCuesAssets : TableBase {
    
    public List<CueAsset> CuesList;

    public void Load(string id, Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        if (CuesList == null)
        {
            CuesList = new List<CueAsset>();
        }

        if (!id.Equals(PlayerDataManager.Instance.currRoledata.serverID))
        {
            // In this branch callback runs before the post-load hooks; in the current-player
            // branch it runs after them.
            Load<CueAsset>(CuesList, "CuesList", typeof(CueAsset), id, delegate () {
                callback();
                NewTimeLimitCue.Instance.WhenLogin();
				PopupBestOfferUI.HalfPricCue ();
                MainRightTopUI.IsCuesDataLoadFinish = true;
            }, errorCallBack);
        }
        else
        {
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.PreparePlayerCuesAssets(delegate (bool success) {
                if (success)
                {
                    DatabaseArray dbArray = null;
                    DatabaseObject dbObj = null;
                    if (PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCuesAssets.Contains("CuesList"))
                    {
                        dbArray = PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCuesAssets.GetArray("CuesList");
                    }
                    // A player without a CuesList gets a one-entry array holding cue 400 with no
                    // uses, stamped with the current UTC time. It is saved back to the room object
                    // so later loads find it.
                    if (dbArray == null)
                    {
                        dbArray = new DatabaseArray();
                        PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCuesAssets.Set("CuesList", dbArray);
                        dbObj = new DatabaseObject();
						dbObj.Set("Id", 400);
                        dbObj.Set("UsedTimes", 0);
                        dbObj.Set("GotTime",DateTime.UtcNow);
                        dbArray.Add(dbObj);
                        PlayerIODataBaseServerSessionManager.Instance.MyRoom.PlayerCuesAssets.Save();
                    }
                    // Null entries are skipped; missing fields take defaults: Id 400, LifeTime and
                    // UsedTimes 0, and GotTime the current UTC time.
                    CuesList.Clear();
                    for (int i = 0; i < dbArray.Count; i++)
                    {
                        dbObj = dbArray.GetObject(i);
                        if (dbObj != null)
                        {
                            CueAsset cue = new CueAsset();
							cue.Id = dbObj.GetInt("Id", 400);
                            cue.GotTime = dbObj.GetDateTime("GotTime", DateTime.UtcNow);
                            cue.LifeTime = dbObj.GetInt("LifeTime", 0);
                            cue.UsedTimes = dbObj.GetInt("UsedTimes", 0);
                            CuesList.Add(cue);
                        }
                    }
                    NewTimeLimitCue.Instance.WhenLogin();
					PopupBestOfferUI.HalfPricCue ();
                    MainRightTopUI.IsCuesDataLoadFinish = true;
                    // Here callback runs last, so when handlers run,
                    // MainRightTopUI.IsCuesDataLoadFinish is already true.
                    callback();
                }
                else
                {
                    if (errorCallBack != null)
                    {
                        // The room path has no PlayerIOError, so the handler receives null.
                        errorCallBack(null);
                    }
                }
            });
        }
        
    }
}
