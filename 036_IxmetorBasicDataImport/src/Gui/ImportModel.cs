/*
 * Declares the three import modes as an enum with explicit integer values 0, 1 and 2.
 */
using Framework.ActiveRecord;
using Framework.Kernel;
using Framework.NPOIExcelLib;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using TSWizards;
using System.Windows.Forms;

using Ixmetor.BasicDataImport;

namespace Ixmetor.BasicDataImport.Gui
{
    public enum ImportModel
    {
        /// <summary>
        /// Zero is the default enum value, so an unset ImportModel reads as OnlyCheckNumber.
        /// </summary>
        OnlyCheckNumber = 0,
        Override = 1,            //修改
        Append = 2               //附加
    }

   
}
