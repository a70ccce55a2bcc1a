/*
 * Applies a snooker score update from the server to the local game state and to the top
 * player-info panel, and only does so while that panel is open. The server orders the scores by
 * first player. The handler reorders them so that NewGameManager's score1 holds the local player's
 * score. It then recomputes the remaining value and shows the local score on the left of the
 * label.
 */
using System;

namespace Protocol
{
    public class RltSnookerScore : RltProtocolBase
    {
        /// <summary>
        /// Server ID of the player whose points arrive in score1. It is compared with the local
        /// role's serverID to decide whether the two scores must be swapped.
        /// </summary>
        private string firstPlayerServerId;
        public string FirstPlayerServerId
        {
            get { return firstPlayerServerId; }
            set { firstPlayerServerId = value; }
        }
        private int score1;
        public int Score1
        {
            get { return score1; }
            set { score1 = value; }
        }
        private int score2;
        public int Score2
        {
            get { return score2; }
            set { score2 = value; }
        }

        public RltSnookerScore() { }

        public override void handler()
        {
            // When GameSceneTopPlayerInfoUI is not open, nothing is stored at all, so the update
            // is dropped rather than kept for later.
            if (UIManager.Instance.ContainsUI("GameSceneTopPlayerInfoUI"))
            {
                if (PlayerDataManager.Instance.currRoledata.serverID.Equals(firstPlayerServerId))
                {
                    NewGameManager.Instance.score1 = score1;
                    NewGameManager.Instance.score2 = score2;

                    // SnookerRemianCounter runs after both scores are assigned, so it sees the new
                    // values.
                    NewGameManager.Instance.remain = NewGameManager.Instance.SnookerRemianCounter();
                    (UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI") as GameSceneTopPlayerInfoUI)
                                .Score_Snooker.text = score1 + " : " + score2;
                }
                else
                {
                    // The local player is the second player, so the scores are swapped. With
                    // score1=40 and score2=25 from the server, the local side gets 25 and the
                    // label reads "25 : 40".
                    NewGameManager.Instance.score2 = score1;
                    NewGameManager.Instance.score1 = score2;

                    NewGameManager.Instance.remain = NewGameManager.Instance.SnookerRemianCounter();
                    (UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI") as GameSceneTopPlayerInfoUI)
                                            .Score_Snooker.text = score2 + " : " + score1;
                }
            }
        }
        public override string ToString()
        {
            return string.Format("[RltSnookerScore: firstPlayerServerId={0}, score1={1}, score2={2}]", firstPlayerServerId, score1, score2);
        }
    }
}
