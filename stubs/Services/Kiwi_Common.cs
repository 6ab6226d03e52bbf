// Stands in for the store/billing and device glue (in-app billing, market, mail, local notifications):
// purchases answer unpaid; market, mail and notifications are recorded and printed, not sent.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Kiwi_Common : MonoBehaviour
{
	public enum EVENT
	{
		InAppConnect,
		InAppInventoryLoaded,
		PurchaseItem,
		PurchaseItemResult,
		RestoreItem,
	}

	public static Kiwi_Common Instance { get; private set; }

	// Inspector values (the scene table sets them).
	public int client_version;
	public string bundleIdentifier;

	// What was asked of the device, in order.
	public List<(string subject, string body)> mails = new List<(string subject, string body)>();
	public List<string> markets = new List<string>();
	public List<(string title, string message, int seconds)> notifications = new List<(string title, string message, int seconds)>();
	public int notification_cancel_count;
	public List<string> purchases = new List<string>();

	bool is_inapp_connected;

	void Awake()
	{
		Instance = this;
		EventManager.AddListener(EVENT.InAppConnect, InAppConnect);
		EventManager.AddListener<string>(EVENT.PurchaseItem, PurchaseItem);
		EventManager.AddListener(EVENT.RestoreItem, RestoreItem);
	}

	public bool IsInAppConnected()
	{
		return is_inapp_connected;
	}

	void InAppConnect()
	{
		is_inapp_connected = true;
		EventManager.Broadcast(EVENT.InAppInventoryLoaded, true);
	}

	/// <summary>
	/// Recorded and left unpaid: no PurchaseItemResult is sent.
	/// </summary>
	void PurchaseItem(string sku)
	{
		purchases.Add(sku);
		Console.WriteLine("[billing] purchase " + sku + ": unpaid");
	}

	void RestoreItem()
	{
		Console.WriteLine("[billing] restore: nothing to restore");
	}

	/// <summary>
	/// Completes a purchase as the store would. For a test's own call only: nothing in the game,
	/// the start or a setting calls it.
	/// </summary>
	public void CompletePurchase(string sku)
	{
		EventManager.Broadcast(EVENT.PurchaseItemResult, sku);
	}

	public void OpenMarket()
	{
		markets.Add(bundleIdentifier);
		Console.WriteLine("[market] " + bundleIdentifier);
	}

	public void SendMail(string subject, string body)
	{
		mails.Add((subject, body));
		Console.WriteLine("[mail] " + subject + ": " + body);
	}

	public void ScheduleLocalNotification(string title, string message, int seconds)
	{
		notifications.Add((title, message, seconds));
		Console.WriteLine("[notification] in " + seconds + " s: " + title + ": " + message);
	}

	/// <summary>
	/// Drops the scheduled notifications.
	/// </summary>
	public void CancelAllLocalNotifications()
	{
		notifications.Clear();
		notification_cancel_count++;
		Console.WriteLine("[notification] cancel all");
	}
}
