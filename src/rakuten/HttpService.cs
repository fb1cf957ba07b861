/*
 * Sends HTTP GET and POST requests and returns the response body decoded as UTF-8. Both methods
 * share one CookieContainer, held in a property and created on first use, so cookies set by one
 * response are sent on later requests from the same instance. A response whose status isn't 200
 * ends in a WebException rather than a return value. The finally blocks close the reader and
 * streams that each method opened.
 */
using System;
using System.Text;
using System.IO;
using System.Net;


namespace EvroLin.SweetMagic.rakuten
{

    /**
     * HTTP通信（GET,POST）サービスクラス
     * 2011/07/11 ver1.0.0
     */
    public class HttpService
    {

        /// <summary>
        /// Callers may set this before the first request to reuse existing cookies; if it is left
        /// null, the first request creates it.
        /// </summary>
        public CookieContainer cookieContainer { get; set; }

        /**
         * HTTP通信GET処理メソッド
         * @param String url URL
         * @return String http通信取得結果
         */
        public String httpGet(String url)
        {

            HttpWebResponse response = null;
            Stream stream = null;
            StreamReader streamReader = null;

            String retVal;
            try
            {

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                // Both headers ask any cache along the way to fetch a fresh copy for each request.
                request.Headers.Add("Pragma", "no-cache");
                request.Headers.Add("Cache-Control", "no-cache");

                // クッキー設定
                if (this.cookieContainer == null)
                {
                    this.cookieContainer = new CookieContainer();
                }
                request.CookieContainer = this.cookieContainer;

                response = (HttpWebResponse)request.GetResponse();
                // GetResponse itself throws WebException for error statuses. This check turns any
                // other status that isn't 200 into a WebException as well, with an empty message.
                if (response.StatusCode == HttpStatusCode.OK)
                {

                    stream = response.GetResponseStream();
                    streamReader = new StreamReader(stream, Encoding.UTF8);
                    retVal = streamReader.ReadToEnd();

                    return retVal;

                }
                else
                {
                    throw new WebException("");
                }

            }
            finally
            {

                // Exceptions from Close are swallowed so they cannot replace the returned body or
                // the exception already leaving the try block.
                if (streamReader != null) try { streamReader.Close(); } catch { }
                if (stream != null) try { stream.Close(); } catch { }

            }

        }

        /**
         * HTTP通信POST処理メソッド
         * @param String url URL
         * @param String param 送信パラメータ
         * @return String http通信取得結果
         */
        public String httpPost(String url, String param)
        {

            HttpWebResponse response = null;
            Stream stream = null;
            StreamReader streamReader = null;

            HttpWebRequest request = null;
            Stream requestStream = null;

            String retVal;
            try
            {

                // ASCII encoding turns any non-ASCII character into '?', so param must already be
                // URL-encoded form data such as a=1&b=2. ContentLength is then the byte count,
                // which is 7 for that example.
                byte[] requestData = Encoding.ASCII.GetBytes(param);

                // The method, content type, length, headers and cookies are all set before
                // GetRequestStream, since HttpWebRequest does not allow them to change once the
                // body stream is open.
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = requestData.Length;

                request.Headers.Add("Pragma", "no-cache");
                request.Headers.Add("Cache-Control", "no-cache");

                // クッキー設定
                if (this.cookieContainer == null)
                {
                    this.cookieContainer = new CookieContainer();
                }
                request.CookieContainer = this.cookieContainer;

                // リクエスト送信
                requestStream = request.GetRequestStream();
                requestStream.Write(requestData, 0, requestData.Length);
                requestStream.Close();
                // Setting the closed stream to null keeps the finally block from closing it a
                // second time; it is still non-null there only when writing failed.
                requestStream = null;

                response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {

                    stream = response.GetResponseStream();
                    streamReader = new StreamReader(stream, Encoding.UTF8);
                    retVal = streamReader.ReadToEnd();

                    return retVal;

                }
                else
                {
                    throw new WebException("");
                }

            }
            finally
            {

                if (streamReader != null) try { streamReader.Close(); } catch { }
                if (requestStream != null) try { requestStream.Close(); } catch { }
                if (stream != null) try { stream.Close(); } catch { }

            }

        }

    }
}
