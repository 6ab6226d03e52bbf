using UnityEngine;

/// <summary>
/// A "new" mark on the mission button: shown while a mission in the list is not yet claimed,
/// checked again on NewAlert.EVENT.UPDATE.
/// </summary>
public class NewAlert : MonoBehaviour
{
    public enum EVENT
    {
        UPDATE,
    }

    public GameObject go_new;

    void Awake()
    {
        EventManager.AddListener(EVENT.UPDATE, UpdateAlert);
    }

    void Start()
    {
        UpdateAlert();
    }

    void UpdateAlert()
    {
        go_new.SetActive(LobbyConfig.IsActiveMission() == false);
    }
}
