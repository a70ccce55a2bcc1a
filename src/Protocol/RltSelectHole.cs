/*
 * Applies the opponent's pocket selection: clears the shot flag and selects the bag at HoleID on
 * the table controller.
 */
using UnityEngine;

namespace Protocol
{
    public class RltSelectHole : RltProtocolBase
    {
        private int holeID;

        public int HoleID
        {
            get
            {
                return holeID;
            }
            set
            {
                holeID = value;
            }
        }

        public override void handler()
        {
            NewGameManager.Instance.Shoted = false;
            // The bag is selected only when the controller and its bag array exist and holeID is
            // below the array length; otherwise only the shot flag is cleared.
            if (NewGameManager.Instance.m_kTableController != null &&
                NewGameManager.Instance.m_kTableController.selectBags != null &&
                NewGameManager.Instance.m_kTableController.selectBags.Length > holeID)
            {
                NewGameManager.Instance.m_kTableController.selectBags[holeID].SelectIt();
            }
        }
    }
}
