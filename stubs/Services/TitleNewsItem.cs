// Stands in for PlayFab's TitleNewsItem (one title news entry, read from title_data.json's "News").
using System;

public class TitleNewsItem
{
	public string Title = string.Empty;
	public string Body = string.Empty;
	public DateTime Timestamp;
}
