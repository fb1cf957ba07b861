/*
 * Holds one offer's condition as plain text set by callers.
 */
using System;

namespace EvroLin.SweetMagic.amazon.data {
	public class AmazonOfferAttribute {
		public String condition { get; set; }
	}
}
