/*
 * Calls JoinRoom(50) once per component; the loading flag blocks every later click.
 */
using UnityEngine;

public class _28Enter : MonoBehaviour {

    private bool loading;
    public void OnClick() {
        if (loading) {
            Debug.Log("已经申请加入房间,等待回复");
            return;
        }   
        PlayerIOBlackJackRoomSessionManager.Instance.JoinRoom(50);
        loading = true;
    }
}
