/*
 * Sums the "units" of 'Time' rows in the wip table for one staff member: GetTimeEnteredToday
 * covers today's rows and GetUnits covers one batch id and year prefix. Each method opens its own
 * connection from RelateFunctions.strConnectionString and reads the rows in turn. If
 * RelateSettings.TimeUnitType is "Hours and Minutes", the running total is turned into decimal
 * hours, the row is added, and the sum is turned back into hours-and-minutes form after every row;
 * otherwise plain units are added. An exception thrown inside either try block makes the method
 * return 0.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using Relate;
using Relate.Controls;
using System.IO;
using Microsoft.Win32;

namespace NorbeLor
{
	public partial class RelateFunctions
	{
		#region RELATE FUNCTIONS

        /// <summary>
        /// This method returns the total time entered for the current day
        /// </summary>
        /// <returns></returns>
        public static double GetTimeEnteredToday(int logonstaffid, string strPassed)
        {
            SqlConnection objConnection = new SqlConnection(RelateFunctions.strConnectionString);
            // Open sits outside the try, so a connection failure reaches the caller instead of
            // producing 0.
            objConnection.Open();

            SqlCommand objCommand = new SqlCommand();
            SqlDataReader objReader = null;

            objCommand.Connection = objConnection;
            // DateTime.Today carries a midnight time, so only rows whose trandate equals today at
            // 00:00 match.
            objCommand.CommandText = "Select units from wip where trandate=@trandate and staffid=@satffid and trantype='Time' ";
            // Trim runs before the try, so a null strPassed throws to the caller. " Yes " trims to
            // "Yes" and appends "and Passed = 'Yes' "; any other text, such as "" or "All", adds
            // no Passed filter.
            if (strPassed.Trim() == "Yes" || strPassed.Trim() == "No")
                objCommand.CommandText = objCommand.CommandText + "and Passed = '" + strPassed.Trim() + "' ";
            objCommand.Parameters.Add(new SqlParameter("@trandate", SqlDbType.DateTime));
            objCommand.Parameters["@trandate"].Value = DateTime.Today;

            objCommand.Parameters.Add(new SqlParameter("@satffid", SqlDbType.Int));
            objCommand.Parameters["@satffid"].Value = logonstaffid;

            try
            {
                objReader = objCommand.ExecuteReader();
                double temp = 0;
		double tempDec = 0;

                while (objReader.Read())
                {
                    double totalUnits = 0;
                    try
                    {
                        // If the conversion fails, totalUnits stays 0, so that row adds nothing
                        // and the loop goes on.
                        totalUnits = Convert.ToDouble(objReader["units"]);
                    }
                    catch
                    {
                    }
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {

                        temp = ConvertToDecimalHours(temp) + ConvertToDecimalHours(totalUnits);
                        temp = ConvertToHoursMinutes(temp);

			            // In this mode the returned total stays in hours-and-minutes form rather
			            // than decimal hours.
			            tempDec = temp;

                    }
                    else
                    {
                        tempDec += totalUnits;
                    }
                }

                objReader.Close();

                objCommand.Dispose();
                objConnection.Close();
                objConnection.Dispose();

                // Unlike GetUnits, this total is returned without rounding.
                return tempDec;
            }
            catch (Exception e)
            {
                objCommand.Dispose();
                objConnection.Close();
                objConnection.Dispose();
                return 0;
            }
        }
        /// <summary>
        /// This method returns the total units for the specified Staff, Year Prefix and Batch ID
        /// </summary>
        /// <param name="intSID"></param>
        /// <param name="intYrP"></param>
        /// <param name="intBID"></param>
        /// <returns></returns>
        public static double GetUnits(int intSID, int intYrP, int intBID, string strPassed)
        {
            SqlConnection objConnection = new SqlConnection(RelateFunctions.strConnectionString);
            objConnection.Open();

            SqlCommand objCommand = new SqlCommand();
            SqlDataReader objReader = null;

            objCommand.Connection = objConnection;
            // The three ids are integers turned into text, so only digits and a possible minus
            // sign enter the SQL. strPassed can only add the literal 'Yes' or 'No'.
            objCommand.CommandText = "Select units from wip where batchid=" + intBID.ToString() + " and yrprefix =" + intYrP.ToString() +
                " and staffid=" + intSID.ToString() + " and trantype='Time' ";
            if (strPassed.Trim() == "Yes" || strPassed.Trim() == "No")
                objCommand.CommandText = objCommand.CommandText + "and Passed = '" + strPassed.Trim() + "' ";

            try
            {
                objReader = objCommand.ExecuteReader();
                double temp = 0;
		double tempDec = 0;

                while (objReader.Read())
                {
                    double totalUnits = Convert.ToDouble(objReader["units"].ToString());
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {

                        temp = ConvertToDecimalHours(temp) + ConvertToDecimalHours(totalUnits);
                        temp = ConvertToHoursMinutes(temp);

			            tempDec = temp;

                    }
                    else
                    {
                        // Reads and converts the same field again, which gives the same value as
                        // totalUnits.
                        tempDec += Convert.ToDouble(objReader["units"].ToString());
                    }
                }

                // Rounds to two decimal places in both unit modes.
                tempDec = Round(tempDec, 2);

                objReader.Close();
                objCommand.Dispose();
                objCommand = null;
                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return tempDec;
            }
            catch (Exception)
            {
                // The reader is null if ExecuteReader itself threw, so it is closed only when it
                // exists.
                if (objReader != null) objReader.Close();
                objCommand.Dispose();
                objCommand = null;
                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return 0;
            }
        }
		#endregion RELATE FUNCTIONS
	}
}
