/*
 * Merges rows of an in-memory allocation table into the WIPAllocation table over a connection
 * supplied by the caller. Each input row is keyed by its WIP id and adjustment id: when a stored
 * row with that pair exists its Amount is increased, otherwise a new row is inserted from the
 * input's twelve columns. Both con and dtblInput must be set before Process1 runs; the connection
 * is opened if closed and left open afterwards.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
   public class WIPAllocationData
    {
        /// <summary>
        /// Opened by Process1 when it is closed and not closed by it.
        /// </summary>
        public SqlConnection con = null;
        /// <summary>
        /// Read by position, not by column name: 0 WIPID, 1 WIPTranType, 2 WIPTranDate, 3 AdjID, 4
        /// AdjTranType, 5 AdjTranDate, 6 Amount, 7 StaffID, 8 CreatedBy, 9 CreatedOn, 10
        /// LastChangedBy, 11 LastChangedOn.
        /// </summary>
        public DataTable dtblInput = null;
        public WIPAllocationData()
        {
        }

        /// <summary>
        /// Writes the input rows one at a time with no transaction, so when an exception stops the
        /// loop, rows written before it stay in the table. An empty input table writes nothing and
        /// returns true.
        /// </summary>
        public bool Process1()
        {
            SqlDataReader dtrd = null;
            string strDisplay = "Select * from WIPAllocation";
            if (con.State == System.Data.ConnectionState.Closed) con.Open();
            SqlCommand sqlComm = new SqlCommand(strDisplay, con);
            // Do Allocation table
            if (dtblInput.Rows.Count >= 1)
            {
                foreach (DataRow allocate in dtblInput.Rows)
                {
                    try
                    {
                        string sql = "SELECT COUNT(*) AS TCNT FROM WIPALLOCATION WHERE WIPID=@WIPID AND ADJID=@ADJID";
                        SqlCommand Cmd = new SqlCommand(sql, con);
                        Cmd.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                        Cmd.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                        
                        int total = 0;

                        Cmd.Parameters["@WIPID"].Value = Convert.ToInt32(allocate[0]);
                        Cmd.Parameters["@ADJID"].Value = Convert.ToInt32(allocate[3]);
                        
                        dtrd = Cmd.ExecuteReader();

                        while (dtrd.Read())
                            total = int.Parse(dtrd["TCNT"].ToString());
                        // The reader is closed before the next command runs on the same
                        // connection, because a connection without multiple active result sets
                        // allows only one open reader.
                        dtrd.Close();

                        // Example: a stored Amount of 100 and an input Amount of 25 give 125. Two
                        // input rows with the same pair and amounts 40 and 10 give one stored row
                        // of 50, because the second finds the row the first inserted.
                        if (total > 0)
                        {
                            // update existing rows 
                            string sql1 = "UPDATE WIPALLOCATION SET AMOUNT=AMOUNT+@AMOUNT WHERE WIPID=@WIPID AND ADJID=@ADJID";
                            SqlCommand Cmd1 = new SqlCommand(sql1, con);
                            Cmd1.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                            Cmd1.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                            Cmd1.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));

                            Cmd1.Parameters["@WIPID"].Value = Convert.ToInt32(allocate[0]);
                            Cmd1.Parameters["@ADJID"].Value = Convert.ToInt32(allocate[3]);
                            Cmd1.Parameters["@AMOUNT"].Value = Convert.ToDecimal(allocate[6]);

                            Cmd1.ExecuteNonQuery();
                        }
                        else
                        {
                            string strqry = "";

                            strqry = " INSERT INTO dbo.WIPAllocation (		"
                                    + "		WIPID		,	WIPTranType		,	WIPTranDate		,	AdjID		,	AdjTranType		,	AdjTranDate		,	Amount		,	StaffID		,	CreatedBy		,	CreatedOn		,	LastChangedBy		,	LastChangedOn		)			VALUES (					"
                                    + "	@WIPID		,	@WIPTranType		,	@WIPTranDate		,	@AdjID		,	@AdjTranType		,	@AdjTranDate		,	@Amount		,	@StaffID		,	@CreatedBy		,	@CreatedOn		,	@LastChangedBy		,	@LastChangedOn		)";

                            SqlCommand Cmd1 = new SqlCommand(strqry, con);

                            // Size and source-column arguments are given, but the values are
                            // assigned directly below; a source column is only used when a
                            // DataAdapter runs the command.
                            Cmd1.Parameters.Add("@WIPID", SqlDbType.Int, 4, "WIPID");
                            Cmd1.Parameters.Add("@WIPTranType", SqlDbType.VarChar, 15, "WIPTranType");
                            Cmd1.Parameters.Add("@WIPTranDate", SqlDbType.DateTime, 8, "WIPTranDate");
                            Cmd1.Parameters.Add("@AdjID", SqlDbType.Int, 4, "AdjID");
                            Cmd1.Parameters.Add("@AdjTranType", SqlDbType.VarChar, 15, "AdjTranType");
                            Cmd1.Parameters.Add("@AdjTranDate", SqlDbType.DateTime, 8, "AdjTranDate");
                            Cmd1.Parameters.Add("@Amount", SqlDbType.Decimal, 9, "Amount");
                            Cmd1.Parameters.Add("@StaffID", SqlDbType.Int, 4, "StaffID");
                            Cmd1.Parameters.Add("@CreatedBy", SqlDbType.Int, 4, "CreatedBy");
                            Cmd1.Parameters.Add("@CreatedOn", SqlDbType.DateTime, 8, "CreatedOn");
                            Cmd1.Parameters.Add("@LastChangedBy", SqlDbType.Int, 4, "LastChangedBy");
                            Cmd1.Parameters.Add("@LastChangedOn", SqlDbType.DateTime, 8, "LastChangedOn");

                            // A DBNull or unconvertible value in any of these columns throws, and
                            // the catch turns that into a false result.
                            Cmd1.Parameters["@WIPID"].Value = Convert.ToInt32(allocate[0]);
                            Cmd1.Parameters["@WIPTranType"].Value = Convert.ToString(allocate[1]); 
                            Cmd1.Parameters["@WIPTranDate"].Value = Convert.ToDateTime(allocate[2]);
                            Cmd1.Parameters["@AdjID"].Value = Convert.ToInt32(allocate[3]);
                            Cmd1.Parameters["@AdjTranType"].Value = Convert.ToString(allocate[4]);
                            Cmd1.Parameters["@AdjTranDate"].Value = Convert.ToDateTime(allocate[5]);
                            Cmd1.Parameters["@Amount"].Value = Convert.ToDecimal(allocate[6]);
                            Cmd1.Parameters["@StaffID"].Value = Convert.ToInt32(allocate[7]);
                            Cmd1.Parameters["@CreatedBy"].Value = Convert.ToInt32(allocate[8]);
                            Cmd1.Parameters["@CreatedOn"].Value = Convert.ToDateTime(allocate[9]);
                            Cmd1.Parameters["@LastChangedBy"].Value = Convert.ToInt32(allocate[10]);
                            Cmd1.Parameters["@LastChangedOn"].Value = Convert.ToDateTime(allocate[11]);

                            Cmd1.ExecuteNonQuery();
                        }                       
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            // The method ends with true when every row was written; any error returns false above.
            return true;
        }
    }
}
