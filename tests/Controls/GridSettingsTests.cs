/*
 * Checks that RelateTreeList and RelateGridControl layouts, saved per staff member and per grid
 * name in the GridSettings table of a local SQL Server DRIVE database, load back into fresh
 * controls. Drive makes sure a server is listening and builds the connection string. The tests put
 * that string in the static RelateGridControl.ConnStr, together with a random LoginStaffID. Each
 * test loads, changes and saves a layout, then builds a new control, loads it and compares.
 * DeleteSettings removes that staff member's rows in finally. ConnStr and LoginStaffID are static
 * and shared across the RelateControls collection, whose tests xunit runs one at a time.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Columns;
using Relate.Controls;
using Xunit;

namespace Tests.Controls
{
    /// <summary>A staff member's grid layout kept in the GridSettings table of the DRIVE database (SQL Server stand-in).</summary>
    [Collection("RelateControls")]
    public class GridSettingsTests
    {
        static string Drive()
        {
            // The port is read from SQLSERVER_PORT and falls back to 14330 when the variable is
            // unset or not a number.
            int port = int.TryParse(Environment.GetEnvironmentVariable("SQLSERVER_PORT"), out var p) ? p : 14330;
            bool listening;
            // A successful TCP connect is taken to mean the server is up; only a SocketException
            // counts as down.
            try { using (new TcpClient("127.0.0.1", port)) listening = true; } catch (SocketException) { listening = false; }
            if (!listening)
            {
                // The loop walks up parent folders from the test binaries until one holds the
                // start script. The script is then run with that folder as its working directory
                // and the port as its argument.
                string dir = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "stubs", "SqlServer", "start.sh"))) dir = Path.GetDirectoryName(dir);
                // WaitForExit waits at most 300000 ms, which is five minutes, for the start script
                // to finish.
                Process.Start(new ProcessStartInfo("bash", "stubs/SqlServer/start.sh " + port) { WorkingDirectory = dir, UseShellExecute = false }).WaitForExit(300000);
            }
            return "data source = 127.0.0.1," + port + "; initial catalog=DRIVE;persist security info=False;user id=sa;password=relate";
        }

        static void DeleteSettings()
        {
            // Only the current LoginStaffID's rows are deleted, so the random staff ID keeps each
            // test's rows apart from any others.
            using (var c = new SqlConnection(RelateGridControl.ConnStr))
            using (var cmd = new SqlCommand("delete from GridSettings where StaffID=@StaffID", c))
            {
                c.Open();
                cmd.Parameters.AddWithValue("@StaffID", RelateGridControl.LoginStaffID);
                cmd.ExecuteNonQuery();
            }
        }

        static RelateTreeList FollowUpTree()
        {
            // No settings file: only the staff member's layout in the database is used.
            var tree = new RelateTreeList { FileName = "" };
            // The designed order puts Description first, so moving Type to the front makes a
            // restored layout distinguishable from a freshly built one.
            tree.Columns.AddRange(new[]
            {
                new TreeListColumn { Name = "col_Description", FieldName = "Description", Caption = "Description", VisibleIndex = 0 },
                new TreeListColumn { Name = "col_Type", FieldName = "Type", Caption = "Type", VisibleIndex = 1 },
            });
            return tree;
        }

        [Fact]
        public void TreeLayoutSavedForTheStaffComesBack()
        {
            RelateGridControl.ConnStr = Drive();
            // Next(99999) yields 0 to 99998, so the staff ID falls between 900000 and 999998.
            RelateGridControl.LoginStaffID = 900000 + new Random().Next(99999);
            try
            {
                RelateTreeList tree = FollowUpTree();
                // The layout is loaded once before it is changed. It is then saved under the same
                // grid name, FollowUp, that the fresh tree loads from.
                tree.LoadGridSettings("FollowUp");
                tree.Columns["Type"].VisibleIndex = 0;
                tree.Columns["Description"].Width = 210;
                tree.SaveGridSettings("FollowUp");

                RelateTreeList again = FollowUpTree();
                again.LoadGridSettings("FollowUp");
                Assert.Equal(0, again.Columns["Type"].VisibleIndex);
                Assert.Equal(210, again.Columns["Description"].Width);
                // The loaded caption reads in upper case, although FollowUpTree designs it as
                // "Description".
                Assert.Equal("DESCRIPTION", again.Columns["Description"].Caption);
            }
            finally { DeleteSettings(); }
        }

        [Fact]
        public void SavedLayoutComesBackForTheSameStaffAndGridOnly()
        {
            RelateGridControl.ConnStr = Drive();
            RelateGridControl.LoginStaffID = 900000 + new Random().Next(99999);
            try
            {
                GridView view;
                // StaffGrid builds the same designed grid every time: Code before Name, with ID
                // hidden.
                RelateGridControl grid = RelateControlsTests.StaffGrid(out view);
                grid.LoadGridSettings("StaffLookup");
                view.Columns["Name"].VisibleIndex = 0;
                view.Columns["Name"].Width = 150;
                view.Columns["Code"].SortOrder = ColumnSortOrder.Descending;
                grid.SaveGridSettings("StaffLookup");
                // The second save under the same name must replace the first. Both the width of 60
                // loaded below and the row count of 1 depend on that.
                view.Columns["Name"].Width = 60;
                grid.SaveGridSettings("StaffLookup");

                GridView again;
                RelateGridControl reopened = RelateControlsTests.StaffGrid(out again);
                reopened.LoadGridSettings("StaffLookup");
                Assert.Equal("NAME", again.GetVisibleColumn(0).Caption);
                Assert.Equal(60, again.Columns["Name"].Width);
                Assert.Equal(ColumnSortOrder.Descending, again.Columns["Code"].SortOrder);

                GridView other;
                RelateGridControl otherGrid = RelateControlsTests.StaffGrid(out other);
                // A different grid name finds none of StaffLookup's settings, so the designed
                // order, with Code first, remains.
                otherGrid.LoadGridSettings("CostCentreLookup");
                Assert.Equal("CODE", other.GetVisibleColumn(0).Caption);

                using (var c = new SqlConnection(RelateGridControl.ConnStr))
                using (var cmd = new SqlCommand("select count(*) from GridSettings where StaffID=@StaffID", c))
                {
                    c.Open();
                    cmd.Parameters.AddWithValue("@StaffID", RelateGridControl.LoginStaffID);
                    // After two saves of StaffLookup and one load of CostCentreLookup there is
                    // exactly one row. So the second save replaced the first, and the load added
                    // nothing.
                    Assert.Equal(1, Convert.ToInt32(cmd.ExecuteScalar()));
                }
            }
            finally { DeleteSettings(); }
        }
    }
}
