using UnityEngine;

public class MultiplayerMatchRoleInfo : MonoBehaviour
{
    /// <summary>
    /// 角色在所有角色列表中的排号.
    /// </summary>
    public int index;
   

    public UISprite roleIcon;
    /// <summary>
    /// 角色等级
    /// </summary>
    public UILabel roleLevel;
    /// <summary>
    /// 姓名栏背景
    /// </summary>
    public UISprite roleMask;
    /// <summary>
    /// 角色姓名
    /// </summary>
    public UILabel roleName;
    /// <summary>
    /// 胜利角色奖杯.
    /// </summary>
    public UISprite roleCup;
    /// <summary>
    /// 角色框
    /// </summary>
    public UISprite roleFarme;
    /// <summary>
    /// Hides the name mask and the cup. The frame shows only when this slot's server ID matches the
    /// local player's.
    /// </summary>
    public void Init()
    {
        if (index >= DataManager.Instance.MatchAssets.playerList.Length)
        {
            return;
        }

        roleMask.gameObject.SetActive(false);
        roleCup.gameObject.SetActive(false);

        if (DataManager.Instance.MatchAssets.playerList[index].serverID.Equals(PlayerDataManager.Instance.currRoledata.serverID))
        {
            roleFarme.gameObject.SetActive(true);
        }
        else
        {
            roleFarme.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Raises the press role info UI handler event.
    /// </summary>
    public void OnPressRoleInfoUI()
    {
        UIManager.Instance.CreateUI("MatchRoleInfoUI");
    }


   

}
