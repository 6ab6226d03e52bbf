/*
 * Lobby scene root; all of its behavior comes from SceneBase.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BonsaiFramework;

public class SceneLobby : SceneBase 
{
	
}
