// Stands in for the store/billing and device glue (in-app billing, market, mail, local notifications):
// purchases answer unpaid; market, mail and notifications are printed, not sent.
using System;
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
	/// Left unpaid: no PurchaseItemResult is sent.
	/// </summary>
	void PurchaseItem(string sku)
	{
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
		Console.WriteLine("[market] " + bundleIdentifier);
	}

	public void SendMail(string subject, string body)
	{
		Console.WriteLine("[mail] " + subject + ": " + body);
	}

	public void ScheduleLocalNotification(string title, string message, int seconds)
	{
		Console.WriteLine("[notification] in " + seconds + " s: " + title + ": " + message);
	}

	public void CancelAllLocalNotifications()
	{
		Console.WriteLine("[notification] cancel all");
	}
}
