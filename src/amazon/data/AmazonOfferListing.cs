/*
 * One offer listing: its identifiers, price, availability text plus structured availability, and a
 * super-saver eligibility number.
 */
using System;

namespace EvroLin.SweetMagic.amazon.data {
	public class AmazonOfferListing {
		public String offerListingId { get; set; }
		public String exchangeId { get; set; }
		public AmazonPriceInfo priceInfo { get; set; }
		public String availability { get; set; }
		public AmazonAvailabilityAttributes availabilityAttributes { get; set; }
		public int isEligibleForSuperSaverShipping { get; set; }
	}
}
