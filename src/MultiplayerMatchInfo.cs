/*
 * Fills two role panels from the shared match roster in DataManager. Awake caches the roster and
 * calls InitRoleInfo only when both panels' index values fall inside the player list; otherwise
 * the panels keep their scene text. InitRoleInfo copies each slot's nickname into role1name and
 * role2name and its level into the level labels, then writes the names to the name labels when the
 * first panel has one.
 */
using UnityEngine;

public class MultiplayerMatchInfo : MonoBehaviour
{

    public UILabel info;
    /// <summary>
    /// 缴纳资金.
    /// </summary>
    public UILabel fundCount;
    /// <summary>
    /// 缴纳资金类型
    /// </summary>
    public UISprite fundIcon;
    /// <summary>
    /// 角色1信息
    /// </summary>
    public MultiplayerMatchRoleInfo matchRole1Info;
    /// <summary>
    /// 角色2信息
    /// </summary>
    public MultiplayerMatchRoleInfo matchRole2Info;


    private MultiplayerMatchAssets matchAssets;
    
    public string role1name;
    public string role2name;
    

    void Awake()
    {
       

        matchAssets = DataManager.Instance.MatchAssets;

        



        // An index equal to the list length is already out of range; with the default 8 slots,
        // index 8 returns early.
        if (matchRole1Info.index >= matchAssets.playerList.Length || matchRole2Info.index >= matchAssets.playerList.Length)
        {
            return;
        }

        InitRoleInfo();

    }

    /// <summary>
    /// 初始化匹配角色信息
    /// </summary>
    public void InitRoleInfo()
    {
        // Both sides are read from the player list.
        if (matchRole1Info.index == 0)
        {
            role1name = matchAssets.playerList[matchRole1Info.index].userbase.NickName;
            matchRole1Info.roleLevel.text = matchAssets.playerList[matchRole1Info.index].userbase.Level.ToString();
        }
        else
        {
            matchRole1Info.roleLevel.text = matchAssets.playerList[matchRole1Info.index].userbase.Level.ToString();
            role1name = matchAssets.playerList[matchRole1Info.index].userbase.NickName;
        }
        role2name = matchAssets.playerList[matchRole2Info.index].userbase.NickName;
        matchRole2Info.roleLevel.text = matchAssets.playerList[matchRole2Info.index].userbase.Level.ToString();

        if (matchRole1Info.roleName != null)
        {
            matchRole1Info.roleName.text = role1name;
            matchRole2Info.roleName.text = role2name;
        }
    }

}
