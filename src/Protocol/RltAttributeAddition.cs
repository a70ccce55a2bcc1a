/*
 * Holds the player's attribute bonuses for shots and, in handler, copies all six onto
 * NewGameManager, where gameplay reads them.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltAttributeAddition : RltProtocolBase
    {

        private float forceAddition;

        private float aimAddition;

        private float traceAddition;

        private float spinAddition;

        private float slopeAddition;

        private bool spinSkillOn;

        /// <summary>
        /// Used when properties are filled one by one; unlike the other constructor, it applies no
        /// conversion.
        /// </summary>
        public RltAttributeAddition()
        {
        }

        /// <summary>
        /// attribute to physical modulus
        /// </summary>
        public RltAttributeAddition(float forceAddition, float aimAddition, float traceAddition, float spinAddition, float slopeAddition, bool spinSkillOn)
        {
            // A multiplier of 1 maps to the value MathHelper.Force returns for 0. The offset is
            // scaled by 10 / 0.66 before that call.
            this.forceAddition = MathHelper.Instance.Force((forceAddition - 1) * 10 / 0.66f);
            // Example: an aim multiplier of 1.35 gives 0.35 * 10 / 3.5 = 1.0, and a multiplier of
            // 1 gives 0.
            this.aimAddition = (aimAddition - 1) * 10 / (3.5f);
            // Trace, spin, slope and the skill flag are stored as given, with no conversion.
            this.traceAddition = traceAddition;
            this.spinAddition = spinAddition;
            this.slopeAddition = slopeAddition;
            this.spinSkillOn = spinSkillOn;
        }

        public float ForceAddition
        {
            get
            {
                return forceAddition;
            }
            set
            {
                forceAddition = value;
            }
        }

        public float AimAddition
        {
            get
            {
                return aimAddition;
            }
            set
            {
                aimAddition = value;
            }
        }

        public float TraceAddition
        {
            get
            {
                return traceAddition;
            }
            set
            {
                traceAddition = value;
            }
        }

        public float SpinAddition
        {
            get
            {
                return spinAddition;
            }
            set
            {
                spinAddition = value;
            }
        }

        public float SlopeAddition
        {
            get
            {
                return slopeAddition;
            }
            set
            {
                slopeAddition = value;
            }
        }

        public bool SpinSkillOn
        {
            get
            {
                return spinSkillOn;
            }
            set
            {
                spinSkillOn = value;
            }
        }

        /// <summary>
        /// Overwrites all six bonuses at once, so fields left at default zero or false reset the
        /// matching value in the game.
        /// </summary>
        public override void handler()
        {
            NewGameManager.Instance.ForceAddition = forceAddition;
            NewGameManager.Instance.AimAddition = aimAddition;
            NewGameManager.Instance.TraceAddition = traceAddition;
            NewGameManager.Instance.SpinAddition = spinAddition;
            NewGameManager.Instance.SlopeAddition = slopeAddition;
            NewGameManager.Instance.SpinSkillOn = spinSkillOn;
        }
    }
}
