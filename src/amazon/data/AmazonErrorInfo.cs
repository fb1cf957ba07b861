using System;

namespace EvroLin.SweetMagic.amazon.data {
	/// <summary>
	/// Information about an Error by Amazon.
	/// </summary>
	public class AmazonErrorInfo {
		/// <summary>
		/// Both values stay null until a caller sets them.
		/// </summary>
		public String errorCode { get; set; }
		public String message { get; set; }
	}
}
