using UnityEngine;

// The scene's root objects that the game finds by name, with Main added as Unity would start it.
public static class HostScene
{
    public static void Build()
    {
        GameObject mainCamera = new GameObject("Main Camera");
        Camera cam = mainCamera.AddComponent<Camera>();
        cam.orthographicSize = Screen.height / 2f;
        mainCamera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -100f);
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = new GameObject("UI Root").transform;
        uiCamera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
        uiCamera.AddComponent<UICamera>();
        new GameObject("Render RootAlpha");
        new GameObject("Render Light");
        new GameObject("Render Sky");
        UICamera.fallThrough = new GameObject("Ground");
        new GameObject("Main").AddComponent<Main>();
    }
}
