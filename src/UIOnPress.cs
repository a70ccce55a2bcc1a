/*
 * Enlarges a target object by 0.1 on each axis while the NGUI widget it is attached to is pressed,
 * and shrinks it back on release.
 */
using UnityEngine;

public class UIOnPress : MonoBehaviour {
    public GameObject mark;

    void OnPress(bool isPressed)
    {
        if(mark != null)
        {
            //按下变大
            if (isPressed)
            {
                // Scale changes are relative, so the size returns to its start only when each
                // press is matched by a release.
                mark.gameObject.transform.localScale = new Vector3(mark.gameObject.transform.localScale.x + 0.1f, mark.gameObject.transform.localScale.y + 0.1f, mark.gameObject.transform.localScale.z + 0.1f);
            }
            //松开变小
            else
            {
                mark.gameObject.transform.localScale = new Vector3(mark.gameObject.transform.localScale.x - 0.1f, mark.gameObject.transform.localScale.y - 0.1f, mark.gameObject.transform.localScale.z - 0.1f);
            }
        }

    }
}
