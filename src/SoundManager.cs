/*
 * A lazily created singleton whose play calls only write a log line: the sound ID for effects, or
 * a fixed text for background music.
 */
using UnityEngine;

// The device has no speaker here: a play logs.
public class SoundManager
{
    private static SoundManager s_Instance;

    public static SoundManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new SoundManager();
            }
            return s_Instance;
        }
    }

    public void PlayMainBGM()
    {
        Debug.Log("[Sound] main BGM");
    }

    public void PlaySound(ushort id)
    {
        Debug.Log("[Sound] " + id);
    }
}
