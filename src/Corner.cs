/*
 * Holds a table corner point and two vectors and hands them to the ball's CornerCollide to test
 * for a hit.
 */
using UnityEngine;

public class Corner {
    public Vector2 cornerposition;
    public Vector2 cornervector1;
    public Vector2 cornervector2;

    public Corner(Vector2 v1, Vector2 v2, Vector2 v3) {
        cornerposition = v1;
        cornervector1 = v2;
        cornervector2 = v3;
    }

    public bool Collision(NewBallController ball) {
        return ball.CornerCollide(cornerposition, cornervector1, cornervector2);
    }
}
