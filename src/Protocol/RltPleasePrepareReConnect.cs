/*
 * Prepares a rejoin to an interrupted online match. It looks up the saved room type in the 8-ball
 * and snooker room configurations and sets the room index and room IDs. It then loads the scene
 * for the current game type and, once the scene has loaded, requests the reconnect data and resets
 * game flags.
 */
using System;
using UnityEngine;

namespace Protocol
{
    public class RltPleasePrepareReConnect:RltProtocolBase
    {
        public override void handler()
        {
            string type = PlayerPrefs.GetString(PlayerDataManager.Instance.currRoledata.serverID + "RoomType");
            // The loop runs to the longer list's length, and at each index the 8-ball list is
            // checked before the snooker list. If neither list holds the saved type, the room
            // index and room IDs keep their previous values.
            for (int i = 0; i < Math.Max(JsonManager.Instance.singleRoomConfigure8Ball.Count, JsonManager.Instance.singleRoomConfigureSnooker.Count); i++)
            {
                if (i < JsonManager.Instance.singleRoomConfigure8Ball.Count && JsonManager.Instance.singleRoomConfigure8Ball[i].RoomType.Equals(type))
                {
                    NewGameManager.Instance.SingleRoomIndex = i;
                    // The room ID is parsed from the saved type after its first seven characters,
                    // and both client servers receive the same value.
                    SnookerClientServer.Instance.RoomID = ClientServer.Instance.RoomID = int.Parse(type.Substring(7));
                    break;
                }
                else if (i < JsonManager.Instance.singleRoomConfigureSnooker.Count && JsonManager.Instance.singleRoomConfigureSnooker[i].RoomType.Equals(type))
                {
                    SnookerClientServer.Instance.RoomID = ClientServer.Instance.RoomID = int.Parse(type.Substring(7));
                    NewGameManager.Instance.SingleRoomIndex = i;
                    break;
                }
            }
            string scenename = string.Empty;
            if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
            {
                scenename = "Snooker";
            }
            if (DataManager.Instance.GameType == GameType.SingleOnline8Ball)
            {
                scenename = "PhysicsTest";
            }
            if (DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
            {
                scenename = "SideScene";
            }
            GameScenesManager.Instance.LoadScene(scenename, () =>
            {
                PlayerIORoomSessionManager.Instance.SendMsg(new ReqReConnectData());
                NewGameManager.Instance.PlayWithAI = false;
                NewGameManager.Instance.AllIsSleeping = false;
                AchievementManager.Instance.InitPerGame(true);
                NewGameManager.Instance.ReconnectIn = true;
            });
        }
    }
}
