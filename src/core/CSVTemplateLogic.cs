/*
 * Deletes a CSV template in two steps: its database record through SQLiteCSVTemplateLogic, then
 * its file on disk, but only when that file exists.
 */
using System.IO;
using System.Windows.Forms;

using EvroLin.SweetMagic.data;

namespace EvroLin.SweetMagic.core
{
    public class CSVTemplateLogic
    {
        public static void delete(SweetMagicCSVTemplate csvTemplate)
        {
            SQLiteCSVTemplateLogic lgc = new SQLiteCSVTemplateLogic();
            lgc.delete(csvTemplate);

            if(File.Exists(csvTemplate.fileName))
            {
                File.Delete(csvTemplate.fileName);
            }

        }

    }
}
