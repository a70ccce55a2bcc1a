/*
 * Drives one seat of the three-seat table: it keeps that player's coin balance, the public balls
 * received, their point sum and the status icons, and moves ball objects into the seat's slot
 * transforms. TwentyEightClient finds a seat by clientID and calls Raise, Call, GetABall or
 * CoinsChange on it. Stakes are subtracted here and passed to GlobalUI.ChangeCoins, which adds
 * them to the pot. Every ball placed, hidden or public, takes the next entry of allBallPosition
 * through index, and StartGame sets index back to 0, so the hidden ball from StartGameNext lands
 * in slot 0. A burst or fold clears canActive, which RltChangeTurn counts when deciding whether
 * play goes on.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClientMap : MonoBehaviour
{
    [SerializeField]
    private Transform coinsTransform;

    [SerializeField]
    private Transform[] allBallPosition;

    /// <summary>
    /// Each placement reads allBallPosition[index++], so a slot is reserved at call time even when
    /// the list and count are only updated later, after the tween finishes.
    /// </summary>
    private int index; //allBallPosition数组的实际索引
    /// <summary>
    /// Initialize shows the seat only when this is non-empty; RltPlayerLeave empties it to hide the
    /// seat.
    /// </summary>
    public string serverID;
    private long startCoins;
    private long _coins;

    /// <summary>
    /// Set to true only when this seat's hidden ball arrives while the seat is active.
    /// TwentyEightClient.RltResult settles coins only for seats with this flag.
    /// </summary>
    public bool canAddCoins;

    private bool _isALLIN;
    private bool _canAction;
    /// <summary>
    /// Sum of public ball ids, used as the point total; 28 or more triggers ShowOverflow.
    /// </summary>
    private int count;
    /// <summary>
    /// Server seat number that TwentyEightClient's indexer matches on. Initialize sets it to -1 for
    /// an empty seat, so that seat never matches a real id.
    /// </summary>
    public int clientID = -1;
    /// <summary>
    /// True only for clientMaps[0]. It gates the action buttons, ShowWin, the right-click handler
    /// in Update and the list trimming in ShowScore.
    /// </summary>
    public bool localClient;
    public float delayTime;
    /// <summary>
    /// StartGame clears it, then RltStartGame sets it on the first actor. That seat becomes
    /// HideBallArea.firstClient, and each of its turns advances the round.
    /// </summary>
    public bool firstAction;
    /// <summary>
    /// Passed to ClientRegister so the hidden ball can show this id, and added to count in
    /// allscoreLabel. RltStartGame sets it only on the local seat.
    /// </summary>
    public int hideBallID;


    [SerializeField]
    UILabel coinsLabel;
    [SerializeField]
    UILabel nameLabel;
    [SerializeField]
    UILabel scoreLabel;
    [SerializeField]
    UILabel allscoreLabel;

    [SerializeField]
    _28Icon icon;
    [SerializeField]
    _28Hole hole;
    [SerializeField]
    _28AllIn allin;

    List<int> _allPubBall = new List<int>();

    public long coins
    {
        get
        {
            return _coins;
        }
        set
        {
            _coins = value;
            // Negative results are logged and clamped, e.g. 5 coins minus a stake of 8 gives -3,
            // which is stored as 0.
            if (_coins < 0)
            {
                Debug.Log(value);
                _coins = 0;
            }
        }
    }
    /// <summary>
    /// The setter calls Darken before storing, so Darken compares the new value with the old one;
    /// if the two lines were swapped, Darken would always see equal values and do nothing.
    /// </summary>
    public bool canActive
    {
        get { return _canAction; }
        set
        {
            Darken(value);
            _canAction = value;
        }
    }
    public List<int> allPublicBall
    {
        get
        {
            return _allPubBall;
        }
    }

    public int ballNumber
    {
        get
        {
            return _allPubBall.Count;
        }
    }   //获得球的数量
    /// <summary>
    /// ShowALLIN runs before the store so it can see the previous value. Only a false-to-true
    /// change shows the banner, and setting it to false leaves the banner as it is.
    /// </summary>
    public bool isALLIN
    {
        get
        {
            return _isALLIN;
        }
        set
        {
            ShowALLIN(value);
            _isALLIN = value;
        }
    }

    #region 初始动作
    /// <summary>
    /// Rebuilds a seat when rejoining a game in progress. It registers the hidden ball at the next
    /// slot, and only when that ball arrives (after HideBallArea.SendHideBall) are the listed balls
    /// moved into the slots that follow. Non-zero ids add their value to count and join the
    /// public-ball list.
    /// </summary>
    public void AddBalls(int[] ballIDs)
    {
        HideBallArea.instance.ClientRegister(allBallPosition[index++],
                () =>
                {
                    for (int i = 0; i < ballIDs.Length; i++)
                    {
                        if (ballIDs[i] != 0)
                        {
                            count += ballIDs[i];
                            _allPubBall.Add(ballIDs[i]);
                        }

                        _28BallUnit unit = _28BallUnit.GetBallFromID(ballIDs[i]);
                        unit.MoveTo(allBallPosition[index++]);
                    }
                    // As in GetABall, 28 or more public points is a burst: the hidden ball adds at least 1.
                    if (count >= 28)
                    {
                        ShowOverflow();
                    }
                });

    }

    #endregion

    #region Action
    /// <summary>
    /// Subtracts the stake (clamped at 0) and shows the raise text. It draws a ball only when
    /// ballID is non-zero, then adds the full stake to the pot and refreshes the label.
    /// </summary>
    public void Raise(long stake, int ballID = 0)
    {
        coins -= stake;
        Debug.Log("当前加注数量=" + stake);
        if (ballID == 0)
        {
            hole.Display("加注！ 不要球");
        }
        else
        {
            hole.Display("加注！ 要球");
        }
        if (ballID != 0)
        {
            GetABall(ballID);
        }
        GlobalUI.instance.ChangeCoins(stake, coinsTransform);
        coinsLabel.text = coins.ToString();
    }
    /// <summary>
    /// The parameter coins shadows the property, hence this.coins. A zero amount or the allin flag
    /// marks the seat all-in, and that branch never draws a ball even if ballID is set.
    /// </summary>
    public void Call(long coins, int ballID = 0, bool allin = false)
    {
        this.coins -= coins;
        Debug.Log("当前跟注数量:" + coins);
        GlobalUI.instance.ChangeCoins(coins, coinsTransform);
        coinsLabel.text = this.coins.ToString();
        if (allin || coins == 0)
        {
            isALLIN = true;
            allin = true;
        }
        else if (ballID == 0)
        {
            hole.Display("跟注 不要球");
        }
        else
        {
            hole.Display("跟注 要球");
            GetABall(ballID);
        }
    }
    /// <summary>
    /// Adds the settlement amount, subject to the same clamp at 0. The win popup appears only for
    /// the local winner; other winners are only logged.
    /// </summary>
    public void CoinsChange(long change, bool winner = false)
    {
        Debug.Log("金币结算 +++++++++++" + change);
        coins += change;
        if (winner && localClient)
        {
            GlobalUI.instance.ShowWin(change);
        }
        else if (winner)
        {
            Debug.Log("对面赢了 +++++++"+change);
        }
        coinsLabel.text = coins.ToString();
        GlobalUI.instance.Countdown(5, 5);
    }
    /// <summary>
    /// The slot is taken at once, but the list, count and labels change only when the tween
    /// finishes, so ballNumber lags behind the animation. For example, count 22 plus ball 7 gives
    /// 29, which is at least 28, so the seat bursts and canActive becomes false; the overflow flag
    /// forces a burst regardless of count.
    /// </summary>
    public void GetABall(int ballID, bool overflow = false)
    {
        Debug.Log("clientMap what id=" + clientID + " get a ball id=" + ballID);
        _28BallUnit.GetBallFromID(ballID).MoveTo(allBallPosition[index++],
            () =>
            {
                _allPubBall.Add(ballID);
                count += ballID;
                scoreLabel.text = count.ToString();
                if (allscoreLabel != null)
                {
                    allscoreLabel.text = (count + hideBallID).ToString();
                }
                if (overflow || count >= 28)
                {
                  
                    ShowOverflow();
                }
            });
    }
    /// <summary>
    /// For the local seat, the first list entry is removed before the balls are passed on. This
    /// changes the list itself, so every call removes one more entry, and RemoveAt throws if the
    /// list is empty.
    /// </summary>
    public void ShowScore(int hideBall)
    {
        if (localClient)
        {
            _allPubBall.RemoveAt(0);
        }
        GlobalUI.instance.ShowScore(_allPubBall.ToArray(), hideBall);
    }

    #endregion  /*Action End*/

    #region Start   开始--------》回合内容（四面八方）
    /// <summary>
    /// CheckRoundChange runs first, so the round advances each time the first actor's turn comes
    /// around. The buttons appear only for the local seat while it can still act.
    /// </summary>
    public void Action()
    {
        CheckRoundChange();
        Debug.Log(clientID + "Action");
        if (localClient && canActive)
        {
            GlobalUI.instance.ShowButtons();
        }
    }
    public void EndAction()
    {
    }
    /// <summary>
    /// Setting canActive to false is what makes RltChangeTurn count this seat as closed.
    /// </summary>
    private void ShowOverflow()
    {
        icon.DisplayIcon(_28IconType.burst);
        canActive = false;
    }
    public void ShowFold()
    {
        icon.DisplayIcon(_28IconType.fold);
        canActive = false;
    }

    private void ShowALLIN(bool isALLIN)
    {
        if (!isALLIN)
        {
            return;
        }
        if (isALLIN == _isALLIN && isALLIN)
        {
            return;
        }
        allin.SetActive(true);

    }
    #endregion
    /// <summary>
    /// A non-empty serverID resets scores and reactivates the seat; an empty one hides the seat and
    /// sets clientID to -1. canAddCoins is false in both cases, so RltResult skips this seat until
    /// its next hidden ball arrives.
    /// </summary>
    public void Initialize()
    {
        if (!string.IsNullOrEmpty(serverID))
        {
            coinsLabel.text = coins.ToString();
            count = 0;
            hideBallID = 0;
            scoreLabel.text = "0";
            if (allscoreLabel != null)
            {
                allscoreLabel.text = "0";
            }

            gameObject.SetActive(true);

            canActive = true;
            canAddCoins = false;
        }
        else
        {
            gameObject.SetActive(false);
            canAddCoins = false;
            clientID = -1;

        }
        coinsLabel.text = coins.ToString();

    }   //初始化
    /// <summary>
    /// Setting isALLIN to false does not hide the banner, which is why allin.SetActive(false) is
    /// called explicitly first. count is not reset here; StartGame does that.
    /// </summary>
    public void CloseUI()
    {

        icon.SetActive(false);
        allin.SetActive(false);
        isALLIN = false;
        scoreLabel.text = "0";
        if (allscoreLabel != null)
        {
            allscoreLabel.text = "0";
        }
    }
    /// <summary>
    /// Resets per-round state before StartGameNext. canActive follows whether the seat object is
    /// active, so empty seats start the round inactive. Going from false to true clears any fold or
    /// burst icon through Darken.
    /// </summary>
    public void StartGame()
    {
        isALLIN = false;
        count = hideBallID = 0;
        if (_allPubBall == null)
        {
            _allPubBall = new List<int>();
        }
        else
        {
            _allPubBall.Clear();
        }
        firstAction = false;
        Debug.Log("CanActive== " + canActive);
        index = 0;
        canActive = gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Only active seats register a hidden ball. They use slot index, which is 0 after StartGame,
    /// with hideBallID as the displayed id. The firstAction check is outside that condition.
    /// </summary>
    public void StartGameNext()
    {

        if (canActive && gameObject.activeInHierarchy)
        {



            // The deduction runs when this seat's hidden ball arrives. Example with 3 players:
            // (3-1)*2 + 2 = 6 coins taken, and the same 6 go to the pot.
            HideBallArea.instance.ClientRegister(allBallPosition[index++],
                () =>
                {
                    // The seat can only be settled in RltResult if it was active when its ball
                    // landed.
                    canAddCoins = gameObject.activeInHierarchy;
                    if (gameObject.activeInHierarchy)
                    {

                        //执行扣除金币
                        coins -= (TwentyEightClient.instance.playerCountOnStart - 1) * 2;
                        Debug.Log("活跃玩家数量=" + TwentyEightClient.instance.playerCountOnStart);
                        coins -= 2;
                        coinsLabel.text = coins.ToString();
                        GlobalUI.instance.ChangeCoins((TwentyEightClient.instance.playerCountOnStart - 1) * 2 + 2, coinsTransform);
                        scoreLabel.text = "0";
                        if (allscoreLabel != null)
                        {
                            allscoreLabel.text = (count + hideBallID).ToString();
                        }
                    }

                }, hideBallID);
        }
        if (firstAction)
        {
            // HideBallArea.Send calls firstClient.Action after moving all queued hidden balls,
            // which starts the first turn.
            HideBallArea.instance.firstClient = this;
        }

    }
    /// <summary>
    /// Acts only on a real change. Becoming active clears the icon and the all-in banner; becoming
    /// inactive leaves the visuals to the caller (ShowOverflow or ShowFold).
    /// </summary>
    void Darken(bool canAction)
    {
        if (canAction == _canAction)
        {
            return;
        }

        if (canAction)
        {
            icon.DisplayIcon(_28IconType.none);
            allin.SetActive(false);
        }
    }

    #region 临时函数
    /// <summary>
    /// GlobalUI.ChangeRound caps the value at maxRound.
    /// </summary>
    public void CheckRoundChange()
    {
        if (firstAction)
        {
            GlobalUI.instance.ChangeRound(1);
        }
    }
    #endregion
    /// <summary>
    /// For the local seat, each right-click registers another hidden ball at the next slot and
    /// sends it at once. hideBallID takes the slot number before the increment, so at slot 0 the id
    /// is 0 and ClientRegister skips the ChangeID step. When the ball arrives, an active seat pays
    /// 2 coins into the pot.
    /// </summary>
    void Update()
    {
        if (localClient)
        {
            if (Input.GetMouseButtonDown(1))
            {
                hideBallID = index;
                HideBallArea.instance.ClientRegister(allBallPosition[index++],
                    () =>
                    {
                        canAddCoins = gameObject.activeInHierarchy;
                        if (gameObject.activeInHierarchy)
                        {
                            coins -= 2;
                            GlobalUI.instance.ChangeCoins(2, coinsTransform);
                        }

                    }, hideBallID);
                HideBallArea.instance.SendHideBall();
            }
        }
    }
}
