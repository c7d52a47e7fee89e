// What Purchaser drives: one store's purchase flow (Model.PurchaserUnityIAP and its Android/iOS workers).
public interface PurchaserWorker {
	/// <summary>
	/// The delegate receives purchase results reported by this worker.
	/// </summary>
	void SetPurchaseCallback(Purchaser.PurchaseResultDelegator cb);
	void Update();
	string Price(Purchaser.IAPProduct item);
	void BuyProduct(Purchaser.IAPProduct product);
}
