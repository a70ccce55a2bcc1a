/*
 * Drives the betting buttons of a card-table seat: fold, two call buttons and a panel of preset
 * raise amounts. OnEnable loads the table stake from TwentyEightClient. ResetRaiseNumber builds
 * the panel's label and icon lists once, and RaiseButton checks them against the player's coins
 * each time the panel opens. A picked amount goes through Add, which makes the next call press
 * send a raise. Every action button then closes the button bar through GlobalUI.
 */
using Matchvs;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class _28Buttons : MonoBehaviour {
    [HideInInspector]
    public long stake;
    [HideInInspector]
    public bool needBall;
    [HideInInspector]
    public bool raise;
    [HideInInspector]
    public bool allin;

    [HideInInspector]
    public long coins;

    [SerializeField]
    private ClientMap localClient;

    public GameObject raiseButtons;
    private Vector3 raiseStartPos;

    /// <summary>
    /// True while the raise panel is shown; RaiseButton flips it and ResetRaiseNumber clears it.
    /// </summary>
    [SerializeField]
    private bool inBounds;

    public static _28Buttons instance;

    private List<UISprite> raiseIcon;

    private List<UILabel> raiseNumber;

    private void Awake() {
        instance = this;
    }

    void Start() {
        raiseStartPos = raiseButtons.transform.position;
        inBounds = false;
        // Default amounts for the five raise slots; a slot beyond the array length gets a
        // placeholder label instead.
        ResetRaiseNumber(new long[] { 5, 10, 15, 20, 600 });
    }

    /// <summary>
    /// Runs each time the bar is shown, so an amount picked on a previous turn never carries into
    /// the next one.
    /// </summary>
    void OnEnable() {
        stake = TwentyEightClient.instance.stake;
        needBall = false;
        coins = 0;
        raise = false;
    }

    public void FoldButton() {
        TwentyEightClient.instance.GiveUp();
        GlobalUI.instance.CloseButtons();
    }

    public void Call1Button() {
        Debug.Log($"coins = {coins}   raise={raise}stake={stake}");
        // Call path: pays the table stake, or all the player's coins when they are not more than
        // the stake, e.g. coins 8 and stake 10 sends an all-in call of 8.
        if (!raise) {   //call
            if (localClient.coins <= stake) {
                allin = true;
                coins = localClient.coins;
            } else {
                allin = false;
                coins = stake;
            }
            TwentyEightClient.instance.Call(true, allin, coins);
        } else {   //raise
            // On this path stake holds the amount picked in Add, not the table stake.
            TwentyEightClient.instance.Raise(true, stake);
        }
        GlobalUI.instance.CloseButtons();
    }

    /// <summary>
    /// Same as Call1Button except that false is passed as the first argument to Call and Raise.
    /// </summary>
    public void Call2Button() {
        Debug.Log($"coins = {coins}   raise={raise}stake={stake}");
        if (!raise) {     //call
            if (localClient.coins <= stake) {
                allin = true;
                coins = localClient.coins;
            } else {
                allin = false;
                coins = stake;
            }
            TwentyEightClient.instance.Call(false, allin, coins);
        } else {   //raise
            TwentyEightClient.instance.Raise(false, stake);
        }
        GlobalUI.instance.CloseButtons();
    }

    public void RaiseButton() {
        // Options are checked only when the panel is about to open; a press while it is open just
        // closes it.
        if (!inBounds) {  //可操作
            //判断 各种按钮符合要求
            long currentCoin = localClient.coins;
            // This local hides the stake field, so options are judged against the table stake even
            // after Add has picked an amount.
            long stake = TwentyEightClient.instance.stake;
            Debug.Log($"currentCoin={currentCoin}  stake={stake}");
            for (int i = 0; i < raiseButtons.transform.childCount; i++) {
                long number = 0;
                try {
                    number = long.Parse(raiseNumber[i].text);
                }
                catch {
                    raiseIcon[i].spriteName = "raise_cant";
                    raiseIcon[i].GetComponent<UIButton>().enabled = false;
                    continue;
                }

                // Rejects any amount the player cannot pay while keeping coins back, and any
                // amount of zero or below, since number + stake <= stake holds exactly when number
                // <= 0 (barring overflow).
                if (number >= currentCoin || number + stake <= stake) {
                    raiseIcon[i].spriteName = "raise_cant";
                    raiseIcon[i].GetComponent<UIButton>().enabled = false;
                } else {
                    raiseIcon[i].GetComponent<UIButton>().enabled = true;
                    // The slot index picks the icon: slots 0 and 1 use raise_Cu, 2 and 3 raise_Ag,
                    // and 4 raise_Au.
                    switch (i) {
                        case 0:
                        case 1: raiseIcon[i].spriteName = "raise_Cu"; break;
                        case 2:
                        case 3: raiseIcon[i].spriteName = "raise_Ag"; break;
                        case 4: raiseIcon[i].spriteName = "raise_Au"; break;
                    }
                }
            }
        }
        inBounds = !inBounds;
        raiseButtons.SetActive(inBounds);
    }

    public void ReturnButton() {
        PlayerIOBlackJackRoomSessionManager.Instance.Disconnect();
        SceneManager.LoadScene("GameStart");
    }

    /// <summary>
    /// Always hides the panel, but labels and lists are filled only on the first call, so later
    /// calls with other amounts change no label.
    /// </summary>
    public void ResetRaiseNumber(long[] stake) {
        inBounds = false;
        raiseButtons.SetActive(false);
        if (raiseNumber == null) {
            raiseNumber = new List<UILabel>();
            raiseIcon = new List<UISprite>();
            for (int i = 0; i < raiseButtons.transform.childCount; i++) {
                UISprite icon = raiseButtons.transform.GetChild(i).GetComponent<UISprite>();
                UILabel number = icon.transform.GetChild(0).GetComponent<UILabel>();
                // The placeholder text fails long.Parse in RaiseButton, which disables that slot.
                if (i < stake.Length) {
                    number.text = stake[i].ToString();
                } else {
                    number.text = "---";
                }
                raiseNumber.Add(number);
                raiseIcon.Add(icon);
            }
        }
    }

    /// <summary>
    /// Click handler for a raise slot; o must be a GameObject whose UILabel holds a whole number,
    /// or the cast or parse throws. An amount above the player's coins is ignored.
    /// </summary>
    public void Add(object o) {
        GameObject p = (GameObject)o;
        long s = long.Parse(p.GetComponent<UILabel>().text);
        if (localClient.coins < s) {
            return;
        }
        stake = s;
        raise = true;
        // The panel is open at this point, so this call only closes it.
        RaiseButton();
    }
}
