/*
 * Pairs a link description with its URL for an item.
 */
using System;

namespace EvroLin.SweetMagic.amazon.data {
	public class AmazonItemLink{
		public String description { get; set; }
		public String url { get; set; }
	}
}
