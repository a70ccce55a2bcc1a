/*
 * Carries one ball's physics state: an ID, a speed, a position and an angular velocity split into
 * components. handler is empty, so nothing is applied on the client.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltBallsBodyParam : RltProtocolBase
    {
        private int id;
        /// <summary>
        /// A single value rather than three components, unlike position and angular velocity.
        /// </summary>
        private float ballVelocity;
        /// <summary>
        /// Position is sent as three separate floats, to be read together as X, Y and Z.
        /// </summary>
        private float bodyPositionX;
        private float bodyPositionY;
        private float bodyPositionZ;
        /// <summary>
        /// Angular velocity components, also sent separately.
        /// </summary>
        private float angularVelocityX;
        private float angularVelocityY;
        private float angularVelocityZ;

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

        public float BallVelocity
        {
            get
            {
                return ballVelocity;
            }
            set
            {
                ballVelocity = value;
            }
        }

        public float BodyPositionX
        {
            get
            {
                return bodyPositionX;
            }
            set
            {
                bodyPositionX = value;
            }
        }

        public float BodyPositionY
        {
            get
            {
                return bodyPositionY;
            }
            set
            {
                bodyPositionY = value;
            }
        }

        public float BodyPositionZ
        {
            get
            {
                return bodyPositionZ;
            }
            set
            {
                bodyPositionZ = value;
            }
        }

        public float AngularVelocityX
        {
            get
            {
                return angularVelocityX;
            }
            set
            {
                angularVelocityX = value;
            }
        }

        public float AngularVelocityY
        {
            get
            {
                return angularVelocityY;
            }
            set
            {
                angularVelocityY = value;
            }
        }

        public float AngularVelocityZ
        {
            get
            {
                return angularVelocityZ;
            }
            set
            {
                angularVelocityZ = value;
            }
        }

        /// <summary>
        /// Empty, so receiving this message has no effect.
        /// </summary>
        public override void handler()
        {
        }
    }
}
