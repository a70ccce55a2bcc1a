/*
 * Holds a ball-entered-trigger result made of ball ID, audio volume, a length value and a hole ID.
 * Its handler is empty, so receiving it changes no state and the values live only in the
 * properties.
 */
namespace Protocol
{
    public class RltTriggerEnter : RltProtocolBase
    {
        private int ballId;
        public int BallId
        {
            get { return ballId; }
            set { ballId = value; }
        }

        private float audioVolume;
        public float AudioVolume
        {
            get { return audioVolume; }
            set { audioVolume = value; }
        }

        private float currentLungth;
        public float CurrentLungth
        {
            get { return currentLungth; }
            set { currentLungth = value; }
        }

        private int holleId;
        public int HolleId
        {
            get { return holleId; }
            set { holleId = value; }
        }

        public RltTriggerEnter() { }

        /// <summary>
        /// No action is taken on receipt, and no field is read inside this class.
        /// </summary>
        public override void handler()
        {
        }


    }
}
