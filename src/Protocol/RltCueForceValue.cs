/*
 * Passes a cue force value from the server to an open CueForceUI; if that UI is not open, the
 * value is dropped.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltCueForceValue : RltProtocolBase
    {
        private float cueForceValue;

        public float CueForceValue
        {
            get
            {
                return cueForceValue;
            }
            set
            {
                cueForceValue = value;
            }
        }

        public override void handler()
        {
            if (UIManager.Instance.ContainsUI("CueForceUI"))
            {
                (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).SetCueForceFromServer(cueForceValue);
            }
        }
    }
}
