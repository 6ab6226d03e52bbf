/*
 * Shows one unit in a raid team slot and tints it red after each hit. Update counts the tint down
 * by Defines.timeScale for 0.2 time units, then turns the sprite white again.
 */
using UnityEngine;

public class RaidUnitUI : UnitUI
{
    float damage_effect_timer = 0;
    float damage_effect_time = 0.2f;

    public override void SetUnit(UnitData data)
    {
        SetUnit(data, false, true, true, false);
        SetSelectUI(true);
        
        damage_effect_timer = 0;    
    }

    public void OnDamageEffect()
    {
        spr_unit.color = Color.red;
        damage_effect_timer = damage_effect_time;
    }

    void Update()
    {
        if(damage_effect_timer <= 0)
            return;

        damage_effect_timer -= Defines.timeScale;
        if(damage_effect_timer <= 0)
            spr_unit.color = Color.white;
    }
}
