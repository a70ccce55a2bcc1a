/*
 * Moves the white ball to a position sent by the server, rebuilding a Vector3 from the three float
 * components for the table controller.
 */
using UnityEngine;

namespace Protocol
{
    public class RltWhiteBallPosition : RltProtocolBase
    {
        /// <summary>
        /// All three world components are used here, unlike SyncBallPos, which sends only x and z.
        /// </summary>
        private float wx;
        public float Wx
        {
            get { return wx; }
            set { wx = value; }
        }

        private float wy;
        public float Wy
        {
            get { return wy; }
            set { wy = value; }
        }

        private float wz;
        public float Wz
        {
            get { return wz; }
            set { wz = value; }
        }
        public RltWhiteBallPosition() { }

        public override void handler()
        {
            for (int i = 0; i < NewGameManager.Instance.m_kTableController.AllBallsList.Count; i++)
            {
                NewGameManager.Instance.m_kTableController.SetWhiteBallPosFromServer(new Vector3(wx, wy, wz));
            }
        }
    }
}
