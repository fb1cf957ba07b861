// STAND-IN for the result type of the maker's licence library (evrolin.shareware.data): what a
// verified licence code carries. The stand-in CodeLogic never returns one.
namespace evrolin.shareware.data {
	public class AnalyzeInfo {
		public int appId { get; set; }
		public int majorVersion { get; set; }
	}
}
