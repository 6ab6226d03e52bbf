using UnityEngine;

/// <summary>
/// The lobby's currency bar: gold, gems and keys of the player, redrawn on GemUI.EVENT.UPDATE.
/// </summary>
public class GemUI : MonoBehaviour
{
    public enum EVENT
    {
        UPDATE,
    }

    public UILabel lb_gold;
    public UILabel lb_gem;
    public UILabel lb_key;

    void Awake()
    {
        EventManager.AddListener(EVENT.UPDATE, UpdateUI);
    }

    void Start()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        lb_gold.text = Defines.ReplacePrice((long)UserData.Instance.gold);
        lb_gem.text = Defines.ReplacePrice((int)UserData.Instance.gem);
        lb_key.text = Defines.ReplacePrice((int)UserData.Instance.key);
    }
}
