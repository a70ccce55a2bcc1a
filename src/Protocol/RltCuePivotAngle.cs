/*
 * Carries a cue pivot angle as three floats and applies it to the table's cue controller.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltCuePivotAngle : RltProtocolBase
    {
        private float x;
        private float y;
        private float z;

        public RltCuePivotAngle()
        {
        }

        /// <summary>
        /// Copies the vector into three floats, which are rebuilt into a Vector3 in handler.
        /// </summary>
        public RltCuePivotAngle(Vector3 v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }

        public float X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public float Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public float Z
        {
            get
            {
                return z;
            }
            set
            {
                z = value;
            }
        }

        public override void handler()
        {
            // Both the table controller and its cue controller must exist; otherwise the angle is
            // dropped.
            if (NewGameManager.Instance.m_kTableController != null)
            {
                if (NewGameManager.Instance.m_kTableController.CueController != null)
                {
                    NewGameManager.Instance.m_kTableController.CueController.SetCuePivotAnglesFromServer(new Vector3(x, y, z));
                }
            }
        }
    }
}
