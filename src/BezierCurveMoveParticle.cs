/*
 * Moves the particle system's object along a quadratic Bezier curve from a start transform to a
 * target transform, with a randomly chosen control point, and stops the system when the curve
 * ends. Play sets up the curve and starts the system, and Update advances it only while the system
 * is playing.
 */
using UnityEngine;

public class BezierCurveMoveParticle :MonoBehaviour 
{
    private Vector3 p0, p1, p2;//p0是粒子的起始点，p2是终点
    private float addSpeed;//用来给速度添加的
    private float speed = 1.0f;
    private float lastTime;
    private ParticleSystem par;
    private float t;
    public void SetTarget(Transform trans)
    {
        p0 = this.transform.position;
        p2 = trans.position;
        //p1取值，由于p0 p2构成的矩形，x和y的取值在矩形的两边之间
        float min = p0.x * 3 / 2 - p2.x / 2;
        float max = p2.x;
        //由于可能x轴的最大值比最小值小，这里在x,y,z轴取x或z注意
        if (min > max)
        {
            // This swaps min and max with arithmetic and no temporary; for example min 5, max 2
            // gives min 7, then max 5, then min 2.
            min = min + max;
            max = min - max;
            min = min - max;
        }
        // On each axis the control point is drawn between 1.5 × p0 − 0.5 × p2 and p2; for example
        // p0.x 4 and p2.x 2 give 5 and 2, which are swapped to the range 2..5.
        p1.x = UnityEngine.Random.Range(min, max);
        min = p0.y * 3 / 2 - p2.y / 2;
        max = p2.y;
        if (min > max)
        {
            min = min + max;
            max = min - max;
            min = min - max;
        }
        p1.y = UnityEngine.Random.Range(min, max);
        min = p0.z * 3 / 2 - p2.z / 2;
        max = p2.z;
        if (min > max)
        {
            min = min + max;
            max = min - max;
            min = min - max;
        }
        p1.z = UnityEngine.Random.Range(min, max);
    }

    private void Awake()
    {
        par = gameObject.GetComponent<ParticleSystem>();
        
    }

    private void Update()
    {
        if (par==null || !par.isPlaying)
            return;
        // Speed is clamped first, so t always moves forward by at least 0.05 per second.
        speed = Mathf.Clamp(speed, 0.05f, 100);
        t += (Time.time - lastTime) * speed;
        // addSpeed acts as an acceleration per second, so the motion can speed up or slow down
        // along the curve.
        speed +=addSpeed * (Time.time - lastTime);
        lastTime = Time.time;
        // Clamping lets t reach exactly 1, which is what allows the equality test below to stop
        // the system.
        t = Mathf.Clamp(t,0.0f,1.0f);
        this.transform.position = (1 - t) * (1 - t) * p0 + 2 * (1 - t) * t * p1 + t * t * p2;
        if (t == 1.0)
        {
            par.Stop();
        }
    }

    public void Play(Transform startTrans,Transform endTrans,float speed=1.0f,float addSpeed = 0f)
    {
        if (par == null)
            return;
        this.speed = speed;
        this.addSpeed = addSpeed;
        // The position must be set before SetTarget, because SetTarget reads p0 from the current
        // transform.
        this.transform.position= startTrans.position;
        SetTarget(endTrans);
        // Resetting lastTime keeps the first Update from counting time that passed before Play.
        lastTime = Time.time;
        t = 0.0f;
        par.Play();
    }
}
