/*
 * Offer totals and page count, with a list of offers that stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace EvroLin.SweetMagic.amazon.data {
	public class AmazonOffersInfo {
		public int totalOffers { get; set; }
		public int totalOfferPages { get; set; }
		public String mostOffersUrl { get; set; }
		public List<AmazonOfferInfo> offers { get; set; }
	}

}
