/*
 * Raid scene root; all of its behavior comes from SceneBase.
 */
using UnityEngine;
using BonsaiFramework;
using UnityEngine.SceneManagement;

public class SceneRaid : SceneBase 
{    
}
