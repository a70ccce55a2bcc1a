using UnityEngine;


namespace Protocol
{
    public class RltAllIsSleeping : RltProtocolBase
    {
        public RltAllIsSleeping()
        {
        }

        /// <summary>
        /// Marks that the server reports all balls at rest.
        /// </summary>
        public override void handler()
        {
            NewGameManager.Instance.NetWorkAllIsSleeping = true;
            //in case of strategy has done earlier than tasking
            NewGameManager.Instance.LastMySleepTime = -1;
        }
    }
}
