/*
 * Reacts to a finished match search. The literal "faild" only logs. Any other room type sets the
 * game type from its first letter and asks the room session manager to create that room.
 */
using UnityEngine;

namespace Protocol
{
    public class RltMatchSuccessAndNeedCreateRoom : RltProtocolBase
    {
        private string roomType;

        public string RoomType
        {
            get
            {
                return roomType;
            }
            set
            {
                roomType = value;
            }
        }

        public override void handler()
        {
            if(roomType=="faild")
            {
                Debug.Log("Match faild");                
            }
            else
            {
                // N selects side pocket, E selects 8-ball and S selects snooker; any other first
                // letter keeps the previous GameType but still creates the room.
                if(roomType[0]=='N')
                {
                   DataManager.Instance.GameType =GameType.SingleOnLineSidePocket;
                }
                else if(roomType[0]=='E')
                {
                    DataManager.Instance.GameType =GameType.SingleOnline8Ball;
                }
                else if(roomType[0]=='S')
                {
                    DataManager.Instance.GameType =GameType.SingleOnlineSnooker;
                }
                PlayerIORoomSessionManager.Instance.CreateRoom(roomType);
            }

        }
    }
}
