/*
 * Shows a text popup that scales up from a tenth of its size and hides itself three seconds later.
 * Start hides it and Display reopens it. Hiding stops the pending close coroutine, which is
 * started by name so that StopCoroutine can find it.
 */
using System.Collections;
using UnityEngine;


public class _28Hole : MonoBehaviour {
    private TweenScale ts;
    private UILabel content;
    private UISprite sprite;

    Vector3 strPos;

    void Start() {
        ts = GetComponent<TweenScale>();
        content = transform.GetChild(0).GetComponent<UILabel>();
        sprite = GetComponent<UISprite>();

        SetActive(false);
    }

    void SetActive(bool active) {
        if (active) {
            gameObject.SetActive(true);
            ts.ResetToBeginning();
        } else {
            StopCoroutine("CloseSelf");
            gameObject.SetActive(false);
        }
    }

    public void Display(string content) {
        SetActive(true);
        ts.from = Vector3.one * 0.1f;
        ts.to = Vector3.one;
        this.content.text = content;
        ts.PlayForward();
        StopCoroutine("CloseSelf");
        StartCoroutine("CloseSelf", 3);
    }

    IEnumerator CloseSelf(float delay) {
        yield return new WaitForSeconds(delay);
        SetActive(false);
    }
}
