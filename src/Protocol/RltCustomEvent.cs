/*
 * Forwards a server-sent key and value to analytics as a custom event under the fixed names "log"
 * and "fromserver".
 */
using PlayerIOClient;


namespace Protocol
{
    public class RltCustomEvent : RltProtocolBase
    {
        private string key;

        private float value;

		public RltCustomEvent()
        {
         
        }

        public string Key
        {
            set 
            {
                key = value;
            }
            get
            {
                return key;
            }
        }

        public float Value
        {
            set
            {
                this.value = value;
            }
            get
            {
                return value;
            }
        }

        public override void handler()
        {
            // The float value is cast to long, which truncates toward zero, so 2.9 is sent as 2
            // and -1.5 as -1.
            AnalyticsManager.Instance.CustomEvent("log", "fromserver", key, (long)value);
        }
    }
}
