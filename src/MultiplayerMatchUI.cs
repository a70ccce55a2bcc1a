/*
 * Draws a knockout bracket over player indexes 0..7 from the shared match data, and keeps each
 * slot's status label current. Start hides the slots that are not filled yet, then replays every
 * recorded winner/loser pair. For each pair, ShowWinnerUI marks the cup and mask in the decided
 * slot and caches the winner, then MatchRoleUIPosChange copies that cache into the next-round
 * slot. Update picks a label for every slot each frame. Countdown shows a start timer for the slot
 * that holds the local player, and the timer runs only after Timing has been called.
 */
using UnityEngine;

public class MultiplayerMatchUI : BaseUI
{
    public TweenPosition matchUIShowTweenPos;
    public TweenPosition matchUIHideTweenPos;
    public MultiplayerMatchInfo[] multiplayerMatchInfo;

    //比赛界面的匹配位置
    private int[] leftMatchPos=new int[]{0,2, 4, 6,0,4};
    /// <summary>
    /// leftMatchPos/rightMatchPos give the inclusive player-index range each slot covers, e.g. slot
    /// 4 covers players 0..3; the final (slot 6) has no entry, so the loops stop before it. A
    /// result is matched to a slot by both indexes falling in that range.
    /// </summary>
    private int[] rightMatchPos=new int[] { 1,3, 5, 7,3,7 };
    /// <summary>
    /// Gives the slot that a decided match's winner moves to. Winners of slots 0 and 1 meet in slot
    /// 4, winners of 2 and 3 in slot 5, and winners of 4 and 5 in slot 6.
    /// </summary>
    private int[] nextMatch = new int[]{ 4,4, 5,5, 6,6 };
    /// <summary>
    /// Gives the side of the next slot that the winner takes. A value of 1 writes matchRole1Info
    /// and anything else writes matchRole2Info, so slot 1's winner becomes slot 4's second role.
    /// </summary>
    private int[] nextRoleInfo = new int[] { 1, 2, 1, 2, 1, 2 };

    /// <summary>
    /// Winner details cached by ShowWinnerUI and read by MatchRoleUIPosChange, so the two must run
    /// in that order for the same result.
    /// </summary>
    private string roleName;
    private string roleLevel;
    private int roleIndex;


    private MultiplayerMatchAssets multip;

    /// <summary>
    /// Only Timing turns timing on. lastTime stays below zero until the first Countdown call made
    /// while timing is on; that call starts one four-second timer shared by every slot, and nothing
    /// restarts it.
    /// </summary>
    private bool timing=false;
    private float lastTime = -1.0f;
    private float countdownNum = 0;

    // Use this for initialization
    void Start()
    {
        // multip supplies the parallel winnerList/loserList result pairs and the playerList that
        // role indexes point into.
        multip = DataManager.Instance.MatchAssets;
        lastTime=-1;
        for (int i = 0; i < multiplayerMatchInfo.Length; i++)
        {
            // Equal indexes on a slot's two roles mark the slot as not yet filled, so both role
            // objects start hidden; MatchRoleUIPosChange reactivates them as winners arrive.
            if (multiplayerMatchInfo[i].matchRole1Info.index != multiplayerMatchInfo[i].matchRole2Info.index)
            {
                multiplayerMatchInfo[i].matchRole1Info.Init();
                multiplayerMatchInfo[i].matchRole2Info.Init();
            }
            else
            {
                multiplayerMatchInfo[i].matchRole1Info.gameObject.SetActive(false);
                multiplayerMatchInfo[i].matchRole2Info.gameObject.SetActive(false);
            }
        }
        // Results are replayed in list order, so a later-round result finds its slot already
        // filled by earlier ones. loserList must be at least as long as winnerList.
        for (int i = 0; i < multip.winnerList.Count; i++)
        {
            if (multip.winnerList.Count > 0)
            {
                ShowWinnerUI(multip.winnerList[i],multip.loserList[i]);
                MatchRoleUIPosChange(multip.winnerList[i],multip.loserList[i]);
            }           
        }                     
    }

    // Update is called once per frame
    void Update()
    {
        // A slot whose two indexes are equal reads "Final". A slot with a hidden role reads
        // "Awaiting players". A full slot shows either its winner's name or the countdown.
        for (int i = 0; i < multiplayerMatchInfo.Length; i++)
        {
            if (multiplayerMatchInfo[i].matchRole1Info.index != multiplayerMatchInfo[i].matchRole2Info.index)
            {
                if (multiplayerMatchInfo[i].matchRole1Info.gameObject.activeSelf && multiplayerMatchInfo[i].matchRole2Info.gameObject.activeSelf)
                {
                    if (multip.winnerList.Count > 0)
                    {

                        for (int j = 0; j < multip.winnerList.Count; j++)
                        {
                            // This test does not depend on j. For a decided pair, the label is set
                            // only on the j whose result matches the pair exactly. If the two
                            // indexes appear only in different results, no j matches and the label
                            // keeps its old text. An undecided pair calls Countdown once per
                            // result, rewriting the same label each time.
                            if ((multip.winnerList.Contains(multiplayerMatchInfo[i].matchRole1Info.index) &&
                                multip.loserList.Contains(multiplayerMatchInfo[i].matchRole2Info.index)) ||
                                (multip.winnerList.Contains(multiplayerMatchInfo[i].matchRole2Info.index) &&
                                multip.loserList.Contains(multiplayerMatchInfo[i].matchRole1Info.index)))
                            {
                                if (multiplayerMatchInfo[i].matchRole1Info.index == multip.winnerList[j] && multiplayerMatchInfo[i].matchRole2Info.index == multip.loserList[j])
                                {
                                    multiplayerMatchInfo[i].info.text = multiplayerMatchInfo[i].role1name;
                                }
                                else if (multiplayerMatchInfo[i].matchRole1Info.index == multip.loserList[j] && multiplayerMatchInfo[i].matchRole2Info.index == multip.winnerList[j])
                                {
                                    multiplayerMatchInfo[i].info.text = multiplayerMatchInfo[i].role2name;
                                }
                            }
                            else
                            {
                                Countdown(multip.playerList[multiplayerMatchInfo[i].matchRole1Info.index].serverID, multip.playerList[multiplayerMatchInfo[i].matchRole2Info.index].serverID, multiplayerMatchInfo[i].info);

                            }
                        }
                    }
                    else
                    {
                        Countdown(multip.playerList[multiplayerMatchInfo[i].matchRole1Info.index].serverID, multip.playerList[multiplayerMatchInfo[i].matchRole2Info.index].serverID, multiplayerMatchInfo[i].info);
                    }                    
                }
                else
                {
                    multiplayerMatchInfo[i].info.text = "Awaiting players";
                }
            }
            else
            {
                multiplayerMatchInfo[i].info.text = "Final";
            }
        }
    }
    /// <summary>
    /// Only the slot that contains the local player's serverID gets a timer; every other slot reads
    /// "Match in Progress". The local slot's label is left unchanged until Timing is called.
    /// </summary>
    public void Countdown(string role1id, string role2id, UILabel info)
    {
        if (role1id == PlayerDataManager.Instance.currRoledata.serverID || role2id == PlayerDataManager.Instance.currRoledata.serverID)
        {
            if (timing)
            {
                if (lastTime < 0)
                {
                    lastTime = Time.time;
                    countdownNum = 4;
                }
                // Whole seconds left, truncated. For example, 0.3 s after the start gives (int)3.7
                // = 3, shown as "Starting 3". From 4 s on, the result is zero or less and the
                // label reads "Starting..".
                int times = (int)(countdownNum - (Time.time - lastTime));
                if (times <= 0)
                {
                    info.text = "Starting..";
                }
                else
                {
                    info.text = "Starting " + times.ToString();
                }
            }                
        }
        else
        {
            info.text = "Match in Progress";
        }
    }

    public override void Show()
    {
        matchUIShowTweenPos.PlayForward();

    }

    /// <summary>
    /// Besides sliding out, this restores the four main-screen panels and hides the centre 2D
    /// panel; destroying the UI is left to PlayHideOutFinished.
    /// </summary>
    public override void Hide()
    {
        matchUIHideTweenPos.PlayForward();
        UIManager.Instance.Show("MainMultiplayerMatch3DUI");
        UIManager.Instance.Show("MainRightTopUI");
        UIManager.Instance.Show("MainLeftTopUI");
        UIManager.Instance.Show("MainLeftBottomUI");        
        UIManager.Instance.Hide("MainCenter2DUI");
    }

    public void OnPressBackHandler()
    {
        UIManager.Instance.Hide("MultiplayerMatchUI");

    }

    public void PlayHideOutFinished()
    {
        UIManager.Instance.DestroyUI("MultiplayerMatchUI");
    }

    public void Timing()
    {
        timing = true;
    }

    /// <summary>
    /// The loop checks only the first Length - 1 slots, each against its index range. For example,
    /// winner 2 with loser 0 falls in slot 4 (0..3) and not in slot 0 (0..1) or slot 1 (2..3). The
    /// else branch treats role 2 as the winner whenever role 1's index is the loser.
    /// </summary>
    public void ShowWinnerUI(int winnerindex, int loserindex)
    {
        for (int i = 0; i < multiplayerMatchInfo.Length - 1; i++)
        {
            if (winnerindex <= rightMatchPos[i] && winnerindex >= leftMatchPos[i] && loserindex <= rightMatchPos[i] && loserindex >= leftMatchPos[i])
            {
                if (multiplayerMatchInfo[i].matchRole1Info.index == winnerindex)
                {
                    roleName = multiplayerMatchInfo[i].role1name;
                    roleLevel = multiplayerMatchInfo[i].matchRole1Info.roleLevel.text.ToString();
                    roleIndex = multiplayerMatchInfo[i].matchRole1Info.index;
                    multiplayerMatchInfo[i].matchRole1Info.roleCup.gameObject.SetActive(true);
                    multiplayerMatchInfo[i].matchRole2Info.roleMask.gameObject.SetActive(true);
                    break;
                }
                else if (multiplayerMatchInfo[i].matchRole1Info.index == loserindex)
                {

                    roleName = multiplayerMatchInfo[i].role2name;
                    roleLevel = multiplayerMatchInfo[i].matchRole2Info.roleLevel.text.ToString();
                    roleIndex = multiplayerMatchInfo[i].matchRole2Info.index;
                    multiplayerMatchInfo[i].matchRole1Info.roleMask.gameObject.SetActive(true);
                    multiplayerMatchInfo[i].matchRole2Info.roleCup.gameObject.SetActive(true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 赢家UI变化
    /// </summary>
    public void MatchRoleUIPosChange(int winnerIndex, int loserIndex)
    {
        // Uses the same range test as ShowWinnerUI, then writes the cached name, level and index
        // into slot nextMatch[i], on the side that nextRoleInfo[i] picks. For example, a result in
        // slot 2 (players 4..5) fills role 1 of slot 5.
        for (int i = 0; i < multiplayerMatchInfo.Length - 1; i++)
        {
            if (winnerIndex <= rightMatchPos[i] && winnerIndex >= leftMatchPos[i] && loserIndex <= rightMatchPos[i] && loserIndex >= leftMatchPos[i])
            {
                if (nextRoleInfo[i] == 1)
                {
                    multiplayerMatchInfo[nextMatch[i]].matchRole1Info.roleName.text=roleName;
                    multiplayerMatchInfo[nextMatch[i]].matchRole1Info.roleLevel.text = roleLevel;
                    multiplayerMatchInfo[nextMatch[i]].matchRole1Info.index = roleIndex;
                    multiplayerMatchInfo[nextMatch[i]].matchRole1Info.roleCup.gameObject.SetActive(false);
                    multiplayerMatchInfo[nextMatch[i]].matchRole1Info.roleFarme.gameObject.SetActive(false);
                    multiplayerMatchInfo[nextMatch[i]].matchRole1Info.roleMask.gameObject.SetActive(false);
                    // Making the role visible is what lets Update treat the next slot as full once
                    // both of its feeder results are in.
                    multiplayerMatchInfo[nextMatch[i]].matchRole1Info.gameObject.SetActive(true);
                    // The frame highlight is turned back on only when the advanced role belongs to
                    // the local player.
                    if (multip.playerList[roleIndex].serverID == PlayerDataManager.Instance.currRoledata.serverID)
                    {
                        multiplayerMatchInfo[nextMatch[i]].matchRole1Info.roleFarme.gameObject.SetActive(true);
                    }
                }
                else
                {
                    multiplayerMatchInfo[nextMatch[i]].matchRole2Info.roleName.text = roleName;
                    multiplayerMatchInfo[nextMatch[i]].matchRole2Info.roleLevel.text = roleLevel;
                    multiplayerMatchInfo[nextMatch[i]].matchRole2Info.index = roleIndex;
                    multiplayerMatchInfo[nextMatch[i]].matchRole2Info.roleCup.gameObject.SetActive(false);
                    multiplayerMatchInfo[nextMatch[i]].matchRole2Info.roleFarme.gameObject.SetActive(false);
                    multiplayerMatchInfo[nextMatch[i]].matchRole2Info.roleMask.gameObject.SetActive(false);
                    multiplayerMatchInfo[nextMatch[i]].matchRole2Info.gameObject.SetActive(true);
                    if (multip.playerList[roleIndex].serverID == PlayerDataManager.Instance.currRoledata.serverID)
                    {
                        multiplayerMatchInfo[nextMatch[i]].matchRole2Info.roleFarme.gameObject.SetActive(true);
                    }
                }
                break;
            }
        }
    }
}
