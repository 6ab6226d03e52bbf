// Stands in for the video-ad SDK glue: the order of ad providers the server's "Video" title data gives.
using System.Collections.Generic;

public class KiwiVideo
{
	public enum KIND
	{
		UnityAds,
		AppLovin,
		AdColony,
	}

	public List<KIND> kind = new List<KIND>();
}
