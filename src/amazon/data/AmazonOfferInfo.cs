/*
 * Couples an offer's condition attributes with its listing details.
 */
namespace EvroLin.SweetMagic.amazon.data {
	public class AmazonOfferInfo {
		public AmazonOfferAttribute offerAttribute { get; set; }
		public AmazonOfferListing offerListing { get; set; }
	}
}
