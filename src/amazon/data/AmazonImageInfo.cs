using System;
using System.Linq;

namespace EvroLin.SweetMagic.amazon.data {
	/// <summary>
	/// Information about an Image from Amazon.
	/// </summary>
	public class AmazonImageInfo {
		/// <summary>
		/// Height and width default to zero when no size is set.
		/// </summary>
		public String url { get; set; }
		public int height { get; set; }
		public int width { get; set; }
	}

}
