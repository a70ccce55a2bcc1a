/*
 * Data for one queued warning dialog: title, body, optional confirm and cancel actions, and a
 * Level (default 0) that WarnningUI's heap compares.
 */
using UnityEngine;

public class WarnningStruct
{
    public string Title;
    public string Content;
    public System.Action SureCallBack;
    public System.Action CancelCallBack;
    public int Level;

    public WarnningStruct(string title, string content, System.Action sureCallBack = null, System.Action cancelCallBack=null,int size = 1,int level = 0)
    {
        Title = title;
        Content = content;
        SureCallBack = sureCallBack;
        CancelCallBack = cancelCallBack;
        Level = level;
    }
}
