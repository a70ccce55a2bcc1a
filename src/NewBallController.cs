/*
 * Drives one ball on the table. Start writes table-scaled physics constants into static fields
 * shared by every ball, passes them to PHYSICS.Physics.init2, picks the ball's texture by game
 * type and id, and records its default position. PhysicsUpdate, when called, runs FixParams and
 * then passes PhysicsPosition, v and w through either the normal or the advanced step of
 * PHYSICS.Physics. Update then maps PhysicsPosition back onto the transform, moves the shadow and
 * light with it, and keeps the quan marker visible or hidden. Shot and AdvancedShot set the
 * starting motion. The collision, pocket and audio methods are thin wrappers that hand this ball's
 * state to the physics library or its audio sources.
 */
using UnityEngine;
using AIAssembly;

public class NewBallController : MonoBehaviour
{

    /// <summary>
    /// Start uses this number to choose the ball's texture and snooker spot, and Update passes it
    /// to CheckIsTargetBall; ID exposes it read-only.
    /// </summary>
    [SerializeField]
    private int id;

    public int[] Pid = new int[15];

    public bool pengj = false;
    public bool pengb = false;
    public bool pengball = false;
    public static bool pengball1 = false;


    /// <summary>
    /// v and w are handed by ref to PHYSICS.Physics in PhysicsUpdate, Shot and the collision
    /// wrappers. FixParams zeroes v.y before every step but keeps all three components of w, and
    /// IsSleeping counts the ball as still only when v.x, v.z and all of w are exactly zero.
    /// </summary>
    public Vector3 v = Vector3.zero, w = Vector3.zero, vv = Vector3.zero, vnext, vvnext, vvvnext, wnext;

    public GameObject quan;

    public Vector3 vtrack, wtrack;
    public float ttrack;

    public const float drag = 30f;

    /// <summary>
    /// Static, so one value serves every ball. Each real ball's Start resets it to 0.45 before
    /// rescaling it, which keeps repeated Start calls from compounding the scale.
    /// </summary>
    public static float radius = 0.45f;

    public static float sleepv = 0.15f;
    /// <summary>
    /// The initializer values of sleepw and of the squared thresholds below hold only until a real
    /// ball's Start recomputes them from the scaled sleepv and radius.
    /// </summary>
    public static float sleepw = 127.4f * sleepv;

    public static float r_2 = 0.81f;
    /// <summary>
    /// d_2 is four times r_2, which is the square of two radii; Start derives both after scaling
    /// radius.
    /// </summary>
    public static float d_2 = 0.81f;

    public float energylostwall;
    public const float mass = 1f;
    public const float g = 9.8f;
    public const float linelength = 0.02f;
    float costheta, sintheta;
    private int countTime;


    public static float sqrSleepv = sleepv * sleepv;
    public static float sqrSleepw = sleepw * sleepw;

    /// <summary>
    /// Static: once AdvancedShot sets it, PhysicsUpdate on every ball takes the advanced branch,
    /// and a ball whose Qua was never assigned then skips the step.
    /// </summary>
    public static bool advance = false;
    private float juli, nowjuli;
    public static float miubian;
    public const float miuinbian = 0f;
    public static float miucorner;
    public static float spin = 0f;

    private float t, t1, t2, delta, dist;
    float a, h;
    float m1, m2, v1n, v2n, v1t, v2t, w1n, w2n, w1t, w2t;
    float v1n1, v2n1, v1t1, v2t1, w1n1, w2n1, w1t1, w2t1;

    float vxiangt;
    float vxiangy;

    float xishu1;
    float xishu2;
    float bianhua;
    float cor;

    Vector2 p1new, p2new;


    public bool isOnTrack;

    public bool isPlayingInWay;

    public GameObject Parent;
    public GameObject myself;
  
    Vector2 ballballnext;

    Vector2 dian1dian2, dian1ball, dian2ball;
    Vector2 dian1ballnext, dian2ballnext;
    Vector2 balldian1, ballnextdian1, qiedian,
         qiediandian1, qiediandian2, colliderorient, jj1, corner, qiedian1, qiedian2;
    Vector2 jcorner, j1corner;


    /// <summary>
    /// NewGameManager converts this to and from transform.localPosition; while IsInHoleing is set,
    /// Update shifts it by InholeFixPosition every frame.
    /// </summary>
    public Vector3 PhysicsPosition;
    public Vector3 InholeFixPosition;
    public Vector3 InholeFixRotation;
    public Vector3 InholeFixScale;
    public int countFrame;
    public bool ballIsOut;
    public bool IsUnRealBall;
    public bool IsInHoleing;
    [System.NonSerialized]
    public bool IsShowStopMark = true;
    public Transform ShadowTrans;
    public Transform LightTrans;
    [System.NonSerialized]
    public Vector3 DefaultLocalPosition;
    [System.NonSerialized]
    public Vector3 DefaultPhysicsPosition;
    public AudioSource BallBallPeng;
    public AudioSource BallInWay;

    /// <summary>
    /// A single-element buffer that the physics calls receive by ref in three argument slots.
    /// </summary>
    Vector3[] trace = new Vector3[1];

    /// <summary>
    /// Added to the virtual ball's local position to place its stop-mark shadow.
    /// </summary>
    private Vector3 stopMarkDeltaPos = new Vector3(0, -10f, 0);

    // 缩放比例
    private Vector3 DefaultScale = new Vector3(0.9f, 0.9f, 0.9f);
    private Vector3 ShadowDefaultScale = new Vector3(0.72f, 0.72f, 1);
    private Vector3 LightScale = new Vector3(0.45f, 0.45f, 1);

    Quadratic Qua;
    int t_advance;
    Vector3 f_advance;
    /// <summary>
    /// Three-slot buffers passed by ref, together with countTime, to NormalPhysics; Shot and
    /// AdvancedShot reset countTime to zero.
    /// </summary>
    Vector3[] lastW = new Vector3[3];
    Vector3[] lastV = new Vector3[3];

    int count;

    public bool slowVelocityMotionFlag = true;

    public int ID
    {
        get
        {
            return id;
        }
    }

    /// <summary>
    /// Snaps quan to the ball's position and hides it, so the marker stays hidden until Update
    /// decides otherwise.
    /// </summary>
    void Awake()
    {
        if (quan != null)
        {
            quan.transform.position = myself.transform.position;
            if (NGUITools.GetActive(quan))
            {
                NGUITools.SetActive(quan, false);
            }
        }
        
    }

    void Start()
    {
        // The physics tuning runs before the virtual-ball return, so both kinds of ball write
        // these drag values and miubian. The switch picks one of two fixed sets, and Shot writes
        // the same rolldrag pair again.
        if (DataManager.Instance.VersionConf.GetOnSwitch(ServerSwitchMask.FIX_PHYSICS_BUG_SWITCH))
        {
            PHYSICS.Physics.Instance.rolldrag = 0.01f;
            PHYSICS.Physics.Instance.rolldragy = 0.004f;
            PHYSICS.Physics.Instance.slowrolldrag = 0.04f;
            PHYSICS.Physics.Instance.slowrolldragy = 0.004f;
            miubian = 0.1f;
        }
        else
        {
            PHYSICS.Physics.Instance.rolldrag = 0.006f;
            PHYSICS.Physics.Instance.rolldragy = 0.0024f;
            PHYSICS.Physics.Instance.slowrolldrag = 0.026f;
            PHYSICS.Physics.Instance.slowrolldragy = 0.004f;
            miubian = 10f;
        }

        // 虚拟球不需要初始化
        if (IsUnRealBall)
        {
            return;
        }

        radius = 0.45f;

        sleepv = 0.15f;

        // The factor is 2 divided by the product of the UI root and balls node y scales; with both
        // scales at 0.5 it is 8, and radius becomes 0.45 · defaultHeight / 8.
        NewGameManager.Instance.ScaleFrom3DTo2D = 2f / (NewGameManager.Instance.m_kUIRootTrans.localScale.y * NewGameManager.Instance.m_kBallsNodeTrans.localScale.y);

        radius = radius * UIManager.defaultHeight / NewGameManager.Instance.ScaleFrom3DTo2D;
        
        radius = MathHelper.Instance.FixFloat(radius);
        // Uses the rounded, scaled radius, so it must stay after the radius lines.
        PHYSICS.Physics.Instance.constantphy = MathHelper.Instance.FixFloat(Time.fixedDeltaTime / (0.006977778f * radius));

        r_2 = MathHelper.Instance.FixFloat(radius * radius);
        d_2 = 4f * r_2;

        // sleepv is scaled the same way as radius. sleepw then divides it by radius and multiplies
        // by 180/π, giving an angular threshold.
        sleepv = MathHelper.Instance.FixFloat(sleepv * UIManager.defaultHeight / NewGameManager.Instance.ScaleFrom3DTo2D);


        sleepw = MathHelper.Instance.FixFloat(180 * sleepv / 3.1415927f / radius);

        // Recomputed here because the static initializers squared the unscaled thresholds.
        sqrSleepv = sleepv * sleepv;
        sqrSleepw = sleepw * sleepw;

        // In pool modes, id 12 loads Ball_12, id 5 loads Ball_05, and id 0 loads Ball_00 with an
        // off-white tint. In snooker modes, ids 1 to 15 share Snooker_00 and higher ids load Ball_
        // plus the id. Any other game type keeps the material's existing texture.
        if (DataManager.Instance.GameType == GameType.Offline || 
            DataManager.Instance.GameType == GameType.Offline8Ball ||
            DataManager.Instance.GameType == GameType.TutorialMode ||
            DataManager.Instance.GameType == GameType.SingleOnLineSidePocket ||
            DataManager.Instance.GameType == GameType.OffLineSidePocket)
        {
            if (id > 9)
            {
                GetComponent<Renderer>().material.mainTexture = Resources.Load("Texture/Balls/Ball_" + id) as Texture2D;
            }
            else if (id == 0)
            {
                GetComponent<Renderer>().material.mainTexture = Resources.Load("Texture/Balls/Ball_00") as Texture2D;
                GetComponent<Renderer>().material.SetColor("_Color", new Color(248f / 255f, 244f / 255f, 230f / 255f));
            }
            else
            {
                GetComponent<Renderer>().material.mainTexture = Resources.Load("Texture/Balls/Ball_0" + id) as Texture2D;
            }
        }
        else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker ||
            DataManager.Instance.GameType == GameType.OfflineSnooker)
        {
            if (id == 0)
            {
                GetComponent<Renderer>().material.mainTexture = Resources.Load("Texture/Balls/Ball_00") as Texture2D;
                GetComponent<Renderer>().material.SetColor("_Color", new Color(248f / 255f, 244f / 255f, 230f / 255f));
            }
            else if (id <= 15)
            {
                GetComponent<Renderer>().material.mainTexture = Resources.Load("Texture/Balls/Snooker_00") as Texture2D;
            }
            else
            {
                GetComponent<Renderer>().material.mainTexture = Resources.Load("Texture/Balls/Ball_" + id) as Texture2D;
            }
        }

        if (DataManager.Instance.GameType == GameType.OfflineSnooker ||
            DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
        {
            // With the snooker default switch on, ids 16, 17 and 18 are moved to fixed local spots
            // before the default position is captured below.
            if (DataManager.Instance.VersionConf.GetOnSwitch(ServerSwitchMask.SNOOKER_DEFAULT_SWITCH))
            {
                if (id == 16)
                {
                    transform.localPosition = new Vector3(-9.65f, 0f, 4.54f);
                }
                if (id == 17)
                {
                    transform.localPosition = new Vector3(-9.65f, 0f, -0.65f);
                }

                if (id == 18)
                {
                    transform.localPosition = new Vector3(-9.65f, 0f, 2.02f);
                }
            }
        }

        NewGameManager.Instance.SetBallPhysicsPosByLocalPos(this);
        IsInHoleing = false;

        // Captured after the physics position has been synced from the possibly moved local
        // position, so ResetPosition returns the ball to this spot.
        DefaultLocalPosition = transform.localPosition;
        DefaultPhysicsPosition = PhysicsPosition;

        NewGameManager.Instance.m_kTableController.CueController.Trajectory.Init();

        // Called last so the library receives the scaled radius and thresholds; every real ball
        // repeats this call with the same values.
        PHYSICS.Physics.Instance.init2(miubian, 0, radius, r_2, d_2, mass, g, drag, sleepv, sleepw, sqrSleepv, sqrSleepw);
    }

    /// <summary>
    /// Acts only on the virtual ball. SetActive is called only when the requested state differs
    /// from the current one, and a shown mark is repositioned on every call.
    /// </summary>
    public void ShowStopMark(bool show)
    {
        if (!IsUnRealBall)
        {
            return;
        }
        if (IsShowStopMark != show)
        {
            NGUITools.SetActive(ShadowTrans.gameObject, show);
            IsShowStopMark = show;
        }

        if (show)
        {
            ShadowTrans.localPosition = transform.localPosition + stopMarkDeltaPos;
        }

    }

    /// <summary>
    /// The ball is activated and its positions restored first, so the shadow and light are then
    /// placed at the default spot. Flags and motion are cleared at the end, leaving the ball still
    /// and not counted as out.
    /// </summary>
    public void Reuse()
    {
        NGUITools.SetActive(gameObject, true);
        ResetPosition();

        NGUITools.SetActive(ShadowTrans.gameObject, true);
        NGUITools.SetActive(LightTrans.gameObject, true);
        ShadowTrans.GetComponent<UIWidget>().depth = 0;
        LightTrans.GetComponent<UIWidget>().depth = 0;

        ShadowTrans.localPosition = transform.localPosition;
        LightTrans.localPosition = transform.localPosition;

        IsInHoleing = false;
        ballIsOut = false;
        IsShowStopMark = true;
        v = w = Vector3.zero;

    }

    public void ResetPosition()
    {
        transform.localPosition = DefaultLocalPosition;

        // Derives PhysicsPosition from the restored local position so the two stay in agreement.
        NewGameManager.Instance.SetBallPhysicsPosByLocalPos(this);
    }

    void Update()
    {
        // The marker logic runs every frame, and each branch calls SetActive only when the current
        // state differs from the wanted one.
        if (quan != null)
        {

            quan.transform.position = myself.transform.position;
            if (ballIsOut)
            {
                if (NGUITools.GetActive(quan))
                {
                    NGUITools.SetActive(quan, false);
                }
            }
            else if (DataManager.Instance.GameType == GameType.Offline || DataManager.Instance.GameType == GameType.Offline8Ball)
            {
                // Ball 8 shows its marker only when the side to play has a counter of exactly 1,
                // all balls are asleep, and either the virtual ball's stop mark is shown or
                // pengball1 is false; the nested condition below reduces to that "or".
                if (ID == 8)
                {
                    if ((NewGameManager.Instance.my_ball_counter == 1 && DataManager.Instance.IsMyTurn) ||
                              (NewGameManager.Instance.your_ball_counter == 1 && !DataManager.Instance.IsMyTurn))
                    {
                        if (NewGameManager.Instance.AllIsSleeping)
                        {
                            if (!NewGameManager.Instance.m_kTableController.CueController.UnrealBall.IsShowStopMark && !pengball1 || NewGameManager.Instance.m_kTableController.CueController.UnrealBall.IsShowStopMark)
                            {
                                if (!NGUITools.GetActive(quan))
                                {
                                    NGUITools.SetActive(quan, true);
                                }
                            }
                            else
                            {
                                if (NGUITools.GetActive(quan))
                                {
                                    NGUITools.SetActive(quan, false);
                                }
                            }
                        }
                        else
                        {
                            if (NGUITools.GetActive(quan))
                            {
                                NGUITools.SetActive(quan, false);
                            }
                        }
                    }
                    else
                    {
                        if (NGUITools.GetActive(quan))
                        {
                            NGUITools.SetActive(quan, false);
                        }
                    }
                }
                else
                {
                    // The other balls hide the marker while anything moves, or while the stop mark
                    // is hidden and pengball1 is set; otherwise the marker matches
                    // CheckIsTargetBall(id). The snooker and side-pocket branches below apply the
                    // same rule.
                    if (!NewGameManager.Instance.AllIsSleeping || (!NewGameManager.Instance.m_kTableController.CueController.UnrealBall.IsShowStopMark && pengball1))
                    {
                        if (NGUITools.GetActive(quan))
                        {
                            NGUITools.SetActive(quan, false);
                        }
                    }
                    else
                    {
                        if (NGUITools.GetActive(quan) != NewGameManager.Instance.CheckIsTargetBall(id))
                        {
                            NGUITools.SetActive(quan, NewGameManager.Instance.CheckIsTargetBall(id));
                        }
                    }
                }
            }
            else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker)
            {
                if (!NewGameManager.Instance.AllIsSleeping || (!NewGameManager.Instance.m_kTableController.CueController.UnrealBall.IsShowStopMark && pengball1))
                {
                    if (NGUITools.GetActive(quan))
                    {
                        NGUITools.SetActive(quan, false);
                    }
                }
                else
                {
                    if (NGUITools.GetActive(quan) != NewGameManager.Instance.CheckIsTargetBall(id))
                    {
                        NGUITools.SetActive(quan, NewGameManager.Instance.CheckIsTargetBall(id));
                    }
                }
            }
            else if (DataManager.Instance.GameType == GameType.OffLineSidePocket || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
            {
                if (!NewGameManager.Instance.AllIsSleeping || (!NewGameManager.Instance.m_kTableController.CueController.UnrealBall.IsShowStopMark && pengball1))
                {
                    if (NGUITools.GetActive(quan))
                    {
                        NGUITools.SetActive(quan, false);
                    }
                }
                else
                {
                    if (NGUITools.GetActive(quan) != NewGameManager.Instance.CheckIsTargetBall(id))
                    {
                        NGUITools.SetActive(quan, NewGameManager.Instance.CheckIsTargetBall(id));
                    }
                }
            }

            // Whatever the game type, an inactive ball never leaves its marker shown.
            if (!NGUITools.GetActive(gameObject))
            {
                if (NGUITools.GetActive(quan))
                {
                    NGUITools.SetActive(quan, false);
                }
            }
        }
       
        // The virtual ball only moves its stop mark and skips the physics-to-transform sync.
        if (IsUnRealBall)
        {
            ShadowTrans.localPosition = transform.localPosition + stopMarkDeltaPos;
            return;
        }

        // The transform follows PhysicsPosition first. The in-hole shift below then changes
        // PhysicsPosition, so the transform shows that shift on the next frame.
        NewGameManager.Instance.SetBallRealLocalPosByPhysicsPos(this);

        if (IsInHoleing)
        {
            PhysicsPosition += InholeFixPosition;
            transform.Rotate(InholeFixRotation);
        }
        else
        {
            // Scales are reset each frame only while the ball is not in a hole, so in-hole scaling
            // set elsewhere is not undone here.
            transform.localScale = DefaultScale;
            ShadowTrans.localScale = ShadowDefaultScale;
            LightTrans.localScale = LightScale;
        }

        ShadowTrans.localPosition = transform.localPosition;
        LightTrans.localPosition = transform.localPosition;
       
    }

    public bool IsSleeping()
    {
        return v.x == 0 && v.z == 0 && w.x == 0 && w.z == 0 && w.y == 0;
    }

    public void PhysicsUpdate()
    {
        // Pocketed and virtual balls are never stepped.
        if (ballIsOut || IsUnRealBall)
        {
            return;
        }
        // Rebuilds v, w and PhysicsPosition through FixFloat before each step, dropping v.y.
        FixParams();

        if (advance)
        {
            // Qua and f_advance come from AdvancedShot; t_advance starts at 0 there and is passed
            // by ref on each step.
            if (Qua != null)
                PHYSICS.Physics.Instance.AdvancePhysics(Qua.ax, Qua.bx, Qua.cx,
                    Qua.az, Qua.bz, Qua.cz,
                    ref t_advance, f_advance, ref w, ref v, ref PhysicsPosition, transform, ref trace, ref trace, ref trace);
        }
        else
        {
            PHYSICS.Physics.Instance.NormalPhysics(ref PhysicsPosition, ref v, ref w, transform, ref countTime, ref lastW, ref lastV, ref trace, ref trace, ref trace);
        }
    }

    private void FixParams()
    {
        v = new Vector3(MathHelper.Instance.FixFloat(v.x), 0, MathHelper.Instance.FixFloat(v.z));
        w = new Vector3(MathHelper.Instance.FixFloat(w.x), MathHelper.Instance.FixFloat(w.y), MathHelper.Instance.FixFloat(w.z));
        PhysicsPosition = new Vector3(MathHelper.Instance.FixFloat(PhysicsPosition.x), MathHelper.Instance.FixFloat(PhysicsPosition.y), MathHelper.Instance.FixFloat(PhysicsPosition.z));
    }

    // 母球击球
    public void Shot(float I, float x, float z, float phi, Vector2 cue, bool fromServer = false)
    {
      
        // Restores the rolldrag pair that AdvancedShot zeroes, using the same switch values as
        // Start; the rolldragy values are left as Start set them.
        if (DataManager.Instance.VersionConf.GetOnSwitch(ServerSwitchMask.FIX_PHYSICS_BUG_SWITCH))
            {
                PHYSICS.Physics.Instance.rolldrag = 0.01f;
                PHYSICS.Physics.Instance.slowrolldrag = 0.04f;
            }
            else
            {
                PHYSICS.Physics.Instance.rolldrag = 0.006f;
                PHYSICS.Physics.Instance.slowrolldrag = 0.026f;
            }
        

        // For example, I = 1600 sets spin to 1 when SpinSkillOn is true and to 0 when it is false,
        // while I = 1200 leaves the previous value.
        if (I >= 1500)
        {
            if (NewGameManager.Instance.SpinSkillOn)
            {
                spin = 1f;
            }
            else
            {
                spin = 0f;
            }
        }

        NewGameManager.Instance.m_kTableController.CueController.UnrealBall.ShowStopMark(false);

        countFrame = 0;

        // 非同步过来的数据
        if ((DataManager.Instance.IsMyTurn  && !fromServer) || NewGameManager.Instance.PlayWithAI)
        {
            // The shot is sent when this player strikes locally, and always when playing against
            // the AI; a shot arriving with fromServer true on this player's turn is not sent
            // again.
            PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncShotBall(I, x, z, phi, cue, PhysicsPosition));
        }
        // The counters and the slow-motion flag are cleared before PHYSICS.Shot fills v and w from
        // the strike parameters and spin; w is then passed through FixFloat.
        countTime = 0;
        slowVelocityMotionFlag = false;
        PHYSICS.Physics.Instance.Shot(I, x, z, phi, cue, ref v, ref w, spin);
        w = new Vector3(MathHelper.Instance.FixFloat(w.x), MathHelper.Instance.FixFloat(w.y),MathHelper.Instance.FixFloat( w.z));

        NewGameManager.Instance.StopCalculateShotTime();

        // The cue volume is linear in launch speed: a speed of 150 gives 0.5.
        NewGameManager.Instance.m_kTableController.CueController.OnPlayCueSound(v.magnitude / 300f);
    }

    // 提前模式母球击球
    public void AdvancedShot(Vector3 v_start, Vector3 w_start, Quadratic qua, Vector3 f)
    {
        // Stores the quadratic and force for PhysicsUpdate's advanced branch and zeroes both
        // rolling drags, which stay zero until Shot or Start writes them again.
        f_advance = f;
        t_advance = 0;
        Qua = qua;

        PHYSICS.Physics.Instance.rolldrag = 0;
        PHYSICS.Physics.Instance.slowrolldrag = 0;
        advance = true;

        NewGameManager.Instance.m_kTableController.CueController.UnrealBall.ShowStopMark(false);

        countFrame = 0;
        countTime = 0;
        // Unlike Shot, v is taken as given, only w goes through FixFloat, and nothing is sent to
        // the session.
        v = v_start;
        w = w_start;
        w = new Vector3(MathHelper.Instance.FixFloat(w.x), MathHelper.Instance.FixFloat(w.y),MathHelper.Instance.FixFloat( w.z));

        NewGameManager.Instance.StopCalculateShotTime();

        NewGameManager.Instance.m_kTableController.CueController.OnPlayCueSound(v.magnitude / 300f);
    }

    public bool BoundaryCollide(Vector2 dian1, Vector2 dian2, bool Out = true)
    {
        // These wrappers pass this ball's live PhysicsPosition, and for collisions v, w and the
        // pengb or pengj flag, to the physics library. Fields passed by ref can be changed by the
        // call, while the track and pocket calls receive a copy of the position.
        return PHYSICS.Physics.Instance.Boundary(dian1, dian2, Out, ref PhysicsPosition, ref v, ref w, ref pengb);
    }

    public bool CornerCollide(Vector2 cornerposition, Vector2 cornervector1, Vector2 cornervector2)
    {
        return PHYSICS.Physics.Instance.Corner(ref v, ref w, ref PhysicsPosition, cornerposition, cornervector1, cornervector2, ref pengj);
    }
    public void OnTrackPhysics(float xtrack, float ztrack, int inhole)
    {
        PHYSICS.Physics.Instance.Ontrack(xtrack, ztrack, inhole, PhysicsPosition);
    }

    public bool InHole1(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        return PHYSICS.Physics.Instance.InHole(p1, p2, p3, p4, PhysicsPosition);
    }
    public bool InHole2(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        return PHYSICS.Physics.Instance.InHole(p1, p2, p3, p4, PhysicsPosition);
    }

    public void OnPlayBallAudio(float audioVolume)
    {
        if (PopUpSettingUI.SoundOn())
        {
            // The volume is scaled by 1.05, so 0.5 becomes 0.525; nothing plays when sound is off.
            BallBallPeng.volume = audioVolume * 1.05f;
            BallBallPeng.Play();
        }
    }

    public void PlayInWayAudio(float audioVolume)
    {
        // Returns early while isPlayingInWay is set, then plays at 0.7 of the given volume if
        // sound is on.
        if (isPlayingInWay)
            return;

        if (PopUpSettingUI.SoundOn())
        {
            BallInWay.volume = audioVolume * 0.7f;
            BallInWay.Play();
        }
    }

    public void StopInWayAudio()
    {
        // Unlike the play methods, this one checks BallInWay for null before stopping it.
        if (BallInWay != null)
        {
            BallInWay.Stop();
        }
    }
}
