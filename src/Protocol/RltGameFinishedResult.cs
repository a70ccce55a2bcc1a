/*
 * Receives one game-end reward from the server, either coins or experience, and stores it for the
 * battle-end screen. Coins are added to the current week's winnings when the stored week matches.
 * Experience is forwarded to the room only in games against people.
 */
using PlayerIOClient;
using UnityEngine;
using AssemblyCSharp;
using Protocol;



namespace Protocol
{
    public class RltGameFinishedResult:RltProtocolBase
    {
        /// <summary>
        /// true代表coin，false代表经验   
        /// </summary>
        bool isExpOrCoins;
       
        /// <summary>
        /// 经验/金币数量
        /// </summary>
        long data;

        public RltGameFinishedResult()
        {
        }

        public bool IsExpOrCoins
        {
            set
            {
                isExpOrCoins = value;
            }
            get
            {
                return isExpOrCoins;
            }
        }

        public long Data
        {
            set
            {
                data = value;
            }
            get
            {
                return data;
            }
        }

        public override void handler()
        {
            Debug.Log(isExpOrCoins + " " + data);
            // When the flag is true, data is coins. Winnings1 grows only if Week1 equals the
            // current week number, so a stale week is left unchanged.
            if (isExpOrCoins)
            {
                BattleEndUI.Coins = data;
                if (PlayerDataManager.Instance.currRoledata.userbase.Week1 == WorldRankManager.Instance.GetThisWeekNumber())
                {
                    PlayerDataManager.Instance.currRoledata.userbase.Winnings1 += data;
                }
            }
            else
            {
                BattleEndUI.Exp = data;
                // In games against the AI, experience is only shown, not sent to the room.
                if (!NewGameManager.Instance.PlayWithAI)
                {
                    PlayerIODataBaseServerSessionManager.Instance.MyRoom.ChangeExpInClient(data);
                }                
            }
        }
    }
}
