/*
 * Sells and grants in-app products through Unity Purchasing on Google Play. One persistent
 * instance registers the Inspector-set product IDs at start. BuyProductID sends purchases out, and
 * the results come back asynchronously through the IStoreListener callbacks. ProcessPurchase
 * either posts the Android receipt to a validation server first or grants at once.
 * handlePurchaseSuccess then maps the product ID to rewards, saving, analytics and a sound. Two
 * shared flags steer this: checkReceipt selects validation, and isBuy marks a buy started here so
 * that only those buys are tracked. The loading block is shown when a request starts and hidden
 * again when it ends.
 */
using System;
using System.Collections;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Percent;
using Percent.Event;

public class IapManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// BuyProductID sets this true and the restore entry points set it false. ProcessPurchase reads
	/// it to decide whether the receipt goes to the server before granting.
	/// </summary>
	bool checkReceipt = false;
	/// <summary>
	/// Taken from the same GameObject in Awake; purchases are reported to it only when it exists.
	/// </summary>
	private PercentTracker percentTracker;

	/// <summary>
	/// Store product IDs set in the Inspector. Each is registered with Google Play under the same
	/// ID string.
	/// </summary>
	[Header("etc")]
	public string inapp_no_ads;
	public string inapp_coin_double;
	public string inapp_pack_00;	/// 그래픽카드
	public string inapp_pack_01;  /// cpu
	public string inapp_pack_02;  /// ram

	/// <summary>
	/// BuyRuby's index 0 to 4 selects one of these IDs, and GiveRuby receives the same index.
	/// </summary>
	[Header("ruby")]
	public string inapp_diamond_00;
	public string inapp_diamond_01;
	public string inapp_diamond_02;
	public string inapp_diamond_03;
	public string inapp_diamond_04;

	/// <summary>
	/// Static, so both outlive a destroyed duplicate instance. They stay null until OnInitialized,
	/// and OnApplicationQuit clears them.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	private static IapManager sInstance;

	public System.Action loadingBlockOn;
	public System.Action loadingBlockOff;

	/// <summary>
	/// Set just before InitiatePurchase, and reset after handlePurchaseSuccess or a server
	/// rejection. While it is false, handlePurchaseSuccess skips analytics and PercentTracker.
	/// </summary>
	private bool isBuy = false;

	/// <summary>
	/// Debug builds post to the dev address below instead of this one.
	/// </summary>
	private string receiptUrl 	 = "https://api.receipts.example/v3/receipt/validation";
	private string receiptDevUrl = "https://dev.receipts.example/v3/receipt/validation";

	private string gameID 	= string.Empty;
	/// <summary>
	/// This value is sent when UUIDLoader has no UUID.
	/// </summary>
	private string uuid 		= "0000";

	public static IapManager Instance 
	{
		get { return sInstance; }
		private set {}
	}

	private void Awake()
	{
		// Keeps only the first instance alive across scenes; later copies destroy their whole
		// GameObject.
		if(sInstance == null)
		{
			percentTracker = gameObject.GetComponent<PercentTracker>();

			sInstance = this;

			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	private void Start () {
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null) InitializePurchasing();

		// Points the loading block at the front UI's in-app overlay; every caller checks these for
		// null first.
		loadingBlockOn = new System.Action(FrontUI.Instance.InAppLoadingOn);
		loadingBlockOff = new System.Action(FrontUI.Instance.InAppLoadingOff);
	}

	public void InitializePurchasing() {
		// If we have already connected to Purchasing ...
		if (IsInitialized()) {
			Debug.Log("init return");
			return;
		}

		// Every product must be added here before Initialize, or WithID cannot find it later.
		// Rubies and packs are consumable so they can be bought again, while no-ads and
		// coin-double are non-consumable.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct(inapp_no_ads, ProductType.NonConsumable, new IDs{
				{ inapp_no_ads, GooglePlay.Name },
			});

		builder.AddProduct(inapp_coin_double, ProductType.NonConsumable, new IDs{
				{ inapp_coin_double, GooglePlay.Name },
			});

		builder.AddProduct(inapp_diamond_01, ProductType.Consumable, new IDs{
				{ inapp_diamond_01, GooglePlay.Name },
			});

		builder.AddProduct(inapp_diamond_02, ProductType.Consumable, new IDs{
				{ inapp_diamond_02, GooglePlay.Name },
			});

		builder.AddProduct(inapp_diamond_03, ProductType.Consumable, new IDs{
				{ inapp_diamond_03, GooglePlay.Name },
			});

		builder.AddProduct(inapp_diamond_04, ProductType.Consumable, new IDs{
				{ inapp_diamond_04, GooglePlay.Name },
			});

		builder.AddProduct(inapp_diamond_00, ProductType.Consumable, new IDs{
				{ inapp_diamond_00, GooglePlay.Name },
			});

		builder.AddProduct(inapp_pack_01, ProductType.Consumable, new IDs{
				{ inapp_pack_01, GooglePlay.Name },
			});

		builder.AddProduct(inapp_pack_02, ProductType.Consumable, new IDs{
				{ inapp_pack_02, GooglePlay.Name },
			});

		builder.AddProduct(inapp_pack_00, ProductType.Consumable, new IDs{
				{ inapp_pack_00, GooglePlay.Name },
			});

	  builder.Configure<IGooglePlayConfiguration>().SetPublicKey("GOOGLE_PLAY_PUBLIC_KEY");

		// Initialization is asynchronous and reports through OnInitialized or OnInitializeFailed.
		// A buy made before that logs "Not initialized" and closes the loading block.
		UnityPurchasing.Initialize(this, builder);
	}
	
	private bool IsInitialized()
	{
		Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null));
		Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null));
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	public void BuyNoADS()
	{
		BuyProductID(inapp_no_ads);
	}

	public void BuyCoinDouble()
	{
		BuyProductID(inapp_coin_double);
	}

	/// <summary>
	/// Indexes outside 0 to 2 do nothing and never show the loading block.
	/// </summary>
	public void BuyPackage(int num)
	{		
		switch (num)
		{
			case 0:
				BuyProductID(inapp_pack_00);
				break;

			case 1:
				BuyProductID(inapp_pack_01);
				break;

			case 2:
				BuyProductID(inapp_pack_02);
				break;
		}
	}

	/// <summary>
	/// Indexes outside 0 to 4 do nothing and never show the loading block.
	/// </summary>
	public void BuyRuby(int num)
	{
		switch (num)
		{
			case 0:
				BuyProductID(inapp_diamond_00);
				break;
			case 1:
				BuyProductID(inapp_diamond_01);
				break;			
			case 2:
				BuyProductID(inapp_diamond_02);
				break;			
			case 3:
				BuyProductID(inapp_diamond_03);
				break;			
			case 4:
				BuyProductID(inapp_diamond_04);
				break;			
		}
	}


	void BuyProductID(string productId)
	{
		// The game ID and UUID are refreshed again in sendPostReceipt, which is where they are
		// sent.
		gameID = Config.GAME_ID.ToString();

		if (UUIDLoader.hasUUID())
		{
			uuid   = UUIDLoader.tryGetUUID();
		}

		// Marks the coming ProcessPurchase as a fresh buy that goes through server validation.
		checkReceipt = true;

		// The block goes up before any check, so every failure branch below takes it down again.
		if(loadingBlockOn != null) loadingBlockOn();

		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.

				isBuy = true;
				// The outcome arrives later, in ProcessPurchase on success or OnPurchaseFailed
				// otherwise.
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				if(loadingBlockOff != null) loadingBlockOff();
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
			if(loadingBlockOff != null) loadingBlockOff();
		}
	}
	
	/// <summary>
	/// Shows the loading block for one second through RestoreCheck, then clears the purchasing
	/// transaction log. Errors from clearing are only logged.
	/// </summary>
	public void MakeAndroidRestore()
	{
		RestoreCheck();
		try
		{
			UnityPurchasing.ClearTransactionLog();
		}
		catch (System.Exception e)
		{
			Debug.Log(e);			
		}
	}

	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// Items restored this way are granted directly, without server validation.
		checkReceipt = false;
		
		if(loadingBlockOn != null) loadingBlockOn();

		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			if(loadingBlockOff != null) loadingBlockOff();
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

				// The flag only reports whether the restore request finished. Each restored item
				// arrives separately through ProcessPurchase.
				if (result)
				{					
					AudioManager.Instance.PlaySFX("ui_inapp_buy");
					Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");

					if(loadingBlockOff != null) loadingBlockOff();
				}
				else
				{
					Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");
					if(loadingBlockOff != null) loadingBlockOff();
				}
			});
		} 
		else 
		{
			if(loadingBlockOff != null) loadingBlockOff();
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	/// <summary>
	/// Switches to direct granting and shows the loading block for one fixed second; no store
	/// request is made here.
	/// </summary>
	public void RestoreCheck()
	{
		checkReceipt = false;

		if(loadingBlockOn != null) loadingBlockOn();
		StartCoroutine(RestoreCheckDirection());
	}

	IEnumerator RestoreCheckDirection()
	{
		yield return new WaitForSeconds(1f);

		if(loadingBlockOff != null) loadingBlockOff();
	}

	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Once both are set, IsInitialized returns true and buys can proceed.
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}


	/// <summary>
	/// Only closes the block and logs. IsInitialized stays false, so later buys fail with "Not
	/// initialized".
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		if(loadingBlockOff != null) loadingBlockOff();
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Returns Complete at once, so the store treats the transaction as finished. In validation
	/// mode the grant happens later, inside the coroutine.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (checkReceipt == true)
		{
			StartCoroutine(sendPostReceipt(args));
		}
		else
		{
			handlePurchaseSuccess(args);
		}

		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Only closes the loading block; no reward is applied.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log("OnPurchaseFailed");
		if(loadingBlockOff != null) loadingBlockOff();
	}

	void OnApplicationQuit()
	{
		// Clearing the statics makes IsInitialized false, so a later start initializes again
		// instead of reusing old controllers.
		m_StoreController = null;
		m_StoreExtensionProvider = null;
	}

	/// <summary>
	/// Posts os, game ID, UUID and payload as a form and acts on the plain-text reply. "false"
	/// drops the purchase, while "true" or any other reply grants it.
	/// </summary>
	IEnumerator sendPostReceipt(PurchaseEventArgs args)
	{
		Debug.Log("Start receipt validation");

		string os = "android";
		// os is fixed to "android", so the payload is always built from a Google Play style
		// receipt.
		string payload = buildAndroidPayload(args);
		Debug.Log("receipt payload : " + payload);

		gameID = Config.GAME_ID.ToString();

		if (UUIDLoader.hasUUID())
		{
			uuid   = UUIDLoader.tryGetUUID();
		}

		WWWForm data = new WWWForm();
		data.AddField("os", os);
		data.AddField("gameId", gameID);
		data.AddField("uuid", uuid);
		data.AddField("payload", payload);
		
		string url 	= receiptUrl;
		Debug.Log ("url : " + url+data.data.ToString());

		// Debug builds switch to the dev server; the log line above still prints the live URL.
		if(Debug.isDebugBuild)
		{
			url 				= receiptDevUrl;
		}

		WWW www = new WWW(url, data);

		// Summing Time.deltaTime each frame gives roughly a 10 second limit. On timeout the
		// purchase is granted without an answer.
		float timer = 0f;
		while(!www.isDone)
		{
			if( timer > 10f)
			{
				Debug.Log("Receipt request time expired");
				handlePurchaseSuccess( args );

				www.Dispose();
				yield break;
			}
			timer += Time.deltaTime;
			yield return null;
		}
		
		// isDone is already true here, so this yield returns at once.
		yield return www;

		// Replies are compared as exact text, so "false " or any other content falls through to
		// the no-response branch and is granted.
		if (www.text.Equals("false"))
		{
			www.Dispose();
			// Reset here because handlePurchaseSuccess, which normally resets isBuy and closes the
			// block, is skipped on rejection.
			isBuy = false;
			if(loadingBlockOff != null) loadingBlockOff();
			yield break;
		}
		else if (www.text.Equals("true"))
		{
			Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
			handlePurchaseSuccess(args);
		}
		else
		{
			Debug.Log("Receipt validation No Response.");
			handlePurchaseSuccess( args );
		}

		www.Dispose();
	}

	/// <summary>
	/// Builds {"packageName":…,"productId":…,"token":…} by hand. The token is cut out of the raw
	/// receipt text.
	/// </summary>
	string buildAndroidPayload(PurchaseEventArgs args)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("{\"packageName\":\"");
		sb.Append(Application.identifier);
		sb.Append("\",\"productId\":\"");
		sb.Append(args.purchasedProduct.definition.id);
		sb.Append("\",\"token\":\"");
		
		string receipt = args.purchasedProduct.receipt;

		JSONObject m = JSONObject.Parse(receipt);
		string payload = m.GetString("Payload");

		Debug.Log("receipt: " + receipt);

		// Removing every backslash unescapes the nested purchase JSON so the token field becomes
		// plain text. Splitting on commas and keeping the last piece containing purchaseToken then
		// isolates it.
		string backslash = receipt.Replace("\\", string.Empty);
		string[] tokens = backslash.Split(',');
		string purchaseData = string.Empty;
		for (int i = 0; i < tokens.Length; i++)
		{
			if (tokens[i].Contains("purchaseToken"))
				purchaseData = tokens[i];
		}

		// Example: the piece "purchaseToken":"abc"}" first loses its prefix, then the trailing "}"
		// with quotes, leaving abc. If no piece matched, the token stays empty.
		purchaseData = purchaseData.Replace("\"purchaseToken\":\"", string.Empty);
		string purchaseToken = purchaseData.Replace("\"}\"", string.Empty);

		sb.Append(purchaseToken);
		sb.Append("\"}");
		
		Debug.Log("Payload: " + sb);

		return sb.ToString();
	}


	/// <summary>
	/// Compares the product ID ordinally against each configured ID and applies that product's
	/// reward. An unknown ID grants nothing and plays no sound, but the block still closes and
	/// isBuy is still reset.
	/// </summary>
	private void handlePurchaseSuccess(PurchaseEventArgs args)
	{
		bool isSuccess = true;

		// 광고 제거
		if (string.Equals(args.purchasedProduct.definition.id, inapp_no_ads, StringComparison.Ordinal))
		{
			// Saved immediately so the flag persists. SoldOutCheck refreshes the store only while
			// UI_Store exists.
			PlayerInfo.Instance.myData.isRemoveADS = true;
			PlayerInfo.Instance.SaveData();

			if (UI_Store.Instance != null)
			{
				UI_Store.Instance.SoldOutCheck();	
			}

			if(isBuy == true)
			{
				// Analytics run only for buys started in this session; each product passes its own
				// fixed price string.
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "2.99", "NonConsume");	
			}
		}

		// 코인 2배
		else if (string.Equals(args.purchasedProduct.definition.id, inapp_coin_double, StringComparison.Ordinal))
		{
			PlayerInfo.Instance.myData.isCoinDouble = true;
			PlayerInfo.Instance.SaveData();			
			if (UI_Store.Instance != null)
			{
				UI_Store.Instance.SoldOutCheck();	
			}
			if(isBuy == true)
			{
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "2.99", "NonConsume");	
			}
		}

		// 루비 구매
		else if (string.Equals(args.purchasedProduct.definition.id, inapp_diamond_00, StringComparison.Ordinal))
		{
			// The index passed matches BuyRuby's numbering for the same product.
			UI_Store.Instance.GiveRuby(0);

			if(isBuy == true)
			{
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "1.99", "Consume");	
			}
		}

		else if (string.Equals(args.purchasedProduct.definition.id, inapp_diamond_01, StringComparison.Ordinal))
		{
			UI_Store.Instance.GiveRuby(1);

			if(isBuy == true)
			{
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "4.99", "Consume");	
			}
		}

		else if (string.Equals(args.purchasedProduct.definition.id, inapp_diamond_02, StringComparison.Ordinal))
		{
			UI_Store.Instance.GiveRuby(2);

			if(isBuy == true)
			{
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "9.99", "Consume");	
			}
		}

		else if (string.Equals(args.purchasedProduct.definition.id, inapp_diamond_03, StringComparison.Ordinal))
		{
			UI_Store.Instance.GiveRuby(3);

			if(isBuy == true)
			{
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "21.99", "Consume");	
			}
		}

		else if (string.Equals(args.purchasedProduct.definition.id, inapp_diamond_04, StringComparison.Ordinal))
		{
			UI_Store.Instance.GiveRuby(4);

			if(isBuy == true)
			{
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "49.99", "Consume");	
			}	
		}
		
		// 패키지 - 그래픽 카드
		else if (string.Equals(args.purchasedProduct.definition.id, inapp_pack_00, StringComparison.Ordinal))
		{
			// Each pack grants rubies, coins and one weapon. An owned weapon gains 5 levels (level
			// 3 becomes 8), while an unowned one is only marked as owned.
			PlayerInfo.Instance.myData.starterPackBuy = true;

			UI_Store.Instance.AddRuby(200);
			UI_Store.Instance.AddCoin(50000);

			MyInventoryWeapon myInfo = InventoryManager.Instance.GetInventoryWeaponData(EWeapon.Lighter);

			if ((bool)myInfo.IsHave == true)
			{
				myInfo.level = (int)myInfo.level + 5;
			}
			else
			{
				myInfo.IsHave = true;
			}



			UI_Store.Instance.SoldOutCheck();	
			// Saving the inventory keeps the weapon's level or ownership change.
			InventoryManager.Instance.SaveData();

			if(isBuy == true)
			{
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "2.99", "Consume");	
			}		
		}

		// 패키지 - cpu
		else if (string.Equals(args.purchasedProduct.definition.id, inapp_pack_01, StringComparison.Ordinal))
		{
			UI_Store.Instance.AddRuby(650);
			UI_Store.Instance.AddCoin(200000);

			MyInventoryWeapon myInfo = InventoryManager.Instance.GetInventoryWeaponData(EWeapon.Triforce);

			if ((bool)myInfo.IsHave == true)
			{
				myInfo.level = (int)myInfo.level + 5;
			}
			else
			{
				myInfo.IsHave = true;
			}

			UI_Store.Instance.SoldOutCheck();	
			InventoryManager.Instance.SaveData();

			if(isBuy == true)
			{
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "9.99", "Consume");	
			}		
		}

		// 패키지 - 메모리
		else if (string.Equals(args.purchasedProduct.definition.id, inapp_pack_02, StringComparison.Ordinal))
		{
			UI_Store.Instance.AddRuby(1680);
			UI_Store.Instance.AddCoin(500000);			
			MyInventoryWeapon myInfo = InventoryManager.Instance.GetInventoryWeaponData(EWeapon.Lightning);

			if ((bool)myInfo.IsHave == true)
			{
				myInfo.level = (int)myInfo.level + 5;
			}
			else
			{
				myInfo.IsHave = true;
			}

			UI_Store.Instance.SoldOutCheck();	
			InventoryManager.Instance.SaveData();
	
			if(isBuy == true)
			{
				Startup.Instance.TrackRichEvent (args.purchasedProduct.definition.id, "19.99", "Consume");	
			}		
		}
		else
		{
			isSuccess = false;
			Debug.Log("PURCHASE FAILED");
		}

		// Closes the loading block for every product, matched or not.
		if(loadingBlockOff != null) loadingBlockOff();

		if(isSuccess)
		{
			AudioManager.Instance.PlaySFX("ui_inapp_buy");
			
			// Like the analytics calls, PercentTracker only hears about buys started here.
			if( isBuy == true && percentTracker != null )
			{
				percentTracker.triggerInAppPurchase( args.purchasedProduct.definition.id );
			}			
		}

		// Reset so a later restore or redelivered purchase is not tracked as a new buy.
		isBuy = false;
	}
}
