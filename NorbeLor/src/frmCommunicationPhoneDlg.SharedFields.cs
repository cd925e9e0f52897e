/*
 * Declares two static fields on this dialog class, so all instances share their values.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using VelroZo;
using System.Data;
using System.Windows.Forms;

namespace NorbeLor
{
    public partial class frmCommunicationPhoneDlg : frm_Master
    {
        #region "Global Declarations"

        public static bool boolEditFirstTime = true;
        /// <summary>
        /// Null until some code assigns a table.
        /// </summary>
        public static DataTable dtblDate = null;

        #endregion
    }
}
