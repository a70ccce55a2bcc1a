/*
 * Holds one straight cushion as two 2D points read from two marker transforms, and tests a ball
 * against it through BoundaryCollide. It also stores two factors that compare the edge's direction
 * with the nearby pockets.
 */
using UnityEngine;

public class Edge : MonoBehaviour {
    public Transform p1Trans;
    public Transform p2Trans;

    private Vector2 p1;
    private Vector2 p2;

    public float A1;
    public float A2;

    public Edge(Vector2 v1, Vector2 v2) {
        p1 = v1;
        p2 = v2;
    }

    public Vector2 P1 {
        get {
            return p1;
        }
        set {
            p1 = value;
        }
    }

    public Vector2 P2 {
        get {
            return p2;
        }
        set {
            p2 = value;
        }
    }

    public bool Collision(NewBallController ball) {
        return ball.BoundaryCollide(p1, p2);
    }

    /// <summary>
    /// Swaps the markers, taking p2 from p1Trans and p1 from p2Trans, and negates y.
    /// </summary>
    public void SetPosition() {
        p2 = new Vector2(p1Trans.localPosition.x, -p1Trans.localPosition.y);
        p1 = new Vector2(p2Trans.localPosition.x, -p2Trans.localPosition.y);
    }

    /// <summary>
    /// Offsets the markers from center, scales them by cSize and size, shifts them by fixPos x and
    /// z, and passes them through FixFloat. The result is written back to the markers as p / size +
    /// center.
    /// </summary>
    public void SetPosition(float cSize,Vector3 center,float size,Vector3 fixPos) {
        p1 = new Vector2(p1Trans.localPosition.x - center.x, p1Trans.localPosition.y - center.y) * cSize;
        p2 = new Vector2(p2Trans.localPosition.x - center.x, p2Trans.localPosition.y - center.y) * cSize;
        p1 *= size;
        p2 *= size;
        p1 += new Vector2(fixPos.x, fixPos.z);
        p2 += new Vector2(fixPos.x, fixPos.z);

        p1 = new Vector2(MathHelper.Instance.FixFloat(p1.x), MathHelper.Instance.FixFloat(p1.y));
        p2 = new Vector2(MathHelper.Instance.FixFloat(p2.x), MathHelper.Instance.FixFloat(p2.y));

        p1Trans.localPosition = p1 / size + new Vector2(center.x, center.y);
        p2Trans.localPosition = p2 / size + new Vector2(center.x, center.y);
    }

    /// <summary>
    /// Both vectors are normalized, so each factor is the sine of the angle between the pocket
    /// and the edge.
    /// </summary>
    public void SetAlpha(Hole h1,Hole h2) {
        Vector2 hole1 = (h1.P4 - h1.P3).normalized;
        Vector2 hole2 = (h2.P4 - h2.P3).normalized;
        Vector2 edgeDIR = (p2 - p1).normalized;
        A1 = Mathf.Sqrt(Mathf.Max(0f, 1 - Vector2.Dot(hole1, edgeDIR)* Vector2.Dot(hole1, edgeDIR)));
        A2 = Mathf.Sqrt(Mathf.Max(0f, 1 - Vector2.Dot(hole2, edgeDIR) * Vector2.Dot(hole2, edgeDIR)));
    }
}
