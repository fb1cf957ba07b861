/*
 * Deletes a content template by removing its database record through SQLiteContentTemplateLogic
 * first, then its content file if one exists at that path.
 */
using System.IO;
using System.Windows.Forms;

using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic.core
{
    public class ContentTemplateLogic
    {
        public static void delete(SweetMagicContentTemplate contentTemplate)
        {
            SQLiteContentTemplateLogic lgc = new SQLiteContentTemplateLogic();
            lgc.delete(contentTemplate);

            if(File.Exists(contentTemplate.contentFileName))
            {
                File.Delete(contentTemplate.contentFileName);
            }

        }
    }
}
