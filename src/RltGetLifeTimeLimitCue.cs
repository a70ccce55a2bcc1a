/*
 * Grants a time-limited cue from the server, equips it and shows the claim, unless the server
 * sends id -1 to report failure. The asset is added to the owned cues, the time-limit tracker and
 * the free-cue popup list. The room is then asked to switch to it, and the open screens are
 * refreshed.
 */
using Protocol;
using PlayerIOClient;
using System;

public class RltGetLifeTimeLimitCue : RltProtocolBase
{
    #region 代码

    private int id;
    private int minutes;
    private string gotTime;

    public RltGetLifeTimeLimitCue()
    {

    }

    public int Id
    {
        set
        {
            id = value;
        }
        get
        {
            return id;
        }
    }

    public int Minutes
    {
        set
        {
            minutes = value;
        }
        get
        {
            return minutes;
        }
    }

    public string GotTime
    {
        set
        {
            gotTime = value;
        }
        get
        {
            return gotTime;
        }
    }

    public override void handler()
    {
        // An id of -1 marks a failed grant. Only a log line is written.
        if (id != -1)
        {
            CueAsset asset = new CueAsset();
            asset.UsedTimes = 0;
            asset.Id = id;
            // gotTime is parsed with the current culture, and text in an unrecognised format
            // throws FormatException before anything is added.
            asset.GotTime = DateTime.Parse(gotTime);
            // The cue's lifetime is the server's minute count.
            asset.LifeTime = minutes;
            PlayerDataManager.Instance.currRoledata.playerCuesAssets.CuesList.Add(asset);

            NewTimeLimitCue.Instance.WhenGetTimeLimitCue(asset);

            PopupFreeCueUI.CueAssets.Add(asset);
            // The new cue is equipped locally, then the change is requested from the room.
            PlayerDataManager.Instance.currRoledata.userbase.UsingCue = id;

            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqChangeCue(id);

            if (UIManager.Instance.ContainsUI("PopupFreeCueUI"))
            {
                (UIManager.Instance.GetUI("PopupFreeCueUI") as PopupFreeCueUI).SetClaimRewardUIshow();
            }

            if (UIManager.Instance.ContainsUI("MainRightTopUI"))
            {
                (UIManager.Instance.GetUI("MainRightTopUI") as MainRightTopUI).RefreshUI();
            }            
        }
        else
            LogHelper.Instance.Log("GetLifeTimeLimitCue:getFailed");
        // Logged for both success and failure.
        LogHelper.Instance.Log("GetLifeTimeLimitCue:");
    }
    #endregion
}
