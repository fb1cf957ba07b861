/*
 * Lets the user edit an Amazon product search query in a WinForms control and converts between the
 * query object and the controls. A caller loads a query with setForm, lets the user edit it, then
 * calls validate, and calls getCondition only after validate returns true. getCondition parses the
 * price boxes with int.Parse and relies on validate having already rejected non-numeric text. Each
 * combo box is translated through its selected index, so the item order in the designer must match
 * the switch statements here and the search index list in AmazonConstants. The chosen browser node
 * lives in selectBrowserNode, set by setForm or the selection dialog, and is copied into the query
 * as is.
 */
using System;
using System.Windows.Forms;

using EvroLin.SweetMagic.amazon;
using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.dialog;
using EvroLin.SweetMagic.utils;


namespace EvroLin.SweetMagic.control {
  public partial class AmazonSearchControl : UserControl {

    /** 編集対象となっているサーチクエリ */
    public AmazonSearchQuery targetCondition { get; set; }

    /// <summary>
    /// Current browser node. The read-only text box only shows its name; getCondition copies this
    /// reference and reads nothing from the box.
    /// </summary>
    public BrowserNodeInfo selectBrowserNode { get; set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AmazonSearchControl() {
      InitializeComponent();
    }

    /// <summary>
    /// 入力値の妥当性確認
    /// </summary>
    /// <returns></returns>
    public bool validate() {

      /*** サーチインデックスの妥当性チェック ***/
      if (cmbSearchIndex.SelectedIndex == -1) {
        MessageDlgUtil.ShowErrorMessage(this, "サーチインデックスを選択してください。");
        cmbSearchIndex.Focus();
        return false;
      }
      // Resolved only after the -1 check above, so it is never null when passed to
      // validateSortType below.
      string searchIndex = getSearchIndex();

      // Keyword and item code are mutually exclusive. Because of Trim, whitespace-only text counts
      // as empty.
      if (txtKeyword.Text.Trim().Length > 0 && txtItemCode.Text.Trim().Length > 0) {
        MessageDlgUtil.ShowErrorMessage(this, "キーワードと商品コードを同時に設定できません。どちらか一方だけを設定してください。");
        txtKeyword.Focus();
        return false;
      }
      // An item code needs a code type and rules out any price range. These checks run before the
      // numeric parsing below, so a code plus a non-numeric price reports the code/price conflict
      // first.
      if (txtItemCode.Text.Trim().Length > 0) {
        if (cmbItemIdType.SelectedIndex == -1) {
          MessageDlgUtil.ShowErrorMessage(this, "コード種別を選択してください。");
          cmbItemIdType.Focus();
          return false;
        }
        if (txtMaxPrice.Text.Trim().Length > 0) {
          MessageDlgUtil.ShowErrorMessage(this, "商品コードを指定した場合は、価格設定はできません。");
          txtMaxPrice.Focus();
          return false;
        }
        if (txtMinPrice.Text.Trim().Length > 0) {
          MessageDlgUtil.ShowErrorMessage(this, "商品コードを指定した場合は、価格設定はできません。");
          txtMinPrice.Focus();
          return false;
        }
      }
      // -1 marks an unset price, and entered prices must be above zero, so the marker never
      // collides with a real value. Example: min "500" with an empty max leaves maxPrice at -1,
      // and the inversion check below is skipped.
      int maxPrice = -1;
      int minPrice = -1;
      if (txtMaxPrice.Text.Trim().Length > 0) {
        try {
          // The designer caps this box at nine characters, so typed digits reach at most
          // 999,999,999, which is below int.MaxValue. The catch therefore handles format errors,
          // not overflow from entered digits.
          maxPrice = int.Parse(txtMaxPrice.Text);
        } catch {
          MessageDlgUtil.ShowErrorMessage(this, "価格設定には数字を指定してください。");
          txtMaxPrice.Focus();
          return false;
        }
        if (maxPrice <= 0) {
          MessageDlgUtil.ShowErrorMessage(this, "価格設定には0より大きな値を指定してください。");
          txtMaxPrice.Focus();
          return false;
        }
      }
      if (txtMinPrice.Text.Trim().Length > 0) {
        try {
          minPrice = int.Parse(txtMinPrice.Text);
        } catch {
          MessageDlgUtil.ShowErrorMessage(this, "価格設定には数字を指定してください。");
          txtMinPrice.Focus();
          return false;
        }
        if (minPrice <= 0) {
          MessageDlgUtil.ShowErrorMessage(this, "価格設定には0より大きな値を指定してください。");
          txtMinPrice.Focus();
          return false;
        }
      }
      /* 価格反転チェック */
      if (minPrice != -1 && maxPrice != -1) {
        // Equal values pass; only min greater than max fails. Example: min 500 and max 300 give
        // 500 > 300, and focus moves to the max box.
        if (minPrice > maxPrice) {
          MessageDlgUtil.ShowErrorMessage(this, "最大価格は最小価格よりも大きな値を指定してください。");
          txtMaxPrice.Focus();
          return false;
        }
      }
      // Sort order is optional. When one is chosen, validateSortType checks it against the search
      // index and returns null when the pair is accepted, otherwise the message to show.
      if (cmbSort.SelectedIndex != -1) {
        var sortType = getSortType();
        var errorMsg = AmazonLib.validateSortType(searchIndex, sortType);
        if (errorMsg != null) {
          MessageDlgUtil.ShowErrorMessage(this, errorMsg);
          cmbSort.Focus();
          return false;
        }
      }
      // The designer already limits both spinners to 1..10; these checks also hold the values
      // within AmazonConstants.maxPage.
      if (numMinPage.Value < 1 || numMinPage.Value > AmazonConstants.maxPage) {
        MessageDlgUtil.ShowErrorMessage(this, "取得ページの値が不正です。");
        numMinPage.Focus();
        return false;
      }
      if (numMaxPage.Value < 1 || numMaxPage.Value > AmazonConstants.maxPage) {
        MessageDlgUtil.ShowErrorMessage(this, "取得ページの値が不正です。");
        numMaxPage.Focus();
        return false;
      }
      // Only a max below the min fails, so a range such as 3..3 is accepted.
      if (numMaxPage.Value < numMinPage.Value) {
        MessageDlgUtil.ShowErrorMessage(this, "取得ページは最大ページが最小ページよりも大きくなるように指定してください。");
        numMinPage.Focus();
        return false;
      }
      return true;
    }

    /// <summary>
    /// 設定値をフォームに表示する
    /// </summary>
    /// <param name="cond"></param>
    public void setForm(AmazonSearchQuery cond) {
      // 検索インデックス
      for (int i = 0; i < AmazonConstants.amazon_jp_searchindex_list.Length; i++) {
        // The combo position equals the position in amazon_jp_searchindex_list. If no entry
        // matches, the previous selection is left unchanged.
        var searchIndex = AmazonConstants.amazon_jp_searchindex_list[i];
        if (searchIndex.Equals(cond.searchIndex)) {
          cmbSearchIndex.SelectedIndex = i;
          break;
        }
      }
      // キーワード
      if (cond.keywords != null) {
        // A null keyword leaves whatever text the box already holds.
        txtKeyword.Text = cond.keywords;
      }
      // コード
      if (cond.itemId != null) {
        txtItemCode.Text = cond.itemId;
        // Maps to the designer order ASIN, SKU, UPC, EAN, ISBN, JAN, and none clears the
        // selection; getIdType is the reverse mapping.
        switch (cond.idType) {
        case AmazonItemIdType.none:
          cmbItemIdType.SelectedIndex = -1;
          break;
        case AmazonItemIdType.asin:
          cmbItemIdType.SelectedIndex = 0;
          break;
        case AmazonItemIdType.sku:
          cmbItemIdType.SelectedIndex = 1;
          break;
        case AmazonItemIdType.upc:
          cmbItemIdType.SelectedIndex = 2;
          break;
        case AmazonItemIdType.ean:
          cmbItemIdType.SelectedIndex = 3;
          break;
        case AmazonItemIdType.isbn:
          cmbItemIdType.SelectedIndex = 4;
          break;
        case AmazonItemIdType.jan:
          cmbItemIdType.SelectedIndex = 5;
          break;
        }
      }
      // ブラウザノード
      selectBrowserNode = cond.browserNode;
      // A null node leaves the text box as it is.
      if (selectBrowserNode != null) {
        txtBrowserNode.Text = selectBrowserNode.browserNodeName;
      }
      // 価格設定
      if (cond.minPrice != -1) {
        txtMinPrice.Text = cond.minPrice.ToString();
      }
      if (cond.maxPrice != -1) {
        txtMaxPrice.Text = cond.maxPrice.ToString();
      }
      // 在庫状況
      chkAvailability.Checked = cond.availability;
      // 商品状態
      switch (cond.condition) {
      // Follows the designer order of cmbCondition; None (no selection) is distinct from index 4,
      // All. getItemCondition maps back.
      case AmazonItemCondition.None:
        cmbCondition.SelectedIndex = -1;
        break;
      case AmazonItemCondition.New:
        cmbCondition.SelectedIndex = 0;
        break;
      case AmazonItemCondition.Used:
        cmbCondition.SelectedIndex = 1;
        break;
      case AmazonItemCondition.Collectible:
        cmbCondition.SelectedIndex = 2;
        break;
      case AmazonItemCondition.Refurbished:
        cmbCondition.SelectedIndex = 3;
        break;
      case AmazonItemCondition.All:
        cmbCondition.SelectedIndex = 4;
        break;
      }
      // ソート条件
      setSortType(cond.sortType);

      // NumericUpDown throws ArgumentOutOfRangeException for values outside its 1..10 range, so
      // the query's pages must lie within it.
      numMinPage.Value = cond.minPage;
      numMaxPage.Value = cond.maxPage;
    }

    /// <summary>
    /// フォームの入力値から検索条件を取得する
    /// </summary>
    /// <returns></returns>
    public AmazonSearchQuery getCondition() {
      // Builds a fresh query from the controls on every call.
      var cond = new AmazonSearchQuery();
      // 検索インデックス
      cond.searchIndex = getSearchIndex();
      // キーワード
      if (txtKeyword.Text.Trim().Length > 0) {
        cond.keywords = txtKeyword.Text.Trim();
      }

      // 商品ID
      if (txtItemCode.Text.Trim().Length > 0) {
        cond.itemId = txtItemCode.Text.Trim();
        // When a code is given, validate() guarantees a code type is selected, so
        // AmazonItemIdType.none only appears if validation was skipped.
        cond.idType = getIdType();
      }
      // ブラウザノード
      cond.browserNode = selectBrowserNode;

      // 最大値
      if (txtMaxPrice.Text.Trim().Length > 0) {
        // int.Parse throws on non-numeric text, so validate must have returned true first. An
        // empty box becomes -1, meaning unset.
        cond.maxPrice = int.Parse(txtMaxPrice.Text.Trim());
      } else {
        cond.maxPrice = -1;
      }
      // 最小値
      if (txtMinPrice.Text.Trim().Length > 0) {
        cond.minPrice = int.Parse(txtMinPrice.Text.Trim());
      } else {
        cond.minPrice = -1;
      }
      // 在庫状況
      cond.availability = chkAvailability.Checked;
      // 商品状態
      cond.condition = getItemCondition();
      // ソート
      cond.sortType = getSortType();
      // Casts the spinner values, whose range the designer sets to 1..10.
      cond.minPage = (int)numMinPage.Value;
      cond.maxPage = (int)numMaxPage.Value;

      return cond;
    }

    /// <summary>
    /// 設定されているサーチインデックスを取得する
    /// </summary>
    /// <returns></returns>
    private string getSearchIndex() {
      // Returns null when nothing is selected; otherwise the combo position indexes
      // amazon_jp_searchindex_list directly.
      int selectedIndex = cmbSearchIndex.SelectedIndex;
      if (selectedIndex == -1) {
        return null;
      }
      return AmazonConstants.amazon_jp_searchindex_list[selectedIndex];
    }

    /// <summary>
    /// 設定されているソート条件を取得する
    /// </summary>
    /// <returns></returns>
    private AmazonSearchSortType getSortType() {
      // Case numbers follow the designer's cmbSort item order, and setSortType is the exact
      // reverse mapping. Example: index 1 (価格降順) gives pricedesc, and setSortType(pricedesc)
      // selects 1 again. A selection of -1 falls through to none.
      switch (cmbSort.SelectedIndex) {
      case 0:
        return AmazonSearchSortType.price;
      case 1:
        return AmazonSearchSortType.pricedesc;
      case 2:
        return AmazonSearchSortType.relevancerank;
      case 3:
        return AmazonSearchSortType.sales;
      case 4:
        return AmazonSearchSortType.reviewrank;
      case 5:
        return AmazonSearchSortType.psrank;
      case 6:
        return AmazonSearchSortType.title;
      case 7:
        return AmazonSearchSortType.titledesc;
      case 8:
        return AmazonSearchSortType.publish;
      case 9:
        return AmazonSearchSortType.release;
      case 10:
        return AmazonSearchSortType.releasedesc;
      case 11:
        return AmazonSearchSortType.mfgagemin;
      case 12:
        return AmazonSearchSortType.mfgagemindesc;
      }
      return AmazonSearchSortType.none;
    }

    /// <summary>
    /// ソート種別を反映する
    /// </summary>
    /// <param name="sortType"></param>
    public void setSortType(AmazonSearchSortType sortType) {
      // A value not listed in these cases leaves the current selection untouched.
      switch (sortType) {
      case AmazonSearchSortType.none:
        cmbSort.SelectedIndex = -1;
        break;
      case AmazonSearchSortType.price:
        cmbSort.SelectedIndex = 0;
        break;
      case AmazonSearchSortType.pricedesc:
        cmbSort.SelectedIndex = 1;
        break;
      case AmazonSearchSortType.relevancerank:
        cmbSort.SelectedIndex = 2;
        break;
      case AmazonSearchSortType.sales:
        cmbSort.SelectedIndex = 3;
        break;
      case AmazonSearchSortType.reviewrank:
        cmbSort.SelectedIndex = 4;
        break;
      case AmazonSearchSortType.psrank:
        cmbSort.SelectedIndex = 5;
        break;
      case AmazonSearchSortType.title:
        cmbSort.SelectedIndex = 6;
        break;
      case AmazonSearchSortType.titledesc:
        cmbSort.SelectedIndex = 7;
        break;
      case AmazonSearchSortType.publish:
        cmbSort.SelectedIndex = 8;
        break;
      case AmazonSearchSortType.release:
        cmbSort.SelectedIndex = 9;
        break;
      case AmazonSearchSortType.releasedesc:
        cmbSort.SelectedIndex = 10;
        break;
      case AmazonSearchSortType.mfgagemin:
        cmbSort.SelectedIndex = 11;
        break;
      case AmazonSearchSortType.mfgagemindesc:
        cmbSort.SelectedIndex = 12;
        break;
      }
    }

    /// <summary>
    /// 設定されているコードタイプを取得する
    /// </summary>
    /// <returns></returns>
    private AmazonItemIdType getIdType() {
      AmazonItemIdType retval = AmazonItemIdType.none;

      // With no selection (-1), retval stays none.
      switch (cmbItemIdType.SelectedIndex) {
      case 0:
        retval = AmazonItemIdType.asin;
        break;
      case 1:
        retval = AmazonItemIdType.sku;
        break;
      case 2:
        retval = AmazonItemIdType.upc;
        break;
      case 3:
        retval = AmazonItemIdType.ean;
        break;
      case 4:
        retval = AmazonItemIdType.isbn;
        break;
      case 5:
        retval = AmazonItemIdType.jan;
        break;
      }
      return retval;
    }

    /// <summary>
    /// 設定されている商品状態を取得する
    /// </summary>
    /// <returns></returns>
    private AmazonItemCondition getItemCondition() {
      AmazonItemCondition retval = AmazonItemCondition.None;

      // With no selection (-1), retval stays None, which differs from index 4, All.
      switch (cmbCondition.SelectedIndex) {
      case 0:
        retval = AmazonItemCondition.New;
        break;
      case 1:
        retval = AmazonItemCondition.Used;
        break;
      case 2:
        retval = AmazonItemCondition.Collectible;
        break;
      case 3:
        retval = AmazonItemCondition.Refurbished;
        break;
      case 4:
        retval = AmazonItemCondition.All;
        break;
      }
      return retval;
    }

    /// <summary>
    /// ブラウザノード選択ボタン押下時のイベントハンドラ
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnBrowserNode_Click(object sender, EventArgs e) {
      // The dialog starts from the current node. Any result other than OK keeps the previous node
      // and text.
      var dlg = new BrowserNodeDlg(this.selectBrowserNode);
      if (dlg.ShowDialog(this) == DialogResult.OK) {
        this.selectBrowserNode = dlg.selectBrowserNode;
        // The text box is read-only, so besides setForm this handler is the only path here that
        // changes the displayed node.
        txtBrowserNode.Text = selectBrowserNode.browserNodeName;
      }
    }
  }
}
