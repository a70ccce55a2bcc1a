/*
 * Holds the world and country rank numbers received from the server; handling the message takes no
 * action, so the values are only reachable through the two properties.
 */
using UnityEngine;
namespace Protocol
{
    public class RltRankToAnother:RltProtocolBase
    {

        private int worldRank;
        private int countryRank;

        public int WorldRank
        {
            get
            {
                return this.worldRank;
            }

            set
            {
                this.worldRank = value;
            }
        }

        public int CountryRank
        {
            get
            {
                return this.countryRank;
            }

            set
            {
                this.countryRank = value;
            }
        }

        public override void handler()
        {
        }
    }
}
