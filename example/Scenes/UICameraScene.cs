// Builder of the "UI_Camera" scene: the prince camera's window, under its root GO_OujiCameraController.
using UnityEngine;
using UnityEngine.UI;

public static class UICameraScene
{
    public static void Build()
    {
        GameObject root = new GameObject("GO_OujiCameraController");
        OujiCameraController controller = root.AddComponent<OujiCameraController>();
        // Unity runs the controller's Awake and OnEnable inside AddComponent, so window is still
        // unset then and is only assigned here.
        controller.window = new GameObject("CameraWindow");
        controller.window.transform.SetParent(root.transform, false);
        controller.window.AddComponent<Canvas>();
        GameObject view = new GameObject("View");
        view.transform.SetParent(controller.window.transform, false);
        view.AddComponent<RawImage>();
        // The close key icon is placed under the window's transform, beside the View.
        GamePauseParts.KeyIcon(controller.window.transform, MyGame.InputStatus.KeyMap.B, "Close");
    }
}
