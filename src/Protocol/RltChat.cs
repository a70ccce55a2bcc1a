/*
 * Shows a received chat message, chosen by ID, in the top player info bar, with false as the first
 * argument, when that UI is open.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltChat : RltProtocolBase
    {
        private int id;

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public override void handler()
        {
            if (UIManager.Instance.ContainsUI("GameSceneTopPlayerInfoUI"))
            {
                (UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI") as GameSceneTopPlayerInfoUI).ShowChatMessage(false, id);
            }
        }
    }
}
