namespace EvroLin.SweetMagic.control {
  partial class AmazonSearchControl {
    /// <summary>
    /// 必要なデザイナー変数です。
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region コンポーネント デザイナーで生成されたコード

    /// <summary>
    /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディターで変更しないでください。
    /// </summary>
    private void InitializeComponent() {
      this.cmbSort = new System.Windows.Forms.ComboBox();
      this.label10 = new System.Windows.Forms.Label();
      this.cmbSearchIndex = new System.Windows.Forms.ComboBox();
      this.label9 = new System.Windows.Forms.Label();
      this.cmbCondition = new System.Windows.Forms.ComboBox();
      this.label8 = new System.Windows.Forms.Label();
      this.chkAvailability = new System.Windows.Forms.CheckBox();
      this.label7 = new System.Windows.Forms.Label();
      this.txtMaxPrice = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.txtMinPrice = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.btnBrowserNode = new System.Windows.Forms.Button();
      this.txtBrowserNode = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.txtItemCode = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.txtKeyword = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.cmbItemIdType = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.numMinPage = new System.Windows.Forms.NumericUpDown();
      this.label11 = new System.Windows.Forms.Label();
      this.numMaxPage = new System.Windows.Forms.NumericUpDown();
      ((System.ComponentModel.ISupportInitialize)(this.numMinPage)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxPage)).BeginInit();
      this.SuspendLayout();
      // 
      // cmbSort
      // 
      this.cmbSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbSort.FormattingEnabled = true;
      this.cmbSort.Items.AddRange(new object[] {
            "価格昇順",
            "価格降順",
            "ランク順",
            "売上順",
            "レビュー点順",
            "予想ランク順",
            "タイトル昇順",
            "タイトル降順",
            "出版日順",
            "発売日昇順",
            "発売日降順",
            "最低対象年齢昇順",
            "最低対象年齢降順"});
      this.cmbSort.Location = new System.Drawing.Point(114, 242);
      this.cmbSort.Name = "cmbSort";
      this.cmbSort.Size = new System.Drawing.Size(212, 20);
      this.cmbSort.TabIndex = 66;
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(12, 245);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(56, 12);
      this.label10.TabIndex = 65;
      this.label10.Text = "ソート条件";
      // 
      // cmbSearchIndex
      // 
      this.cmbSearchIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbSearchIndex.FormattingEnabled = true;
      this.cmbSearchIndex.Items.AddRange(new object[] {
            "全て",
            "アパレル",
            "カー・バイク用品",
            "ベビー＆マタニティ",
            "コスメ",
            "本(和書)",
            "クラシック音楽",
            "DVD",
            "エレクトロニクス",
            "洋書",
            "食品",
            "ヘルスケア",
            "ホビー",
            "DIY・工具",
            "ジュエリー",
            "ホーム＆キッチン",
            "ミュージック",
            "曲名",
            "文房具・オフィス用品",
            "シューズ＆バッグ",
            "ソフトウェア",
            "スポーツ＆アウトドア",
            "おもちゃ",
            "VHS",
            "ビデオ",
            "ゲーム",
            "時計"});
      this.cmbSearchIndex.Location = new System.Drawing.Point(114, 9);
      this.cmbSearchIndex.Name = "cmbSearchIndex";
      this.cmbSearchIndex.Size = new System.Drawing.Size(222, 20);
      this.cmbSearchIndex.TabIndex = 64;
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(12, 12);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(86, 12);
      this.label9.TabIndex = 63;
      this.label9.Text = "サーチインデックス";
      // 
      // cmbCondition
      // 
      this.cmbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbCondition.FormattingEnabled = true;
      this.cmbCondition.Items.AddRange(new object[] {
            "新品",
            "中古商品",
            "コレクター商品",
            "新品同様の商品",
            "全て"});
      this.cmbCondition.Location = new System.Drawing.Point(114, 210);
      this.cmbCondition.Name = "cmbCondition";
      this.cmbCondition.Size = new System.Drawing.Size(212, 20);
      this.cmbCondition.TabIndex = 62;
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(12, 213);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(53, 12);
      this.label8.TabIndex = 61;
      this.label8.Text = "商品状態";
      // 
      // chkAvailability
      // 
      this.chkAvailability.AutoSize = true;
      this.chkAvailability.Location = new System.Drawing.Point(14, 178);
      this.chkAvailability.Name = "chkAvailability";
      this.chkAvailability.Size = new System.Drawing.Size(186, 16);
      this.chkAvailability.TabIndex = 60;
      this.chkAvailability.Text = "販売可能な商品だけを対象にする";
      this.chkAvailability.UseVisualStyleBackColor = true;
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(449, 145);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(17, 12);
      this.label7.TabIndex = 59;
      this.label7.Text = "円";
      // 
      // txtMaxPrice
      // 
      this.txtMaxPrice.Location = new System.Drawing.Point(306, 142);
      this.txtMaxPrice.MaxLength = 9;
      this.txtMaxPrice.Name = "txtMaxPrice";
      this.txtMaxPrice.Size = new System.Drawing.Size(130, 19);
      this.txtMaxPrice.TabIndex = 58;
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(272, 145);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(17, 12);
      this.label6.TabIndex = 57;
      this.label6.Text = "～";
      // 
      // txtMinPrice
      // 
      this.txtMinPrice.Location = new System.Drawing.Point(114, 142);
      this.txtMinPrice.MaxLength = 9;
      this.txtMinPrice.Name = "txtMinPrice";
      this.txtMinPrice.Size = new System.Drawing.Size(140, 19);
      this.txtMinPrice.TabIndex = 56;
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(12, 145);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(53, 12);
      this.label5.TabIndex = 55;
      this.label5.Text = "価格設定";
      // 
      // btnBrowserNode
      // 
      this.btnBrowserNode.Location = new System.Drawing.Point(443, 102);
      this.btnBrowserNode.Name = "btnBrowserNode";
      this.btnBrowserNode.Size = new System.Drawing.Size(74, 30);
      this.btnBrowserNode.TabIndex = 54;
      this.btnBrowserNode.Text = "選択";
      this.btnBrowserNode.UseVisualStyleBackColor = true;
      this.btnBrowserNode.Click += new System.EventHandler(this.btnBrowserNode_Click);
      // 
      // txtBrowserNode
      // 
      this.txtBrowserNode.Location = new System.Drawing.Point(114, 108);
      this.txtBrowserNode.Name = "txtBrowserNode";
      this.txtBrowserNode.ReadOnly = true;
      this.txtBrowserNode.Size = new System.Drawing.Size(314, 19);
      this.txtBrowserNode.TabIndex = 53;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(12, 111);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(68, 12);
      this.label4.TabIndex = 52;
      this.label4.Text = "ブラウザノード";
      // 
      // txtItemCode
      // 
      this.txtItemCode.Location = new System.Drawing.Point(114, 73);
      this.txtItemCode.MaxLength = 20;
      this.txtItemCode.Name = "txtItemCode";
      this.txtItemCode.Size = new System.Drawing.Size(223, 19);
      this.txtItemCode.TabIndex = 49;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(12, 76);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(56, 12);
      this.label2.TabIndex = 48;
      this.label2.Text = "商品コード";
      // 
      // txtKeyword
      // 
      this.txtKeyword.Location = new System.Drawing.Point(114, 40);
      this.txtKeyword.MaxLength = 200;
      this.txtKeyword.Name = "txtKeyword";
      this.txtKeyword.Size = new System.Drawing.Size(386, 19);
      this.txtKeyword.TabIndex = 47;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 43);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(53, 12);
      this.label1.TabIndex = 46;
      this.label1.Text = "キーワード";
      // 
      // cmbItemIdType
      // 
      this.cmbItemIdType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbItemIdType.FormattingEnabled = true;
      this.cmbItemIdType.Items.AddRange(new object[] {
            "ASIN",
            "SKU",
            "UPC",
            "EAN",
            "ISBN",
            "JAN"});
      this.cmbItemIdType.Location = new System.Drawing.Point(355, 73);
      this.cmbItemIdType.Name = "cmbItemIdType";
      this.cmbItemIdType.Size = new System.Drawing.Size(129, 20);
      this.cmbItemIdType.TabIndex = 67;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(12, 280);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(59, 12);
      this.label3.TabIndex = 68;
      this.label3.Text = "取得ページ";
      // 
      // numMinPage
      // 
      this.numMinPage.Location = new System.Drawing.Point(114, 278);
      this.numMinPage.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.numMinPage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numMinPage.Name = "numMinPage";
      this.numMinPage.Size = new System.Drawing.Size(120, 19);
      this.numMinPage.TabIndex = 69;
      this.numMinPage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(263, 280);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(17, 12);
      this.label11.TabIndex = 70;
      this.label11.Text = "～";
      // 
      // numMaxPage
      // 
      this.numMaxPage.Location = new System.Drawing.Point(306, 278);
      this.numMaxPage.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.numMaxPage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numMaxPage.Name = "numMaxPage";
      this.numMaxPage.Size = new System.Drawing.Size(120, 19);
      this.numMaxPage.TabIndex = 71;
      this.numMaxPage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // AmazonSearchControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.numMaxPage);
      this.Controls.Add(this.label11);
      this.Controls.Add(this.numMinPage);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.cmbItemIdType);
      this.Controls.Add(this.cmbSort);
      this.Controls.Add(this.label10);
      this.Controls.Add(this.cmbSearchIndex);
      this.Controls.Add(this.label9);
      this.Controls.Add(this.cmbCondition);
      this.Controls.Add(this.label8);
      this.Controls.Add(this.chkAvailability);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.txtMaxPrice);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.txtMinPrice);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.btnBrowserNode);
      this.Controls.Add(this.txtBrowserNode);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.txtItemCode);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.txtKeyword);
      this.Controls.Add(this.label1);
      this.Name = "AmazonSearchControl";
      this.Size = new System.Drawing.Size(536, 310);
      ((System.ComponentModel.ISupportInitialize)(this.numMinPage)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxPage)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ComboBox cmbSort;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.ComboBox cmbSearchIndex;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.ComboBox cmbCondition;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.CheckBox chkAvailability;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox txtMaxPrice;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox txtMinPrice;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Button btnBrowserNode;
    private System.Windows.Forms.TextBox txtBrowserNode;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox txtItemCode;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox txtKeyword;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox cmbItemIdType;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.NumericUpDown numMinPage;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.NumericUpDown numMaxPage;
  }
}
