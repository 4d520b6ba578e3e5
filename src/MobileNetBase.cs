using UnityEngine;

// The client side of the game's connection: requests go to the server in order, and each frame's
// Update hands the answers that came in to OnAnswer.
public abstract class MobileNetBase
{
    public delegate void OnLoginGameDelegate(eLoginType type);
    public delegate void OnBindGameDelegate(eLoginType type);

    private IGameServer _Server;

    // The server reached; the in-process stand-in unless another one is set.
    public IGameServer Server
    {
        get
        {
            if (this._Server == null)
            {
                this._Server = new GameServer();
            }
            return this._Server;
        }
        set { this._Server = value; }
    }

    // The signed-in player's connection data (account, serial, address, server time).
    protected IMobileNetInfo NetInfo
    {
        get { return Main.SaveData; }
    }

    // True while a request waits for its answer.
    public bool IsBusy
    {
        get { return this._Server != null && this._Server.Pending > 0; }
    }

    protected void Send(string code, params object[] args)
    {
        this.NetInfo.ProtoSerial++;
        this.Server.Send(code, args);
    }

    // Answers to requests sent while handling these wait for the next frame.
    public void Update()
    {
        for (int n = this.IsBusy ? this._Server.Pending : 0; n > 0; n--)
        {
            string code;
            object[] answer;
            if (!this._Server.Receive(out code, out answer))
            {
                break;
            }
            if (answer == null)
            {
                Debug.LogWarning("Server refused " + code);
                continue;
            }
            this.OnAnswer(code, answer);
        }
    }

    protected abstract void OnAnswer(string code, object[] answer);
}
