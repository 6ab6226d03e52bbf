/*
 * Splash script whose FinishSplash loads the scene named "SceneManager"; Start does nothing.
 */
using UnityEngine;
using BonsaiFramework;
using UnityEngine.SceneManagement;

public class SceneSplash : MonoBehaviour 
{
	void Start () 
    {
        
	}
		
	public void FinishSplash()
    {
        SceneManager.LoadScene("SceneManager");
    }
}
