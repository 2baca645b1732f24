// Stand-in for the Prime31 Google In-App Billing plugin's GoogleSkuInfo: one product on sale, its id
// and its price text as the store shows it.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId;
		public string price;

		public GoogleSkuInfo(string productId, string price)
		{
			this.productId = productId;
			this.price = price;
		}

		public override string ToString()
		{
			return "GoogleSkuInfo " + productId + " " + price;
		}
	}
}
