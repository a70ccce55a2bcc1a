/// <summary>
/// 冠绝天下力学体系
/// 台桌控制
///
/// </summary>

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using PHYSICS;
/// <summary>
/// Holds the table geometry (holes, edges and the corners built from them) and the two ball lists,
/// and runs each fixed physics step: ball-pair collisions, cushion and corner contacts, pocket
/// checks, the per-ball update and the rolling of pocketed balls along the out-ball track. When
/// every ball stops it respots balls, resets the white ball and, on the shooting side, sends the
/// final positions. Update applies positions received over the network and handles dragging the
/// white ball by touch.
/// </summary>
public class TableController : MonoBehaviour
{
    /// <summary>
    /// Filled only in Awake, two entries per edge, and read by CollisionCorner at indexes 0 to 11.
    /// </summary>
    List<Corner> cornerlist = new List<Corner>(); //台桌的边角，用于检测细小碰撞（8检测）
    public Hole[] holes; // 台桌的洞
    public Edge[] edges; // 台桌的边框
    public Corner[] corners; // 台桌的角落
    /// <summary>
    /// Supplies the bounds DragWhiteBall clamps the dragged white ball to, and the centre line used
    /// for the snooker semicircle in DragWhiteBall and ResetWhiteBall.
    /// </summary>
    public LimitedPos limitedPos;  // 限制坐标
    /// <summary>
    /// Its local y, negated, gives the physics z of the table's middle row, which ResetWhiteBall
    /// uses when placing the white ball and DragWhiteBall uses for the snooker clamp.
    /// </summary>
    public Transform center; //台球桌的中心位置

    #region 白球移动限制

    /// <summary>
    /// < !-- 当前所用矩形坐标系
    ///          上
    ///
    ///  中2   中1    中0
    ///           1
    /// 左        2     右
    ///           3     Y
    ///  下4   下3    下2
    ///             下1
    ///
    /// -->
    /// </summary>
    /// <returns></returns>
    //开球矩形区域半径
    public float SnookerBreakRectRadius = 65;

    #endregion 白球移动限制

    #region AI

    public AI.AIBase eightBallAI;
    public AI.SnookerAI2 snookerAI;
    public AI.NineBallsAI _9ballAI;

    #endregion AI
    private bool changePoint;
    const float cameraDefaultSize = 16f;
    /// <summary>
    /// Fifteen points set in Awake from OutBallStartPosition, one radius apart: along x in the pad
    /// layout and along negative z otherwise.
    /// </summary>
    public Vector3[] OnTheTrack = new Vector3[15];
    Vector3 cameraDefaultPos;
    /// <summary>
    /// White ball position captured when a drag starts; CheckBallsPos and the cancelled-drag path
    /// fall back to it.
    /// </summary>
    Vector3 whiteposition = Vector3.zero;
    public GameObject Tutorial0Obj;              //第一步需要的特殊物体
    public GameObject Tutorial1Obj;              //第二步需要的特殊物体
    public UILabel TutorialText;

    #region 检测洞口与角落碰撞

    /// <summary>
    /// 碰撞检测洞
    /// </summary>
    /// <param name="ball"></param>
    /// <returns></returns>
    public bool CollisionHole(NewBallController ball)
    {
        // Stops at the first hole whose Collision reports a hit, so later holes are not tested for
        // that ball in this call.
        for (int i = 0; i < holes.Length; i++)
        {
            if (holes[i].Collision(ball)) {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 将出洞球彻底放置表面
    /// </summary>
    /// <param name="ball"></param>
    /// <returns></returns>
    public bool Collision_inboundary(NewBallController ball)
    {
        // Same first-hit scan as CollisionHole but through each hole's Collision_inboundary;
        // FixedUpdate runs it as its own pass, before the per-ball PhysicsUpdate.
        for (int i = 0; i < holes.Length; i++)
        {
            if (holes[i].Collision_inboundary(ball)) {
                return true;  
            }
        }
        return false;
    }

    #endregion 检测洞口与角落碰撞

    #region 重置桌面球位置

    /// <summary>
    /// 寻找一个空地放置球
    /// </summary>
    /// <returns></returns>
    private int FindEmptyPlace()
    {
        // Walks AllBallsList from the last entry down to index 16 and returns the first index
        // whose ball is on the table and whose default spot has no on-table ball closer than d_2
        // in squared distance, or -1. With Count 16, i starts at 15, the loop never runs and the
        // result is -1.
        for (int i = AllBallsList.Count - 1; i >= 16; i--)
        {
            if (!AllBallsList[i].ballIsOut)
            {
                bool flag = true;
                for (int j = 0; j < NotInHoleBallsList.Count; j++)
                {
                    if (!NotInHoleBallsList[j].ballIsOut)
                    {
                        // The test is strict, so a ball exactly d_2 away in squared distance does
                        // not block the spot here.
                        if ((AllBallsList[i].DefaultPhysicsPosition - NotInHoleBallsList[j].PhysicsPosition).sqrMagnitude < NewBallController.d_2)
                        {
                            flag = false;
                        }
                    }
                }
                if (flag)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 将球放置在指定位置
    /// </summary>
    /// <param name="ball"></param>
    /// <param name="pos"></param>
    private void PutBallOnPosition(NewBallController ball,Vector3 pos,bool localPos = true)
    {
        // With localPos true, pos is a transform local position and the physics position is
        // derived from it; otherwise pos is a physics position and the transform follows. Shadow
        // and light then follow the transform, and the ball rejoins NotInHoleBallsList. Add does
        // not check for an existing entry, so callers pass balls that are no longer in that list.
        if (localPos)
        {
            ball.transform.localPosition = pos;
            NewGameManager.Instance.SetBallPhysicsPosByLocalPos(ball);
        }
        else
        {
            ball.PhysicsPosition = pos;
            NewGameManager.Instance.SetBallRealLocalPosByPhysicsPos(ball);
        }
        ball.ShadowTrans.localPosition = ball.transform.localPosition;
        ball.LightTrans.localPosition = ball.transform.localPosition;
        NotInHoleBallsList.Add(ball);
        ball.ballIsOut = false;
    }

    /// <summary>
    /// 将彩色球放回默认位置
    /// </summary>
    public void PutColorBallsBackToTheDefaultPosition()
    {
        // Ascending ID order decides which ball claims a contested spot first: each placed ball
        // joins NotInHoleBallsList and so blocks the spots tested for the balls after it.
        TurnColorBallsInHoleList.Sort(delegate (NewBallController x, NewBallController y) {
            return x.ID - y.ID;
        });

        // index also works as a latch: once FindEmptyPlace returns -1 it stays -1, so later balls
        // skip that search and go straight to the row scan below.
        int index;
        index = 0;

        List<Vector2> xList = new List<Vector2>();

        for (int i = 0; i < TurnColorBallsInHoleList.Count; i++)
        {
            // The ball, its shadow and its light are reactivated, and their widget depths are
            // reset to 0 before placement.
            NGUITools.SetActive(TurnColorBallsInHoleList[i].gameObject, true);
            NGUITools.SetActive(TurnColorBallsInHoleList[i].ShadowTrans.gameObject, true);
            NGUITools.SetActive(TurnColorBallsInHoleList[i].LightTrans.gameObject, true);
            TurnColorBallsInHoleList[i].ShadowTrans.GetComponent<UIWidget>().depth = 0;
            TurnColorBallsInHoleList[i].LightTrans.GetComponent<UIWidget>().depth = 0;

            // v and w are zeroed so the respotted ball starts at rest.
            TurnColorBallsInHoleList[i].w = Vector3.zero;
            TurnColorBallsInHoleList[i].v = Vector3.zero;

            // The default spot counts as free when no on-table ball lies closer than d_2 in
            // squared distance.
            bool flag = true;
            for (int j = 0; j < NotInHoleBallsList.Count; j++)
            {
                if (!NotInHoleBallsList[j].ballIsOut)
                {

                    if ((NotInHoleBallsList[j].PhysicsPosition - TurnColorBallsInHoleList[i].DefaultPhysicsPosition).sqrMagnitude < NewBallController.d_2)
                    {
                        flag = false;
                    }
                }
            }

            if (flag)
            {
                PutBallOnPosition(TurnColorBallsInHoleList[i], TurnColorBallsInHoleList[i].DefaultLocalPosition);
                continue;
            }
            else
            {
                if (index != -1)
                {
                    index = FindEmptyPlace();
                }
                if (index != -1)
                {
                    PutBallOnPosition(TurnColorBallsInHoleList[i], AllBallsList[index].DefaultLocalPosition);
                    continue;
                }
            }
            //以上为球没有被占用的倾况，否则
            xList.Clear();

            //扫描已知球可以占据的空间，存入xList
            for (int j = 0; j < NotInHoleBallsList.Count; ++j)
            {
                if (NotInHoleBallsList[j].ballIsOut) continue;

                // Only balls whose squared z offset is below d_2 can block this row. Their
                // half-width along x is sqrt(d_2 - dz^2), so a ball right on the row blocks
                // sqrt(d_2) on each side and a ball further off the row blocks less.
                float temp = TurnColorBallsInHoleList[i].DefaultPhysicsPosition.z - NotInHoleBallsList[j].PhysicsPosition.z;
                temp = temp * temp;

                if (temp >= NewBallController.d_2) continue;

                temp = Mathf.Sqrt(NewBallController.d_2 - temp);
                xList.Add(new Vector2(NotInHoleBallsList[j].PhysicsPosition.x - temp, NotInHoleBallsList[j].PhysicsPosition.x + temp));
            }
            // Sorting by the left end lets the sweep below walk the gaps between blocked ranges
            // from left to right.
            xList.Sort(delegate (Vector2 x, Vector2 y)
            {
                return MathHelper.Instance.GetSign(x.x - y.x);
            });

            LogHelper.Instance.Log(xList.ToString());
            // The sweep starts at the x of edges[5].P1, and ans stays 0 unless the sweep picks a
            // gap.
            float last = edges[5].P1.x;
            float ans = 0;

            // Trace with radius 10, last -100, ranges (-30, -10) and (5, 25) and default x 0. The
            // first gap is 70 wide; 0 is not below -90 but is above -40, so ans becomes -40 and
            // last -10. The next gap is 15, under 20, so last becomes 25 and the loop ends. ans is
            // -40, the right-most centre of the nearest wide gap to the left of the default.
            for (int j = 0; j < xList.Count; ++j)
            {
                // A gap narrower than one diameter cannot hold the ball, so the sweep moves past
                // this range.
                if (xList[j].x - last < NewBallController.radius * 2f)
                {
                    last = xList[j].y;
                    continue;
                }
                // The default x lies left of the first centre this gap allows. last + radius
                // replaces ans if it is nearer the default, and the sweep stops.
                if (TurnColorBallsInHoleList[i].DefaultLocalPosition.x < last + NewBallController.radius)
                {
                    if (TurnColorBallsInHoleList[i].DefaultLocalPosition.x - ans > (last + NewBallController.radius - TurnColorBallsInHoleList[i].DefaultLocalPosition.x))
                    {
                        ans = last + NewBallController.radius;
                    }
                    break;
                }
                // The default x lies right of this gap, so the gap's right-most centre becomes the
                // best candidate so far and the sweep continues.
                if(TurnColorBallsInHoleList[i].DefaultLocalPosition.x > xList[j].x - NewBallController.radius)
                {
                    ans = xList[j].x - NewBallController.radius;
                }
                last = xList[j].y;
            }

            // Placed by physics position: y and z are the defaults and only x comes from the
            // sweep.
            PutBallOnPosition(TurnColorBallsInHoleList[i], new Vector3(ans, TurnColorBallsInHoleList[i].DefaultPhysicsPosition.y, TurnColorBallsInHoleList[i].DefaultPhysicsPosition.z), false);
        }

        // The pending list is emptied once every ball is placed, and the white ball is then reset
        // as well.
        TurnColorBallsInHoleList.Clear();
        ResetWhiteBall();
    }

    #endregion 重置桌面球位置

    #region 台球打击相关数据
    /// <summary>
    /// Passed to Physics.init1 in Start.
    /// </summary>
    public const float Miu = 0.05f;
    private float SinAlpha; // 角度正弦
    private float CosAlpha; // 角度余弦
    private float QiuJuLi; // 两个球半径之和
    private float t, t1, t2, delta, dist, a, ax, ay, h, m1, m2; // 一些系数,  a是从小球1到小球2的矢量
    private float v1n, v2n, v1t, v2t, w1n, w2n, w1t, w2t; // 球运动后的参数
    private float v1n1, v2n1, v1t1, v2t1, w1n1, w2n1, w1t1, w2t1; // 球的速度和角速度
    private float vxiangt, vxiangy, xishu1, xishu2, bianhua; // 一些系数
    private Vector2 v12, ball2ball1, ball1ball1next, ball2ball1next, colliderorient; // 一些矢量
    private Vector3 xiang21;
    private Vector2 dian1, dian2, qiedian, qiedian1, qiedian2; // 一些点
    private Vector2 corner; // 洞口四分点
    private Vector2 afterboundaryline,afterballwhiteballline, afterballcoloredballline; // 撞边后，撞球后的轨迹
    private int inhole; // 判断球是否进洞
    private Vector2 jk, j1k, jj1; // 点直线距离的三个变量
    private float juli; // 距离
    private float tempf, tempf2, tempf3, tempf4; // 缓存变量
    private float sinalpha, cosalpha, d1, d2, sintheta, costheta, cosgama, cosgama2, sudubi, tx; // 一些三角函数值
    private Vector2 j1dian1, j1dian2, jdian2, jdian1, dian1dian2,  // 这些的意思是点到点的距离   注：前面两个是j1的  后两个是j的
            qiediandian1, qiediandian2;
    private Vector2 jcorner, j1corner;
    private Vector2 ball2ball1rand;
    bool pengball = false; //碰撞两个球
    bool pengoutboundary = false; //碰洞口
    bool penginboundary = false; //碰边
    bool pengcorner = false; // 碰内表面角落
    bool whiteballinhole = false;
    bool IsSyncingBallsPos;
    Vector3[] SyncBallsPosition;
    Vector3 SyncWhiteBallPos;
    float lastTime;//记录上次时间


    /// <summary>
    /// These four are reset at the start of every FixedUpdate. pid and collidetime are written by
    /// reference through BallCollideDectection, and pid holds an index into NotInHoleBallsList.
    /// </summary>
    int pid = 230; //最早碰到另一个球ID
    int nid = 230; //最早碰到的边ID
    int cornerid = 230; //最早碰到的角落ID
    float collidetime = 100f; //最早碰撞的时间
    #endregion

    #region BallCollide with Ball 求碰撞后速度方向

    /// <summary>
    /// 碰撞球球碰撞检测
    /// </summary>
    /// <param name="ball1">第一个球</param>
    /// <param name="ball2">第二个球</param>
    bool BallCollide(NewBallController ball1, NewBallController ball2)
    {
        // Both balls' PhysicsPosition, v and w go by reference, so the physics routine updates the
        // balls in place. The result tells the FixedUpdate pair loop whether a collision was
        // resolved.
        return PHYSICS.Physics.Instance.BallCollide(ref ball1.PhysicsPosition, ref ball1.v, ref ball1.w, ref ball2.PhysicsPosition, ref ball2.v, ref ball2.w, DataManager.Instance.IsMyTurn, NewGameManager.Instance.IsFirstShot);
    }

    #endregion

    #region BallCollide with Ball 检测碰撞

    /// <summary>
    /// 碰撞球碰撞检测
    /// </summary>
    /// <param name="whiteball">第一个球</param>
    /// <param name="i">起始序号</param>
    void BallCollideDetection(NewBallController whiteball, int i)
    {
        // Scans the balls after index i and passes each index j, so the physics routine can record
        // it in pid along with collidetime and set whiteball.pengball. The scan stops as soon as
        // that routine returns false.
        for (int j = i; j < NotInHoleBallsList.Count; j++)
        {
            // The out check reads NotInHoleBallsList, the same list the positions come from, so
            // the indexes always match.
            if(NotInHoleBallsList[j].ballIsOut)
                continue;

            if (!PHYSICS.Physics.Instance.BallCollideDectection(whiteball.PhysicsPosition, whiteball.v, NotInHoleBallsList[j].PhysicsPosition, NotInHoleBallsList[j].v, NotInHoleBallsList[j].w, ref whiteball.pengball, ref pid, ref collidetime, j))
                break;
        }
    }

    #endregion

    private bool pad = true;
    public bool ShowControl = true;
    public bool FirstShowControl = true;
    [NonSerialized]
    public float scale = 1f;

    private void Awake()
    {
        TableMat = table.material;
        // Screens wider than 1.25 times the default logic width get the non-pad layout. The table
        // is scaled by 1.25, and scale records the resulting x scale, which converts between
        // physics and UI units in Update and DragWhiteBall.
        if (UIManager.Instance.logicWidth > UIManager.defaultWidth * 1.25)
        {
            pad = false;
            transform.localScale *= 1.25f;
            scale = transform.localScale.x;
            changePoint = true;
            if (DataManager.Instance.GameType == GameType.Offline8Ball
                || DataManager.Instance.GameType == GameType.OfflineChinesePool
                || DataManager.Instance.GameType == GameType.TutorialMode
                || DataManager.Instance.GameType == GameType.OffLineSidePocket
                || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
            {
                // In the listed 8-ball style modes the out-ball texture is rotated and moved, and
                // the track start is that texture's position plus BallOutTrans, x with x and y
                // with y.
                BallOutTex.transform.eulerAngles = new Vector3(90f, 0f, 0f);
                BallOutTex.transform.localPosition = new Vector3(493f, -57f, 900f);
                OutBallStartPosition.x = BallOutTex.transform.localPosition.x + BallOutTrans.localPosition.x;
                OutBallStartPosition.y = BallOutTex.transform.localPosition.y + BallOutTrans.localPosition.y;
            }
        }
        else if (DataManager.Instance.GameType == GameType.Offline8Ball
                || DataManager.Instance.GameType == GameType.OfflineChinesePool
                || DataManager.Instance.GameType == GameType.TutorialMode
                || DataManager.Instance.GameType == GameType.OffLineSidePocket
                || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
        {
            // In the pad layout the offsets are crossed: BallOutTrans y is subtracted from x and
            // its x is added to y.
            OutBallStartPosition.x = BallOutTex.transform.localPosition.x - BallOutTrans.localPosition.y;
            OutBallStartPosition.y = BallOutTex.transform.localPosition.y + BallOutTrans.localPosition.x;
        }

        // The UI y becomes a physics z by negation, and y is then fixed at 100.
        OutBallStartPosition.z = -OutBallStartPosition.y;
        OutBallStartPosition.y = 100;

        if (pad)
        {
            // Pad layout: the 15 track points run along x, one radius apart.
            for (int i = 0 ; i < 15; i++)
            {
                //9客的轨道
                OnTheTrack[i] = OutBallStartPosition + new Vector3(432.7166f + i * NewBallController.radius, 0f, -42.04582f - 0.15f * NewBallController.radius);
            }
        }
        else
        {
            // Non-pad layout: the same points run along negative z instead.
            for (int i = 0; i < 15; i++)
            {
                //9客的轨道
                OnTheTrack[i] = OutBallStartPosition + new Vector3(-42.04582f - 0.15f * NewBallController.radius, 0f, 432.7166f - i * NewBallController.radius) ;
            }
        }

        IsMoveWhiteBall = false;
        IsSyncingWhiteBall = false;
        DragWhiteBallOnPressed = false;
        // NotInHoleBallsList starts as every ball of AllBallsList in the same order, so at start
        // index 0 names the same ball in both lists.
        if (NotInHoleBallsList == null)
        {
            NotInHoleBallsList = new List<NewBallController>();
        }
        for (int i = 0; i < AllBallsList.Count; i++)
        {
            NotInHoleBallsList.Add(AllBallsList[i]);
        }
        // Snooker rooms 100 and 101 start with the balls at indexes 7 to 15 out of play: flagged
        // out, hidden and removed from NotInHoleBallsList.
        if (DataManager.Instance.GameType == GameType.OfflineSnooker || DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
        {
            if(SnookerClientServer.Instance.RoomID == 100 || SnookerClientServer.Instance.RoomID == 101 )
            {
                //斯诺克训练模式
                for (int i = 7; i <= 15; i++)
                {
                    NewGameManager.Instance.m_kTableController.AllBallsList[i].ballIsOut = true;
                    NGUITools.SetActive(NewGameManager.Instance.m_kTableController.AllBallsList[i].ShadowTrans.gameObject, false);
                    NGUITools.SetActive(NewGameManager.Instance.m_kTableController.AllBallsList[i].LightTrans.gameObject, false);
                    NGUITools.SetActive(NewGameManager.Instance.m_kTableController.AllBallsList[i].gameObject, false);
                    NewGameManager.Instance.m_kTableController.RemoveBallFromNotInHoleList(
                        NewGameManager.Instance.m_kTableController.AllBallsList[i]);
                }
            }
        }

        // Holes are positioned first because each edge's SetAlpha reads two of them. Edge i sits
        // between hole i and hole i + 1, and the index wraps so the last edge pairs with hole 0.
        for (int i = 0; i < holes.Length; i++)
        {
            holes[i].SetPosition();
        }
        for (int i = 0; i < edges.Length; i++)
        {
            edges[i].SetPosition();
            edges[i].SetAlpha(holes[i], holes[(i + 1) % edges.Length]);
        }

        // Two corners per edge, at its P2 and P1 ends, are built from edge and hole point
        // differences; the hole index wraps by % 6. Six edges give the 12 corners that
        // CollisionCorner scans.
        for (int i = 0; i < edges.Length; i++)
        {
            cornerlist.Add(new Corner(edges[i].P2, holes[i].P2 - holes[i].P1, edges[i].P1 - edges[i].P2));
            cornerlist.Add(new Corner(edges[i].P1, edges[i].P1 - edges[i].P2, holes[(i + 1) % 6].P3 - holes[(i + 1) % 6].P4));
        }

        // Tutorial objects start hidden when they are assigned.
        if (Tutorial0Obj != null)
        {
            NGUITools.SetActive(Tutorial0Obj, false);
        }
        if (Tutorial1Obj != null)
        {
            NGUITools.SetActive(Tutorial1Obj, false);
        }
        if (TutorialText != null)
        {
            NGUITools.SetActive(TutorialText.gameObject, false);
        }
    }

    private void Start()
    {
        // The textures are set first. The shared Physics singleton is then configured from server
        // switches, game type, AI play, room ID and Miu before any step uses it.
        SetTableTexure();
        PHYSICS.Physics.Instance.init1(
            DataManager.Instance.VersionConf.GetOnSwitch(ServerSwitchMask.FIX_FLOAT_USE_ROUND_SWITCH), 
            DataManager.Instance.VersionConf.GetOnSwitch(ServerSwitchMask.FIX_PHYSICS_BUG_SWITCH), 
            DataManager.Instance.GameType == GameType.SingleOnlineSnooker, 
            NewGameManager.Instance.PlayWithAI,
            ClientServer.Instance.RoomID,Miu,
            DataManager.Instance.VersionConf.GetOnSwitch(ServerSwitchMask.FIX_PHYSICS_BUG_SWITCH2) || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket);

        // Asks for the game to start. The entry fee is then taken from the client-side coins
        // unless the player rejoined a game or plays against the AI.
        PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.ReqStartGame());

        if (!NewGameManager.Instance.ReconnectIn && !NewGameManager.Instance.PlayWithAI)
        {
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ChangeCoinsCashInClient(-RoleMatchingUI.EntryFee, 0);
        }

        // Cleared after use, so a later entry is not treated as a rejoin.
        NewGameManager.Instance.ReconnectIn = false;

        //sort selectBags by id
        for (int i = 0; i < selectBags.Length; i++)
        {
            // Selection sort by Id. For Ids 3, 1, 2 the first pass swaps 1 to the front, giving 1,
            // 3, 2, and the second pass swaps 2 into place, giving 1, 2, 3.
            int minIndex = i;
            for (int j = i + 1; j < selectBags.Length; j++)
            {
                if (selectBags[minIndex].Id > selectBags[j].Id) minIndex = j;
            }

            SelectBag t = selectBags[minIndex];
            selectBags[minIndex] = selectBags[i];
            selectBags[i] = t;
        }
    }

    /// <summary>
    /// 重用脚本
    /// </summary>
    public void Reuse()
    {


        // Restores the start-of-game state: every ball goes back into NotInHoleBallsList and is
        // reset, the out-ball queue is emptied and each ball's track state is cleared. The ball
        // display in the top player panel is then refreshed if that UI exists.
        IsSyncingWhiteBall = false;
        DragWhiteBallOnPressed = false;

        if (NotInHoleBallsList == null)
        {
            NotInHoleBallsList = new List<NewBallController>();
        }
        else
        {
            NotInHoleBallsList.Clear();
        }


        for (int i = 0; i < AllBallsList.Count; i++)
        {
            NotInHoleBallsList.Add(AllBallsList[i]);
            AllBallsList[i].Reuse();
        }

        if (NewGameManager.Instance.WaitForOutBall == null)
        {
            NewGameManager.Instance.WaitForOutBall = new List<NewBallController>();
        }
        else
        {
            NewGameManager.Instance.WaitForOutBall.Clear();
        }

        for (int i = 0; i < AllBallsList.Count; i++)
        {
            AllBallsList[i].ttrack = 0;
            AllBallsList[i].isPlayingInWay = false;
            AllBallsList[i].isOnTrack = false;
        }

        if (UIManager.Instance.ContainsUI("GameSceneTopPlayerInfoUI"))
        {
            GameSceneTopPlayerInfoUI gsui = UIManager.Instance.GetUI("GameSceneTopPlayerInfoUI") as GameSceneTopPlayerInfoUI;
            gsui.RefreshBallsShow();
        }
    }

    #region 撞边检测

    /// <summary>
    /// 物理球碰撞检测进行计算
    /// </summary>
    /// <param name="ball">进行检测的球</param>
    /// <returns>检测是否发生碰撞</returns>
    public bool CollisionBoundary(NewBallController ball)
    {
        // Only the first edge reporting a hit counts per call. A hit by ball 8, or by ball 0
        // before any first hit is recorded, sets the CushionBlack achievement flag.
        for (int i = 0; i < edges.Length; i++)
        {
            if (edges[i].Collision(ball))
            {
                if (ball.ID == 8 || (ball.ID == 0 && NewGameManager.Instance.FirstHitBallID == -1))
                {
                    AchievementManager.Instance.CushionBlack = true;
                }
                return true;
            }
        }
        return false;
    }

    #endregion

    #region 撞角检测

    /// <summary>
    /// 与角碰撞
    /// </summary>
    /// <param name="ball"></param>
    /// <returns></returns>
    public bool CollisionCorner(NewBallController ball)
    {
        // The count is fixed at 12 rather than cornerlist.Count, so Awake must have built at least
        // 12 corners.
        for (int i = 0; i < 12; ++i)
        {
            if (cornerlist[i].Collision(ball))
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Acts when TableRenderQueue holds a nonzero value that differs from LineRendererInitial's
    /// queue. The UnrealBall mesh and all four line renderers move one queue above that value, so
    /// they draw after the table. Clearing TableRenderQueue afterwards applies each request once.
    /// </summary>
    public void ChangeLineRenderQueue()
    {

        if (CueController.LineRendererInitial.material.renderQueue != TableRenderQueue && TableRenderQueue != 0)
        {
            CueController.UnrealBall.gameObject.GetComponent<MeshRenderer>().material.renderQueue = TableRenderQueue + 1;
            CueController.LineRendererInitial.material.renderQueue = TableRenderQueue + 1;
            CueController.LineRendererColorBall.material.renderQueue = TableRenderQueue + 1;
            CueController.LineRendererUnrealBall.material.renderQueue = TableRenderQueue + 1;
            CueController.LineRendererWhiteBall.material.renderQueue = TableRenderQueue + 1;
            TableRenderQueue = 0;
        }
    }

    /// <summary>
    /// Runs after every Update, so render-queue requests made during the frame take effect before
    /// drawing.
    /// </summary>
    private void LateUpdate()
    {
        ChangeLineRenderQueue();
    }

    /// <summary>
    /// One physics step in a fixed order: ball-pair collisions, cushions and corners, the
    /// Collision_inboundary pass, the per-ball PhysicsUpdate, pocket checks and finally the
    /// out-ball track. The collision and pocket passes run only while balls move; PhysicsUpdate and
    /// the track run on every unpaused step.
    /// </summary>
    private void FixedUpdate()
    {
        if (NewGameManager.Instance.GamePause)
        {
            return;
        }

        // Reset on every step so a collision found in the previous step is not reused.
        pid = 230; //最早碰到另一个球ID
        nid = 100; //最早碰到的边ID
        cornerid = 100; //最早碰到的角落ID
        collidetime = 100f; //最早碰撞的时间
        pengball = false; //碰撞两个球
        pengoutboundary = false; //碰洞口
        penginboundary = false; //碰边
        pengcorner = false; // 碰内表面角落
        whiteballinhole = false;

        // Sleep is re-checked only while balls are moving, so CheckAllIsSleeping's end-of-shot
        // work runs once when motion stops, not on every idle step.
        if (!NewGameManager.Instance.AllIsSleeping)
            NewGameManager.Instance.AllIsSleeping = CheckAllIsSleeping();

        // TimeAfterShot grows by one fixed step for each step with motion.
        if (!NewGameManager.Instance.AllIsSleeping)
            NewGameManager.Instance.TimeAfterShot += Time.fixedDeltaTime;

        // BallCollideDetection sets pengball, so it must start false on each step for every ball.
        for (int i = 0; i < NotInHoleBallsList.Count; i++)
        {
            NotInHoleBallsList[i].pengball = false;
        }

        if (!NewGameManager.Instance.AllIsSleeping)
        {
            for (int i = 0; i < NotInHoleBallsList.Count; i++)
            {
                if (!NotInHoleBallsList[i].ballIsOut)
                {
                    // Before the first shot the detection step is skipped, and only the direct
                    // BallCollide pairs below run.
                    if (!NewGameManager.Instance.IsFirstShot)
                    {
                        BallCollideDetection(NotInHoleBallsList[i], i + 1);

                        if (NotInHoleBallsList[i].pengball)
                        {
                            // The pair picked by detection is resolved first, using the index that
                            // BallCollideDectection wrote into pid.
                            BallCollide(NotInHoleBallsList[i], NotInHoleBallsList[pid]);
                            NotInHoleBallsList[i].OnPlayBallAudio(NotInHoleBallsList[i].v.magnitude / 400);
                            // First contact of the shot. FirstHitBallID records the other ball
                            // when one of the pair has ID 0. The drag values are switched by
                            // FIX_PHYSICS_BUG_SWITCH on this contact even when ball 0 is not
                            // involved. A pending advance flag scales the w of
                            // NotInHoleBallsList[0] by 0.4 once and is cleared.
                            if (NewGameManager.Instance.FirstHitBallID == -1)
                            {
                                if (NotInHoleBallsList[i].ID == 0)
                                {
                                    NewGameManager.Instance.FirstHitBallID = NotInHoleBallsList[pid].ID;
                                }
                                else if (NotInHoleBallsList[pid].ID == 0)
                                {
                                    NewGameManager.Instance.FirstHitBallID = NotInHoleBallsList[i].ID;
                                }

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

                                if (NewBallController.advance)
                                {
                                    NotInHoleBallsList[0].w *= 0.4f;
                                    NewBallController.advance = false;
                                }
                            }
                        }
                    }
                    // Each later pair is tested with BallCollide. The index in pid is skipped so
                    // the pair resolved above is not resolved twice; that extra j++ can reach
                    // Count, hence the break.
                    for (int j = i + 1; j < NotInHoleBallsList.Count; j++)
                    {
                        if (j == pid)
                        {
                            j++;
                        }
                        if (j == NotInHoleBallsList.Count)
                        {
                            break;
                        }
                        if (!NotInHoleBallsList[j].ballIsOut)
                        {
                            if (BallCollide(NotInHoleBallsList[i], NotInHoleBallsList[j]))
                            {
                                // This path starts a ball sound only while fewer than three are
                                // playing.
                                if (NewGameManager.Instance.BallsAudioPlayingCount < 3)
                                {
                                    NotInHoleBallsList[i].OnPlayBallAudio(NotInHoleBallsList[i].v.magnitude / 400);
                                }
                                // Same first-contact handling as after the detected pair above.
                                if (NewGameManager.Instance.FirstHitBallID == -1)
                                {
                                    if (NotInHoleBallsList[i].ID == 0)
                                    {
                                        NewGameManager.Instance.FirstHitBallID = NotInHoleBallsList[j].ID;
                                    }
                                    else if (NotInHoleBallsList[j].ID == 0)
                                    {
                                        NewGameManager.Instance.FirstHitBallID = NotInHoleBallsList[i].ID;
                                    }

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

                                    if (NewBallController.advance)
                                    {
                                        NotInHoleBallsList[0].w *= 0.4f;
                                        NewBallController.advance = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // CollisionBoundary or CollisionCorner can take the ball out of NotInHoleBallsList.
            // When slot i no longer holds the same ball, i is stepped back so the ball shifted
            // into slot i is still checked. Hits are added to HitWallsCount only after a first hit
            // exists.
            for (int i = 0; i < NotInHoleBallsList.Count; i++)
            {
                if (!NotInHoleBallsList[i].ballIsOut)
                {
                    NewBallController ball = NotInHoleBallsList[i];
                    // Because of ||, the corner test runs only when no edge reported a hit.
                    if (CollisionBoundary(ball) || CollisionCorner(ball))
                    {
                        if (i >= NotInHoleBallsList.Count || ball != NotInHoleBallsList[i])
                        {
                            i--;
                        }
                        else if(NewGameManager.Instance.FirstHitBallID != -1)
                        {
                            NewGameManager.Instance.HitWallsCount += 1;//碰撞记录
                        }
                    }
                }
            }
        }

        if (!NewGameManager.Instance.AllIsSleeping)
        {
            for (int i = 0; i < NotInHoleBallsList.Count; i++)
            {
                if (!NotInHoleBallsList[i].ballIsOut)
                {
                    NewBallController ball = NotInHoleBallsList[i];
                    // Same removal guard as the cushion pass; a hit here also adds to
                    // HitWallsCount once a first hit exists.
                    if (Collision_inboundary(ball))
                    {
                        if (i >= NotInHoleBallsList.Count || ball != NotInHoleBallsList[i])
                        {
                            i--;
                        }
                        else if (NewGameManager.Instance.FirstHitBallID != -1)
                        {
                            NewGameManager.Instance.HitWallsCount += 1;//碰撞记录
                        }
                    }
                }
            }
        }

        // Balls flagged pengb or pengj this step skip PhysicsUpdate once, and both flags are
        // cleared for the next step. This loop runs even when all balls are asleep.
        for (int i = 0; i < NotInHoleBallsList.Count; i++)
        {
            if (!NotInHoleBallsList[i].pengb && !NotInHoleBallsList[i].pengj)
            {
                NotInHoleBallsList[i].PhysicsUpdate();
            }
            NotInHoleBallsList[i].pengb = false;
            NotInHoleBallsList[i].pengj = false;
        }
        if (!NewGameManager.Instance.AllIsSleeping)
        {
            for (int i = 0; i < NotInHoleBallsList.Count; i++)
            {
                if (!NotInHoleBallsList[i].ballIsOut)
                {
                    NewBallController ball = NotInHoleBallsList[i];
                    // Pocket checks run after movement, so each ball is tested where it ended this
                    // step. Removed balls get the same index step-back, and a hit adds to
                    // HitWallsCount once a first hit exists.
                    if (CollisionHole(ball))
                    {
                        if (i >= NotInHoleBallsList.Count || ball != NotInHoleBallsList[i])
                        {
                            i--;
                        }
                        else if (NewGameManager.Instance.FirstHitBallID != -1)
                        {
                            NewGameManager.Instance.HitWallsCount += 1;//碰撞记录
                        }
                    }
                }
            }
        }
        // Queued pocketed balls roll along the out-ball track. The head ball advances on every
        // step. Each following ball advances only when the one ahead is more than 7 ttrack units
        // further on, which keeps them spaced, and a gap of exactly 8 plays its sound at 0.4.
        if (NewGameManager.Instance.WaitForOutBall.Count != 0)
        {
            if (pad)
            {
                // Pad layout: the track spans from one radius past the start x to 32 radii past
                // it, at the start z minus 2.15 radii.
                NewGameManager.Instance.OnTrackPad(NewGameManager.Instance.WaitForOutBall[0], OutBallStartPosition.x + NewBallController.radius, OutBallStartPosition.x + 16 * 2 * NewBallController.radius, OutBallStartPosition.z - 2.15f * NewBallController.radius);
                for (int i = 1; i < NewGameManager.Instance.WaitForOutBall.Count; i++)
                {
                    if (NewGameManager.Instance.WaitForOutBall[i - 1].ttrack - NewGameManager.Instance.WaitForOutBall[i].ttrack > 7)
                    {
                        NewGameManager.Instance.OnTrackPad(NewGameManager.Instance.WaitForOutBall[i], OutBallStartPosition.x + NewBallController.radius, OutBallStartPosition.x + 16 * 2 * NewBallController.radius, OutBallStartPosition.z - 2.15f * NewBallController.radius);
                    }
                    else
                    {
                        NewGameManager.Instance.WaitForOutBall[i].isOnTrack = false;
                    }
                    if (NewGameManager.Instance.WaitForOutBall[i - 1].ttrack - NewGameManager.Instance.WaitForOutBall[i].ttrack == 8)
                    {
                        NewGameManager.Instance.WaitForOutBall[i].OnPlayBallAudio(0.4f);
                    }
                }
            }
            else
            {
                // Non-pad layout: the same span runs along z, offset in x by 2.15 radii.
                NewGameManager.Instance.OnTrackPhone(NewGameManager.Instance.WaitForOutBall[0], OutBallStartPosition.z + NewBallController.radius, OutBallStartPosition.z + 16 * 2 * NewBallController.radius, OutBallStartPosition.x + 2.15f * NewBallController.radius);
                for (int i = 1; i < NewGameManager.Instance.WaitForOutBall.Count; i++)
                {
                    if (NewGameManager.Instance.WaitForOutBall[i - 1].ttrack - NewGameManager.Instance.WaitForOutBall[i].ttrack > 7)
                    {
                        NewGameManager.Instance.OnTrackPhone(NewGameManager.Instance.WaitForOutBall[i], OutBallStartPosition.z + NewBallController.radius, OutBallStartPosition.z + 16 * 2 * NewBallController.radius, OutBallStartPosition.x + 2.15f * NewBallController.radius);
                    }
                    else
                    {
                        NewGameManager.Instance.WaitForOutBall[i].isOnTrack = false;
                    }
                    if (NewGameManager.Instance.WaitForOutBall[i - 1].ttrack - NewGameManager.Instance.WaitForOutBall[i].ttrack == 8)
                    {
                        NewGameManager.Instance.WaitForOutBall[i].OnPlayBallAudio(0.4f);
                    }
                }
            }
            // The in-way sound follows isOnTrack, as set by OnTrackPad or OnTrackPhone or cleared
            // above.
            for (int i = 0; i < NewGameManager.Instance.WaitForOutBall.Count; i++)
            {
                if (NewGameManager.Instance.WaitForOutBall[i].isOnTrack)
                {
                    NewGameManager.Instance.WaitForOutBall[i].PlayInWayAudio(0.55f);
                    NewGameManager.Instance.WaitForOutBall[i].isPlayingInWay = true;
                }
                else
                {
                    NewGameManager.Instance.WaitForOutBall[i].StopInWayAudio();
                    NewGameManager.Instance.WaitForOutBall[i].isPlayingInWay = false;
                }
            }
        }
    }

    /// <summary>
    /// 检查是否解决卡球的问题
    /// </summary>
    private void CheckInBall()
    {
        // Separates overlapping balls with a sweep along x: the heap pops balls in ascending x,
        // then z, and balls holds the settled balls within one diameter in x of the current one.
        // An overlapping ball is moved so its centre ends 2 radii plus 0.1 from the settled ball.
        // It is then pushed back onto the heap and checked again at its new position.
        SimpleHeap<NewBallController> BallHeap = new SimpleHeap<NewBallController>(
            NewGameManager.Instance.m_kTableController.NotInHoleBallsList, 
            delegate (NewBallController ball1, NewBallController ball2) {
                return ball1.PhysicsPosition.x < ball2.PhysicsPosition.x || (ball1.PhysicsPosition.x == ball2.PhysicsPosition.x && ball1.PhysicsPosition.z < ball2.PhysicsPosition.z);
            });

        bool flag = false;

        List<NewBallController> balls = new List<NewBallController>();

        while (!BallHeap.Empty())
        {
            NewBallController ball = BallHeap.Pop();

            flag = true;

            for (int i = 0; i < balls.Count; ++i)
            {
                // Settled balls more than two radii to the left cannot touch this ball or any
                // later popped one, so they leave the window.
                if (ball.PhysicsPosition.x - balls[i].PhysicsPosition.x > 2f * NewBallController.radius)
                {
                    balls.Remove(balls[i]);
                    --i;
                    continue;
                }
                Vector3 xiang = (ball.PhysicsPosition - balls[i].PhysicsPosition);
                if (Vector3.SqrMagnitude(xiang) > NewBallController.d_2) continue;
                // Centres that exactly coincide give no direction, so the ball is pushed along +x.
                if (xiang.sqrMagnitude < MathHelper.Instance.Eps)
                {
                    ball.PhysicsPosition += (2 * NewBallController.radius + 0.1f) * Vector3.right;
                }
                else
                {
                    // Adding the target offset and subtracting the current one leaves the ball
                    // exactly 2r + 0.1 away in the same direction. With r 10 and xiang (12, 0, 0)
                    // the offset becomes (20.1, 0, 0), a move of 8.1 in x.
                    ball.PhysicsPosition += (2 * NewBallController.radius + 0.1f) * xiang.normalized - xiang;
                }
                flag = false;
                break;

            }

            if (!flag)
            {
                BallHeap.Push(ball);
            }
            else
            {
                balls.Add(ball);
            }
        }

    }

    /// <summary>
    /// 检查是否全部球休息
    /// </summary>
    /// <returns></returns>
    private bool CheckAllIsSleeping()
    {
        // The table counts as asleep only if every ball in NotInHoleBallsList and also
        // AllBallsList[9] report IsSleeping. The trajectory delay is cleared on every call.
        bool flag = true;
        for (int i = 0; i < NotInHoleBallsList.Count; i++)
        {
            if (!NotInHoleBallsList[i].IsSleeping())
            {
                flag = false;
                break;
            }
        }
        if (!AllBallsList[9].IsSleeping()) { flag = false; }
        CueController.Trajectory.delayTime = 0;
        if (flag)
        {
            // End-of-shot work, run once when motion stops. Overlaps are separated before anything
            // is respotted, the control flags are set and the sleep is announced to the room.
            CheckInBall();
            ShowControl = true;
            FirstShowControl = true;
            changePoint = true;
            
            PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncAllIsSleeping());
            //如果是白球入洞，重置白球
            if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineChinesePool ||
                DataManager.Instance.GameType == GameType.TutorialMode || DataManager.Instance.GameType == GameType.OffLineSidePocket ||
                DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
            {
                ResetWhiteBall();
            }

            if (DataManager.Instance.GameType == GameType.TutorialMode)
            {
                if (TutorialLogicHelper.Instance.ChangeToNextState(5, false))
                {
                    UIManager.Instance.SetActive(TutorialText.gameObject, false);
                }
            }

            if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineSnooker
                || DataManager.Instance.GameType == GameType.TutorialMode || DataManager.Instance.GameType == GameType.OffLineSidePocket)
            {
                ClientServer.Instance.CalculateAtrribute(0, true);
            }

            // Respotting comes before GetBallPosition, so the snapshot sent below already holds
            // the respotted balls. Both calls can reset the white ball.
            PutColorBallsBackToTheDefaultPosition();
            Reset9BallPosition();
            // Only the shooting side, or a game against the AI, sends the positions together with
            // FirstHitBallID, HitWallsCount and the seed.
            if (DataManager.Instance.IsMyTurn || NewGameManager.Instance.PlayWithAI)
            {
                GetBallPosition();
                PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncBallPos(
                    DataManager.Instance.BallsPositions,
                    NewGameManager.Instance.FirstHitBallID,
                    NewGameManager.Instance.HitWallsCount,
                    MathHelper.Instance.getSeed()
                    ));
            }
            //如果是练习模式，重置如下变量
            if (DataManager.Instance.GameType == GameType.TutorialMode)
            {
                NewGameManager.Instance.Shoted = false;
                if (UIManager.Instance.ContainsUI("CueForceUI"))
                {
                    (UIManager.Instance.GetUI("CueForceUI") as CueForceUI).Reuse();
                }
                // In tutorial mode the combo count grows when a combo was shown this turn and is
                // reset to 0 otherwise; the per-turn flag is then cleared.
                if (!GameTips2UI.ThisTurnShownCombo)
                {
                    NewGameManager.Instance.ComboCount = 0;
                }
                else
                {
                    NewGameManager.Instance.ComboCount++;
                }
                GameTips2UI.ThisTurnShownCombo = false;
                DataManager.Instance.CueForceValue = 0;

            }
        }
        // LastMySleepTime is refreshed on every call, whether or not the balls are asleep.
        NewGameManager.Instance.LastMySleepTime = Time.realtimeSinceStartup;
        return flag;
    }

    /// <summary>
    /// 得到球的实时位置
    /// </summary>
    public void GetBallPosition()
    {
        // Writes into BallsPositions indexed by ball ID. ID 0 always gets its physics position,
        // even when out. Every other out ball gets (10000, 10000, 10000), the x value that
        // ForceSetBallsPosition treats as off the table.
        for (int i = 0; i < AllBallsList.Count; ++i)
        {
            if (AllBallsList[i].ID == 0)
            {
                DataManager.Instance.BallsPositions[0] = AllBallsList[i].PhysicsPosition;
                continue;
            }

            if (AllBallsList[i].ballIsOut)
            {
                DataManager.Instance.BallsPositions[AllBallsList[i].ID] = new Vector3(10000, 10000, 10000);
            }
            else
            {
                DataManager.Instance.BallsPositions[AllBallsList[i].ID] = AllBallsList[i].PhysicsPosition;
            }
        }
    }

    [NonSerialized]
    public bool IsSyncingWhiteBall;

    /// <summary>
    /// Interpolation fraction for the white ball sync in Update.
    /// </summary>
    float temp;

    private void Update()
    {
        if (NewGameManager.Instance.GamePause)
        {
            return;
        }
        // On the opponent's turn with a white ball position pending, Lerp moves the ball toward
        // the target each frame by the elapsed fraction of SyncTime, which Vector3.Lerp clamps to
        // 1. With SyncTime 0.5 and 0.25 seconds elapsed, temp is 0.5 and the ball covers half its
        // remaining distance. From 0.5 seconds on it lands on the target and the hand is hidden.
        if (DataManager.Instance.IsMyTurn == false && IsSyncingWhiteBall)
        {
            temp = (Time.time - lastTime) / DataManager.Instance.SyncTime;
            AllBallsList[0].PhysicsPosition = Vector3.Lerp(AllBallsList[0].PhysicsPosition, SyncWhiteBallPos, temp);
            if (!UIManager.Instance.ContainsUI("DragWhiteBallShowUI"))
            {
                UIManager.Instance.CreateUI("DragWhiteBallShowUI");
            }
            (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).ShowHand();

            //真实位置可能会超出桌子显示区域
            UIManager.Instance.GetUI("DragWhiteBallShowUI").gameObject.transform.localPosition = new Vector3(AllBallsList[0].PhysicsPosition.x * scale, -AllBallsList[0].PhysicsPosition.z * scale, -100);
            if (temp >= 1)
            {

                IsSyncingWhiteBall = false;
                //到时了才来判断和隐藏提示
                (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideHand();
            }
        }
        else if (DataManager.Instance.IsMyTurn == false && UIManager.Instance.ContainsUI("DragWhiteBallShowUI"))
        {
            UIManager.Instance.DestroyUI("DragWhiteBallShowUI");
        }

        // Positions received through SetBallsPosition wait here until both the local and the
        // network sleep flags are set and no shot is in progress, so they are applied to a stopped
        // table.
        if (IsSyncingBallsPos && NewGameManager.Instance.AllIsSleeping && NewGameManager.Instance.NetWorkAllIsSleeping
            && (!CueController.ShotingInProgress))
        {
            ForceSetBallsPosition(SyncBallsPosition);
            IsSyncingBallsPos = false;
        }
        // Dragging and its indicator are handled on every unpaused frame, after any sync.
        MoveWhiteBall();
        ShowDragWhiteBallUI();
    }

    /// <summary>
    /// On the local turn with ball in hand, under the same conditions MoveWhiteBall uses, the hand
    /// indicator is hidden once a drag is active, the ball is being moved, or shotCurrentTime is at
    /// most 0.2.
    /// </summary>
    public void ShowDragWhiteBallUI()
    {
        if (DataManager.Instance.IsMyTurn)
        {
            changePoint = true;
            if (NewGameManager.Instance.IsFirstShot ||
                (((DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineChinesePool) && NewGameManager.Instance.IsObeyRules == false) ||
                ((DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker) &&
                (NewGameManager.Instance.canDragWhiteBallInSnooker && NewGameManager.Instance.IsObeyRules == false))
                || ((DataManager.Instance.GameType == GameType.OffLineSidePocket || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket) && NewGameManager.Instance.IsObeyRules == false)
                                        ))
            {
                if (NewGameManager.Instance.IsDragWhiteBall || IsMoveWhiteBall || NewGameManager.Instance.shotCurrentTime <= 0.2f)
                {
                    if (UIManager.Instance.ContainsUI("DragWhiteBallShowUI"))
                        (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideHand();
                }
            }
        }
    }

    /// <summary>
    /// Ball in hand means the first shot; or IsObeyRules false in 8-ball, Chinese pool or side
    /// pocket modes; or, in snooker, IsObeyRules false while canDragWhiteBallInSnooker is set.
    /// </summary>
    public void MoveWhiteBall()
    {
        if (NewGameManager.Instance.IsFirstShot ||
            (((DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineChinesePool) && NewGameManager.Instance.IsObeyRules == false) ||
            ((DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker) &&
            (NewGameManager.Instance.canDragWhiteBallInSnooker && NewGameManager.Instance.IsObeyRules == false))
            || ((DataManager.Instance.GameType == GameType.OffLineSidePocket || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket) && NewGameManager.Instance.IsObeyRules == false)
                                    ))
        {
            if (DataManager.Instance.IsMyTurn && NewGameManager.Instance.AllIsSleeping && NewGameManager.Instance.NetWorkAllIsSleeping)//allslleeping就统一了白球运动状态，networkallsleeping只在本客户端计算结束  后判断一遍是否和server计算结果一致
            {
                DragWhiteBall();
            }
        }
    }

    #region 检查球背放球区域内是否为空
    /// <summary>
    /// 检查球背放球区域内是否为空
    /// </summary>
    /// <returns></returns>
    bool CheckPlaceCanPutABall(Vector3 v3)
    {
        // Starts at index 1, so NotInHoleBallsList[0] is skipped. The test is <=, so a ball
        // exactly d_2 away in squared distance blocks the spot.
        for (int j = 1; j < NotInHoleBallsList.Count; ++j)
        {
            if ((NotInHoleBallsList[j].PhysicsPosition - v3).sqrMagnitude <= NewBallController.d_2) {
                return false;
            }
        }
        return true;
    }
    #endregion 检查球背放球区域内是否为空
    /// <summary>
    /// 重置球的位置
    /// </summary>
    public void Reset9BallPosition()
    {
        // Side pocket modes only: ball 9 is respotted if it is out, and then the white ball is
        // reset. ResetWhiteBall runs even when ball 9 is on the table.
        if (DataManager.Instance.GameType == GameType.OffLineSidePocket || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
        {
            if (AllBallsList[9].ballIsOut)
            {
                var ball = AllBallsList[9];
                NGUITools.SetActive(AllBallsList[9].gameObject, true);
                NGUITools.SetActive(AllBallsList[9].ShadowTrans.gameObject, true);
                NGUITools.SetActive(AllBallsList[9].LightTrans.gameObject, true);
                AllBallsList[9].ShadowTrans.GetComponent<UIWidget>().depth = 0;
                AllBallsList[9].LightTrans.GetComponent<UIWidget>().depth = 0;
                // If the default spot is clear the ball is reset there; otherwise x offsets are
                // searched below. In both cases PutBallOnPosition then places the ball at pos and
                // returns it to NotInHoleBallsList.
                bool flag = CheckPointCanSet9Ball(ball.DefaultPhysicsPosition);
                Vector3 pos = ball.DefaultPhysicsPosition;
                if (flag)
                {
                    Debug.Log("可以直接放置9号球");
                    //状态重置
                    ball.ResetPosition();
                    ball.ShadowTrans.localPosition = ball.transform.localPosition;
                    ball.LightTrans.localPosition = ball.transform.localPosition;
                    ball.ballIsOut = false;
                }
                else
                {
                    Debug.Log("不能直接放置9");
                    // Each pass moves pos.x right by i and tests it, then moves back by i and
                    // tests again before the next larger i. If no pass finds a free point, pos.x
                    // ends at the default.
                    for (int i = 1; i < 500; ++i)
                    {
                        pos.x += i;
                        if (CheckPointCanSet9Ball(pos)) break;
                        pos.x -= i;
                        if (CheckPointCanSet9Ball(pos)) break;
                    }
                }
                PutBallOnPosition(ball, pos, false);
                AllBallsList[9].isOnTrack = false;

                // Taking the ball out of the out-ball queue and clearing its track and in-hole fix
                // values stops the track code from moving it again.
                NewGameManager.Instance.WaitForOutBall.Remove(ball);
                ball.ttrack = 0;
                ball.vtrack = Vector3.zero;

                ball.InholeFixPosition = Vector3.zero;
                ball.InholeFixRotation = Vector3.zero;
                ball.InholeFixScale = Vector3.zero;
                ball.GetComponent<AudioSource>().volume = 1;
                ball.StopInWayAudio();
            }
            ResetWhiteBall();
        }
    }

    /// <summary>
    /// 视野内一点可以放9球
    /// </summary>
    bool CheckPointCanSet9Ball(Vector3 point)
    {
        // Unlike CheckPlaceCanPutABall, this test includes index 0, so the white ball also blocks
        // the point.
        for (int i = 0; i < NotInHoleBallsList.Count; ++i)
        {
            if ((NotInHoleBallsList[i].PhysicsPosition - point).sqrMagnitude <= NewBallController.d_2) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 重置白球位置，如果白球复位点有物体，找一个最近的位置放置
    /// </summary>
    void ResetWhiteBall()
    {
        // Acts only when the white ball is out. Its default spot is used when free. Otherwise
        // online snooker searches the semicircle, and Chinese pool and online side pocket search
        // along the row; any other mode leaves pos at Vector3.zero.
        if (AllBallsList[0].ballIsOut)
        {
            NGUITools.SetActive(AllBallsList[0].gameObject, true);
            NGUITools.SetActive(AllBallsList[0].ShadowTrans.gameObject, true);
            NGUITools.SetActive(AllBallsList[0].LightTrans.gameObject, true);
            AllBallsList[0].ShadowTrans.GetComponent<UIWidget>().depth = 0;
            AllBallsList[0].LightTrans.GetComponent<UIWidget>().depth = 0;
            if (CheckPlaceCanPutABall(AllBallsList[0].DefaultPhysicsPosition))
            {
                AllBallsList[0].ResetPosition();
                AllBallsList[0].ShadowTrans.localPosition = AllBallsList[0].transform.localPosition;
                AllBallsList[0].LightTrans.localPosition = AllBallsList[0].transform.localPosition;
                AllBallsList[0].ballIsOut = false;
            }
            else
            {
                Vector3 pos = Vector3.zero;
                if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
                {
                    //开球区域在以limitedPos.y_CenterPos.localPosition为圆心，半径为SnookerBreakRectRadius的半圆内
                    Vector3 tempv3;
                    tempv3 = new Vector3(0, 0, 0);
                    // i is already in degrees and runs from 0 to 177 in steps of 3; it is
                    // converted to radians below. At each angle, radii from 0 up to
                    // SnookerBreakRectRadius are tried in steps of 5, and the first free point
                    // wins. If none is free, pos keeps the last point tried.
                    for (int i = 0; i < 2 * 90; i += 3)
                    {
                        bool sign = false;
                        for (int j = 0; j <= SnookerBreakRectRadius; j += 5)
                        {
                            tempv3.z = j;
                            pos = new Vector3(limitedPos.y_CenterPos.localPosition.x, 0, -center.localPosition.y) + MathHelper.Instance.RotateV3WithY(tempv3, i * 3.1415927f / 180);
                            if (CheckPlaceCanPutABall(pos))
                            {
                                sign = true;
                                break;
                            }
                        }
                        if (sign) break;
                    }

                    changePoint = true;
                }
                else if (DataManager.Instance.GameType == GameType.OfflineChinesePool || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
                {
                    // Row search at the table's middle z: x alternates between default + i and
                    // default - i for i from 1 to 499. With no free point, pos.x ends at default -
                    // 499.
                    pos = new Vector3(0, 0, -center.localPosition.y);
                    for (int i = 1; i < 500; ++i)
                    {
                        pos.x = AllBallsList[0].DefaultPhysicsPosition.x + i;
                        if (CheckPlaceCanPutABall(pos)) break;
                        pos.x = AllBallsList[0].DefaultPhysicsPosition.x - i;
                        if (CheckPlaceCanPutABall(pos)) break;
                    }
                }
                // Placement goes through the physics position, with the transform, shadow and
                // light following it.
                AllBallsList[0].PhysicsPosition = pos;
                NewGameManager.Instance.SetBallRealLocalPosByPhysicsPos(AllBallsList[0]);
                AllBallsList[0].ShadowTrans.localPosition = AllBallsList[0].transform.localPosition;
                AllBallsList[0].LightTrans.localPosition = AllBallsList[0].transform.localPosition;
                AllBallsList[0].ballIsOut = false;
            }

        }
    }

    /// <summary>
    /// Defers the positions to Update, which applies them through ForceSetBallsPosition once the
    /// table is asleep.
    /// </summary>
    public void SetBallsPosition(Vector3[] value)
    {
        IsSyncingBallsPos = true;
        SyncBallsPosition = value;
    }
    /// <summary>
    /// 强制设置球的实时位置
    /// </summary>
    public void ForceSetBallsPosition(Vector3[] value)
    {
        // Entry i updates AllBallsList[i]. An x other than 10000 puts the ball at (x, 0, z), first
        // returning it to play if it was out; the white ball at index 0 is only moved, not
        // re-added. An x of 10000 takes an on-table ball out.
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i].x != 10000)
            {
                if (AllBallsList[i].ballIsOut && i != 0)
                {
                    NGUITools.SetActive(AllBallsList[i].gameObject, true);
                    NGUITools.SetActive(AllBallsList[i].ShadowTrans.gameObject, true);
                    NGUITools.SetActive(AllBallsList[i].LightTrans.gameObject, true);
                    NotInHoleBallsList.Add(AllBallsList[i]);
                    AllBallsList[i].ShadowTrans.GetComponent<UIWidget>().depth = 0;
                    AllBallsList[i].LightTrans.GetComponent<UIWidget>().depth = 0;

                    AllBallsList[i].ballIsOut = false;
                }
                AllBallsList[i].PhysicsPosition = new Vector3(value[i].x, 0, value[i].z);
                NewGameManager.Instance.SetBallRealLocalPosByPhysicsPos(AllBallsList[i]);
            }
            else
            {
                if (!AllBallsList[i].ballIsOut)
                {
                    // In Chinese pool, a ball taken out goes to the track start and joins
                    // WaitForOutBall, so it rolls along the out-ball track; the white ball stays
                    // on the table. Other modes hide the ball at (10000, 10000, 10000).
                    if (DataManager.Instance.GameType == GameType.OfflineChinesePool)
                    {
                        if (AllBallsList[i].ID != 0)
                        {
                            AllBallsList[i].ballIsOut = true;
                            AllBallsList[i].PhysicsPosition = NewGameManager.Instance.m_kTableController.OutBallStartPosition;
                            NewGameManager.Instance.SetBallRealLocalPosByPhysicsPos(AllBallsList[i]);
                            NewGameManager.Instance.WaitForOutBall.Add(AllBallsList[i]);
                            AllBallsList[i].ShadowTrans.GetComponent<UIWidget>().depth = -3;
                            AllBallsList[i].LightTrans.GetComponent<UIWidget>().depth = -3;
                            NotInHoleBallsList.Remove(AllBallsList[i]);
                        }
                    }
                    else
                    {
                        AllBallsList[i].ballIsOut = true;
                        AllBallsList[i].transform.localPosition = new Vector3(10000, 10000, 10000);
                        NewGameManager.Instance.SetBallPhysicsPosByLocalPos(AllBallsList[i]);
                        NotInHoleBallsList.Remove(AllBallsList[i]);
                        NGUITools.SetActive(AllBallsList[i].gameObject, false);
                        NGUITools.SetActive(AllBallsList[i].LightTrans.gameObject, false);
                        NGUITools.SetActive(AllBallsList[i].ShadowTrans.gameObject, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True from the touch that grabs the white ball until that touch ends or the drag is
    /// cancelled.
    /// </summary>
    public bool DragWhiteBallOnPressed = false;
    /// <summary>
    /// Set on each drag frame when another on-table ball overlaps the white ball; it drives the
    /// forbid indicator.
    /// </summary>
    bool IsForbid;
    /// <summary>
    /// 拖动白球位置
    /// </summary>
    Vector3 DragWhiteBallTempV3;

    /// <summary>
    /// The first touch is converted to logic coordinates centred on the screen. Logic x over scale
    /// is physics x, and logic y over scale is negative physics z.
    /// </summary>
    public void DragWhiteBall()
    {
        if (Input.touchCount > 0)
        {
            DragWhiteBallTempV3 = Input.GetTouch(0).position;
        }
        DragWhiteBallTempV3 -= new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        DragWhiteBallTempV3 = UIManager.Instance.GetLogicPositionFromScreenPosition(DragWhiteBallTempV3);

        if (!DragWhiteBallOnPressed)//没有控制白球移动
        {
            if (UIManager.Instance.ContainsUI("DragWhiteBallShowUI"))
            {
                (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideWhiteBallUI();
                (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideforbidUI();
            }

            //开始拖动白球
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // A grab needs the touch to begin within a squared distance of 7 times r_2 of
                    // the ball's position in those units.
                    if ((new Vector3(AllBallsList[0].PhysicsPosition.x, -AllBallsList[0].PhysicsPosition.z, 0) - (DragWhiteBallTempV3 / scale)).sqrMagnitude < NewBallController.r_2 * 7f)
                    {
                        whiteposition = AllBallsList[0].PhysicsPosition;
                        DragWhiteBallOnPressed = true;
                        IsMoveWhiteBall = true;
                    }
                }

            }

        }
        if (DragWhiteBallOnPressed)
        {
            // Rectangular modes clamp the ball centre one radius inside the limits from
            // limitedPos. On the first shot the right limit is the centre line instead of the
            // right edge.
            if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OfflineChinesePool
                || DataManager.Instance.GameType == GameType.OffLineSidePocket || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
            {
                if (DragWhiteBallTempV3.y + NewBallController.radius * scale >= limitedPos.GetYPos(limitedPos.x_UpPos.localPosition) * scale)
                {
                    DragWhiteBallTempV3.y = limitedPos.GetYPos(limitedPos.x_UpPos.localPosition) * scale - NewBallController.radius * scale;
                }
                if (DragWhiteBallTempV3.y - NewBallController.radius * scale <= limitedPos.GetYPos(limitedPos.x_DownPos.localPosition) * scale)
                {
                    DragWhiteBallTempV3.y = limitedPos.GetYPos(limitedPos.x_DownPos.localPosition) * scale + NewBallController.radius * scale;
                }
                if (DragWhiteBallTempV3.x - NewBallController.radius * scale <= limitedPos.GetXPos(limitedPos.y_LeftPos.localPosition) * scale)
                {
                    DragWhiteBallTempV3.x = limitedPos.GetXPos(limitedPos.y_LeftPos.localPosition) * scale + NewBallController.radius * scale;
                }
                if (NewGameManager.Instance.IsFirstShot)
                {
                    if (DragWhiteBallTempV3.x + NewBallController.radius * scale >= limitedPos.GetXPos(limitedPos.y_CenterPos.localPosition) * scale)
                    {
                        DragWhiteBallTempV3.x = limitedPos.GetXPos(limitedPos.y_CenterPos.localPosition) * scale - NewBallController.radius * scale;
                    }
                }
                else
                {
                    if (DragWhiteBallTempV3.x + NewBallController.radius * scale >= limitedPos.GetXPos(limitedPos.y_RightPos.localPosition) * scale)
                    {
                        DragWhiteBallTempV3.x = limitedPos.GetXPos(limitedPos.y_RightPos.localPosition) * scale - NewBallController.radius * scale;
                    }
                }

            }
            else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker || DataManager.Instance.GameType == GameType.OfflineSnooker)
            {
                //开球区域在以limitedPos.y_CenterPos.localPosition为圆心，半径为SnookerBreakRectRadius的半圆内
                //在1号象限内
                if (DragWhiteBallTempV3.x > limitedPos.y_CenterPos.localPosition.x * scale)
                {
                    // Right of the centre line, the ball is pinned to that line, with y kept
                    // within SnookerBreakRectRadius above or below the table centre.
                    DragWhiteBallTempV3.x = limitedPos.y_CenterPos.localPosition.x * scale;
                    DragWhiteBallTempV3.y = Mathf.Max(DragWhiteBallTempV3.y, center.localPosition.y * scale - SnookerBreakRectRadius * scale);
                    DragWhiteBallTempV3.y = Mathf.Min(DragWhiteBallTempV3.y, center.localPosition.y * scale + SnookerBreakRectRadius * scale);
                }
                else
                {
                    //在半圆内
                    float sqrmodi = (DragWhiteBallTempV3.x - limitedPos.y_CenterPos.localPosition.x * scale) * (DragWhiteBallTempV3.x - limitedPos.y_CenterPos.localPosition.x * scale)
                            + (DragWhiteBallTempV3.y - center.localPosition.y * scale) * (DragWhiteBallTempV3.y - center.localPosition.y * scale);
                    // Left of the line, a point outside the circle is pulled back onto it. With
                    // scale 1, centre (0, 0), radius 65 and a touch at (-100, 0), sqrmodi is
                    // 10000, above 4225; its root is 100 and the ball goes to (-65, 0).
                    if (sqrmodi > SnookerBreakRectRadius * SnookerBreakRectRadius * scale * scale)
                    {
                        sqrmodi = Mathf.Sqrt(sqrmodi);
                        DragWhiteBallTempV3.x = SnookerBreakRectRadius * scale * (DragWhiteBallTempV3.x - limitedPos.y_CenterPos.localPosition.x * scale) / sqrmodi + limitedPos.y_CenterPos.localPosition.x * scale;
                        DragWhiteBallTempV3.y = SnookerBreakRectRadius * scale * (DragWhiteBallTempV3.y - center.localPosition.y * scale) / sqrmodi + center.localPosition.y * scale;
                    }
                }
            }

            // The overlap check uses the white ball's position from before this frame's update
            // below, and skips index 0 of NotInHoleBallsList.
            IsForbid = false;
            for (int j = 1; j < NotInHoleBallsList.Count; ++j)
            {
                if ((NotInHoleBallsList[j].PhysicsPosition - AllBallsList[0].PhysicsPosition).sqrMagnitude <= NewBallController.d_2)
                {
                    IsForbid = true;
                    break;
                }
            }
            // When shotCurrentTime is below 0.02, the drag is cancelled and the position captured
            // at grab time is sent. Otherwise the drag UI follows the ball.
            if (NewGameManager.Instance.shotCurrentTime >= 0.02f)
            {
                if (!UIManager.Instance.ContainsUI("DragWhiteBallShowUI"))
                {
                    UIManager.Instance.CreateUI("DragWhiteBallShowUI");
                }
                if (IsForbid)
                {
                    (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).ShowforbidUI();
                }
                else
                {
                    (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideforbidUI();
                }
                (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).ShowWhiteBallUI();
                //真实位置可能会超出桌子显示区域
                UIManager.Instance.GetUI("DragWhiteBallShowUI").gameObject.transform.localPosition = new Vector3(AllBallsList[0].PhysicsPosition.x * scale, -AllBallsList[0].PhysicsPosition.z * scale, -100);
            }
            else
            {
                DragWhiteBallOnPressed = false;
                if (UIManager.Instance.ContainsUI("DragWhiteBallShowUI"))
                {
                    (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideWhiteBallUI();
                    (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideforbidUI();
                    (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideHand();
                }

                PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncWhiteBallPosition(whiteposition, true));
            }
            // Physics position from the clamped touch: logic x over scale gives x, negative logic
            // y over scale gives z, and y is kept.
            AllBallsList[0].PhysicsPosition = new Vector3(DragWhiteBallTempV3.x / scale, AllBallsList[0].PhysicsPosition.y, -DragWhiteBallTempV3.y / scale);
            DataManager.Instance.WhiteBallPosition = AllBallsList[0].PhysicsPosition;


            if (Input.touchCount > 0)
            {
                // On release, CheckBallsPos puts the ball back at whiteposition if it overlaps
                // another ball, and the final position is sent.
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    DragWhiteBallOnPressed = false;
                    CheckBallsPos();

                    PlayerIORoomSessionManager.Instance.SendMsg(new Protocol.SyncWhiteBallPosition(AllBallsList[0].PhysicsPosition, true));
                }
            }
        }
    }

    /// <summary>
    /// Returns true, after restoring whiteposition and hiding the forbid UI, when any on-table ball
    /// other than index 0 lies within d_2 of the white ball in squared distance.
    /// </summary>
    bool CheckBallsPos()
    {
        bool flag = false;
        for (int j = 1; j < NotInHoleBallsList.Count; ++j)
        {
            if ((NotInHoleBallsList[j].PhysicsPosition - AllBallsList[0].PhysicsPosition).sqrMagnitude <= NewBallController.d_2)
            {
                AllBallsList[0].PhysicsPosition = whiteposition;
                if (UIManager.Instance.ContainsUI("DragWhiteBallShowUI"))
                {
                    (UIManager.Instance.GetUI("DragWhiteBallShowUI") as DragWhiteBallShowUI).HideforbidUI();
                }
                flag = true;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// The ball with ID 0 is never removed, so it stays in NotInHoleBallsList and only its
    /// ballIsOut flag marks it off the table.
    /// </summary>
    public void RemoveBallFromNotInHoleList(NewBallController ball)
    {
        if (ball.ID != 0)
        {
            NotInHoleBallsList.Remove(ball);
        }
        
    }

    /// <summary>
    /// Starts the interpolation that Update runs on the opponent's turn, timed from now.
    /// </summary>
    public void SetWhiteBallPosFromServer(Vector3 value)
    {
        IsSyncingWhiteBall = true;
        SyncWhiteBallPos = value;
        lastTime = Time.time;
    }

    /// <summary>
    /// 设置台面皮肤
    /// </summary>
    private void SetTableTexure()
    {
        // Loads the background and edge textures for the selected room's Table name from
        // Resources. Chinese pool and online side pocket use the 8-ball room settings and folder,
        // online snooker uses the snooker ones, and other modes keep the assigned textures. The
        // local string shadows the table field, hence this.table.
        changePoint = true;
        if (DataManager.Instance.GameType == GameType.OfflineChinesePool || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
        {
            string table = JsonManager.Instance.singleRoomConfigure8Ball[NewGameManager.Instance.SingleRoomIndex].Table;

            this.table.mainTexture = Resources.Load<Texture2D>("Texture/Table/8Ball/" + table + "/bg");

            for (int i = 0; i < up_bottom_edge.Length; ++i)
            {
                up_bottom_edge[i].mainTexture = Resources.Load<Texture2D>("Texture/Table/8Ball/" + table + "/2");
            }

            for (int i = 0; i < left_Right_Edge.Length; ++i)
            {
                left_Right_Edge[i].mainTexture = Resources.Load<Texture2D>("Texture/Table/8Ball/" + table + "/1");
            }
        }
        else if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
        {
            string table = JsonManager.Instance.singleRoomConfigureSnooker[NewGameManager.Instance.SingleRoomIndex].Table;

            this.table.mainTexture = Resources.Load<Texture2D>("Texture/Table/Snooker/" + table+ "/bg");

            for (int i = 0; i < up_bottom_edge.Length; ++i)
            {
                up_bottom_edge[i].mainTexture = Resources.Load<Texture2D>("Texture/Table/Snooker/" + table + "/2");
            }

            for (int i = 0; i < left_Right_Edge.Length; ++i) {
                left_Right_Edge[i].mainTexture = Resources.Load<Texture2D>("Texture/Table/Snooker/" + table  + "/1");
            }
        }
    }

    #region Properties

    /// <summary>
    /// Properties
    /// </summary>
    public List<NewBallController> NotInHoleBallsList;
    /// <summary>
    /// Fixed order of all balls. Index 0 is used as the white ball throughout, and ball 9 is read
    /// directly by CheckAllIsSleeping and Reset9BallPosition.
    /// </summary>
    public List<NewBallController> AllBallsList;
    public NewCueController CueController;
    /// <summary>
    /// Sorted by Id in Start.
    /// </summary>
    public SelectBag[] selectBags;
    public UITexture table;
    public UITexture[] left_Right_Edge;
    public UITexture[] up_bottom_edge;
    public UITexture BallOutTex;
    public Transform BallOutTrans;

    /// <summary>
    /// Balls waiting to be respotted by PutColorBallsBackToTheDefaultPosition, which clears the
    /// list.
    /// </summary>
    public List<NewBallController> TurnColorBallsInHoleList;

    /// <summary>
    /// A nonzero value is a pending request that ChangeLineRenderQueue applies and then resets to
    /// 0.
    /// </summary>
    public int TableRenderQueue = 0;
    public Material TableMat;
    /// <summary>
    /// Computed in Awake; the physics-space start of the out-ball track.
    /// </summary>
    public Vector3 OutBallStartPosition;
    /// <summary>
    /// Set when a drag starts; while it is set, ShowDragWhiteBallUI hides the hand.
    /// </summary>
    public bool IsMoveWhiteBall = false;
    #endregion

    #region 球袋子的是否被取走,是否被减去数量

    /// <summary>
    /// Hides every bag and clears its ISelected flag.
    /// </summary>
    public void ResetSelectBallBag()
    {
        for (int i = 0; i < selectBags.Length; i++)
        {
            selectBags[i].gameObject.SetActive(false);
            selectBags[i].ISelected = false;
        }
    }

    /// <summary>
    /// 刷新球袋显示的状态
    /// </summary>
    public void RefreshBallBag()
    {
        // Hides the bags not selected; selected ones keep their current state.
        for (int i = 0; i < selectBags.Length; i++)
        {
            if (!selectBags[i].ISelected)
                selectBags[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化选球袋
    /// </summary>
    public void InitSelectBag()
    {
        // Shows every bag with the red-circle sprite.
        for (int i = 0; i < selectBags.Length; i++)
        {
            selectBags[i].gameObject.SetActive(true);
            selectBags[i].Icon.spriteName = "red-circle";
        }
    }
    #endregion

}
