using UnityEngine;

/// <summary>
/// A menu object under a scene manager's MENU root; the manager shows one menu at a time.
/// </summary>
public class MenuBase : MonoBehaviour
{
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
