using System;

// What the network layer reads of the signed-in player.
public interface IMobileNetInfo
{
    string Account { get; set; }
    string PassWord { get; }
    int PlayerID { get; set; }
    int UserID { get; set; }
    string Token { get; set; }
    int ProtoSerial { get; set; }
    string IP { get; set; }
    int PORT { get; set; }
    DateTime ServerTime { get; set; }
}
