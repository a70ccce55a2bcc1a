/*
 * Passes a cue slope value from the server to an open GameSceneRightTopUI. In the three
 * single-online modes it first shows that UI's point node.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltCueSlopeValue : RltProtocolBase
    {
        private float cueSlopeValue;

        public float CueSlopeValue
        {
            get
            {
                return cueSlopeValue;
            }
            set
            {
                cueSlopeValue = value;
            }
        }

        public override void handler()
        {
            if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
            {
                // PointNode is made visible only in these modes; other modes leave it as it was.
                if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
                {
                    (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).PointNode.SetActive(true);
                }
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).SetSlopFromServer(cueSlopeValue);
            }
            // Logged whether or not the UI was open.
            LogHelper.Instance.Log("CueSlopeValue:" + CueSlopeValue);
        }
    }
}
