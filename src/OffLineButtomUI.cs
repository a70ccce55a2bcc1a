/*
 * A button handler that only writes "OffLine" to the log.
 */
using UnityEngine;

public class OffLineButtomUI : BaseUI
{
    /// <summary>
    /// 切换离线模式
    /// </summary>
    public void OnPressOffLineButtomHandler()
    {
         LogHelper.Instance.Log("OffLine");
    }
}
