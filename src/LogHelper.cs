/*
 * Sends log, warning and error text to an on-screen LogUI panel, but only after LogEnable has been
 * called. Separately, it gathers longer text in memory that OutPut writes to logs.txt. The single
 * instance is created on first use of Instance. Each log call recreates the panel if it has been
 * destroyed in the meantime, so messages keep arriving while logging is on.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class LogHelper
{
    static LogHelper _instance = null;
    public static LogHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LogHelper();
            }
            return _instance;
        }
    }

    private LogHelper()
    {
        enable = false;
    }

    private LogUI logUI;
    private bool enable;

    /// <summary>
    /// Creates the panel and hides it at once, so messages collect out of sight until something
    /// shows it.
    /// </summary>
    public void LogEnable()
    {
        enable = true;
        UIManager.Instance.CreateUI("LogUI");
        logUI = UIManager.Instance.GetUI("LogUI") as LogUI;
        UIManager.Instance.Hide("LogUI");
    }

    /// <summary>
    /// Destroys the panel only if it exists, so calling this twice, or before LogEnable, does
    /// nothing further.
    /// </summary>
    public void LogDisable()
    {
        enable = false;

        if (UIManager.Instance.ContainsUI("LogUI"))
        {
            UIManager.Instance.DestroyUI("LogUI");
        }
    }

    public void LogError(string str)
    {
        if (enable == true)
        {
            if(UIManager.Instance.ContainsUI("LogUI") == false)
            {
                UIManager.Instance.CreateUI("LogUI");
                logUI = UIManager.Instance.GetUI("LogUI") as LogUI;
            }
            logUI.AddError(str);
        }
    }
    public void Log(string str)
    {
        if (enable == true)
        {
            if (UIManager.Instance.ContainsUI("LogUI") == false)
            {
                UIManager.Instance.CreateUI("LogUI");
                logUI = UIManager.Instance.GetUI("LogUI") as LogUI;
            }
            logUI.AddLog(str);
        }
    }
    public void LogWarning(string str)
    {
        if (enable == true)
        {
            if (UIManager.Instance.ContainsUI("LogUI") == false)
            {
                UIManager.Instance.CreateUI("LogUI");
                logUI = UIManager.Instance.GetUI("LogUI") as LogUI;
            }
            logUI.AddWarning(str);
        }
    }
    /// <summary>
    /// Text added here is kept whether or not logging is enabled, one entry per line, and is never
    /// cleared, so each OutPut writes everything added so far.
    /// </summary>
    StringBuilder logs = new StringBuilder(string.Empty);
    public void AddLongLog(string str)
    {
        logs.Append(str);
        logs.Append('\n');
    }
    /// <summary>
    /// The path is relative, so the file is written in the process's working directory; the whole
    /// buffer is written as UTF-8 bytes.
    /// </summary>
    public void OutPut()
    {
        if (!File.Exists("logs.txt"))
        {
            File.Create("logs.txt").Close();
        }
        FileStream fs = File.Create("logs.txt");
        byte[] buffer = Encoding.UTF8.GetBytes(logs.ToString());
        fs.Write(buffer, 0, buffer.Length);
        fs.Close();
    }
}
