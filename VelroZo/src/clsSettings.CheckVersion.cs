/*
 * Reads the CheckVersion column from the SETTINGS table into the CheckVersion member, and stores
 * the exception text in ErrorMsg when the query raises a SqlException.
 */
namespace VelroZo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    public partial class clsSettings
    {
        public void FetchCheckVersion()
        {
            Cursor.Current = Cursors.WaitCursor;
            string sqlCmd = "SELECT CheckVersion FROM SETTINGS";

            SqlCommand Command;
            SqlDataReader Rs = null;
            Command = new SqlCommand(sqlCmd, this.Connection);
            Command = new SqlCommand(sqlCmd, this.Connection);

            try
            {

                // Opens the shared connection only when it is closed, so an already open
                // connection is reused, and either way it is left open afterwards.
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

            Rs = Command.ExecuteReader();

                // If several rows come back, the last row's trimmed value wins; with no rows,
                // CheckVersion keeps its earlier value.
                while (Rs.Read())
                {
                    CheckVersion = Rs["CheckVersion"].ToString().Trim();
                }
                Rs.Close();

                Cursor.Current = Cursors.Default;
                Command.Dispose();
            }

            catch (SqlException ex)
            {
                ErrorMsg = ex.ToString();
                Command.Dispose();
            }

        }

    }


}
