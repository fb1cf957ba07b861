using System;

namespace EvroLin.SweetMagic.rakuten.data
{
	/**
	 * 楽天商品検索API 認証情報クラス
	 * createDay   : 2012/02/24
	 * lastUpdate  : 2012/02/24
	 * version     : 1.0.0
	 */

    public class RakutenApiAuthInfo
    {

        /**
         * アプリケーションID取得
         * @return applicationId アプリケーションID
         */

        /**
         * アプリケーションID設定
         * @param applicationId アプリケーションID
         */
        public String applicationId { get; set; }

        /**
         * アプリケーションシークレット取得
         * @return applicationSecret アプリケーションシークレット
         */

        /**
         * アプリケーションシークレット設定
         * @param applicationSecret アプリケーションシークレット
         */
        public String applicationSecret { get; set; }

        /**
         * アフィリエイトID取得
         * @return affiliateId アフィリエイトID
         */

        /**
         * アフィリエイトID設定
         * @param affiliateId アフィリエイトID
         */
        public String affiliateId { get; set; }

        /**
         * 認証コード取得
         * @return authorizationCode 認証コード
         */

        /**
         * 認証コード設定
         * @param authorizationCode 認証コード
         */
        public String authorizationCode { get; set; }

        /**
         * アクセストークン取得
         * @return accessToken アクセストークン
         */

        /**
         * アクセストークン設定
         * @param accessToken アクセストークン
         */
        public String accessToken { get; set; }

    }
}
