/*
 * Carries a cue pivot point and radius from the server and passes them to an open
 * GameSceneRightTopUI. In the three single-online modes it also shows that UI's point node first.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltBallPivotTransAndRadius : RltProtocolBase
    {
        private float px;
        private float py;
        private float pz;
        private float radius;

        public float Px
        {
            get
            {
                return px;
            }
            set
            {
                px = value;
            }
        }

        public float Py
        {
            get
            {
                return py;
            }
            set
            {
                py = value;
            }
        }

        public float Pz
        {
            get
            {
                return pz;
            }
            set
            {
                pz = value;
            }
        }

        public float Radius
        {
            get
            {
                return radius;
            }
            set
            {
                radius = value;
            }
        }

        public override void handler()
        {
            if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
            {
                // PointNode is made visible only in these modes; in other modes its visibility is
                // left as it was.
                if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
                {
                    (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).PointNode.SetActive(true);
                }
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).SetPivotFromServer(new Vector3(px, py, pz), radius);
            }
        }
    }
}
