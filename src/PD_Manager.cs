using UnityEngine;

// Drags the main camera over the city with the finger.
public class PD_Manager : IGameReStart
{
    private static PD_Manager s_Instance;
    private Vector2 _LastTouch;
    private bool _Touching;

    public static PD_Manager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new PD_Manager();
            }
            return s_Instance;
        }
    }

    public void GameReStart()
    {
        this.McIT_Init();
    }

    // Moves the camera against the touch's movement since the last call, so the ground follows the finger.
    public void MainCameraMove()
    {
        Camera cam = Camera.main;
        Vector2 touch = UICamera.lastTouchPosition;
        if (!this._Touching)
        {
            this.McStopChk();
        }
        Vector2 delta = touch - this._LastTouch;
        this._LastTouch = touch;
        if (cam == null || cam.pixelHeight == 0)
        {
            return;
        }
        float worldPerPixel = cam.orthographicSize * 2f / cam.pixelHeight;
        cam.transform.position -= new Vector3(delta.x * worldPerPixel, delta.y * worldPerPixel, 0f);
    }

    // A new touch stops the camera where it is and anchors the drag there.
    public void McStopChk()
    {
        this._LastTouch = UICamera.lastTouchPosition;
        this._Touching = true;
    }

    public void McIT_Init()
    {
        this._Touching = false;
        this._LastTouch = Vector2.zero;
    }
}
