/*
 * Keeps the pot total and shows it in coinsDes. InputCoins adds an amount, which may be any long,
 * and ReUse sets the total and both labels back to zero. The stake, maxStake and display-flag
 * members only store values.
 */
using UnityEngine;
using Coin = _28Coin;

public class JackpotController : MonoBehaviour
{
    public UILabel coinsDes;
    public UILabel coins2Des;


    /// <summary>
    /// Pot total; only UpdateCoins and ReUse change it.
    /// </summary>
    long coins;

    long _stake;
    public long stake
    {
        get
        {
            return _stake;
        }
        set
        {
            _stake = value;
        }
    }
    public long maxStake = 25;
    bool _otherCanDisplay;

    public bool otherCanDisPlay
    {
        get { return _otherCanDisplay; }
        set { _otherCanDisplay = value;  }
    }
    private void UpdateCoins(long coinNumber)     //执行合并
    {
        coins += coinNumber;
        coinsDes.text = coins.ToString();
    }

    public void InputCoins(long coinsNumber, Transform from)
    {
        UpdateCoins(coinsNumber);
    }

    /// <summary>
    /// coins2Des is optional and only reset when it is assigned.
    /// </summary>
    public void ReUse()
    {
        coins = 0;
        coinsDes.text = "0";
        if (coins2Des != null)
        {
            coins2Des.text = "0";
        }
    }

    void Position(bool canDisplayOther)
    {
    }
}
