/*
 * Reads and writes the sound and music on/off settings in PlayerPrefs, where a stored 0 means on;
 * since an unset key reads as 0, both are on until set otherwise.
 */
using UnityEngine;

public static class SoundManager
{
    public static bool isSoundOn()
    {
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            return true;
        }
        else
            return false;

    }

    public static bool isMusicOn()
    {
        if (PlayerPrefs.GetInt("music") == 0)
        {
            return true;
        }
        else
            return false;

    }

    public static void setMusic(int val)
    {
        PlayerPrefs.SetInt("music", val);
    }

    public static void setSound(int val)
    {
        PlayerPrefs.SetInt("sound", val);
    }
}
