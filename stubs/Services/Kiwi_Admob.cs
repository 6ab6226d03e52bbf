// Stands in for the AdMob glue (banner and interstitial ads): shows nothing, keeps the banner state.
using UnityEngine;

public class Kiwi_Admob : MonoBehaviour
{
	public static Kiwi_Admob Instance { get; private set; }

	public bool is_banner;
	public int interstitial_count;

	void Awake()
	{
		Instance = this;
	}

	public void ShowInterstisialsBanner()
	{
		interstitial_count++;
	}

	public void RefreshBanner()
	{
		is_banner = true;
	}

	public void RemoveBanner()
	{
		is_banner = false;
	}
}
