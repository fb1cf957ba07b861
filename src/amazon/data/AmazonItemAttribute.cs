/*
 * Mutable record of an item's descriptive attributes: typed properties plus a string-keyed
 * dictionary of extra values.
 */
using System;
using System.Collections.Generic;

namespace EvroLin.SweetMagic.amazon.data {
	public class AmazonItemAttribute {
		/// <summary>
		/// Public field rather than a property; the constructor fills it with an empty dictionary,
		/// so it starts non-null.
		/// </summary>
		public Dictionary<String, object> properties;
		public List<String> actor { get; set; }
		public String address1 { get; set; }
		public String address2 { get; set; }
		public String address3 { get; set; }
		/// <summary>
		/// Both ages read as 0 unless assigned.
		/// </summary>
		public int amazonMaximumAge { get; set; }
		public int amazonMinimumAge { get; set; }
		public String author { get; set; }
		public String eanCode { get; set; }
		public String isbn { get; set; }
		public String label { get; set; }
		public AmazonPriceInfo listPrice { get; set; }
		public String manufacturer { get; set; }
		public String productGroup { get; set; }
		public String publicationDate { get; set; }
		public String releaseDate { get; set; }
		public String title { get; set; }

		public AmazonItemAttribute() {
			properties = new Dictionary<string, object>();
		}
	}
}
