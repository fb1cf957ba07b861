/*
 * Describes one item: its identifiers, images, attributes, people lists, offer data and browse
 * nodes, either built empty or wrapped around an existing dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvroLin.SweetMagic.amazon.data {
	/// <summary>
	/// Information about an Item from Amazon.
	/// </summary>
	public class AmazonItemInfo {
		public Dictionary<String, object> properties;
		public String asin { get; set; }
		public String detailPageUrl { get; set; }
		public List<AmazonItemLink> itemLinks { get; set; }
		public AmazonImageInfo smallImage { get; set; }
		public AmazonImageInfo mediumImage { get; set; }
		public AmazonImageInfo largeImage { get; set; }
		public AmazonItemAttribute attributes { get; set; }
		public List<String> actors { get; set; }
		public List<String> directors { get; set; }
		public AmazonOfferSummary offerSummary { get; set; }
		public AmazonOffersInfo offers { get; set; }
		public List<BrowserNodeInfo> browserNodes { get; set; }

		/// <summary>
		/// Starts every collection empty, so callers can add to the lists and properties right
		/// away.
		/// </summary>
		public AmazonItemInfo() {
			actors = new List<string>();
			directors = new List<string>();
			itemLinks = new List<AmazonItemLink>();
			properties = new Dictionary<string, object>();
		}

		/// <summary>
		/// Keeps the passed dictionary itself, not a copy; actors, directors and itemLinks stay
		/// null on this path.
		/// </summary>
		public AmazonItemInfo(Dictionary<string, object> itemdata) {
			properties = itemdata;
		}

	}
}
