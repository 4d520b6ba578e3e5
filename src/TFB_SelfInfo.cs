/*
 * Holds the player's own profile: a string ID and a 64-bit ID, name, avatar link and texture, and
 * a verified value kept as text.
 */
using UnityEngine;

public class TFB_SelfInfo
{
    public string ID { get; set; }
    public long ID64 { get; set; }
    public string Name { get; set; }
    public string AvatarURL { get; set; }
    public string Verified { get; set; }
    public Texture2D Avatar { get; set; }
}
