/*
 * Signs a Product Advertising API request as a GET URL. The constructor stores the access key and
 * host and makes an HMAC-SHA256 signer from the secret key. Sign adds the key and a UTC timestamp,
 * builds the percent-encoded query in sorted order, signs the method, host, path and query, and
 * returns the URL with the encoded signature appended.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace EvroLin.SweetMagic.amazon {
    /// <summary>
    /// Product Advertising APIのリクエストURLに署名するClass
    /// </summary>
    class SignedRequestHelper {
        private const string REQUEST_URI = "/onca/xml";
        private const string REQUEST_METHOD = "GET";

        private string accessKeyId;
        private string destination;
        private HMACSHA256 signer;

        public SignedRequestHelper(string accessKeyId, string secretKey, string destination) {
            this.accessKeyId = accessKeyId;
            // Lowercasing here makes the signed host and the URL's host the same text.
            this.destination = destination.ToLowerInvariant();
            this.signer = new HMACSHA256(Encoding.UTF8.GetBytes(secretKey));
        }

        /// <summary>
        /// AWSAccessKeyIdとTimestampを加え、パラメータを名前順に並べて署名したURLを返す。
        /// </summary>
        public string Sign(IDictionary<string, string> request) {
            // Existing entries with these names are replaced, so every URL carries this helper's
            // key and the current time.
            SortedDictionary<string, string> sorted = new SortedDictionary<string, string>(request, new ParamComparer());
            sorted["AWSAccessKeyId"] = this.accessKeyId;
            sorted["Timestamp"] = DateTime.UtcNow.ToString("yyyy-MM-dd\\THH:mm:ss\\Z");

            StringBuilder query = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in sorted) {
                if (query.Length > 0) {
                    query.Append('&');
                }
                query.Append(PercentEncode(pair.Key)).Append('=').Append(PercentEncode(pair.Value));
            }
            string canonical = query.ToString();

            // Method, host, path and canonical query joined by newlines form the signed text; the
            // signature itself is appended afterwards and is not part of it.
            string toSign = REQUEST_METHOD + "\n" + this.destination + "\n" + REQUEST_URI + "\n" + canonical;
            string signature = Convert.ToBase64String(this.signer.ComputeHash(Encoding.UTF8.GetBytes(toSign)));

            // The Base64 signature can contain +, / and =, so it is percent-encoded like every
            // other value.
            return "http://" + this.destination + REQUEST_URI + "?" + canonical + "&Signature=" + PercentEncode(signature);
        }

        /// <summary>
        /// RFC 3986の非予約文字以外を大文字の%XXにする。
        /// </summary>
        private static string PercentEncode(string value) {
            StringBuilder sb = new StringBuilder();
            // Works on UTF-8 bytes, so each byte of a multibyte character is encoded separately:
            // "é" becomes %C3%A9 and a space becomes %20.
            foreach (byte b in Encoding.UTF8.GetBytes(value)) {
                char c = (char)b;
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9')
                    || c == '-' || c == '_' || c == '.' || c == '~') {
                    sb.Append(c);
                }
                else {
                    sb.Append('%').Append(b.ToString("X2"));
                }
            }
            return sb.ToString();
        }
    }
}
