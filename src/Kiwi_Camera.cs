using UnityEngine;

/// <summary>
/// Persistent camera helper in the SceneManager scene. Each scene hands it the cameras that a
/// blurred popup would blur (blurTarget1 the scene camera, blurTarget2 the UI camera when there are
/// two).
/// </summary>
public class Kiwi_Camera : MonoBehaviour
{
    static Kiwi_Camera instance;
    public static Kiwi_Camera Instance { get { return instance; } }

    [HideInInspector]
    public Camera blurTarget1;
    [HideInInspector]
    public Camera blurTarget2;

    void Awake()
    {
        instance = this;
    }
}
