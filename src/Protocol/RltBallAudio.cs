/*
 * Carries a ball ID and an audio volume from the server. handler is empty, so this message
 * currently triggers no sound or state change on the client.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltBallAudio : RltProtocolBase
    {
        private int id;
        private float audioVolume;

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

        public float AudioVolume
        {
            get
            {
                return audioVolume;
            }
            set
            {
                audioVolume = value;
            }
        }

        public override void handler()
        {
        }
    }
}
