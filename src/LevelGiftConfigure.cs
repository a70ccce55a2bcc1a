/*
 * Reloads the LevelGift entry of the MixConfigure table into List, turning each string in its arr
 * field into an AssetStruct, then redraws MainRightTopUI if that screen is open.
 */
using PlayerIOClient;
using System.Collections.Generic;
public class LevelGiftConfigure : TableBase
{
    public List<AssetStruct> List;
    public void load()
    {
        DataManager.Instance.Client.BigDB.Load("MixConfigure", "LevelGift", delegate (DatabaseObject obj)
        {
            // A missing record returns early, keeping the previous List and skipping the redraw.
            if (obj == null)
            {
                return;
            }
            if (List == null)
            {
                List = new List<AssetStruct>();
            }
            else
            {
                // The existing list is cleared and reused, so a reload replaces its entries rather
                // than adding to them.
                List.Clear();
            }
            
            DatabaseArray arr = obj.GetArray("arr");
            for (int i = 0; i < arr.Count; i++)
            {
                List.Add(new AssetStruct(arr.GetString(i)));
            }

            if (UIManager.Instance.ContainsUI("MainRightTopUI"))
            {
                (UIManager.Instance.GetUI("MainRightTopUI") as MainRightTopUI).RefreshUI();
            }
        });
    }
}
