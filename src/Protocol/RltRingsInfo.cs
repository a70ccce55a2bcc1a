/*
 * Holds a rings info string received from the server; handling the message takes no action.
 */
using UnityEngine;
namespace Protocol
{
    public class RltRingsInfo : RltProtocolBase
    {
        private string ringsInfo;


        public string RingInfo
        {
            get
            {
                return ringsInfo;
            }
            set
            {
                ringsInfo = value;
            }
        }

        public override void handler()
        {
        }
    }
}
