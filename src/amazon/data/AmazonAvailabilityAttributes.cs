/*
 * Plain holder for an offer's availability type, preorder value and minimum and maximum hours.
 */
using System;

namespace EvroLin.SweetMagic.amazon.data {
	public class AmazonAvailabilityAttributes {
		public String availabilityType { get; set; }
		public int isPreorder { get; set; }
		public int minimumHours { get; set; }
		public int maximumHours { get; set; }
	}
}
