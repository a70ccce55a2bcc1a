/*
 * Syncs the shot timer with the server. It records the local realtimeSinceStartup as the moment of
 * the last sync, then passes the server's current shot time to NewGameManager.
 */
namespace Protocol
{
    public class RltShotCurrTime : RltProtocolBase
    {
        #region Constructors

        public RltShotCurrTime()
        {
        }

        #endregion

        #region Fields

        private float shotCurrentTime;

        #endregion

        #region Properties

        public float ShotCurrentTime
        {
            get
            {
                return this.shotCurrentTime;
            }
            set {
                this.shotCurrentTime = value;
            }
        }

        #endregion

        public override void handler()
        {
            // The timestamp is stored before SetShotCurrentTime is called, so that call already
            // sees the new sync moment.
            NewGameManager.Instance.LastGotSyncShotCurrTime = UnityEngine.Time.realtimeSinceStartup;
            NewGameManager.Instance.SetShotCurrentTime(this.shotCurrentTime);
        }
    }
}
