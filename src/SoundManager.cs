using UnityEngine;

// The device has no speaker here: a play logs and is remembered.
public class SoundManager
{
    private static SoundManager s_Instance;

    public bool MainBGMPlaying;
    public ushort LastSoundID;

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
        this.MainBGMPlaying = true;
        Debug.Log("[Sound] main BGM");
    }

    public void PlaySound(ushort id)
    {
        this.LastSoundID = id;
        Debug.Log("[Sound] " + id);
    }
}
