/*
 * Aggregate offer figures: lowest new and used prices, and counts per condition, each 0 unless
 * set.
 */
namespace EvroLin.SweetMagic.amazon.data {
	public class AmazonOfferSummary {
		public AmazonPriceInfo lowestNewPrice { get; set; }
		public AmazonPriceInfo lowestUsedPrice { get; set; }
		public int totalNew { get; set; }
		public int totalUsed { get; set; }
		public int totalCollectible { get; set; }
		public int totalRefurbished { get; set; }
	}

}
