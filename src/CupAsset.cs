/// <summary>
/// Plain record for one trophy entry; PlayerCupsAssets fills Id, Progress and Count from each
/// element of the room's arr array, and each of the three defaults to 0.
/// </summary>
public class CupAsset
{
    private int id;
    private int progress;
    private int count;
    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public int Progress
    {
        get
        {
            return progress;
        }

        set
        {
            progress = value;
        }
    }

    public int Count
    {
        get
        {
            return count;
        }

        set
        {
            count = value;
        }
    }
}
