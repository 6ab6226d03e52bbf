// Stands in for the AdMob glue (banner and interstitial ads): shows nothing.
using UnityEngine;

public class Kiwi_Admob : MonoBehaviour
{
	public static Kiwi_Admob Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void ShowInterstisialsBanner()
	{
	}

	public void RefreshBanner()
	{
	}

	public void RemoveBanner()
	{
	}
}
