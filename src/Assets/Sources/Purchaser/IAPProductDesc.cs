/*
 * Both platform classes look up the base class's pairSet the same way, with the overload chosen by
 * argument type: a product gives its store code string, and a code string gives the product.
 */
namespace Model {
	// Store product codes of Purchaser.IAPProduct, both ways, from Purchaser.IAPProductDesc's table.
	public class IAPAndroidDesc : Purchaser.IAPProductDesc {
		public override string GetCode(Purchaser.IAPProduct product) { return pairSet.Get(product); }
		public override Purchaser.IAPProduct GetCode(string product) { return pairSet.Get(product); }
	}

	public class IAPIOSDesc : Purchaser.IAPProductDesc {
		public override string GetCode(Purchaser.IAPProduct product) { return pairSet.Get(product); }
		public override Purchaser.IAPProduct GetCode(string product) { return pairSet.Get(product); }
	}
}
