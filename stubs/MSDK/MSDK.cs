// Stand-in for the publisher's mobile SDK (MSDK): init and sign-in callback, store (catalogue.json beside it, purchases unpaid unless a test says so), analytics and local notifications (recorded and logged).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class MSDK
{
	public enum msdk_Status { MSDK_NONE, MSDK_SUCCESS, MSDK_FAILED }
	public enum msdk_Result { MSDK_SUCCESS, MSDK_FAILED, MSDK_NOTHING_TO_RESTORE }
	public enum msdk_Mode { MSDK_LIVE_MODE, MSDK_ON_UAT_MODE, msdk_Mode_Prod }
	[Flags] public enum msdk_Service { msdk_Service_RUNNINGSESSION = 1, msdk_Service_CUSTOM_EVENT = 2, MSDK_SERVICE_FLURRY = 4 }
	public enum msdk_CalendarUnit { MSDK_DAY, MSDK_WEEK }
	public enum msdk_ProductStatus { PRODUCT_NOT_PURCHASED, PRODUCT_PURCHASED_AND_NOT_ACKNOWLEDGED }
	// Unpaid is the default value.
	public enum msdk_TransactionStatus { TRANSACTION_FAILED, TRANSACTION_COMPLETED }

	public class msdk_InitializationFields
	{
		public msdk_Mode mode;
		public int minLogLevel;
		public string sqliteKey;
		public IntPtr vm;
		public IntPtr androidActivity;
		public string googlePlayDeveloperPublicKey;
	}

	public struct msdk_StoreItem { public uint itemId; public uint amount; }
	public struct msdk_StorePromo { public string startDate, endDate; public float percentageBonus; public string description; }
	public struct msdk_IAPProduct
	{
		public float m_price;
		public string m_formattedPrice, m_localizedTitle, m_localCurrency, m_productIdentifier, m_ubiTransactionId;
		public msdk_ProductStatus m_productStatus;
	}
	/// <summary>A struct, so an item that was not found equals new msdk_PrimaryStoreItem() (Store.cs compares so).</summary>
	public struct msdk_PrimaryStoreItem
	{
		public uint itemId;
		public msdk_IAPProduct storePack;
		public msdk_StoreItem[] gettings;
		public msdk_StorePromo[] promos;
	}
	public struct msdk_PrimaryPurchaseResult { public uint itemId; public msdk_TransactionStatus transactionStatus; }

	/// <summary>An opaque handle in the SDK; here it keeps what was set on it.</summary>
	public class msdk_LocalNotification
	{
		public string Title { get; internal set; }
		public string Body { get; internal set; }
		public string Icon { get; internal set; }
		public uint FireTime { get; internal set; }
		public msdk_CalendarUnit? Repeat { get; internal set; }
	}

	public delegate void AuthCallback(string token, string ticket, int errorCode, string errorMessage, IntPtr facade);
	public delegate void PushCallback(string notifications, int indexLaunched);

	/// <summary>One event as sent: its name, its parameters and the services it went to (0 for TrackCustomEvt).</summary>
	public class Event
	{
		public string Name;
		public Dictionary<string, object> Parameters;
		public msdk_Service Services;
	}

	/// <summary>The stand-in's own state and the hooks a test may call. Nothing in the game calls these.</summary>
	public static class StandIn
	{
		public static readonly List<Event> Events = new List<Event>();
		/// <summary>Every notification ever scheduled; Scheduled holds those not cancelled yet.</summary>
		public static readonly List<msdk_LocalNotification> Notifications = new List<msdk_LocalNotification>();
		public static readonly List<msdk_LocalNotification> Scheduled = new List<msdk_LocalNotification>();
		public static readonly List<msdk_StoreItem> Credited = new List<msdk_StoreItem>();
		public static readonly List<msdk_StoreItem> Consumed = new List<msdk_StoreItem>();
		public static readonly List<msdk_PrimaryPurchaseResult> Purchases = new List<msdk_PrimaryPurchaseResult>();
		/// <summary>"live" or "uat" once Analytics_ActivateDNA[OnUAT] ran.</summary>
		public static string DnaTarget { get; internal set; }
		public static bool Initialized { get; internal set; }
		public static string CataloguePath { get; set; } = Path.Combine(AppContext.BaseDirectory, "MSDK", "catalogue.json");

		internal static uint? nextPaid;

		/// <summary>The next purchase answers paid if it is of itemId; after that one purchase, purchases are unpaid again.</summary>
		public static void SetNextPurchasePaid(uint itemId) { nextPaid = itemId; }

		internal static uint? unacknowledged;

		/// <summary>At the next store init the pack itemId is reported purchased but not acknowledged; later inits report it not purchased.</summary>
		public static void SetPurchasedNotAcknowledged(uint itemId) { unacknowledged = itemId; }

		/// <summary>Forgets all state (for tests sharing one process).</summary>
		public static void Reset()
		{
			Events.Clear(); Notifications.Clear(); Scheduled.Clear(); Credited.Clear(); Consumed.Clear(); Purchases.Clear();
			DnaTarget = null; Initialized = false; nextPaid = unacknowledged = null;
			authCallback = null; pushCallback = null; storeInit = null; catalogue = null; restore = null;
			purchases.Clear(); pendingParams.Clear();
		}
	}

	/// <summary>A request in flight: the first status poll answers MSDK_NONE, later ones its outcome.</summary>
	class Request
	{
		public bool polled;
		public msdk_Status outcome;
		public msdk_Status Poll()
		{
			if (!polled) { polled = true; return msdk_Status.MSDK_NONE; }
			return outcome;
		}
	}

	static AuthCallback authCallback;
	static PushCallback pushCallback;
	static Request storeInit, restore;
	static msdk_PrimaryStoreItem[] catalogue;
	static readonly Dictionary<uint, (Request request, msdk_PrimaryPurchaseResult result)> purchases = new Dictionary<uint, (Request, msdk_PrimaryPurchaseResult)>();
	static readonly Dictionary<string, Dictionary<string, object>> pendingParams = new Dictionary<string, Dictionary<string, object>>();

	static void Log(string text) { UnityEngine.Debug.Log("[MSDK] " + text); }

	// Init and sign-in

	public static void InitializationFields_Init(msdk_InitializationFields fields)
	{
		if (fields == null)
			return;
		fields.mode = msdk_Mode.MSDK_LIVE_MODE;
		fields.minLogLevel = 0;
		fields.sqliteKey = fields.googlePlayDeveloperPublicKey = "";
		fields.vm = fields.androidActivity = IntPtr.Zero;
	}

	public static void Ubiservices_ConfigureSDK(string buildId, string psnId, string xblId) { Log("ConfigureSDK " + buildId); }

	/// <summary>The callback runs once, without error, when the SDK is ready: at msdk_Init, or now if that already ran.</summary>
	public static void Ubiservices_RegisterAuthCallback(AuthCallback callback)
	{
		authCallback = callback;
		if (StandIn.Initialized)
			FireAuth();
	}

	static void FireAuth()
	{
		AuthCallback cb = authCallback;
		authCallback = null;
		if (cb != null)
			cb("", "", 0, "", IntPtr.Zero);
	}

	public static void msdk_Init(msdk_InitializationFields fields)
	{
		Log("Init mode " + (fields == null ? "?" : fields.mode.ToString()));
		StandIn.Initialized = true;
		FireAuth();
	}

	public static void msdk_Uninit() { Log("Uninit"); StandIn.Initialized = false; }

	public static msdk_Status msdk_StatusInit() { return StandIn.Initialized ? msdk_Status.MSDK_SUCCESS : msdk_Status.MSDK_NONE; }

	public static string DeviceCountryCode()
	{
		string code = Environment.GetEnvironmentVariable("MSDK_COUNTRY_CODE");
		return string.IsNullOrEmpty(code) ? "US" : code;
	}

	// Store

	public static void Store_CallInit()
	{
		storeInit = new Request();
		catalogue = LoadCatalogue();
		StandIn.unacknowledged = null;
		storeInit.outcome = catalogue != null ? msdk_Status.MSDK_SUCCESS : msdk_Status.MSDK_FAILED;
	}

	public static msdk_Status Store_StatusInit() { return storeInit == null ? msdk_Status.MSDK_FAILED : storeInit.Poll(); }

	public static msdk_Result Store_ResultInit() { return catalogue != null ? msdk_Result.MSDK_SUCCESS : msdk_Result.MSDK_FAILED; }

	/// <summary>A copy of the catalogue (an empty array before the store is initialised).</summary>
	public static msdk_PrimaryStoreItem[] Store_PrimaryStore()
	{
		return catalogue == null ? new msdk_PrimaryStoreItem[0] : (msdk_PrimaryStoreItem[])catalogue.Clone();
	}

	static msdk_PrimaryStoreItem[] LoadCatalogue()
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(StandIn.CataloguePath)))
			{
				List<msdk_PrimaryStoreItem> items = new List<msdk_PrimaryStoreItem>();
				uint currency = doc.RootElement.GetProperty("currencyItemId").GetUInt32();
				foreach (JsonElement p in doc.RootElement.GetProperty("packs").EnumerateArray())
				{
					List<msdk_StorePromo> promos = new List<msdk_StorePromo>();
					if (p.TryGetProperty("promos", out JsonElement ps))
						foreach (JsonElement pr in ps.EnumerateArray())
							promos.Add(new msdk_StorePromo { startDate = pr.GetProperty("startDate").GetString(), endDate = pr.GetProperty("endDate").GetString(),
								percentageBonus = pr.GetProperty("percentageBonus").GetSingle(), description = pr.GetProperty("description").GetString() });
					items.Add(new msdk_PrimaryStoreItem
					{
						itemId = p.GetProperty("itemId").GetUInt32(),
						storePack = new msdk_IAPProduct
						{
							m_price = p.GetProperty("price").GetSingle(),
							m_formattedPrice = p.GetProperty("formattedPrice").GetString(),
							m_localizedTitle = p.GetProperty("title").GetString(),
							m_localCurrency = p.GetProperty("currency").GetString(),
							m_productIdentifier = p.GetProperty("productId").GetString(),
							m_ubiTransactionId = "",
							m_productStatus = p.GetProperty("itemId").GetUInt32() == StandIn.unacknowledged ? msdk_ProductStatus.PRODUCT_PURCHASED_AND_NOT_ACKNOWLEDGED : msdk_ProductStatus.PRODUCT_NOT_PURCHASED,
						},
						gettings = new[] { new msdk_StoreItem { itemId = currency, amount = p.GetProperty("amount").GetUInt32() } },
						promos = promos.ToArray(),
					});
				}
				Log("Store catalogue: " + items.Count + " items from " + StandIn.CataloguePath);
				return items.ToArray();
			}
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is FormatException)
		{
			Log("Store catalogue unreadable: " + e.Message);
			return null;
		}
	}

	public static void Store_CallBuyPrimaryItem(msdk_PrimaryStoreItem item)
	{
		bool known = catalogue != null && Array.Exists(catalogue, c => c.itemId == item.itemId);
		bool paid = known && StandIn.nextPaid == item.itemId;
		StandIn.nextPaid = null;
		msdk_PrimaryPurchaseResult result = new msdk_PrimaryPurchaseResult { itemId = item.itemId,
			transactionStatus = paid ? msdk_TransactionStatus.TRANSACTION_COMPLETED : msdk_TransactionStatus.TRANSACTION_FAILED };
		purchases[item.itemId] = (new Request { outcome = known ? msdk_Status.MSDK_SUCCESS : msdk_Status.MSDK_FAILED }, result);
		StandIn.Purchases.Add(result);
		Log("Buy " + item.itemId + ": " + result.transactionStatus);
	}

	public static msdk_Status Store_StatusBuyPrimaryItem(msdk_PrimaryStoreItem item)
	{
		return purchases.TryGetValue(item.itemId, out var p) ? p.request.Poll() : msdk_Status.MSDK_FAILED;
	}

	public static msdk_PrimaryPurchaseResult Store_ResultBuyPrimaryItem(msdk_PrimaryStoreItem item)
	{
		return purchases.TryGetValue(item.itemId, out var p) ? p.result : new msdk_PrimaryPurchaseResult { itemId = item.itemId };
	}

	public static void Store_ReleaseBuyPrimaryItem(msdk_PrimaryStoreItem item) { purchases.Remove(item.itemId); }

	public static void Store_CallRestoreItems() { restore = new Request { outcome = msdk_Status.MSDK_SUCCESS }; }
	public static msdk_Status Store_StatusRestoreItems() { return restore == null ? msdk_Status.MSDK_FAILED : restore.Poll(); }
	/// <summary>Diamond packs are consumed when bought, so there is never anything to restore.</summary>
	public static msdk_Result Store_ResultRestoreItems() { return msdk_Result.MSDK_NOTHING_TO_RESTORE; }
	public static void Store_ReleaseRestoreItems() { restore = null; }

	public static void Store_CreditItem(msdk_StoreItem item) { StandIn.Credited.Add(item); Log("Credit " + item.itemId + " x" + item.amount); }
	public static void Store_ConsumeItem(msdk_StoreItem item) { StandIn.Consumed.Add(item); Log("Consume " + item.itemId + " x" + item.amount); }

	// Analytics

	public static void Analytics_ActivateDNA() { StandIn.DnaTarget = "live"; Log("DNA live"); }
	public static void Analytics_ActivateDNAOnUAT() { StandIn.DnaTarget = "uat"; Log("DNA uat"); }

	public static void Analytics_TrackCustomEvt(string name, Dictionary<string, string> parameters, bool flush)
	{
		Dictionary<string, object> copy = new Dictionary<string, object>();
		if (parameters != null)
			foreach (KeyValuePair<string, string> kv in parameters)
				copy[kv.Key] = kv.Value;
		Record(name, copy, 0);
	}

	public static void Analytics_AddEventParameter(string evt, string key, string value) { AddParameter(evt, key, value); }
	public static void Analytics_AddEventParameterInt(string evt, string key, int value) { AddParameter(evt, key, value); }
	public static void Analytics_AddEventParameterFloat(string evt, string key, float value) { AddParameter(evt, key, value); }

	static void AddParameter(string evt, string key, object value)
	{
		evt = evt ?? "";
		if (!pendingParams.TryGetValue(evt, out Dictionary<string, object> ps))
			pendingParams[evt] = ps = new Dictionary<string, object>();
		ps[key ?? ""] = value;
	}

	/// <summary>Sends the event with the parameters added under its name since the last send.</summary>
	public static void Analytics_SendEventOnService(string evt, bool flush, msdk_Service services)
	{
		evt = evt ?? "";
		pendingParams.Remove(evt, out Dictionary<string, object> ps);
		Record(evt, ps ?? new Dictionary<string, object>(), services);
	}

	static void Record(string name, Dictionary<string, object> parameters, msdk_Service services)
	{
		StandIn.Events.Add(new Event { Name = name ?? "", Parameters = parameters, Services = services });
		List<string> parts = new List<string>();
		foreach (KeyValuePair<string, object> kv in parameters)
			parts.Add(kv.Key + "=" + kv.Value);
		Log("Event " + name + " [" + services + "] " + string.Join(", ", parts));
	}

	// Local notifications

	public static void Notification_RegisterCallbackForPush(PushCallback callback) { pushCallback = callback; }

	public static void Notification_CancelAllLocalNotifications() { StandIn.Scheduled.Clear(); Log("Notifications cancelled"); }

	public static msdk_LocalNotification Notification_CreateLocalNotification() { return new msdk_LocalNotification(); }
	public static void Notification_SetTitle(msdk_LocalNotification n, string title) { if (n != null) n.Title = title; }
	public static void Notification_SetBody(msdk_LocalNotification n, string body) { if (n != null) n.Body = body; }
	public static void Notification_SetIcon(msdk_LocalNotification n, string icon) { if (n != null) n.Icon = icon; }
	public static void Notification_SetFireTime(msdk_LocalNotification n, uint seconds) { if (n != null) n.FireTime = seconds; }
	public static void Notification_SetRepeatInterval(msdk_LocalNotification n, msdk_CalendarUnit unit) { if (n != null) n.Repeat = unit; }

	public static void Notification_ScheduleLocal(msdk_LocalNotification n)
	{
		if (n == null)
			return;
		StandIn.Notifications.Add(n);
		StandIn.Scheduled.Add(n);
		Log("Notification in " + n.FireTime + " s" + (n.Repeat.HasValue ? " every " + n.Repeat : "") + ": " + n.Title + " / " + n.Body);
	}
}

namespace MSDKDataPacking
{
	/// <summary>The SDK's data-packing namespace; src only imports it.</summary>
	internal static class Namespace { }
}
