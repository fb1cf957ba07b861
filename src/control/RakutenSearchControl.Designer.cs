using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvroLin.SweetMagic.utils;
using EvroLin.SweetMagic.rakuten.data;
using EvroLin.SweetMagic.dialog;

namespace EvroLin.SweetMagic.control
{
	/// <summary>
	/// 楽天商品検索POP抽出検索条件入力用コントロールクラス
	/// </summary>
	public class RakutenSearchControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox grpRanking;
		private System.Windows.Forms.ComboBox cmbAge;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox cmbSex;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.GroupBox grpItemSearch;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown numCount;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cmbCarrier;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.CheckBox chkOrFlag;
		private System.Windows.Forms.ComboBox cmbSortType;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.CheckBox chkAvailability;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtMaxPrice;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtMinPrice;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtShopCode;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtItemCode;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtKeyword;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numMaxPage;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.NumericUpDown numMinPage;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Button btnGenreId;
		private System.Windows.Forms.TextBox txtGenreId;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.ComboBox cmbSearchType;
		private System.Windows.Forms.CheckBox chkRealTime;

		/// <summary>
		/// 楽天検索クエリ
		/// </summary>
		public RakutenSearchQuery targetCondition { get; set; }

		public RakutenGenreInfo selectGenreInfo { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RakutenSearchControl()
		{
			InitializeComponent();

			//フォームの初期化
			setFormEnable();
		}

		/// <summary>
		/// 入力されている検索条件が妥当かを確認する
		/// </summary>
		/// <returns>妥当な場合はtrue</returns>
		public bool validate()
		{
			//条件種別が選択されていない場合は処理を抜ける
			if(cmbSearchType.SelectedIndex == -1)
			{
				MessageDlgUtil.ShowErrorMessage(this, "条件種別を指定してください。");
				this.txtKeyword.Focus();
				return false;
			}

			//商品検索の場合
			if(cmbSearchType.SelectedIndex == 0)
			{
				//最低でもキーワード、ショップコード、商品コードのいずれかが設定されないといけない
				if(this.txtKeyword.Text.Trim().Length == 0
				&& this.txtShopCode.Text.Trim().Length == 0
				&& this.txtItemCode.Text.Trim().Length == 0
				&& this.selectGenreInfo == null
				)
				{
					MessageDlgUtil.ShowErrorMessage(this, "キーワード、ショップコード、商品コード、ジャンルのいずれかを指定してください。");
					this.txtKeyword.Focus();
					return false;
				}

				int maxPrice = -1;
				int minPrice = -1;

				//価格の入力チェックを行う
				//最大値
				if(this.txtMaxPrice.Text.Trim().Length > 0)
				{
					try{ maxPrice = int.Parse( this.txtMaxPrice.Text); }catch{MessageDlgUtil.ShowErrorMessage(this, "価格設定には数字を指定してください。"); txtMaxPrice.Focus(); return false;}
					if(maxPrice <= 0)
					{
						MessageDlgUtil.ShowErrorMessage(this, "価格設定には0より大きな値を指定してください。");
						txtMaxPrice.Focus();
						return false;
					}
				}
				//最小値
				if(this.txtMinPrice.Text.Trim().Length > 0)
				{
					try{ minPrice = int.Parse( this.txtMinPrice.Text); }catch{MessageDlgUtil.ShowErrorMessage(this, "価格設定には数字を指定してください。"); txtMinPrice.Focus(); return false;}
					if(minPrice <= 0)
					{
						MessageDlgUtil.ShowErrorMessage(this, "価格設定には0より大きな値を指定してください。");
						txtMinPrice.Focus();
						return false;
					}
				}
				//大小関係
				if(minPrice != -1 && maxPrice != -1)
				{
					if(minPrice > maxPrice)
					{
						MessageDlgUtil.ShowErrorMessage(this, "最大価格は最小価格よりも大きな値を指定してください。");
						txtMaxPrice.Focus();
						return false;
					}
				}

				//取得件数の確認
				if(this.numCount.Value < 1 || this.numCount.Value > 30)
				{
					MessageDlgUtil.ShowErrorMessage(this, "取得件数の値が不正です。");
					this.numCount.Focus();
					return false;
				}

				//取得ページの確認
				if(this.numMinPage.Value < 1 || this.numMinPage.Value > 100)
				{
					MessageDlgUtil.ShowErrorMessage(this, "取得ページの値が不正です。");
					this.numMinPage.Focus();
					return false;
				}
				if(this.numMaxPage.Value < 1 || this.numMaxPage.Value > 100)
				{
					MessageDlgUtil.ShowErrorMessage(this, "取得ページの値が不正です。");
					this.numMaxPage.Focus();
					return false;
				}
			}
			else if(cmbSearchType.SelectedIndex == 1)
			{
				//ランキング検索

				//取得ページの確認
				if(this.numMinPage.Value < 1 || this.numMinPage.Value > 34)
				{
					MessageDlgUtil.ShowErrorMessage(this, "取得ページの値が不正です。");
					this.numMinPage.Focus();
					return false;
				}
				if(this.numMaxPage.Value < 1 || this.numMaxPage.Value > 34)
				{
					MessageDlgUtil.ShowErrorMessage(this, "取得ページの値が不正です。");
					this.numMaxPage.Focus();
					return false;
				}

				//キャリアにスマートフォンは選択できない
				if(this.cmbCarrier.SelectedIndex == 2)
				{
					MessageDlgUtil.ShowErrorMessage(this, "ランキング検索の場合、キャリアにスマートフォンを指定できません。");
					this.cmbCarrier.Focus();
					return false;
				}
			}

			//共通パラメータの確認
			//取得ページの設定
			if(this.numMaxPage.Value < this.numMinPage.Value)
			{
				MessageDlgUtil.ShowErrorMessage(this, "取得ページは最大ページが最小ページよりも大きくなるように指定してください。");
				this.numMinPage.Focus();
				return false;
			}

			return true;
		}

		/// <summary>
		/// 楽天検索条件をフォームに反映する
		/// </summary>
		/// <param name='cond'>楽天検索条件を保持する楽天検索条件</param>
		/// <returns>なし</returns>
		public void setForm( RakutenSearchQuery cond )
		{
			//情報が保持されている場合は処理する
			if(cond != null)
			{
				//検索種別を設定する
				this.setSearchType( cond.searchType );

				//ジャンル情報
				if(cond.genreInfo != null)
				{
					this.txtGenreId.Text = cond.genreInfo.genreName;
					this.selectGenreInfo = cond.genreInfo;
				}

				this.numMinPage.Value = cond.minPage;
				this.numMaxPage.Value = cond.maxPage;

				//キャリアの設定
				this.setCarrier( cond.carrier );

				//検索種別に合わせて画面のデータを更新する
				switch(cond.searchType)
				{
					case RakutenSearchType.itemSearch:
					{
						//商品検索の場合

						//キーワードの設定
						this.txtKeyword.Text = cond.keyword;
						this.chkOrFlag.Checked = cond.orFlag;
						this.txtItemCode.Text = cond.itemCode;
						this.txtShopCode.Text = cond.shopCode;
						if(cond.maxPrice != -1)
						{
							this.txtMaxPrice.Text = cond.maxPrice.ToString();
						}
						if(cond.minPrice != -1)
						{
							this.txtMinPrice.Text = cond.minPrice.ToString();
						}
						//ソート種別の設定
						this.setSortType( cond.sort );
						this.chkAvailability.Checked = cond.availability;

						this.numCount.Value = cond.count;
						break;
					}
					case RakutenSearchType.rankingSearch:
					{
						//ランキング検索の場合
						this.setSexType( cond.sex );
						this.setAge( cond.age );

						//リアルタイム検索の場合
						this.chkRealTime.Checked = cond.realTime;
						break;
					}
				}

				//フォームの状態を整える
				this.setFormEnable();
			}
		}

		/// <summary>
		/// 検索種別をフォームに設定する
		/// </summary>
		/// <param name='searchType'>設定する検索種別</param>
		/// <returns>なし</returns>
		private void setSearchType( RakutenSearchType searchType )
		{
			switch(searchType)
			{
				case RakutenSearchType.none:
					this.cmbSearchType.SelectedIndex = -1;
					break;
				case RakutenSearchType.itemSearch:
					this.cmbSearchType.SelectedIndex = 0;
					break;
				case RakutenSearchType.rankingSearch:
					this.cmbSearchType.SelectedIndex = 1;
					break;
			}
		}

		/// <summary>
		/// 検索種別を取得する
		/// </summary>
		/// <returns>選択された検索種別</returns>
		private RakutenSearchType getSearchType()
		{
			RakutenSearchType selectStatus = RakutenSearchType.none;

			switch(this.cmbSearchType.SelectedIndex)
			{
				case 0:
					selectStatus = RakutenSearchType.itemSearch;
					break;
				case 1:
					selectStatus = RakutenSearchType.rankingSearch;
					break;
			}

			return selectStatus;
		}

		/// <summary>
		/// 楽天検索条件をフォームから取得する
		/// </summary>
		/// <returns>楽天検索条件</returns>
		public RakutenSearchQuery getCondition()
		{
			RakutenSearchQuery cond = new RakutenSearchQuery();

			cond.searchType = this.getSearchType();

			cond.genreInfo = selectGenreInfo;
			cond.minPage = (int)this.numMinPage.Value;
			cond.maxPage = (int)this.numMaxPage.Value;

			//キャリアの設定
			cond.carrier = getCarrier();

			//各検索種別に合わせてデータを取得する
			switch(cond.searchType)
			{ 
				case RakutenSearchType.itemSearch:
				{
					//商品検索の場合

					if(this.txtKeyword.Text.Trim().Length > 0)
					{
						cond.keyword = this.txtKeyword.Text.Trim();
					}
					cond.orFlag = this.chkOrFlag.Checked;
					if(this.txtItemCode.Text.Trim().Length > 0)
					{
						cond.itemCode = this.txtItemCode.Text.Trim();
					}
					if(this.txtShopCode.Text.Trim().Length > 0)
					{
						cond.shopCode = this.txtShopCode.Text.Trim();
					}
					if(this.txtMaxPrice.Text.Trim().Length > 0)
					{
						cond.maxPrice = int.Parse(this.txtMaxPrice.Text.Trim());
					}
					if(this.txtMinPrice.Text.Trim().Length > 0)
					{
						cond.minPrice = int.Parse(this.txtMinPrice.Text.Trim());
					}
					cond.sort = this.getSortType();
					cond.availability = this.chkAvailability.Checked;

					cond.count = (int)this.numCount.Value;
					break;
				}
				case RakutenSearchType.rankingSearch:
				{
					//ランキング検索の場合
					cond.sex = this.getSexType();
					cond.age = this.getAge();

					//リアルタイム検索の場合
					cond.realTime = this.chkRealTime.Checked;

					break;
				}
			}

			return cond;
		}

		/// <summary>
		/// ソート種別をフォームに設定する
		/// </summary>
		/// <param name='sortType'>設定するソート種別</param>
		/// <returns>なし</returns>
		public void setSortType( RakutenSortType sortType )
		{
			switch(sortType)
			{
				case RakutenSortType.none:
					cmbSortType.SelectedIndex = -1;
					break;
				case RakutenSortType.standard:
					cmbSortType.SelectedIndex = 0;
					break;
				case RakutenSortType.affiliateRateAsc:
					cmbSortType.SelectedIndex = 1;
					break;
				case RakutenSortType.affiliateRateDesc:
					cmbSortType.SelectedIndex = 2;
					break;
				case RakutenSortType.reviewCountAsc:
					cmbSortType.SelectedIndex = 3;
					break;
				case RakutenSortType.reviewCountDesc:
					cmbSortType.SelectedIndex = 4;
					break;
				case RakutenSortType.reviewAverageAsc:
					cmbSortType.SelectedIndex = 5;
					break;
				case RakutenSortType.reviewAverageDesc:
					cmbSortType.SelectedIndex = 6;
					break;
				case RakutenSortType.itemPriceAsc:
					cmbSortType.SelectedIndex = 7;
					break;
				case RakutenSortType.itemPriceDesc:
					cmbSortType.SelectedIndex = 8;
					break;
				case RakutenSortType.updateTimestampAsc:
					cmbSortType.SelectedIndex = 9;
					break;
				case RakutenSortType.updateTimestampDesc:
					cmbSortType.SelectedIndex = 10;
					break;
			}
		}

		/// <summary>
		/// ソート種別をフォームから取得する
		/// </summary>
		/// <returns>選択されたソート種別</returns>
		public RakutenSortType getSortType()
		{
			RakutenSortType selectStatus = RakutenSortType.none;

			switch(this.cmbSortType.SelectedIndex)
			{
				case 0:
					selectStatus = RakutenSortType.standard;
					break;
				case 1:
					selectStatus = RakutenSortType.affiliateRateAsc;
					break;
				case 2:
					selectStatus = RakutenSortType.affiliateRateDesc;
					break;
				case 3:
					selectStatus = RakutenSortType.reviewCountAsc;
					break;
				case 4:
					selectStatus = RakutenSortType.reviewCountDesc;
					break;
				case 5:
					selectStatus = RakutenSortType.reviewAverageAsc;
					break;
				case 6:
					selectStatus = RakutenSortType.reviewAverageDesc;
					break;
				case 7:
					selectStatus = RakutenSortType.itemPriceAsc;
					break;
				case 8:
					selectStatus = RakutenSortType.itemPriceDesc;
					break;
				case 9:
					selectStatus = RakutenSortType.updateTimestampAsc;
					break;
				case 10:
					selectStatus = RakutenSortType.updateTimestampDesc;
					break;
			}

			return selectStatus;
		}

		/// <summary>
		/// キャリアをフォームに設定する
		/// </summary>
		/// <param name='carrierType'>設定するキャリア種別</param>
		/// <returns>なし</returns>
		private void setCarrier( RakutenCarrierType carrierType )
		{
			switch(carrierType)
			{
				case RakutenCarrierType.none:
					this.cmbCarrier.SelectedIndex = -1;
					break;
				case RakutenCarrierType.pc:
					this.cmbCarrier.SelectedIndex = 0;
					break;
				case RakutenCarrierType.mobile:
					this.cmbCarrier.SelectedIndex = 1;
					break;
				case RakutenCarrierType.smartphone:
					this.cmbCarrier.SelectedIndex = 2;
					break;
			}
		}

		/// <summary>
		/// キャリアをフォームから取得する
		/// </summary>
		/// <returns>選択されたキャリア種別</returns>
		private RakutenCarrierType getCarrier()
		{
			RakutenCarrierType selectStatus = RakutenCarrierType.none;

			switch(this.cmbCarrier.SelectedIndex)
			{
				case 0:
					selectStatus = RakutenCarrierType.pc;
					break;
				case 1:
					selectStatus = RakutenCarrierType.mobile;
					break;
				case 2:
					selectStatus = RakutenCarrierType.smartphone;
					break;
			}

			return selectStatus;
		}

		/// <summary>
		/// 性別をフォームに設定する
		/// </summary>
		/// <param name='sex'>設定する性別</param>
		/// <returns>なし</returns>
		private void setSexType( RakutenSexType sex )
		{
			switch(sex)
			{
				case RakutenSexType.none:
					cmbSex.SelectedIndex = -1;
					break;
				case RakutenSexType.man:
					cmbSex.SelectedIndex = 0;
					break;
				case RakutenSexType.woman:
					cmbSex.SelectedIndex = 1;
					break;
			}
		}

		/// <summary>
		/// 年代をフォームに設定する
		/// </summary>
		/// <param name='age'>設定する年代</param>
		/// <returns>なし</returns>
		private void setAge( RakutenAgeType age )
		{
			switch(age)
			{
				case RakutenAgeType.none:
					cmbAge.SelectedIndex = -1;
					break;
				case RakutenAgeType.age10:
					cmbAge.SelectedIndex = 0;
					break;
				case RakutenAgeType.age20:
					cmbAge.SelectedIndex = 1;
					break;
				case RakutenAgeType.age30:
					cmbAge.SelectedIndex = 2;
					break;
				case RakutenAgeType.age40:
					cmbAge.SelectedIndex = 3;
					break;
				case RakutenAgeType.age50:
					cmbAge.SelectedIndex = 4;
					break;
			}
		}

		/// <summary>
		/// 年代をフォームから取得する
		/// </summary>
		/// <returns>選択された年代</returns>
		private RakutenAgeType getAge()
		{
			RakutenAgeType selectStatus = RakutenAgeType.none;

			switch(this.cmbAge.SelectedIndex)
			{
				case 0:
					selectStatus = RakutenAgeType.age10;
					break;
				case 1:
					selectStatus = RakutenAgeType.age20;
					break;
				case 2:
					selectStatus = RakutenAgeType.age30;
					break;
				case 3:
					selectStatus = RakutenAgeType.age40;
					break;
				case 4:
					selectStatus = RakutenAgeType.age50;
					break;
			}

			return selectStatus;
		}

		/// <summary>
		/// 性別をフォームから取得する
		/// </summary>
		/// <returns>選択された性別</returns>
		private RakutenSexType getSexType()
		{
			RakutenSexType selectStatus = RakutenSexType.none;

			switch(this.cmbSex.SelectedIndex)
			{
				case 0:
					selectStatus = RakutenSexType.man;
					break;
				case 1:
					selectStatus = RakutenSexType.woman;
					break;
			}

			return selectStatus;
		}

		/// <summary>
		/// 条件種別コンボボックス変更時の処理
		/// </summary>
		/// <param name='sender'>イベントの発生元</param>
		/// <param name='e'>EventArgs</param>
		/// <returns>なし</returns>
        void cmbSearchType_SelectedIndexChanged(object sender, EventArgs e)
        {
			this.setFormEnable();
        }

		/// <summary>
		/// フォームの入力有効状態を設定する
		/// </summary>
		/// <returns>なし</returns>
		private void setFormEnable()
		{
			switch(this.cmbSearchType.SelectedIndex)
			{ 
				case 0:
					this.grpItemSearch.Enabled = true;
					this.grpRanking.Enabled = false;
					break;
				case 1:
					this.grpItemSearch.Enabled = false;
					this.grpRanking.Enabled = true;
					break;
				default:
					this.grpItemSearch.Enabled = false;
					this.grpRanking.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// ジャンル選択ボタン押下時の処理
		/// </summary>
		/// <param name='sender'>イベントの発生元</param>
		/// <param name='e'>EventArgs</param>
		/// <returns>なし</returns>
		void btnGenreId_Click(object sender, EventArgs e)
		{
			GenreInfoDlg dlg = new GenreInfoDlg(this.selectGenreInfo);

			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				this.selectGenreInfo = dlg.selectGenreInfo;
				txtGenreId.Text = this.selectGenreInfo.genreName;
			}

		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.grpRanking = new System.Windows.Forms.GroupBox();
			this.chkRealTime = new System.Windows.Forms.CheckBox();
			this.cmbAge = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.cmbSex = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.grpItemSearch = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.numCount = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.chkOrFlag = new System.Windows.Forms.CheckBox();
			this.cmbSortType = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.chkAvailability = new System.Windows.Forms.CheckBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtMaxPrice = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtMinPrice = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtShopCode = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtItemCode = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtKeyword = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbCarrier = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.numMaxPage = new System.Windows.Forms.NumericUpDown();
			this.label14 = new System.Windows.Forms.Label();
			this.numMinPage = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.btnGenreId = new System.Windows.Forms.Button();
			this.txtGenreId = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.cmbSearchType = new System.Windows.Forms.ComboBox();
			this.grpRanking.SuspendLayout();
			this.grpItemSearch.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxPage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinPage)).BeginInit();
			this.SuspendLayout();
			// 
			// grpRanking
			// 
			this.grpRanking.Controls.Add(this.chkRealTime);
			this.grpRanking.Controls.Add(this.cmbAge);
			this.grpRanking.Controls.Add(this.label13);
			this.grpRanking.Controls.Add(this.cmbSex);
			this.grpRanking.Controls.Add(this.label12);
			this.grpRanking.Location = new System.Drawing.Point(16, 63);
			this.grpRanking.Name = "grpRanking";
			this.grpRanking.Size = new System.Drawing.Size(492, 69);
			this.grpRanking.TabIndex = 83;
			this.grpRanking.TabStop = false;
			this.grpRanking.Text = "ランキング検索";
			// 
			// chkRealTime
			// 
			this.chkRealTime.AutoSize = true;
			this.chkRealTime.Location = new System.Drawing.Point(20, 42);
			this.chkRealTime.Name = "chkRealTime";
			this.chkRealTime.Size = new System.Drawing.Size(129, 16);
			this.chkRealTime.TabIndex = 4;
			this.chkRealTime.Text = "リアルタイム検索を行う";
			this.chkRealTime.UseVisualStyleBackColor = true;
			// 
			// cmbAge
			// 
			this.cmbAge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAge.FormattingEnabled = true;
			this.cmbAge.Items.AddRange(new object[] {
			"10代",
			"20代",
			"30代",
			"40代",
			"50代以上"});
			this.cmbAge.Location = new System.Drawing.Point(341, 16);
			this.cmbAge.Name = "cmbAge";
			this.cmbAge.Size = new System.Drawing.Size(120, 20);
			this.cmbAge.TabIndex = 3;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(266, 19);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(41, 12);
			this.label13.TabIndex = 2;
			this.label13.Text = "年代別";
			// 
			// cmbSex
			// 
			this.cmbSex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSex.FormattingEnabled = true;
			this.cmbSex.Items.AddRange(new object[] {
			"男",
			"女"});
			this.cmbSex.Location = new System.Drawing.Point(90, 16);
			this.cmbSex.Name = "cmbSex";
			this.cmbSex.Size = new System.Drawing.Size(121, 20);
			this.cmbSex.TabIndex = 1;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(18, 19);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(29, 12);
			this.label12.TabIndex = 0;
			this.label12.Text = "性別";
			// 
			// grpItemSearch
			// 
			this.grpItemSearch.Controls.Add(this.label10);
			this.grpItemSearch.Controls.Add(this.numCount);
			this.grpItemSearch.Controls.Add(this.label11);
			this.grpItemSearch.Controls.Add(this.chkOrFlag);
			this.grpItemSearch.Controls.Add(this.cmbSortType);
			this.grpItemSearch.Controls.Add(this.label9);
			this.grpItemSearch.Controls.Add(this.chkAvailability);
			this.grpItemSearch.Controls.Add(this.label7);
			this.grpItemSearch.Controls.Add(this.txtMaxPrice);
			this.grpItemSearch.Controls.Add(this.label6);
			this.grpItemSearch.Controls.Add(this.txtMinPrice);
			this.grpItemSearch.Controls.Add(this.label5);
			this.grpItemSearch.Controls.Add(this.txtShopCode);
			this.grpItemSearch.Controls.Add(this.label3);
			this.grpItemSearch.Controls.Add(this.txtItemCode);
			this.grpItemSearch.Controls.Add(this.label2);
			this.grpItemSearch.Controls.Add(this.txtKeyword);
			this.grpItemSearch.Controls.Add(this.label1);
			this.grpItemSearch.Location = new System.Drawing.Point(17, 138);
			this.grpItemSearch.Name = "grpItemSearch";
			this.grpItemSearch.Size = new System.Drawing.Size(491, 228);
			this.grpItemSearch.TabIndex = 84;
			this.grpItemSearch.TabStop = false;
			this.grpItemSearch.Text = "商品検索";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(266, 196);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(17, 12);
			this.label10.TabIndex = 105;
			this.label10.Text = "件";
			// 
			// numCount
			// 
			this.numCount.Location = new System.Drawing.Point(132, 194);
			this.numCount.Maximum = new decimal(new int[] {
			30,
			0,
			0,
			0});
			this.numCount.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numCount.Name = "numCount";
			this.numCount.Size = new System.Drawing.Size(120, 19);
			this.numCount.TabIndex = 104;
			this.numCount.Value = new decimal(new int[] {
			10,
			0,
			0,
			0});
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(9, 196);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(108, 12);
			this.label11.TabIndex = 103;
			this.label11.Text = "1回あたりの取得件数";
			// 
			// chkOrFlag
			// 
			this.chkOrFlag.AutoSize = true;
			this.chkOrFlag.Location = new System.Drawing.Point(92, 46);
			this.chkOrFlag.Name = "chkOrFlag";
			this.chkOrFlag.Size = new System.Drawing.Size(174, 16);
			this.chkOrFlag.TabIndex = 100;
			this.chkOrFlag.Text = "キーワードをOR条件で検索する";
			this.chkOrFlag.UseVisualStyleBackColor = true;
			// 
			// cmbSortType
			// 
			this.cmbSortType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSortType.FormattingEnabled = true;
			this.cmbSortType.Items.AddRange(new object[] {
			"標準ソート順",
			"アフィリエイト料率順（昇順）",
			"アフィリエイト料率順（降順）",
			"レビュー件数順（昇順）",
			"レビュー件数順（降順）",
			"レビュー平均順（昇順）",
			"レビュー平均順（降順）",
			"価格順（昇順）",
			"価格順（降順）",
			"商品更新日時順（昇順）",
			"商品更新日時順（降順）"});
			this.cmbSortType.Location = new System.Drawing.Point(92, 146);
			this.cmbSortType.Name = "cmbSortType";
			this.cmbSortType.Size = new System.Drawing.Size(322, 20);
			this.cmbSortType.TabIndex = 99;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(8, 149);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(56, 12);
			this.label9.TabIndex = 98;
			this.label9.Text = "ソート条件";
			// 
			// chkAvailability
			// 
			this.chkAvailability.AutoSize = true;
			this.chkAvailability.Location = new System.Drawing.Point(10, 172);
			this.chkAvailability.Name = "chkAvailability";
			this.chkAvailability.Size = new System.Drawing.Size(186, 16);
			this.chkAvailability.TabIndex = 97;
			this.chkAvailability.Text = "販売可能な商品だけを対象にする";
			this.chkAvailability.UseVisualStyleBackColor = true;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(427, 124);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(17, 12);
			this.label7.TabIndex = 96;
			this.label7.Text = "円";
			// 
			// txtMaxPrice
			// 
			this.txtMaxPrice.Location = new System.Drawing.Point(284, 121);
			this.txtMaxPrice.MaxLength = 9;
			this.txtMaxPrice.Name = "txtMaxPrice";
			this.txtMaxPrice.Size = new System.Drawing.Size(130, 19);
			this.txtMaxPrice.TabIndex = 95;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(250, 124);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(17, 12);
			this.label6.TabIndex = 94;
			this.label6.Text = "～";
			// 
			// txtMinPrice
			// 
			this.txtMinPrice.Location = new System.Drawing.Point(92, 121);
			this.txtMinPrice.MaxLength = 9;
			this.txtMinPrice.Name = "txtMinPrice";
			this.txtMinPrice.Size = new System.Drawing.Size(140, 19);
			this.txtMinPrice.TabIndex = 93;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 124);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(53, 12);
			this.label5.TabIndex = 92;
			this.label5.Text = "価格設定";
			// 
			// txtShopCode
			// 
			this.txtShopCode.Location = new System.Drawing.Point(90, 96);
			this.txtShopCode.MaxLength = 50;
			this.txtShopCode.Name = "txtShopCode";
			this.txtShopCode.Size = new System.Drawing.Size(223, 19);
			this.txtShopCode.TabIndex = 88;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 99);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 12);
			this.label3.TabIndex = 87;
			this.label3.Text = "ショップコード";
			// 
			// txtItemCode
			// 
			this.txtItemCode.Location = new System.Drawing.Point(90, 68);
			this.txtItemCode.MaxLength = 50;
			this.txtItemCode.Name = "txtItemCode";
			this.txtItemCode.Size = new System.Drawing.Size(223, 19);
			this.txtItemCode.TabIndex = 86;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 71);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 12);
			this.label2.TabIndex = 85;
			this.label2.Text = "商品コード";
			// 
			// txtKeyword
			// 
			this.txtKeyword.Location = new System.Drawing.Point(91, 21);
			this.txtKeyword.MaxLength = 128;
			this.txtKeyword.Name = "txtKeyword";
			this.txtKeyword.Size = new System.Drawing.Size(386, 19);
			this.txtKeyword.TabIndex = 84;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 83;
			this.label1.Text = "キーワード";
			// 
			// cmbCarrier
			// 
			this.cmbCarrier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCarrier.FormattingEnabled = true;
			this.cmbCarrier.Items.AddRange(new object[] {
			"PC用",
			"モバイル用",
			"スマートフォン用"});
			this.cmbCarrier.Location = new System.Drawing.Point(97, 380);
			this.cmbCarrier.Name = "cmbCarrier";
			this.cmbCarrier.Size = new System.Drawing.Size(322, 20);
			this.cmbCarrier.TabIndex = 102;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(15, 383);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(39, 12);
			this.label8.TabIndex = 101;
			this.label8.Text = "キャリア";
			// 
			// numMaxPage
			// 
			this.numMaxPage.Location = new System.Drawing.Point(253, 407);
			this.numMaxPage.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numMaxPage.Name = "numMaxPage";
			this.numMaxPage.Size = new System.Drawing.Size(120, 19);
			this.numMaxPage.TabIndex = 109;
			this.numMaxPage.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(230, 409);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(17, 12);
			this.label14.TabIndex = 108;
			this.label14.Text = "～";
			// 
			// numMinPage
			// 
			this.numMinPage.Location = new System.Drawing.Point(97, 407);
			this.numMinPage.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numMinPage.Name = "numMinPage";
			this.numMinPage.Size = new System.Drawing.Size(120, 19);
			this.numMinPage.TabIndex = 107;
			this.numMinPage.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(15, 409);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(59, 12);
			this.label15.TabIndex = 106;
			this.label15.Text = "取得ページ";
			// 
			// btnGenreId
			// 
			this.btnGenreId.Location = new System.Drawing.Point(434, 27);
			this.btnGenreId.Name = "btnGenreId";
			this.btnGenreId.Size = new System.Drawing.Size(74, 30);
			this.btnGenreId.TabIndex = 94;
			this.btnGenreId.Text = "選択";
			this.btnGenreId.UseVisualStyleBackColor = true;
			this.btnGenreId.Click += new System.EventHandler(this.btnGenreId_Click);
			// 
			// txtGenreId
			// 
			this.txtGenreId.Location = new System.Drawing.Point(97, 33);
			this.txtGenreId.Name = "txtGenreId";
			this.txtGenreId.ReadOnly = true;
			this.txtGenreId.Size = new System.Drawing.Size(322, 19);
			this.txtGenreId.TabIndex = 93;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(15, 36);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(53, 12);
			this.label4.TabIndex = 92;
			this.label4.Text = "ジャンルID";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(15, 10);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(53, 12);
			this.label16.TabIndex = 110;
			this.label16.Text = "検索種別";
			// 
			// cmbSearchType
			// 
			this.cmbSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSearchType.FormattingEnabled = true;
			this.cmbSearchType.Items.AddRange(new object[] {
			"商品検索",
			"ランキング検索"});
			this.cmbSearchType.Location = new System.Drawing.Point(97, 7);
			this.cmbSearchType.Name = "cmbSearchType";
			this.cmbSearchType.Size = new System.Drawing.Size(233, 20);
			this.cmbSearchType.TabIndex = 111;
			this.cmbSearchType.SelectedIndexChanged += new System.EventHandler(this.cmbSearchType_SelectedIndexChanged);
			// 
			// RakutenSearchControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cmbSearchType);
			this.Controls.Add(this.label16);
			this.Controls.Add(this.numMaxPage);
			this.Controls.Add(this.cmbCarrier);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.btnGenreId);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.txtGenreId);
			this.Controls.Add(this.numMinPage);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.grpItemSearch);
			this.Controls.Add(this.grpRanking);
			this.Name = "RakutenSearchControl";
			this.Size = new System.Drawing.Size(522, 440);
			this.grpRanking.ResumeLayout(false);
			this.grpRanking.PerformLayout();
			this.grpItemSearch.ResumeLayout(false);
			this.grpItemSearch.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxPage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinPage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
