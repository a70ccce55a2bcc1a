/*
 * Replays a shot received from the server. It hides the point node on the top-right game UI if
 * that UI is open, moves the cue ball to the server's position, and hands this message to the cue
 * controller's ShotFromServer. The message carries eight floats, the last two being a table X and
 * Z.
 */
using UnityEngine;

namespace Protocol
{
    public class RltShotBall : RltProtocolBase
    {
        private float i;
        private float x;
        private float z;
        private float phi;
        private float cuex;
        private float cuey;
        private float whiteBallPos_X;
        private float whiteBallPos_Z;

        public float I
        {
            get
            {
                return i;
            }
            set
            {
                this.i = value;
            }
        }

        public float X
        {
            get
            {
                return x;
            }
            set
            {
                this.x = value;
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
                this.z = value;
            }
        }

        public float Phi
        {
            get
            {
                return phi;
            }
            set
            {
                this.phi = value;
            }
        }

        public float Cuex
        {
            get
            {
                return cuex;
            }
            set
            {
                this.cuex = value;
            }
        }

        public float Cuey
        {
            get
            {
                return cuey;
            }
            set
            {
                this.cuey = value;
            }
        }

        public float WhiteBallPos_X
        {
            get
            {
                return whiteBallPos_X;
            }
            set
            {
                whiteBallPos_X = value;
            }
        }

        public float WhiteBallPos_Z
        {
            get
            {
                return whiteBallPos_Z;
            }
            set
            {
                whiteBallPos_Z = value;
            }
        }

        public override void handler()
        {
            if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
            {
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).PointNode.SetActive(false);
            }
            // The cue ball is entry 0 of AllBallsList. Only X and Z come from the server; the
            // ball's current Y is kept, so its height never changes from this message.
            NewGameManager.Instance.m_kTableController.AllBallsList[0].PhysicsPosition =
                new Vector3(this.whiteBallPos_X,
                    NewGameManager.Instance.m_kTableController.AllBallsList[0].PhysicsPosition.y, this.whiteBallPos_Z);
            // The position is set before ShotFromServer runs, so the shot starts with the cue ball
            // where the server placed it.
            NewGameManager.Instance.m_kTableController.CueController.ShotFromServer(this);
        }
    }
}
