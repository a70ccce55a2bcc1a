/*
 * Updates the battle end screen as the rematch state changes. Each state is applied only while
 * BattleEndUI is open, and states outside 0 to 4 are ignored. The texts come from fixed language
 * entries, so a new state needs its own case.
 */
using UnityEngine;

namespace Protocol
{
    public class RltReMatchingState : RltProtocolBase
    {
        private int state;

        public int State
        {
            get
            {
                return state;
            }

            set
            {
                state = value;
            }
        }

        public override void handler()
        {
            Debug.Log(state);
            switch (state)
            {
                // State 0 shows the rematch wait view with language entry 714 and a false flag.
                case 0:
                    //waiting
                    if (UIManager.Instance.ContainsUI("BattleEndUI"))
                    {
                        (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).SetWaitReMatchUIShow(
                            JsonManager.Instance.languageConfigure[714], false);
                    }
                    break;
                // State 1 shows the same wait view with entry 715 and a true flag.
                case 1:
                    if (UIManager.Instance.ContainsUI("BattleEndUI"))
                    {
                        (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).SetWaitReMatchUIShow(
                            JsonManager.Instance.languageConfigure[715], true);
                    }
                    break;
                // State 2 hides the WaitRematch object and puts entry 716 on the rematch label.
                case 2:
                    //waitForOpp
                    if (UIManager.Instance.ContainsUI("BattleEndUI"))
                    {
                        (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).WaitRematch.SetActive(false);
                        (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).RematchLabel.text=                          JsonManager.Instance.languageConfigure[716];
                    }
                    break;
                // State 3 sets the rematch label to entry 713 and then shows the wait view just as
                // state 0 does.
                case 3:
                    if (UIManager.Instance.ContainsUI("BattleEndUI"))
                    {
                        (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).RematchLabel.text =
                       JsonManager.Instance.languageConfigure[713];
                        (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).SetWaitReMatchUIShow(
                            JsonManager.Instance.languageConfigure[714], false);
                    }
                    break;
                // State 4 calls HideEct on the screen.
                case 4:
                    //hide.
                    if (UIManager.Instance.ContainsUI("BattleEndUI"))
                    {
                        (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).HideEct();
                    }
                    break;
                default:
                    break;
            }
            
        }
    }
}
