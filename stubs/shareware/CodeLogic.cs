// STAND-IN for the maker's separate licence library (evrolin.shareware), which cannot be had.
// It issues and reads back trial codes only. It cannot verify a licence ("share") code, so
// codeAnalyze refuses every code: the licensed state stays unreachable until the real library
// is supplied. Nothing here creates a licence code.
using System;
using System.Security.Cryptography;
using System.Text;
using evrolin.shareware.data;

namespace evrolin.shareware {
	public class CodeLogic {
		private static readonly Random random = new Random();

		/// <summary>
		/// A trial parameter in 10001..65535.
		/// </summary>
		public int createTrialParam() {
			lock (random) {
				return random.Next(10001, 65536);
			}
		}

		/// <summary>
		/// A trial code that carries the trial date (to the second) bound to the parameter.
		/// </summary>
		public string trialCodePublish(DateTime trialDate, int trialParam) {
			string seconds = (trialDate.Ticks / TimeSpan.TicksPerSecond).ToString("X");
			return seconds + "-" + check(seconds, trialParam);
		}

		/// <summary>
		/// The date carried by the code, or null when the code does not verify for the parameter.
		/// </summary>
		public DateTime? getTrialDate(string trialCode, int trialParam) {
			string[] parts = trialCode.Split('-');
			long seconds;
			if (parts.Length != 2 || parts[1] != check(parts[0], trialParam)
				|| !long.TryParse(parts[0], System.Globalization.NumberStyles.HexNumber, null, out seconds)) {
				return null;
			}
			return new DateTime(seconds * TimeSpan.TicksPerSecond, DateTimeKind.Local);
		}

		/// <summary>
		/// The real verification is not here, so every code is refused.
		/// </summary>
		public AnalyzeInfo codeAnalyze(string shareCode) {
			throw new InvalidOperationException("The licence library is not available: the code cannot be verified.");
		}

		private static string check(string seconds, int trialParam) {
			using (SHA256 sha = SHA256.Create()) {
				byte[] hash = sha.ComputeHash(Encoding.ASCII.GetBytes(seconds + ":" + trialParam));
				return BitConverter.ToString(hash, 0, 8).Replace("-", "");
			}
		}
	}
}
