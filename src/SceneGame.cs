/*
 * Scene root that, after base setup, loads every sprite in the Resources folders Images/Monster
 * and Images/Dungeon.
 */
using UnityEngine;
using BonsaiFramework;
using UnityEngine.SceneManagement;

public class SceneGame : SceneBase 
{
    public override void Awake()
    {
        base.Awake();
        Resources.LoadAll<Sprite>("Images/Monster");		
		Resources.LoadAll<Sprite>("Images/Dungeon");
    }
}
