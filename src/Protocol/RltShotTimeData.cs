/*
 * Reads a fixed layout of 53 floats from the message. Floats 0 to 47 give 16 ball positions, 48 to
 * 50 give the cue pivot angles, 51 is the slope and 52 the force. Handling only passes the slope
 * to the top-right game UI, if it is open.
 */
using PlayerIOClient;
using UnityEngine;
using System.Collections.Generic;

namespace Protocol
{
    public class RltShotTimeData : RltProtocolBase
    {
        List<Vector3> BallsPosition;
        Vector3 CuePivotAngles;
        float Cueslope;
        float Focevalue;

        public RltShotTimeData(Message f)
        {
            uint index = 16;
            BallsPosition = new List<Vector3>();
            for (uint i = 0; i < index; i++)
            {
                // Ball i uses floats 3i to 3i+2; ball 2, for example, reads indices 6, 7 and 8.
                BallsPosition.Add(new Vector3(f.GetFloat(i * 3), f.GetFloat(i * 3 + 1), f.GetFloat(i * 3 + 2)));
            }
            index = index * 3;
            CuePivotAngles = new Vector3(f.GetFloat(index), f.GetFloat(index + 1), f.GetFloat(index + 2));
            index = index + 3;
            Cueslope = f.GetFloat(index++);
            Focevalue = f.GetFloat(index);
        }
        public override void handler()
        {
            if (UIManager.Instance.ContainsUI("GameSceneRightTopUI"))
            {
                (UIManager.Instance.GetUI("GameSceneRightTopUI") as GameSceneRightTopUI).SetSlopFromServer(Cueslope);
            }
        }
    }
}
