/*
 * Carries a single cup flag from the server; handler does nothing, so receiving it changes no
 * client state.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltAddCupProgressSuccess : RltProtocolBase
    {
        private bool addCup;

        public bool AddCup
        {
            get
            {
                return addCup;
            }
            set
            {
                addCup = value;
            }
        }

        public override void handler()
        {
        }
    }
}
