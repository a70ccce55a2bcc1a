/*
 * Sets the game type from the first character of the created room's type, then joins that room.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltCreateRoomSuccess : RltProtocolBase
    {
        private string roomType;
        private string roomid;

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

        public string Roomid
        {
            get
            {
                return roomid;
            }
            set
            {
                roomid = value;
            }
        }

        public override void handler()
        {
            // 'N' selects side pocket, 'E' eight-ball and 'S' snooker. Any other letter leaves the
            // game type unchanged, and an empty string throws.
            if (roomType[0] == 'N')
            {
                DataManager.Instance.GameType = GameType.SingleOnLineSidePocket;
            }
            else if (roomType[0] == 'E')
            {
                DataManager.Instance.GameType = GameType.SingleOnline8Ball;
            }
            else if (roomType[0] == 'S')
            {
                DataManager.Instance.GameType = GameType.SingleOnlineSnooker;
            }
            // The join happens after the type is set, so the game type is already in place when
            // the room is joined.
            PlayerIORoomSessionManager.Instance.JoinRoom(roomType, roomid);
        }
    }
}
