/*
 * Implements the Google Play side of the purchaser by turning a store purchase into a GET request
 * to the validation server, then deciding from the server's JSON reply whether to confirm the
 * pending purchase. makeValidationRequestURL records the purchase as in progress under its
 * purchase token and a random validation code before building the URL. handleValidationResult
 * reports a successful purchase once, confirms it with the store controller, and fires a separate
 * consume request.
 */
using System.Text;
using UnityEngine;
using LitJson;

namespace Model
{
    public class PurchaserUnityAndroid : PurchaserUnityIAP<IAPAndroidDesc>
    {
		private static string ValidationServer = CommonHeader.commonURL + "iap/android";

		private JsonData getReceipt(UnityEngine.Purchasing.PurchaseEventArgs purchase) {
			try{
				// The receipt is nested three deep: the outer JSON holds a Payload string, whose
				// own JSON holds a json string, and only that innermost object carries packageName
				// and purchaseToken.
				JsonData receiptObj = JsonMapper.ToObject(purchase.purchasedProduct.receipt);
				JsonData payload = JsonMapper.ToObject(receiptObj ["Payload"].ToString());
				return JsonMapper.ToObject(payload ["json"].ToString());
			}catch{
				// Any parse failure or missing key lands here, and null is returned.
				Debug.LogFormat ("Purchaser Error : {0} ", purchase.purchasedProduct.receipt);
				return null;
			}
		}

        protected override string GetStoreName() {
            return "GooglePlay";
        }

		private void addGetParam(StringBuilder to, string key, string value) {
			// Each parameter is prefixed with an ampersand, so the builder must already contain a
			// query string with one parameter in it.
			to.Append("&");
			to.Append(key);
			to.Append("=");
			to.Append(WWW.EscapeURL(value));
		}    

		protected override WWW makeConsumeRequestURL (string purchaseToken) {
			StringBuilder builder = new StringBuilder (ValidationServer);
			builder.Append ("/consume/?purchaseToken=");
			builder.Append (purchaseToken);
			addGetParam (builder, "deviceId", DataManager.instance.UniqueID);

			return new WWW (builder.ToString ());
		}    

        protected override bool handleValidationResult(HDModel.HDJson result, Transaction trans)
		{
			// A consumption value of 1 means the purchase was already consumed, so it is only
			// confirmed with the store and never reported again through PurchaseResult.
			if (result.GetInt32 ("consumption") == 1) {
				m_StoreController.ConfirmPendingPurchase (trans.product);
				return true;
			}

			Purchaser.IAPProduct product = m_productDesc.GetCode (trans.product.definition.id);

            if (result.GetInt32("status") == 1) {
				Debug.Log ("Purchaser : Validation succeed");
                
                if (PurchaseResult != null) {
                    PurchaseResult(product, true);
                }

				Debug.Log(string.Format("Purchaser : Try Consume {0}", product.ToString()));
                
				m_StoreController.ConfirmPendingPurchase (trans.product);

				// The consume request uses the token returned by the server and is sent without a
				// completion handler.
				WWW consumeRequest = makeConsumeRequestURL(result.GetString("purchaseToken"));
				WaitAndDo(consumeRequest, null);

				return true;
			} else {
				// Returning false leaves the store purchase unconfirmed.
				return false;
			}
		} 

		protected override WWW makeValidationRequestURL(UnityEngine.Purchasing.PurchaseEventArgs purchase)
		{
			// The random code is stored with the in-progress entry and also sent to the server as
			// validationCode, linking the server's reply back to this purchase.
			int randomNum = UnityEngine.Random.Range (0, int.MaxValue);
			JsonData receipt = getReceipt (purchase);

			string packageName = receipt["packageName"].ToString();
			string productId = purchase.purchasedProduct.definition.id;
			string purchaseToken = receipt["purchaseToken"].ToString();

			addInProgressProducts (purchaseToken, purchase.purchasedProduct, randomNum);

			StringBuilder builder = new StringBuilder (ValidationServer);
			builder.Append ("/validation/?deviceId=");
			builder.Append (WWW.EscapeURL(DataManager.instance.UniqueID));

			addGetParam (builder, "packageName", packageName);
			addGetParam (builder, "productId", productId);
			addGetParam (builder, "purchaseToken", purchaseToken);
			addGetParam (builder, "validationCode", randomNum.ToString ());
			addGetParam (builder, "playtime", DataManager.instance.TotalPlayLongTime.ToString ());

			return new WWW (builder.ToString ());
		}
	}
}
