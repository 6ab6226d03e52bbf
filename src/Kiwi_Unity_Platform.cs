/*
 * Serializable pairing of a runtime platform with an app id string.
 */
using UnityEngine;

[System.Serializable]
public class Kiwi_Unity_Platform 
{
	public RuntimePlatform platform = RuntimePlatform.Android;
	public string appID = string.Empty;
}
