/*
 * Acts as the scene-wide hub for the table UI: it owns the three seat views, the pot, the round
 * counter, the action buttons and the show-score button. Start fills TwentyEightClient.clientMaps
 * in a fixed order (local, left, right) that TwentyEightClient's seat mapping relies on, and only
 * then runs the deferred room setup. StartGame resets everything at once; CloseUI does the same
 * after a 3-second delay, so the results stay visible for a while. ChangeCoins passes pot changes
 * on to JackpotController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlobalUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the seat views and TwentyEightClient reach the UI through this field.
    /// </summary>
    public static GlobalUI instance;
    [SerializeField]
    private ClientMap leftClient, rightClient;  //左右上角的UI
    public ClientMap middleClient;              //发牌的UI
    [SerializeField]
    private GameObject buttons;                 //操作按钮
    [SerializeField]
    private JackpotController jackpot;        //彩金系统
    [SerializeField]
    private RoundController round;              //回合系统
    [SerializeField]
    private GameObject showScoreButton;

    [HideInInspector]
    public int currentRound;     // 当前回合数

    int maxRound = 10;          // 最大回合

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// clientMaps must exist before ClientInitialize, because Start1 and Start2 index clientMaps[0]
    /// to [2] directly.
    /// </summary>
    private void Start()
    {
        TwentyEightClient.instance.clientMaps = new ClientMap[3];
        TwentyEightClient.instance.clientMaps[0] = middleClient;
        TwentyEightClient.instance.clientMaps[1] = leftClient;
        TwentyEightClient.instance.clientMaps[2] = rightClient;
        jackpot.ReUse();
        buttons.SetActive(false);
        round.currendRound = 0;
        round.maxRound = 10;
        // Runs the setup that was deferred until the scene loaded, after the resets so a rejoin
        // keeps the pot it restores; it throws if no room message came before.
        TwentyEightClient.instance.ClientInitialize();
    }

    /// <summary>
    /// Clears all three seats, empties the pot, sets the round display to 0 of 10 and shows it. An
    /// exception from ResetBallsPosition is swallowed, so callers such as RltStartGame continue
    /// after this call.
    /// </summary>
    public void StartGame()
    {


        leftClient.CloseUI();
        rightClient.CloseUI();
        middleClient.CloseUI();

        jackpot.ReUse();

        round.currendRound = 0;
        round.maxRound = 10;
        round.gameObject.SetActive(true);
        _28Buttons.instance.allin = false;
        try
        {
            _28BallUnit.ResetBallsPosition();
        }
        catch 
        {

        }

    }
    /// <summary>
    /// Called from RltResult. Seat coin balances are not touched; only the pot and the display are
    /// reset.
    /// </summary>
    public   void CloseUI()
    {

        StartCoroutine(WaitForCloseUI());
    }
    IEnumerator WaitForCloseUI()
    {
        yield return new WaitForSeconds(3);

        jackpot.ReUse();
        buttons.SetActive(false);
        leftClient.CloseUI();
        rightClient.CloseUI();
        middleClient.CloseUI();
        round.gameObject.SetActive(false);
        try
        {
            _28BallUnit.ResetBallsPosition();
        }
        catch
        {

        }


    }
    public void ShowButtons()
    {
        buttons.gameObject.SetActive(true);
    }
    public void CloseButtons()
    {
        buttons.gameObject.SetActive(false);
    }
    public void ShowScore(int[] publicBall, int hideBall)
    {
    }
    /// <summary>
    /// Shows the show-score button; clicking it sends the score request through OnShowScoreClick.
    /// </summary>
    public void ShowWin(long coins)
    {
        Debug.LogError("恭喜你赢得了" + coins + "金币");
        showScoreButton.SetActive(true);
    }
    /// <summary>
    /// The button is hidden after one click, so each win sends one request.
    /// </summary>
    public void OnShowScoreClick()
    {
        TwentyEightClient.instance.ShowScore();
        showScoreButton.SetActive(false);
    }
    /// <summary>
    /// The value is clamped at the maximum, e.g. round 10 of 10 plus 1 gives 11, which is stored as
    /// 10.
    /// </summary>
    public void ChangeRound(int delta)
    {
        round.currendRound += delta;
        if (round.currendRound > round.maxRound)
        {
            round.currendRound = round.maxRound;
        }
    }
    /// <summary>
    /// Start2 passes a null transform when restoring the pot for a rejoin.
    /// </summary>
    public void ChangeCoins(long delta, Transform from)
    {
        jackpot.InputCoins(delta, from);
    }
    /// <summary>
    /// Waits time seconds, then hides obj and starts a countdown with no offset.
    /// </summary>
    public IEnumerator WaitForClose(float time, GameObject obj)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(false);
        Countdown(0, 5);
    }
    public void Countdown(float offset, float time)
    {
        StartCoroutine(ICountDown(offset, time));
    }
    IEnumerator ICountDown(float offset, float time)
    {
        yield return null;
    }

}
