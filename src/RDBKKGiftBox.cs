/*
 * Records each player ID at most once, so a second gift to the same player adds nothing.
 */
using System.Collections.Generic;

// Players already sent a gift.
public class RDBKKGiftBox
{
    public List<int> PlayerID = new List<int>();

    public void AddGift(int playerID)
    {
        if (!this.PlayerID.Contains(playerID))
        {
            this.PlayerID.Add(playerID);
        }
    }
}
