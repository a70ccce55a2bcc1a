/*
 * Holds three float settings, GameFee, FixFee and BoxOff, which Load requests through
 * TableBase.Load using the OffActivity key.
 */
using PlayerIOClient;
public class SpecialActivityConf : TableBase {

    public SpecialActivityConf()
    {

    }

    /// <summary>
    /// All three start at 1 and keep that value until something assigns them.
    /// </summary>
    private float gameFee =1f;
    public float GameFee
    {
        get { return gameFee; }
        set { gameFee = value; }
    }

    private float fixFee = 1f;
    public float FixFee
    {
        get { return fixFee; }
        set { fixFee = value; }
    }

    private float boxOff = 1f;
    public float BoxOff
    {
        get { return boxOff; }
        set { boxOff = value; }
    }

    public void Load( Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        // Passes the caller's callbacks on unchanged together with the OffActivity key.
        Load("OffActivity", callback, errorCallBack);
    }
}
