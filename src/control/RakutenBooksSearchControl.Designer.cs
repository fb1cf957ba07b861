namespace EvroLin.SweetMagic.control
{
	partial class RakutenBooksSearchControl
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this.cmbAvailability = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.chkLimitedFlag = new System.Windows.Forms.CheckBox();
			this.txtArtist = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.cmbSearchType = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtLabel = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.cmbCarrier = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.chkOrFlag = new System.Windows.Forms.CheckBox();
			this.cmbSortType = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.chkOutOfStockFlag = new System.Windows.Forms.CheckBox();
			this.btnGenreId = new System.Windows.Forms.Button();
			this.txtGenreId = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtShopCode = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtItemCode = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtKeyword = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.numCount = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.numMaxPage = new System.Windows.Forms.NumericUpDown();
			this.label14 = new System.Windows.Forms.Label();
			this.numMinPage = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxPage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinPage)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbAvailability
			// 
			this.cmbAvailability.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAvailability.FormattingEnabled = true;
			this.cmbAvailability.Items.AddRange(new object[] {
			"すべての商品",
			"在庫あり",
			"通常3～7日程度で発送",
			"通常3～9日程度で発送",
			"メーカー取り寄せ",
			"予約受付中",
			"メーカーに在庫確認"});
			this.cmbAvailability.Location = new System.Drawing.Point(96, 237);
			this.cmbAvailability.Name = "cmbAvailability";
			this.cmbAvailability.Size = new System.Drawing.Size(322, 20);
			this.cmbAvailability.TabIndex = 63;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(13, 240);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(53, 12);
			this.label5.TabIndex = 62;
			this.label5.Text = "在庫状況";
			// 
			// chkLimitedFlag
			// 
			this.chkLimitedFlag.AutoSize = true;
			this.chkLimitedFlag.Location = new System.Drawing.Point(15, 349);
			this.chkLimitedFlag.Name = "chkLimitedFlag";
			this.chkLimitedFlag.Size = new System.Drawing.Size(164, 16);
			this.chkLimitedFlag.TabIndex = 61;
			this.chkLimitedFlag.Text = "限定品商品だけを対象にする";
			this.chkLimitedFlag.UseVisualStyleBackColor = true;
			// 
			// txtArtist
			// 
			this.txtArtist.Location = new System.Drawing.Point(145, 112);
			this.txtArtist.MaxLength = 200;
			this.txtArtist.Name = "txtArtist";
			this.txtArtist.Size = new System.Drawing.Size(337, 19);
			this.txtArtist.TabIndex = 60;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(13, 115);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(111, 12);
			this.label13.TabIndex = 59;
			this.label13.Text = "著作者・アーティスト名";
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new System.Drawing.Point(96, 83);
			this.txtTitle.MaxLength = 200;
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(386, 19);
			this.txtTitle.TabIndex = 58;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(14, 86);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(40, 12);
			this.label12.TabIndex = 57;
			this.label12.Text = "タイトル";
			// 
			// cmbSearchType
			// 
			this.cmbSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSearchType.FormattingEnabled = true;
			this.cmbSearchType.Items.AddRange(new object[] {
			"総合検索",
			"書籍検索",
			"CD検索",
			"DVD検索",
			"洋書検索",
			"雑誌検索",
			"ゲーム検索",
			"ソフトウェア検索"});
			this.cmbSearchType.Location = new System.Drawing.Point(96, 6);
			this.cmbSearchType.Name = "cmbSearchType";
			this.cmbSearchType.Size = new System.Drawing.Size(322, 20);
			this.cmbSearchType.TabIndex = 56;
			this.cmbSearchType.SelectedIndexChanged += new System.EventHandler(this.cmbSearchType_SelectedIndexChanged);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(13, 9);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(53, 12);
			this.label11.TabIndex = 55;
			this.label11.Text = "検索種別";
			// 
			// txtLabel
			// 
			this.txtLabel.Location = new System.Drawing.Point(145, 187);
			this.txtLabel.MaxLength = 200;
			this.txtLabel.Name = "txtLabel";
			this.txtLabel.Size = new System.Drawing.Size(223, 19);
			this.txtLabel.TabIndex = 54;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(13, 190);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(95, 12);
			this.label10.TabIndex = 53;
			this.label10.Text = "発売元・出版元名";
			// 
			// cmbCarrier
			// 
			this.cmbCarrier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCarrier.FormattingEnabled = true;
			this.cmbCarrier.Items.AddRange(new object[] {
			"PC用",
			"モバイル用"});
			this.cmbCarrier.Location = new System.Drawing.Point(96, 292);
			this.cmbCarrier.Name = "cmbCarrier";
			this.cmbCarrier.Size = new System.Drawing.Size(322, 20);
			this.cmbCarrier.TabIndex = 52;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(13, 295);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(39, 12);
			this.label8.TabIndex = 51;
			this.label8.Text = "キャリア";
			// 
			// chkOrFlag
			// 
			this.chkOrFlag.AutoSize = true;
			this.chkOrFlag.Location = new System.Drawing.Point(96, 60);
			this.chkOrFlag.Name = "chkOrFlag";
			this.chkOrFlag.Size = new System.Drawing.Size(174, 16);
			this.chkOrFlag.TabIndex = 50;
			this.chkOrFlag.Text = "キーワードをOR条件で検索する";
			this.chkOrFlag.UseVisualStyleBackColor = true;
			// 
			// cmbSortType
			// 
			this.cmbSortType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSortType.FormattingEnabled = true;
			this.cmbSortType.Items.AddRange(new object[] {
			"標準",
			"売れている",
			"発売日(古い)",
			"発売日(新しい)",
			"価格が安い",
			"価格が高い",
			"レビューの件数が多い",
			"レビューの評価(平均)が高い"});
			this.cmbSortType.Location = new System.Drawing.Point(96, 266);
			this.cmbSortType.Name = "cmbSortType";
			this.cmbSortType.Size = new System.Drawing.Size(322, 20);
			this.cmbSortType.TabIndex = 49;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(14, 269);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(56, 12);
			this.label9.TabIndex = 48;
			this.label9.Text = "ソート条件";
			// 
			// chkOutOfStockFlag
			// 
			this.chkOutOfStockFlag.AutoSize = true;
			this.chkOutOfStockFlag.Location = new System.Drawing.Point(15, 327);
			this.chkOutOfStockFlag.Name = "chkOutOfStockFlag";
			this.chkOutOfStockFlag.Size = new System.Drawing.Size(236, 16);
			this.chkOutOfStockFlag.TabIndex = 47;
			this.chkOutOfStockFlag.Text = "品切れ等で販売不可能な商品も対象にする";
			this.chkOutOfStockFlag.UseVisualStyleBackColor = true;
			// 
			// btnGenreId
			// 
			this.btnGenreId.Location = new System.Drawing.Point(439, 206);
			this.btnGenreId.Name = "btnGenreId";
			this.btnGenreId.Size = new System.Drawing.Size(74, 30);
			this.btnGenreId.TabIndex = 46;
			this.btnGenreId.Text = "選択";
			this.btnGenreId.UseVisualStyleBackColor = true;
			this.btnGenreId.Click += new System.EventHandler(this.btnGenreId_Click);
			// 
			// txtGenreId
			// 
			this.txtGenreId.Location = new System.Drawing.Point(96, 212);
			this.txtGenreId.Name = "txtGenreId";
			this.txtGenreId.ReadOnly = true;
			this.txtGenreId.Size = new System.Drawing.Size(322, 19);
			this.txtGenreId.TabIndex = 45;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(14, 215);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(53, 12);
			this.label4.TabIndex = 44;
			this.label4.Text = "ジャンルID";
			// 
			// txtShopCode
			// 
			this.txtShopCode.Location = new System.Drawing.Point(145, 162);
			this.txtShopCode.MaxLength = 200;
			this.txtShopCode.Name = "txtShopCode";
			this.txtShopCode.Size = new System.Drawing.Size(223, 19);
			this.txtShopCode.TabIndex = 43;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(13, 165);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 12);
			this.label3.TabIndex = 42;
			this.label3.Text = "ショップコード";
			// 
			// txtItemCode
			// 
			this.txtItemCode.Location = new System.Drawing.Point(145, 137);
			this.txtItemCode.MaxLength = 20;
			this.txtItemCode.Name = "txtItemCode";
			this.txtItemCode.Size = new System.Drawing.Size(223, 19);
			this.txtItemCode.TabIndex = 41;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(13, 140);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(93, 12);
			this.label2.TabIndex = 40;
			this.label2.Text = "ISBN／JANコード";
			// 
			// txtKeyword
			// 
			this.txtKeyword.Location = new System.Drawing.Point(96, 35);
			this.txtKeyword.MaxLength = 200;
			this.txtKeyword.Name = "txtKeyword";
			this.txtKeyword.Size = new System.Drawing.Size(386, 19);
			this.txtKeyword.TabIndex = 39;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 38);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 38;
			this.label1.Text = "キーワード";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(13, 378);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(108, 12);
			this.label6.TabIndex = 64;
			this.label6.Text = "1回あたりの取得件数";
			// 
			// numCount
			// 
			this.numCount.Location = new System.Drawing.Point(145, 376);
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
			this.numCount.TabIndex = 65;
			this.numCount.Value = new decimal(new int[] {
			10,
			0,
			0,
			0});
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(281, 378);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(17, 12);
			this.label7.TabIndex = 66;
			this.label7.Text = "件";
			// 
			// numMaxPage
			// 
			this.numMaxPage.Location = new System.Drawing.Point(315, 401);
			this.numMaxPage.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numMaxPage.Name = "numMaxPage";
			this.numMaxPage.Size = new System.Drawing.Size(120, 19);
			this.numMaxPage.TabIndex = 75;
			this.numMaxPage.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(281, 403);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(17, 12);
			this.label14.TabIndex = 74;
			this.label14.Text = "～";
			// 
			// numMinPage
			// 
			this.numMinPage.Location = new System.Drawing.Point(145, 401);
			this.numMinPage.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numMinPage.Name = "numMinPage";
			this.numMinPage.Size = new System.Drawing.Size(120, 19);
			this.numMinPage.TabIndex = 73;
			this.numMinPage.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(13, 403);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(59, 12);
			this.label15.TabIndex = 72;
			this.label15.Text = "取得ページ";
			// 
			// RakutenBooksSearchControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numMaxPage);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.numMinPage);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.numCount);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.cmbAvailability);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.chkLimitedFlag);
			this.Controls.Add(this.txtArtist);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.txtTitle);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.cmbSearchType);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.txtLabel);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.cmbCarrier);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.chkOrFlag);
			this.Controls.Add(this.cmbSortType);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.chkOutOfStockFlag);
			this.Controls.Add(this.btnGenreId);
			this.Controls.Add(this.txtGenreId);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtShopCode);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtItemCode);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtKeyword);
			this.Controls.Add(this.label1);
			this.Name = "RakutenBooksSearchControl";
			this.Size = new System.Drawing.Size(525, 434);
			((System.ComponentModel.ISupportInitialize)(this.numCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxPage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinPage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ComboBox cmbAvailability;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox chkLimitedFlag;
		private System.Windows.Forms.TextBox txtArtist;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox cmbSearchType;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtLabel;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ComboBox cmbCarrier;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.CheckBox chkOrFlag;
		private System.Windows.Forms.ComboBox cmbSortType;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.CheckBox chkOutOfStockFlag;
		private System.Windows.Forms.Button btnGenreId;
		private System.Windows.Forms.TextBox txtGenreId;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtShopCode;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtItemCode;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtKeyword;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown numCount;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown numMaxPage;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.NumericUpDown numMinPage;
		private System.Windows.Forms.Label label15;
	}
}
