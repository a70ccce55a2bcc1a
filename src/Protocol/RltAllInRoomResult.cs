/*
 * Ends one round of an all-in match: it updates the round score text, resets the game, asks the
 * room to start the next game and shows the next round number.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltAllInRoomResult : RltProtocolBase
    {
        private string lastWinnerID;
        private int round;

        public string LastWinnerID
        {
            get
            {
                return lastWinnerID;
            }
            set
            {
                lastWinnerID = value;
            }
        }

        public int Round
        {
            get
            {
                return round;
            }
            set
            {
                round = value;
            }
        }

        /// <summary>
        /// Scores come from integer division of round, and the last winner gets the larger half.
        /// With round 3: if the local player won last, the text is "2:1", otherwise "1:2".
        /// </summary>
        public override void handler()
        {
            if (UIManager.Instance.ContainsUI("GameSceneTopPlayerInfoUI"))
            {
                (UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI") as GameSceneTopPlayerInfoUI).Score_AllInRound.text =
                    lastWinnerID.Equals(PlayerDataManager.Instance.currRoledata.serverID)
                        ? ((round + 1)/2) + ":" + (round/2)
                        : (round/2) + ":" + ((round + 1)/2);
            }
            // The reset happens before ReqStartGame is sent, so the next game starts from a reset
            // state.
            NewGameManager.Instance.Reuse();
            Debug.Log("StartGame");
            PlayerIORoomSessionManager.Instance.SendMsg(new ReqStartGame());
            // round counts finished rounds, so the banner shows the round about to be played.
            GameTips1UI.ShowRound(round+1);
        }
    }
}
