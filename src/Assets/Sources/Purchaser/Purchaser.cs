/*
 * A MonoBehaviour singleton that is the game's entry point for in-app purchases. Awake publishes
 * the instance. Start creates the platform worker and gives it the store manager's purchase
 * callback. LateUpdate pumps the worker each frame, and Price and BuyProduct pass calls on to it.
 * The nested IAPProductDesc holds one static table, shared by all subclasses, that maps each
 * product value to its store product ID; subclasses provide the lookups in each direction.
 */
using HDModel;
using UnityEngine;

public class Purchaser : MonoBehaviour {
	// Singleton Pattern
	public static Purchaser s_instance = null;
	public static Purchaser Instance {
		get { return s_instance; }
	}

	/// <summary>
	/// Order matters: NUMBER_OF_PRODUCTS is used as the count when every product is registered, and
	/// ProcessPurchase tests HEROSTAR1..HEROSTAR_MASTER4 as one integer range. New products go
	/// before the count, and hero-star entries must stay contiguous.
	/// </summary>
	public enum IAPProduct {
		GEM_EVENT1,
		GEM_EVENT2,
		GEM_EVENT3,
		GEM1,
		GEM2,
		GEM3,
		GEM4,
		GEM5,
		GEM6,
		GEM7,

		PET1,
		BATTLE1,
		GOLD1,
		GOLD2,
		BUFF1,
		BUFF2,
		ARTIFACT10,

		HEROSTAR1,
		HEROSTAR2,
		HEROSTAR3,
		HEROSTAR4,
		HEROSTAR5,
		HEROSTAR_MASTER1,
		HEROSTAR_MASTER2,
		HEROSTAR_MASTER3,
		HEROSTAR_MASTER4,

		/// <summary>
		/// Not a product: its value, 26, is the number of entries above it (GEM_EVENT1 = 0 through
		/// HEROSTAR_MASTER4 = 25).
		/// </summary>
		NUMBER_OF_PRODUCTS,
	}

	public abstract class IAPProductDesc
	{
		protected static HDModel.PairSet<IAPProduct, string> pairSet;
		/// <summary>
		/// Runs once before the first use of any subclass. InitializePurchasing asks for a code for
		/// every value below NUMBER_OF_PRODUCTS, so each new enum value needs a pair here.
		/// </summary>
		static IAPProductDesc()
		{
			pairSet = new HDModel.PairSet<IAPProduct, string>();
			pairSet.Add(IAPProduct.GEM_EVENT1		, "a2.gem.event.1");
			pairSet.Add(IAPProduct.GEM_EVENT2		, "a2.gem.event.2");
			pairSet.Add(IAPProduct.GEM_EVENT3		, "a2.gem.event.3");
			pairSet.Add(IAPProduct.GEM1				, "a2.gem1");   
			pairSet.Add(IAPProduct.GEM2				, "a2.gem2"); 
			pairSet.Add(IAPProduct.GEM3				, "a2.gem3"); 
			pairSet.Add(IAPProduct.GEM4				, "a2.gem4"); 
			pairSet.Add(IAPProduct.GEM5				, "a2.gem5"); 
			pairSet.Add(IAPProduct.GEM6				, "a2.gem6"); 
			pairSet.Add(IAPProduct.GEM7				, "a2.gem7"); 
			pairSet.Add(IAPProduct.PET1   			, "a2.pet.1"); 
			pairSet.Add(IAPProduct.BATTLE1 			, "a2.battle.1"); 
			pairSet.Add(IAPProduct.GOLD1				, "a2.gold.1"); 
			pairSet.Add(IAPProduct.GOLD2				, "a2.gold.2"); 
			pairSet.Add(IAPProduct.BUFF1				, "a2.buff.1"); 
			pairSet.Add(IAPProduct.BUFF2				, "a2.buff.2"); 
			pairSet.Add(IAPProduct.ARTIFACT10		, "a2.artifact.1"); 
			pairSet.Add(IAPProduct.HEROSTAR1			, "a2.herostar.1"); 
			pairSet.Add(IAPProduct.HEROSTAR2			, "a2.herostar.2"); 
			pairSet.Add(IAPProduct.HEROSTAR3 		, "a2.herostar.3"); 
			pairSet.Add(IAPProduct.HEROSTAR4			, "a2.herostar.4"); 
			pairSet.Add(IAPProduct.HEROSTAR5			, "a2.herostar.5"); 
			pairSet.Add(IAPProduct.HEROSTAR_MASTER1	, "a2.heromaster.0"); 
			pairSet.Add(IAPProduct.HEROSTAR_MASTER2	, "a2.heromaster.1"); 
			pairSet.Add(IAPProduct.HEROSTAR_MASTER3	, "a2.heromaster.2"); 
			pairSet.Add(IAPProduct.HEROSTAR_MASTER4	, "a2.heromaster.3"); 
		}

		public abstract string GetCode(IAPProduct product);
		public abstract IAPProduct GetCode(string product);
	}

	public delegate void PurchaseResultDelegator(IAPProduct product, bool succeed);

	private PurchaserWorker m_worker = null;

	/// <summary>
	/// Awake runs before any Start, so Instance is set before workers start coroutines through it.
	/// </summary>
	void Awake(){
		s_instance = this;
	}
	
	// Use this for initialization
	void Start () {
		// The callback is set right after creation; until it is set, the worker's Update sends no
		// validation requests.
		m_worker = new Model.PurchaserUnityAndroid();

		m_worker.SetPurchaseCallback(QuasaLio.StoreManager.instance.PurchaseDelegator);
	}

	/// <summary>
	/// Each frame this lets the worker turn queued purchases into validation requests.
	/// </summary>
	void LateUpdate () {
		if(m_worker != null) {
			m_worker.Update();
		}
	}

	/// <summary>
	/// Returns "-" before Start has created the worker.
	/// </summary>
	public string Price(IAPProduct item) {
		if(m_worker != null) {
			return m_worker.Price(item);
		}

		return "-";
	}

	/// <summary>
	/// Both busy flags are raised even when no worker exists, in which case nothing clears them
	/// here.
	/// </summary>
	public void BuyProduct(IAPProduct product) {
		QuasaLio.StoreManager.instance.m_bNowBuyFlag = true;
		DataManager.instance.misPurchasing = true;

		if(m_worker != null) {
			m_worker.BuyProduct(product);
		}
		
	}
}
