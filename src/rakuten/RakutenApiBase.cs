/*
 * Holds credentials and an HTTP helper for API calls, parses JSON response text, and exchanges an
 * authorization code for an access token. getAccessToken reads the application values and code
 * from authInfo and writes accessToken back into that same object, so it must run after they are
 * set.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using EvroLin.SweetMagic.exception;
using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic.rakuten
{
	public class RakutenApiBase
	{
#region "変数"
		/// <summary>楽天認証情報</summary>
		public RakutenApiAuthInfo authInfo { get; set; }

		/// <summary>ＨＴＴＰサービス</summary>
		public HttpService httpService;

#endregion

#region "コンストラクタ"

		/// <summary>
		/// 楽天ＡＰＩ基本クラスの初期化
		/// </summary>
		/// <param name="authInfo">楽天認証情報</param>
		public RakutenApiBase(RakutenApiAuthInfo authInfo)
		{
			this.authInfo = authInfo;
			httpService = new HttpService();
		}

#endregion

#region "基本操作"
		/// <summary>
		/// Json形式のレスポンスデータをデータディクショナリに変換する
		/// </summary>
		/// <param name="responseData"></param>
		/// <returns>
		/// 項目
		/// <para>Json形式のレスポンスデータを変換したディレクトリ</para>
		/// <para>error_ 楽天側のエラー</para>
		/// </returns>
		public Dictionary<string, object> responseJson(string responseData)
		{
			// Null, empty or whitespace-only text returns null instead of throwing.
			if (responseData == null || responseData.Trim().Length == 0)
			{
				return null;
			}

			JavaScriptSerializer serializer = new JavaScriptSerializer();
			Dictionary<string, object> responseHash = serializer.Deserialize<Dictionary<string, object>>(responseData);

			// An error response throws SweetMagicException with the error text, so callers receive
			// only success dictionaries.
			if (responseHash.ContainsKey("error"))
			{
				string errorMsg = (string)responseHash["error"];

				throw new SweetMagicException(errorMsg);
			}

			return responseHash;
		}



		/// <summary>
		/// アクセストークの取得
		/// </summary>
		public void getAccessToken()
		{
			// Only the redirect URI is URL-encoded; the other values go into the form body as
			// given.
			string postdata = "grant_type=authorization_code&client_id=" + authInfo.applicationId + "&client_secret=" + authInfo.applicationSecret + "&code="  + authInfo.authorizationCode + "&redirect_uri="   + HttpUtility.UrlEncode("http://app-redirect.example/") ;

			string responseData = httpService.httpPost("https://app.rakuten.co.jp/services/token", postdata);

			JavaScriptSerializer serialized = new JavaScriptSerializer();
			Dictionary<string, object> responseHash = serialized.Deserialize<Dictionary<string, object>>(responseData);

			// Any reply lacking access_token, an error reply included, ends in this exception.
			if (!responseHash.ContainsKey("access_token"))
			{
				throw new SweetMagicException("failed access token");
			}

			authInfo.accessToken = (string)responseHash["access_token"];
		}
		#endregion
	}
}
