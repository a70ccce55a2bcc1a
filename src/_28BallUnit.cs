/*
 * Moves one ball between slot transforms by tween. A static dictionary maps each non-zero ball id,
 * registered in Start, to its instance, and entries are removed when the ball is disabled. Hidden
 * balls start at id 0 and get their shown id through ChangeID. MoveTo reparents the ball to the
 * target's parent and tweens its local position there; ResetPosition and ResetBallsPosition return
 * balls to their starting parent and place.
 */
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(TweenPosition))]
public class _28BallUnit : MonoBehaviour
{
    // 0 为空球。。。
    private static string[] name = { "ball_0","ball_1", "ball_2", "ball_3", "ball_4",
                                     "ball_5","ball_6", "ball_7", "ball_8", "ball_9",

                                     "ball_10", "ball_11",
                                     "ball_12", "ball_13",
                                     "ball_14", "ball_15"
                                     };
    /// <summary>
    /// Keyed by ball id; two balls with the same non-zero id make Add throw ArgumentException in
    /// Start.
    /// </summary>
    private static Dictionary<int, _28BallUnit> dic =new Dictionary<int, _28BallUnit>();
    private static List<_28BallUnit> cloneBalls = new List<_28BallUnit>();

    TweenPosition tween;
    [SerializeField]
    int _id;
    /// <summary>
    /// 球ID
    /// </summary>
    
    public int id { get { return _id; } }
    Vector3 startPosition;
    Transform parentT;
    UISprite sprite;
    // Use this for initialization
    void Start()
    {
        // The starting position and parent are captured so ResetPosition can undo every MoveTo.
        startPosition = transform.localPosition;
        tween = GetComponent<TweenPosition>();
        var symbol = GetComponent<UISprite>();
        symbol.spriteName = name[id];
        parentT = transform.parent;
        if (id != 0)
        {
            dic.Add(_id, this);
        }
    }

    public void ChangeID(int ID)
    {
        // This assigns the new ID and updates the sprite to match.
        _id = ID;
        Debug.Log(sprite);
        if (sprite == null)
        {
            sprite = GetComponent<UISprite>();
        }
         // The dictionary is not re-keyed, so GetBallFromID still finds the ball only by its id
         // from Start.
         sprite.spriteName = "ball_"+ ID;
    }

    public void MoveTo(Transform point, EventDelegate.Callback act = null)
    {
        Debug.Log(point.position);
        tween.ResetToBeginning();
        // The parent is changed before reading localPosition, so the start and end values are in
        // the same parent space; setting parent keeps the world position.
        transform.parent = point.parent;
        tween.from = transform.localPosition;
        tween.to = point.localPosition;
        // Not one-shot: the callback stays on onFinished until ResetPosition or ResetBallsPosition
        // clears it.
        EventDelegate.Add(tween.onFinished, act);
        tween.PlayForward();
    }
    public void SetCallBack(EventDelegate.Callback act)
    {
        // One-shot: it fires at the next finish and is then removed.
        EventDelegate.Add(tween.onFinished, act, true);
    }
    public void ResetPosition()
    {
        transform.parent = parentT;
        transform.localPosition = startPosition;
        tween.onFinished.Clear();
    }
    private void OnDisable()
    {
        if (dic.ContainsValue(this))
        {
            dic.Remove(_id);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that is not registered, including 0.
    /// </summary>
    public static _28BallUnit GetBallFromID(int id, bool isHideBall = false)
    {
        return dic[id];
    }
    /// <summary>
    /// Only balls in the dictionary (non-zero ids) are reset; HideBallArea.CloseUI resets the
    /// hidden balls.
    /// </summary>
    public static void ResetBallsPosition()
    {
        foreach (var item in dic)
        {
            item.Value.ResetPosition();
            item.Value.tween.onFinished.Clear();
        }
    }
}
