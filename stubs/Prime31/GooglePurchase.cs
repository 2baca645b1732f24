// Stand-in for the Prime31 Google In-App Billing plugin's GooglePurchase: one purchase the store
// reports as made (only the product id is kept).
namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;

		public GooglePurchase(string productId)
		{
			this.productId = productId;
		}

		public override string ToString()
		{
			return "GooglePurchase " + productId;
		}
	}
}
