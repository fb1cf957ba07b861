/*
 * Keeps the application-wide state in one shared instance: option settings, the query, content and
 * CSV category roots, the browse-node list, two Rakuten genre trees and handlers for template menu
 * clicks. initialize must run before getInstance, which returns null until then.
 */
using System;
using System.Collections.Generic;

using EvroLin.SweetMagic.amazon.data;
using EvroLin.SweetMagic.rakuten.data;

namespace EvroLin.SweetMagic.data
{
    public class SweetMagicControl
    {
        /// <summary>
        /// Set only by initialize, and each call replaces it, so references obtained earlier keep
        /// the old object.
        /// </summary>
        private static SweetMagicControl sweetMagicControl;

        public OptionInfo optionInfo { get; private set; }

        public SweetMagicQueryCategory rootQueryCategory { get; private set; }

        public SweetMagicContentCategory rootContentCategory { get; private set; }

        public SweetMagicCSVCategory rootCSVCategory { get; private set; }

        public List<BrowserNodeInfo> browseNodeList { get; set; }

        public RakutenGenreInfo rakutenGenreInfo { get; set; }

        public RakutenGenreInfo booksGenreInfo { get; set; }

        /// <summary>
        /// Public fields that stay null until some caller assigns them; no code here invokes them.
        /// </summary>
        public EventHandler onQueryTemplateMenuItemClick;

        public EventHandler onContentTemplateMenuItemClick;

        public EventHandler onCSVTemplateMenuItemClick;


        /// <summary>
        /// Private, so initialize is the only way to create an instance.
        /// </summary>
        private SweetMagicControl()
        {
        }

        /// <summary>
        /// Option settings and the category roots have private setters, so after this call only the
        /// browse list and genre trees can be swapped from outside.
        /// </summary>
        public static void initialize(OptionInfo optionInfo,
                                      SweetMagicQueryCategory queryCategory,
                                      SweetMagicContentCategory rootContentCategory,
                                      SweetMagicCSVCategory rootCSVCategory,
                                      List<BrowserNodeInfo> browseNodeList,
                                      RakutenGenreInfo rakutenGenreInfo,
                                      RakutenGenreInfo booksGenreInfo
                                      )
        {
            // コントローラー作成
            sweetMagicControl = new SweetMagicControl();
            sweetMagicControl.optionInfo = optionInfo;

            sweetMagicControl.rootQueryCategory = queryCategory;
            sweetMagicControl.rootContentCategory = rootContentCategory;
            sweetMagicControl.rootCSVCategory = rootCSVCategory;
            sweetMagicControl.browseNodeList = browseNodeList;
            sweetMagicControl.rakutenGenreInfo = rakutenGenreInfo;
            sweetMagicControl.booksGenreInfo = booksGenreInfo;
        }

        public static SweetMagicControl getInstance()
        {
            return sweetMagicControl;
        }
    }
}
