/*
 * On a VIP level-up, reloads the local role's userbase data from the server using its server ID.
 */
using PlayerIOClient;

namespace Protocol
{
    public class RltVipLevelUp : RltProtocolBase
    {
        private int level;
        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public RltVipLevelUp() { }

        static Callback uc;

        public override void handler()
        {
            // The Level value is not applied here. The reload with an empty callback is the only
            // effect.
            PlayerDataManager.Instance.currRoledata.userbase.Load(PlayerDataManager.Instance.currRoledata.serverID, () => { }, null, true);		//刚打完折开始充钱，会造成charge为0
        }
    }
}
