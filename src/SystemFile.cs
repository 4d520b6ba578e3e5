/*
 * Keeps three account values in PlayerPrefs under fixed keys, reached through one lazily made
 * instance. Password is made on first read if absent, and the two counts default to 0. Each write
 * is saved at once, and CleanAccountInfo deletes all three keys, so the next Password read makes a
 * new one.
 */
using System;
using UnityEngine;

// Account values kept on the device (PlayerPrefs), outside the save.
public class SystemFile
{
    private const string KEY_PASSWORD = "SystemFile.Password";
    private const string KEY_ONLINETIME = "SystemFile.OnlineTime";
    private const string KEY_BATTLEWIN = "SystemFile.BattleWinCount";
    private static SystemFile s_Instance;

    public static SystemFile Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new SystemFile();
            }
            return s_Instance;
        }
    }

    // Made once per device and kept until the account is cleaned.
    public string Password
    {
        get
        {
            if (!PlayerPrefs.HasKey(KEY_PASSWORD))
            {
                // Format N gives 32 hex digits without dashes, and the first 12 of them become the
                // password.
                PlayerPrefs.SetString(KEY_PASSWORD, Guid.NewGuid().ToString("N").Substring(0, 12));
                PlayerPrefs.Save();
            }
            return PlayerPrefs.GetString(KEY_PASSWORD);
        }
    }

    public int OnlineTime
    {
        get { return PlayerPrefs.GetInt(KEY_ONLINETIME, 0); }
        set { this.SetInt(KEY_ONLINETIME, value); }
    }

    public int BattleWinCount
    {
        get { return PlayerPrefs.GetInt(KEY_BATTLEWIN, 0); }
        set { this.SetInt(KEY_BATTLEWIN, value); }
    }

    public void CleanAccountInfo()
    {
        PlayerPrefs.DeleteKey(KEY_PASSWORD);
        PlayerPrefs.DeleteKey(KEY_ONLINETIME);
        PlayerPrefs.DeleteKey(KEY_BATTLEWIN);
        PlayerPrefs.Save();
    }

    private void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
