/*
 * Amount, currency code and display text, each set independently of the others.
 */
using System;

namespace EvroLin.SweetMagic.amazon.data {
	public class AmazonPriceInfo {
		public int amount { get; set; }
		public String currencyCode { get; set; }
		public String formattedPrice { get; set; }
	}
}
