/*
 * Shows a status icon over a seat. The fold and burst sprites pop in by scaling from 1.5 times
 * their size down to 1, and none hides the icon. Start caches the sprite and tween, then hides the
 * object. Any other enum value leaves the icon as it is.
 */
using UnityEngine;

public class _28Icon : MonoBehaviour {

    private UISprite sprite;
    private TweenScale ts;
    Vector3 strPos;

    void Start() {
        sprite = GetComponent<UISprite>();
        ts = GetComponent<TweenScale>();
        strPos = gameObject.transform.position;
        SetActive(false);
    }

    public void SetActive(bool active) {
        if (active) {
            ts.ResetToBeginning();
            ts.from = Vector3.one*1.5f;
            ts.to = Vector3.one;
            gameObject.SetActive(true);
            ts.PlayForward();
        } else {
            gameObject.SetActive(false);
        }
    }

    public void DisplayIcon(_28IconType type) {
        // DisplayIcon can run before Start has cached the sprite, so the sprite is fetched here
        // when needed.
        if (sprite == null) {
            sprite = GetComponent<UISprite>();
        }
        switch (type) {
            case _28IconType.none:
                SetActive(false);
                break;
            case _28IconType.fold:
                sprite.spriteName = "icon_fold";
                SetActive(true);
                break;
            case _28IconType.burst:
                sprite.spriteName = "icon_burst";
                SetActive(true);
                break;
            default: break;
        }
    }
}
