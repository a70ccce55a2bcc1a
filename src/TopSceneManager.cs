/*
 * Counts down from 10 once per second on a text label; at zero it activates the webview object and
 * stops the repeating call.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopSceneManager : MonoBehaviour
{
    public GameObject webview;
    public Text countDownText;
    private int countDown=10;

    private void Start()
    {
        InvokeRepeating("Show",1,1);
    }

    private void Show()
    {
        countDown--;
        countDownText.text = "Show web view in " + countDown + "s";
        if (countDown==0)
        {
            webview.SetActive(true);
            CancelInvoke();
        }
    }

}
