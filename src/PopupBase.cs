using System;
using UnityEngine;

/// <summary>
/// A popup object under a scene manager's POPUP root. The manager opens and closes it; the popup
/// asks to be closed with ClosePopup so the manager's open list stays right.
/// </summary>
public class PopupBase : MonoBehaviour
{
    /// <summary>
    /// Called after the popup has been hidden.
    /// </summary>
    public Action<PopupBase> ActionClose;

    public bool isLock;
    public bool isOverlap;
    public bool is_blur;

    public bool isActive { get { return gameObject.activeSelf; } }

    public virtual void OpenPopup()
    {
    }

    public void Open()
    {
        gameObject.SetActive(true);
        OpenPopup();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (ActionClose != null)
            ActionClose(this);
    }

    /// <summary>
    /// Sends POPUP_CLOSE to the manager of the current scene, which removes the popup from its
    /// open list and calls Close.
    /// </summary>
    public void ClosePopup()
    {
        if (LobbyManager.Instance != null)
            EventManager.Broadcast<PopupBase>(LobbyManager.EVENT.POPUP_CLOSE, this);
        else if (GameManager.Instance != null)
            EventManager.Broadcast<PopupBase>(GameManager.EVENT.POPUP_CLOSE, this);
        else if (RaidManager.Instance != null)
            EventManager.Broadcast<PopupBase>(RaidManager.EVENT.POPUP_CLOSE, this);
    }

    /// <summary>
    /// Which variant to show (Popup_CPI: the offer wall); no popup here has variants, so it is not kept.
    /// </summary>
    public void SetCustom(string custom)
    {
    }
}
