/*
 * Bridges server messages and the scene as a lazily created plain singleton. The request methods
 * send protocol objects through the session manager, and the Rlt handlers cast the incoming
 * message and update the ClientMap whose clientID matches. The local player is always
 * clientMaps[0], left is (id + 2) % 3 and right is (id + 1) % 3. The room-entry handlers load the
 * scene and store the message along with a setup method, which runs only when GlobalUI.Start calls
 * ClientInitialize. winnerID, currentActionID and stake carry state from one message to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Protocol;

public class TwentyEightClient
{
    public int theClientID;
    public bool gaming;
    public long stake;

    static TwentyEightClient _instance = null;
    /// <summary>
    /// The static instance outlives scene loads, unlike GlobalUI, which is why GlobalUI.Start fills
    /// clientMaps again in each new scene.
    /// </summary>
    public static TwentyEightClient instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }
            _instance = new TwentyEightClient();
            return _instance;
        }
    }

    /// <summary>
    /// Order: local, left, right, as set by GlobalUI.Start.
    /// </summary>
    public ClientMap[] clientMaps;

    private TwentyEightClient() { }

    /// <summary>
    /// Searches the seats in a linear loop and returns null when no seat has that id; most handlers
    /// call a method on the result directly.
    /// </summary>
    private ClientMap this[int id]
    {
        get
        {
            foreach (ClientMap item in clientMaps)
            {
                if (item.clientID == id)
                {
                    return item;
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Active seats counted in RltStartGame, which sets this before StartGameNext reads it for the
    /// opening deduction.
    /// </summary>
    public int playerCountOnStart;
    public void Call(bool getBall, bool isALLIN, long coins)
    {
        // The constructor takes the arguments in a different order from this method's parameters:
        // amount, all-in flag, then the ball choice.
        Req28Call call = new Req28Call(coins, isALLIN, getBall);
        PlayerIOBlackJackRoomSessionManager.Instance.SendMsg(call);
    }
    public void Raise(bool getball, long stake)
    {
        Req28Raise raise = new Req28Raise(stake, getball);
        PlayerIOBlackJackRoomSessionManager.Instance.SendMsg(raise);
    }
    public void GiveUp()
    {
        Req28Fold fold = new Req28Fold();
        PlayerIOBlackJackRoomSessionManager.Instance.SendMsg(fold);
    }
    public void ShowScore()
    {
        Req28ShowScore showScore = new Req28ShowScore();
        PlayerIOBlackJackRoomSessionManager.Instance.SendMsg(showScore);
    }
    /// <summary>
    /// Recorded by RltResult and read later by RltShowScore; it is 0 until a result arrives.
    /// </summary>
    private int winnerID;
    public void RltShowScore(RltProtocolBase rlt)
    {
        Rlt28ShowScore test = (Rlt28ShowScore)rlt;
        this[winnerID].ShowScore(test.hideBallID);
    }
    public void RltFold(RltProtocolBase rlt)
    {
        Rlt28Fold fold = (Rlt28Fold)rlt;
        Debug.Log(fold.currentID);
        this[fold.currentID].ShowFold();
    }
    /// <summary>
    /// winCoins is parsed into an array indexed by clientID. For example, with winnerID 1, the seat
    /// with clientID 1 gets CoinsChange(resCoins[1], true). Seats that are missing or have
    /// canAddCoins false are skipped. Afterwards the UI resets after 3 s and gaming ends.
    /// </summary>
    public void RltResult(RltProtocolBase rlt)
    {
        Rlt28Result res = (Rlt28Result)rlt;
        long[] resCoins = Format28.ToArray<long>(res.winCoins);
        winnerID = res.winnerID;
        Debug.Log("双方赢得的金币 ========="+res.winCoins);
        for (int i = 0; i < resCoins.Length; i++)
        {
            ClientMap c = this[i];
          
            if (c != null && c.canAddCoins)
            {
                    bool b = res.winnerID == i;
                    c.CoinsChange(resCoins[i], b);
                
            }
        }
        GlobalUI.instance.CloseUI();
        gaming = false;
    }
    int currentActionID;
    /// <summary>
    /// Closes the previous turn and counts seats that are hidden or cannot act. With exactly two
    /// such seats, e.g. left folded and right burst, it returns before starting a turn, and
    /// currentActionID stays unchanged.
    /// </summary>
    public void RltChangeTurn(RltProtocolBase rlt)
    {
        Rlt28ChangeTurn change = (Rlt28ChangeTurn)rlt;
        this[currentActionID].EndAction();
        int closeNumber = 0;
        for (int i = 0; i < 3; i++)
        {
            if (!clientMaps[i].gameObject.activeInHierarchy || !clientMaps[i].canActive)
            {
                closeNumber++;
            }
        }

        if (closeNumber == 2)
        {
            return;
        }
        this[change.currentID].Action();
        currentActionID = change.currentID;

    }
    /// <summary>
    /// Order matters here. StartGame on every seat clears firstAction and hideBallID first, so the
    /// server values written afterwards survive. Active seats are counted before StartGameNext,
    /// which uses the count: with 2 active seats each pays (2 - 1) * 2 + 2 = 4. The queued hidden
    /// balls are then dealt.
    /// </summary>
    public void RltStartGame(RltProtocolBase rlt)
    {
        for (int i = 0; i < 3; i++)
        {
            ClientMap c = clientMaps[i];
           
                c.StartGame();
            
        }
        Rlt28StartGame test = (Rlt28StartGame)rlt;


        this[theClientID].hideBallID = test.hideBallID;
        this[test.firstActID].firstAction = true;
        GlobalUI.instance.StartGame();
        gaming = true;
        currentActionID = test.firstActID;


        int a = 0;
        for (int i = 0; i < 3; i++)
        {
            if (clientMaps[i].gameObject.activeInHierarchy)
            {
                a++;
            }
        }
        playerCountOnStart = a;
        foreach (ClientMap item in clientMaps)
        {
            item.StartGameNext();
        }
        HideBallArea.instance.SendHideBall();

    }
    /// <summary>
    /// With theClientID 0, left is 2 and right is 1. An id matching neither, such as the local one,
    /// is ignored. Coins are set before Initialize so the label shows them.
    /// </summary>
    public void RltPlayerComeIn(RltProtocolBase rlt)
    {
        Rlt28PlayerComeIn test = (Rlt28PlayerComeIn)rlt;
        int leftID = (theClientID + 2) % 3;
        int rightID = (theClientID + 1) % 3;
        if (test.clientID == leftID)
        {
            clientMaps[1].clientID = leftID;
            clientMaps[1].serverID = test.serverID;
            clientMaps[1].coins = test.coins;
            clientMaps[1].Initialize();
        }
        else if (test.clientID == rightID)
        {
            clientMaps[2].clientID = rightID;
            clientMaps[2].serverID = test.serverID;
            clientMaps[2].coins = test.coins;
            clientMaps[2].Initialize();
        }
    }
    /// <summary>
    /// An empty serverID makes Initialize hide the panel and set clientID to -1.
    /// </summary>
    public void RltPlayerLeave(RltProtocolBase rlt)
    {
        Rlt28PlayerLeave test = (Rlt28PlayerLeave)rlt;
        int leftID = (theClientID + 2) % 3;
        int rightID = (theClientID + 1) % 3;

        if (test.clientID == leftID)
        {
            clientMaps[1].serverID = string.Empty;
            clientMaps[1].Initialize();
        }
        else if (test.clientID == rightID)
        {
            clientMaps[2].serverID = string.Empty;

            clientMaps[2].Initialize();
        }
    }
    /// <summary>
    /// The setup waits for the new scene's GlobalUI.Start, because the seat panels only exist once
    /// that scene is loaded.
    /// </summary>
    public void RltGoRoomStart(RltProtocolBase rlt)
    {
        SceneManager.LoadScene("Test");
        initia = Start1;
        rltbase = rlt;
    }
    /// <summary>
    /// Sets up a fresh room from arrays indexed by client id, so each array needs entries for ids 0
    /// to 2. Initialize then hides any seat whose server id is empty.
    /// </summary>
    void Start1(RltProtocolBase rlt)
    {

        Rlt28GoRoomStart test = (Rlt28GoRoomStart)rlt;
        string[] servers = Format28.ToArray<string>(test.serverID);
        long[] coins = Format28.ToArray<long>(test.coins);
        theClientID = test.currentID;

        clientMaps[0].localClient = true;
        clientMaps[0].clientID = theClientID;
        clientMaps[0].serverID = servers[theClientID];
        clientMaps[0].coins = coins[theClientID];
        clientMaps[0].canActive = true;

        int leftID = (theClientID + 2) % 3;
        clientMaps[1].clientID = leftID;
        clientMaps[1].serverID = servers[leftID];
        clientMaps[1].coins = coins[leftID];
        clientMaps[1].canActive = true;

        int rightID = (theClientID + 1) % 3;
        clientMaps[2].clientID = rightID;
        clientMaps[2].serverID = servers[rightID];
        clientMaps[2].coins = coins[rightID];
        clientMaps[2].canActive = true;

        foreach (ClientMap item in clientMaps)
        {
            item.Initialize();
        }
    }
    public void RltGoRoomGaming(RltProtocolBase rlt)
    {
        SceneManager.LoadScene("Test");
        initia = Start2;
        rltbase = rlt;
    }
    /// <summary>
    /// Rejoins a game in progress. It restores the round, pot and stake, rebuilds every seat, and
    /// queues hidden and public balls through AddBalls. The local seat may not act or be settled
    /// this round.
    /// </summary>
    void Start2(RltProtocolBase rlt)
    {
        Rlt28GoRoomGaming test = (Rlt28GoRoomGaming)rlt;
        string[] servers = Format28.ToArray<string>(test.serverID);
        long[] coins = Format28.ToArray<long>(test.coins);
        theClientID = test.currentID;
        currentActionID = test.activeClientID;

        GlobalUI.instance.StartGame();
        GlobalUI.instance.currentRound = test.round;

        GlobalUI.instance.ChangeCoins(test.stakes, null);
        stake = test.stake;
        Debug.Log(test.clientIDAndBallsID);
        Dictionary<int, int[]> ballDictionary = Format28.GetArrayDictionary<int, int>(test.clientIDAndBallsID);
        clientMaps[0].localClient = true;
        clientMaps[0].clientID = theClientID;
        clientMaps[0].serverID = servers[theClientID];
        clientMaps[0].coins = coins[theClientID];
        clientMaps[0].canActive = false;
        clientMaps[0].canAddCoins = false;

        int leftID = (theClientID + 2) % 3;
        clientMaps[1].clientID = leftID;
        clientMaps[1].serverID = servers[leftID];
        clientMaps[1].coins = coins[leftID];
        clientMaps[1].canActive = true;

        int rightID = (theClientID + 1) % 3;
        clientMaps[2].clientID = rightID;
        clientMaps[2].serverID = servers[rightID];
        clientMaps[2].coins = coins[rightID];
        clientMaps[2].canActive = true;

        foreach (ClientMap item in clientMaps)
        {
            item.Initialize();
        }
        foreach (KeyValuePair<int, int[]> item in ballDictionary)
        {
            if (item.Value != null)
            {
                this[item.Key].AddBalls(item.Value);
            }
        }
        HideBallArea.instance.SendHideBall();

        // Initialize sets canActive to true on every occupied seat, so the local seat is turned
        // off again here.
        this[theClientID].canActive = false;
        this[currentActionID].Action();
    }
    public void RltRaise(RltProtocolBase rlt)
    {
        Rlt28Raise raise = (Rlt28Raise)rlt;
        // Keeps the latest raise amount for later actions.
        stake = raise.stake;
        this[raise.focusID].Raise(raise.stake, raise.ballID);
    }
    public void RltCall(RltProtocolBase rlt)
    {
        Rlt28Call call = (Rlt28Call)rlt;
        this[call.focusID].Call(call.coins, call.ballID, call.isALLIN);
    }
    /// <summary>
    /// Set by the room-entry handlers; calling ClientInitialize before one of them runs throws
    /// NullReferenceException.
    /// </summary>
    System.Action<RltProtocolBase> initia;
    RltProtocolBase rltbase;

    public void ClientInitialize()
    {
        initia(rltbase);
    }
}
