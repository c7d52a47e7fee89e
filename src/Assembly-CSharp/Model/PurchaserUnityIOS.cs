/*
 * Implements the App Store side of the purchaser: the receipt payload is hashed with MD5 to form a
 * key, then posted as JSON to the validation server. The reply lists in_app orders. Each
 * unconsumed order not seen before in this instance is reported through PurchaseResult, cached,
 * and followed by a consume request. The store purchase is confirmed once the reply passes the
 * status and in_app checks.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using LitJson;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
namespace Model
{
    public class PurchaserUnityIOS : PurchaserUnityIAP<IAPIOSDesc>
    {
		private static string ValidationServer = CommonHeader.commonURL + "iap/ios";

		private JsonData getReceipt(UnityEngine.Purchasing.PurchaseEventArgs purchase) {
			try{
				JsonData receiptObj = JsonMapper.ToObject(purchase.purchasedProduct.receipt);
				// Only one level of nesting is parsed here; the Payload string itself becomes the
				// receipt object.
				return JsonMapper.ToObject(receiptObj ["Payload"].ToString());
			}catch{
				Debug.LogFormat ("Purchaser Error : {0} ", purchase.purchasedProduct.receipt);
				return null;
			}
		}        

		private static string GetMd5Hash(MD5 md5Hash, string input) {
			// Convert the input string to a byte array and compute the hash.
			byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
			// Create a new Stringbuilder to collect the bytes
			// and create a string.
			StringBuilder sBuilder = new StringBuilder();

			// Loop through each byte of the hashed data 
			// and format each one as a hexadecimal string.
			for (int i = 0; i < data.Length; i++)
			{
				// The x2 format gives two lowercase hex digits per byte, so a 16-byte MD5 digest
				// becomes a 32-character string.
				sBuilder.Append(data[i].ToString("x2"));
			}

			// Return the hexadecimal string.
			return sBuilder.ToString();
		}

        protected override string GetStoreName() {
            return "AppleAppStore";
        }

		/// <summary>
		/// Holds purchase ids already credited during this object's lifetime, so an order the
		/// server lists again in a later reply is not credited twice.
		/// </summary>
		private BetterList<string> m_consumedCache = new BetterList<string>();

        protected override bool handleValidationResult(HDModel.HDJson result, Transaction trans)
		{
			if (result.GetInt32 ("status") != 1) {
				return false;
            }

            if (result.HasKey("in_app") == false)
            {
                Debug.Log("Purchaser error : result not contains \"in_app\"");
                return false;
            }

			string purchaseToken = result.GetString ("purchaseToken");

            var lls = result.GetList("in_app");
            // One validation reply can return several orders, and each is handled separately.
            for (int i = 0; i < lls.size; ++i)
            {
                try
                {
                    var orderJson = lls[i] as HDModel.HDJson;
					var consumption = orderJson.GetInt32 ("consumption");
					if (consumption == 0)
					{
						var purchaseID = orderJson.GetString("purchase_id");
						if (m_consumedCache.Contains(purchaseID) == false)
						{
							var pcode = orderJson.GetString("product_id");
							var purchasedProduct = m_productDesc.GetCode(pcode);

							if (PurchaseResult != null)
								PurchaseResult(purchasedProduct, true);

							m_consumedCache.Add(purchaseID);

							var consumptionWWW = makeConsumeRequestURL(purchaseID);
							WaitAndDo(consumptionWWW, null);
						}
					}
                }
                catch(System.Exception e)
                {
                    // A malformed order is logged and skipped, and the loop goes on to the rest.
                    Debug.LogFormat("Purchaser Error : {0}", e.ToString());
                }
            }

			// Confirmation happens once per reply, whether zero, one or several orders were
			// credited in the loop.
			m_StoreController.ConfirmPendingPurchase (trans.product);
			return true;
		} 

		protected override WWW makeConsumeRequestURL (string purchaseToken) {
			StringBuilder builder = new StringBuilder ();
			// The consume URL is keyed by the order's purchase_id passed in as the token.
			builder.AppendFormat ("{0}/consume/?purchaseToken={1}", ValidationServer, purchaseToken);
			builder.AppendFormat ("&deviceId={0}", DataManager.instance.UniqueID);

			return new WWW (builder.ToString ());		
		}    

		protected override WWW makeValidationRequestURL(UnityEngine.Purchasing.PurchaseEventArgs purchase)
		{
			int randomNum = UnityEngine.Random.Range (0, int.MaxValue);
			JsonData receipt = getReceipt (purchase);
			string hash = string.Empty;

			using (MD5 md5Hash = MD5.Create()){
				// The MD5 of the receipt's JSON text serves as the purchase token. It keys the
				// in-progress entry and is sent as purchaseToken, so the same receipt always
				// produces the same key.
				hash = GetMd5Hash(md5Hash, receipt.ToString());
			}

			addInProgressProducts (hash, purchase.purchasedProduct, randomNum);

			JsonData post = new JsonData();
			post ["receipt"] = receipt;
			post ["purchaseToken"] = hash;
			post ["deviceId"] = DataManager.instance.UniqueID;
			post ["validationCode"] = randomNum;
			post ["playtime"] = DataManager.instance.TotalPlayLongTime;

			var jsonString = post.ToJson (); 

			// Encode the JSON string into a bytes
			var encoding = new System.Text.UTF8Encoding ();
			// The POST body is the UTF-8 bytes of the JSON, and Content-Length is taken from that
			// byte count rather than from the string length.
			var formData = encoding.GetBytes(jsonString);

			// Set header values
			Dictionary<string, string> postHeader = new Dictionary<string, string>();
			postHeader.Add("Content-Type", "text/json");
			postHeader.Add("Content-Length", formData.Length.ToString());

			return new WWW (ValidationServer + "/validation", formData, postHeader);
		}
	}
}
