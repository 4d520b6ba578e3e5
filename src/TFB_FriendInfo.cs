/*
 * Holds one friend's ID, name, avatar link and texture, and a message-block flag, and Clear resets
 * every field to null or false so the object can be reused.
 */
using UnityEngine;

public class TFB_FriendInfo
{
    public string ID { get; set; }
    public string Name { get; set; }
    public string AvatarURL { get; set; }
    public bool BlockMsg { get; set; }
    public Texture2D Avatar { get; set; }

    public void Clear()
    {
        this.ID = null;
        this.Name = null;
        this.AvatarURL = null;
        this.BlockMsg = false;
        this.Avatar = null;
    }
}
