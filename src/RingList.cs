/// <summary>
/// Plain record of three integer counters: ringid, ringCurrProgress and ringNum. They are set
/// through the three-argument constructor or the properties. The empty constructor leaves all three
/// at zero, and the properties only store and return values.
/// </summary>
public class RingList : TableBase
{
    private int ringid;
    private int ringCurrProgress;
    private int ringNum;

    public RingList() { }

    public RingList(int ringid, int ringCurrProgress, int ringNUm)
    {
        this.ringid = ringid;
        this.ringCurrProgress = ringCurrProgress;
        ringNum = ringNUm;
    }
    public int Ringid
    {
        get
        {
            return ringid;
        }
        set
        {
            ringid = value;
        }
    }
    public int RingCurrProgress
    {
        get
        {
            return ringCurrProgress;
        }
        set
        {
            ringCurrProgress = value;
        }
    }
    public int RingNum
    {
        get
        {
            return ringNum;
        }
        set
        {
            ringNum = value;
        }
    }
}
