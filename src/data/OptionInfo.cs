/*
 * Keeps the program's option settings in one shared OptionInfo reached through getInstance, which
 * creates it on the first call; the private constructor stops other code from building more.
 * Besides shareware codes and trial data, it owns one AmazonOptionInfo and one RakutenOptionInfo,
 * and the constructor creates both, so a fresh instance never has them null. backup copies every
 * field into a private second instance and restore copies them back, so a caller can call backup
 * before a user edits options and restore to undo those edits. RakutenOptionInfo also turns its
 * affiliate id into the auth object that the Rakuten API classes take.
 */
using System;

using evrolin.shareware.data;
using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic.data {
	/// <summary>
	/// オプションの情報をマッピングするためのクラス。
    /// シングルトンになっている。
	/// </summary>
	public class OptionInfo {

        /// <summary>
        /// Holds the single instance and stays null until getInstance runs for the first time.
        /// </summary>
        private static OptionInfo optionInfo = null;

        /// <summary>
        /// シェアウェアの購入者コードを取得、設定するプロパティ。
        /// </summary>
        public string shareCode { get; set; }

        /// <summary>
        /// シェアウェアの購入者コードの解析結果を取得、設定するプロパティ。
        /// </summary>
        public AnalyzeInfo shareCodeAnalyze { get; set; }

        /// <summary>
        /// シェアウェアの体験版プロダクトコードを取得、設定するプロパティ。
        /// </summary>
        public string trialCode { get; set; }

        /// <summary>
        /// シェアウェアの体験版日数を取得、設定するプロパティ。
        /// プロダクトコードで指定されたものをもともとは
        /// 取得するが、ユーザが入力することも可能。
        /// </summary>
        public int trialParam { get; set; }

        /// <summary>
        /// シェアウェアの体験版の開始日を取得、設定するプロパティ。
        /// </summary>
        public DateTime trialDate { get; set; }

        /// <summary>
        /// Amazonの認証情報を取得するプロパティ。
        /// </summary>
        public AmazonOptionInfo amazon { get; set; }

        /// <summary>
        /// 楽天の認証情報を取得するプロパティ。
        /// </summary>
        public RakutenOptionInfo rakuten { get; set; }

        // 前回のオブジェクト保持用
        OptionInfo backupOption = null;

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		private OptionInfo() {
            // Starts trialParam at -1 rather than 0, and gives both service settings new objects,
            // so amazon and rakuten can be used right after construction.
            shareCode = null;
            trialCode = null;
            trialParam = -1;
            amazon = new AmazonOptionInfo();
            rakuten = new RakutenOptionInfo();
		}

        /// <summary>
        /// シングルトンのインスタンスを取得する静的メソッド。
        /// </summary>
        /// <returns>シングルトンのインスタンス</returns>
        public static OptionInfo getInstance() {
            if (optionInfo == null) {
                optionInfo = new OptionInfo();
            }

            return optionInfo;
        }

        /// <summary>
        /// 現在の値を退避する
        /// </summary>
        public void backup() {
            // Each call makes a new backup instance, so only the most recent state is kept. The
            // nested amazon and rakuten objects of the backup are its own, filled field by field,
            // so later edits to this instance's objects do not reach the backup.
            backupOption = new OptionInfo();

            backupOption.shareCode = this.shareCode;
            backupOption.shareCodeAnalyze = this.shareCodeAnalyze;

            backupOption.trialCode = this.trialCode;
            backupOption.trialDate = this.trialDate;
            backupOption.trialParam = this.trialParam;

            backupOption.amazon.accessKeyId = this.amazon.accessKeyId;
            backupOption.amazon.associateTag = this.amazon.associateTag;
            backupOption.amazon.isUsed = this.amazon.isUsed;
            backupOption.amazon.secretKey = this.amazon.secretKey;

            backupOption.rakuten.affiliateId = this.rakuten.affiliateId;
            backupOption.rakuten.isUsed = this.rakuten.isUsed;
        }

        /// <summary>
        /// 退避した値に復帰する
        /// </summary>
        public void restore() {
            // Does nothing if backup was never called. Values go back into the existing amazon and
            // rakuten objects, so references that other code holds to them stay valid, and the
            // backup is kept, so restore can run again.
            if (backupOption != null) {
                this.shareCode = backupOption.shareCode;
                this.shareCodeAnalyze = backupOption.shareCodeAnalyze;

                this.trialCode = backupOption.trialCode;
                this.trialDate = backupOption.trialDate;
                this.trialParam = backupOption.trialParam;

                this.amazon.accessKeyId = backupOption.amazon.accessKeyId;
                this.amazon.associateTag = backupOption.amazon.associateTag;
                this.amazon.isUsed = backupOption.amazon.isUsed;
                this.amazon.secretKey = backupOption.amazon.secretKey;

                this.rakuten.affiliateId = backupOption.rakuten.affiliateId;
                this.rakuten.isUsed = backupOption.rakuten.isUsed;
            }
        }
	}

    /// <summary>
    /// Amazonの認証情報を保持するクラス。
    /// </summary>
    public class AmazonOptionInfo {

        /// <summary>
        /// Amazonを使用するかを取得していします。
        /// </summary>
        public bool isUsed { get; set; }

        /// <summary>
        /// Amazonのアソシエイトタグを取得・設定するプロパティ。
        /// </summary>
        public string associateTag { get; set; }

        /// <summary>
        /// AmazonのアクセスキーIDを取得、設定するプロパティ。
        /// </summary>
        public string accessKeyId { get; set; }

        /// <summary>
        /// Amazonのシークレットキーを取得、設定するプロパティ。
        /// </summary>
        public string secretKey { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AmazonOptionInfo() {
            // A new instance starts with Amazon turned off and every key null.
            isUsed = false;
        }
    }


    /// <summary>
    /// 楽天の認証情報を保持するクラス。
    /// </summary>
    public class RakutenOptionInfo {

        /// <summary>
        /// 楽天を使用するかを取得していします。
        /// </summary>
        public bool isUsed { get; set; }

        /// <summary>
        /// 楽天のアフィリエイトIDを取得、設定するプロパティ。
        /// </summary>
        public string affiliateId { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RakutenOptionInfo() {
            isUsed = false;
        }

        /// <summary>
        /// 楽天の認証情報を作成するメソッド
        /// </summary>
        /// <returns>楽天の認証インスタンス</returns>
        public RakutenApiAuthInfo createAuthInfo() {
            // Builds a new auth object on each call, carrying only the affiliate id, so later
            // changes to affiliateId do not reach auth objects already made.
            RakutenApiAuthInfo auth = new RakutenApiAuthInfo();
            auth.affiliateId = affiliateId;
            return auth;
        }
    }
}
