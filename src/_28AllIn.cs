/*
 * Plays the all-in banner animation. SetActive(true) rewinds both tweens, shows the object and
 * restarts Animate, which grows the banner from 0.1 to full size, waits 3 s, then shrinks it to
 * 0.65 while moving it. SetActive(false) stops the coroutine and hides the banner; Start hides it
 * at first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _28AllIn : MonoBehaviour
{
    TweenScale ts;
    TweenPosition tt;
    [SerializeField]
    private Transform  iconPosition;
    private UISprite sprite;
    Vector3 strPos;
    // Use this for initialization
    void Start()
    {
        ts = GetComponent<TweenScale>();
        tt = GetComponent<TweenPosition>();
        sprite = GetComponent<UISprite>();
        strPos = transform.position;
        SetActive(false);
    }
    public void SetActive(bool active)
    {
        if (active)
        {
            ts.ResetToBeginning();
            tt.ResetToBeginning();
            gameObject.SetActive(true);
            // The coroutine is started and stopped by its string name, so renaming Animate would
            // break both calls. The object is activated first because Unity cannot start a
            // coroutine on an inactive object.
            StopCoroutine("Animate");
            StartCoroutine("Animate");
        }
        else
        {
            StopCoroutine("Animate");
            gameObject.SetActive(false);
        }
    }
    IEnumerator Animate()
    {
        ts.from = Vector3.one * 0.1f;
        ts.to = Vector3.one;     
        ts.PlayForward();
        yield return new WaitForSeconds(3);
        ts.from = Vector3.one;
        ts.to = Vector3.one * 0.65f;
        ts.PlayForward();
        tt.PlayForward();

    }
}
