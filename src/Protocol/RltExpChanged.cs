/*
 * Updates the local player's experience and level from a server message, but only when the
 * experience goes up.
 */
using UnityEngine;
using PlayerIOClient;
using AssemblyCSharp;


namespace Protocol
{
    public class RltExpChanged : RltProtocolBase
    {
        private long exp;
        private int level;

		public RltExpChanged()
        {
         
        }

        public long Exp
        {
            set 
            {
                exp = value;
            }
            get
            {
                return exp;
            }
        }

        public int Level
        {
            set
            {
                level = value;
            }
            get
            {
                return level;
            }
        }

        public override void handler()
        {
            // A value equal to or lower than the stored one is ignored. With 500 stored, a message
            // with 450 changes neither exp nor level.
            if (exp > PlayerDataManager.Instance.currRoledata.userbase.Exp)
            {
                PlayerDataManager.Instance.currRoledata.userbase.Exp = exp;
                PlayerDataManager.Instance.currRoledata.userbase.Level = level;               
            } 
        }

    }
}
