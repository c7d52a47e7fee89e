/*
 * A generic Unity IAP store listener that registers every product as consumable, starts purchases
 * and checks finished ones with a server. ProcessPurchase queues each purchase and returns
 * Pending. Update, pumped each frame, turns the queue into validation requests, and coroutines run
 * them on the Purchaser singleton. doValidation matches each response to a transaction recorded by
 * purchase token, checks its XOR code and hands it to the subclass. Subclasses provide the store
 * name, request builders and result handling; T provides the product ID table.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections;
using System.Collections.Generic;
using HDModel;


namespace Model {
	/// <summary>
	/// The new() constraint lets the constructor build the product table itself.
	/// </summary>
	public abstract class PurchaserUnityIAP<T> : PurchaserWorker, IStoreListener where T : Purchaser.IAPProductDesc, new() {
		protected class Transaction {
			public Product product;
			public int validationCode;
			public Transaction(Product p, int v) {
				product = p;
				validationCode = v;
			}

			/// <summary>
			/// Because XOR is its own inverse, a response passes only if the server returns the
			/// stored code XORed with the key.
			/// </summary>
			public bool isValidCode(int code) {
				const int key = 2015112803;
				
				return (code ^ key) == validationCode;
			}
		}

		/// <summary>
		/// Keyed by purchase token. Entries are added through addInProgressProducts and removed
		/// when a response names them.
		/// </summary>
		private Dictionary<string, Transaction> m_InProgressProducts;
		private List<PurchaseEventArgs> m_pendingTransaction;

		protected static IStoreController m_StoreController;
		private static IExtensionProvider m_StoreExtensionProvider;
		protected Purchaser.IAPProductDesc m_productDesc;

		public Purchaser.PurchaseResultDelegator PurchaseResult;

		abstract protected string GetStoreName();

		// Validate response
		abstract protected bool handleValidationResult(HDJson result, Transaction transat);

		// Request URL Makers
		abstract protected WWW makeValidationRequestURL(PurchaseEventArgs purchase);
		abstract protected WWW makeConsumeRequestURL(string purchaseToken);
		
		
		
		/// <summary>
		/// Clearing the shared static controller makes IsInitialized false, so each new worker
		/// calls Unity IAP initialization again.
		/// </summary>
		public PurchaserUnityIAP () {
			m_StoreController = null;
			m_InProgressProducts = new Dictionary<string, Transaction> ();
			m_pendingTransaction = new List<PurchaseEventArgs> ();

			// Must come before InitializePurchasing, which reads the product table.
			m_productDesc = new T ();

			InitializePurchasing ();
		}

		protected void addInProgressProducts (string purchaseToken, Product product, int vcode) {
			lock (m_InProgressProducts) {
				// Dictionary.Add throws if a transaction with the same token is already in
				// progress.
				m_InProgressProducts.Add (purchaseToken, new Transaction(product, vcode));
			}
		}

		private bool IsInitialized() {
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		public void InitializePurchasing()
		{
			// If we have already connected to Purchasing ...
			if (IsInitialized()) {
				return;
			}
			
			Debug.Log("Purchaser : InitializePurchasing");
			
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			int nProduct = (int)Purchaser.IAPProduct.NUMBER_OF_PRODUCTS;
			
			// Casts each integer from 0 to 25 to a product, so every value needs a mapping.
			for(int i = 0 ; i < nProduct ; i++) {
				Purchaser.IAPProduct item = (Purchaser.IAPProduct)i;
				string code = m_productDesc.GetCode(item);
				builder.AddProduct(code, ProductType.Consumable, new IDs() {
					{code, GetStoreName()}
				});
			}

			// Initialization is asynchronous. Until OnInitialized runs, purchases are refused and
			// Price returns "$??".
			UnityPurchasing.Initialize (this, builder);
		}


		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("Purchaser : OnInitialized");
			m_StoreController = controller;
			m_StoreExtensionProvider = extensions;
		}
		
		
		/// <summary>
		/// Exceptions are logged and swallowed, and no result goes to PurchaseResult from here.
		/// </summary>
		private void BuyProductID(string productId)
		{
			// If Purchasing has been initialized ...
			if (IsInitialized()) {
				try {
					Debug.Log(string.Format("Purchaser : Trying to Purchase Item : {0}", productId));
					
					Product product = m_StoreController.products.WithID(productId);
					
					// If the look up found a product for this device's store and that product is ready to be sold ... 
					if (product != null && product.availableToPurchase) {
						m_StoreController.InitiatePurchase(product);
					}
					// Otherwise ...
					else {
						Debug.Log(string.Format("Purchaser : {0} is not available to purchase", productId));
					}
				}
				catch (Exception e) {
					Debug.Log(e.Message);
					Debug.Log(e.StackTrace);
				}
			}
			// Otherwise ...
			else {
				Debug.Log(string.Format("Purchaser : Could not purchase Item because IAP is not initialized"));
			}
		}

		
		public void OnInitializeFailed (InitializationFailureReason error)
		{
			Debug.Log(string.Format("Purchaser : OnInitializeFailed\n\t{0}", error.ToString()));
		}

		
		/// <summary>
		/// Failures are only logged; PurchaseResult is not invoked.
		/// </summary>
		public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
		{
			Debug.LogFormat("Purchaser : Failed Purchase\n{0}", p.ToString());
		}

		/// <summary>
		/// Returning Pending keeps the purchase unconfirmed, so it is not finished here; Update
		/// later sends it for validation.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
		{
			Debug.Log(string.Format("Purchaser : Looks succeed to purchase item {0}", args.purchasedProduct.definition.id));
			lock (m_pendingTransaction) {
				m_pendingTransaction.Add (args);
				
				Debug.Log("Purchaser : m_pendingTransaction");
				foreach(var i in m_pendingTransaction) {
					string id = i.purchasedProduct.definition.id;
					string transactionID = i.purchasedProduct.transactionID;
					Debug.Log(string.Format("{0} : {1}", id, transactionID));
				}
				
				
				Purchaser.IAPProduct item = m_productDesc.GetCode (args.purchasedProduct.definition.id);

				// Inclusive range 17..25. nStar stores the raw enum integer, for example 17 for
				// HEROSTAR1.
				if (item >= Purchaser.IAPProduct.HEROSTAR1 && item <= Purchaser.IAPProduct.HEROSTAR_MASTER4) {
					Debug.Log ("ExampleStudio : " + item);

					DefineStruct.PackageHeroBuytInfo packageBackupInfo = new DefineStruct.PackageHeroBuytInfo ();

					packageBackupInfo.eBuyHeroType = DataManager.instance.mBuyConquerorType;
					packageBackupInfo.nStar = (int)item;

					DataManager.instance.vPackageHeroBuyBackupList.Add (packageBackupInfo);
				}
			}
			return PurchaseProcessingResult.Pending;
		}
		
		
		/// <summary>
		/// Purchases stay queued until a callback is set. Each queued purchase gets exactly one
		/// request attempt, because the list is cleared afterward even if building a request threw.
		/// </summary>
		public void Update()
		{
			// cb method not initialized
			if(PurchaseResult == null) {
				return;
			}
			
			
			// if there is no transaction
			if(m_pendingTransaction == null || m_pendingTransaction.Count == 0) {
				return;
			}
			
			foreach(PurchaseEventArgs i in m_pendingTransaction) {
				Debug.Log(string.Format("Purchaser : Try Validate {0}", i.purchasedProduct.definition.id));
				
				try {
					WWW www = makeValidationRequestURL(i);
					
					WaitAndDo(www, doValidation);
				} catch (Exception e) {
					Debug.Log(e.ToString());
				}
			}
			m_pendingTransaction.Clear ();
		}

		/// <summary>
		/// The worker is not a MonoBehaviour, so its coroutines run on the Purchaser singleton.
		/// </summary>
		protected void WaitAndDo (WWW www, Action<WWW> cb) {
			Purchaser.Instance.StartCoroutine(waitAndDo(www, cb));
		}

		/// <summary>
		/// Yields until the request completes, then calls the callback once.
		/// </summary>
		private IEnumerator waitAndDo(WWW www, Action<WWW> cb) {
			while (!www.isDone) {
				yield return www;
			}
			if (cb != null) {
				cb.Invoke (www);
			}
		}

		/// <summary>
		/// Network errors and responses missing any of the four keys are dropped. The transaction
		/// is removed before its code is checked, so each token is handled at most once.
		/// </summary>
		void doValidation(WWW www)
		{
			if(www.error != null) {
				Debug.Log("Purchaser : Validation request returns error\n\t" + www.error);
				return;
			}
			
			HDJson resp = HDJson.ParseJson(www.text);
			if (resp.HasKey("validationCode") == false ||
			    resp.HasKey("status") == false ||
			    resp.HasKey("consumption") == false ||
			    resp.HasKey("purchaseToken") == false) {
				Debug.LogFormat("Purchaser : Incorrect response format{0}", www.text);
				return;
			}
			
			string purchaseToken = resp.GetString("purchaseToken");
			Transaction transaction = null;;
			
			lock (m_InProgressProducts) {
				if (m_InProgressProducts.ContainsKey (purchaseToken) == false) {
					Debug.Log("Purchaser : Unknown validation request");
					return;
				}
				
				transaction = m_InProgressProducts [purchaseToken];
				m_InProgressProducts.Remove(purchaseToken);
			}
			
			Debug.Log(string.Format("Purchaser : Validation Response {0}", transaction.product.ToString()));
			
			
			
			if (resp.HasKey("validationCode")) {
				int vcode = resp.GetInt32("validationCode");
				
				if (transaction.isValidCode (vcode) == false) {
					return;
				}
			}

			// The subclass decides what a successful validation does.
			if (handleValidationResult (resp, transaction) == false) {
				Debug.Log(string.Format("Purchaser : Validation failed. {0}", www.text));
				return;
			}
		}
		 

		public void SetPurchaseCallback(Purchaser.PurchaseResultDelegator cb)
		{
			PurchaseResult = cb;
		}
		
		public void BuyProduct (Purchaser.IAPProduct product)
		{
			BuyProductID (m_productDesc.GetCode(product));
		}
		
		/// <summary>
		/// Scans the store's products in a linear search. Returns "$??" before initialization or
		/// when no product maps to item.
		/// </summary>
		public string  Price(Purchaser.IAPProduct item){
			if (!IsInitialized()) {
				return "$??";
			}
			
			foreach (var i in m_StoreController.products.all) {
				if (m_productDesc.GetCode(i.definition.id) == item) {
					return i.metadata.localizedPriceString;
				}
			}
			
			return "$??";
		}
	}
}
