/*
 * Serializable holder pairing a server choice with a title ID and secret key.
 */
using UnityEngine;

[System.Serializable]
public class PlayFabLink {
	public PlayFabBase.SERVER server;
	public string titleId = string.Empty;
	public string secretKey = string.Empty;
}
