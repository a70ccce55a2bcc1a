/*
 * Queues the hidden balls, which are this object's children, for the seats and then deals them out
 * in order. ClientRegister pairs the next child ball with a seat slot and a callback for when the
 * ball arrives. SendHideBall moves the queued balls one at a time 0.8 s apart, empties the queue,
 * starts firstClient's turn and then plays the two area tweens. CloseUI plays these tweens back
 * and returns every hidden ball to id 0 at its start position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HideBallArea : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from the children in hierarchy order; index picks which child the next
    /// registration uses.
    /// </summary>
    List<_28BallUnit> hideBall = new List<_28BallUnit>();
    List<Transform> point = new List<Transform>();
    TweenPosition tp;
    public static HideBallArea instance;
    [SerializeField]
    TweenPosition pubTW;
    /// <summary>
    /// Counts registrations since the last Send; registering more balls than there are children
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    int index;
    public ClientMap firstClient;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            hideBall.Add(transform.GetChild(i).GetComponent<_28BallUnit>());
        }
        tp = GetComponent<TweenPosition>();
    }
    /// <summary>
    /// For a non-zero id, a one-shot ChangeID handler is added before the seat callback. Both fire
    /// once, when the move started by Send finishes.
    /// </summary>
    public void ClientRegister(Transform hideBallPos, EventDelegate.Callback callback, int id = 0)
    {
        if (id != 0)
        {
            _28BallUnit ball = hideBall[index];
            ball.SetCallBack(() =>
            {
                ball.ChangeID(id);

            });
        }
        hideBall[index].SetCallBack(callback);

        point.Add(hideBallPos);
        index++;
    }
    public void SendHideBall()
    {
        StartCoroutine(Send());
    }
    IEnumerator Send()
    {
        // Each ball waits 0.8 s before moving, so three seats take 2.4 s before the first turn
        // starts.
        for (int i = 0; i < index; i++)
        {
            

            yield return new WaitForSeconds(0.8f);
            hideBall[i].MoveTo(point[i]);
            
        }
        // The last ball is still moving here, so its callback fires after firstClient.Action has
        // run.
        index = 0;
        point.Clear();
        if (firstClient != null)
        {
            firstClient.Action();
        }
        yield return new WaitForSeconds(0.6f);
        tp.PlayForward();

        yield return new WaitForSeconds(0.6f);
        pubTW.PlayReverse();

    }
    public void CloseUI()
    {
        StartCoroutine(StartG());
    }
    /// <summary>
    /// The old onFinished handlers are cleared so that only the one-shot reset runs when the
    /// reverse play ends.
    /// </summary>
    IEnumerator StartG()
    {

        tp.onFinished.Clear();
        EventDelegate.Add(tp.onFinished, () =>
        {
            foreach (_28BallUnit item in hideBall)
            {
                item.ChangeID(0);
                item.ResetPosition();
            }
        }, true);
        tp.PlayReverse();
        yield return new WaitForSeconds(0.6f);
        pubTW.PlayForward();
    }
}
