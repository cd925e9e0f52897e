/*
 * Validates the lookup columns of an imported spreadsheet table and creates any missing lookup
 * records, building up a text log of rows that break the rules. For each row it checks the
 * business type, entity type, source and cost centre values in turn, against length limits and,
 * for the cost centre, against spaces. It looks up each valid value by description or code and
 * inserts a new lookup record when none is found. Problem messages for a row are gathered in a
 * per-row string and appended to the form's shared strNewLogFile field.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using ExcelDataReader;
using VelroZo;
using NorbeLor;

namespace WelreTor
{
    public partial class frmExcelImport : Form
    {
        #region "FUNCTIONS"
        /// <summary>
        /// Always returns true; boolInsert is a value parameter, so the failure flag set here never
        /// reaches the caller and only steers logging inside the loop.
        /// </summary>
        private bool InsertMasterrecord(DataTable dtbl, bool boolInsert)
        {
            foreach (DataRow drw in dtbl.Rows)
            {
                // Reset for each row, so messages never carry over between rows.
                string strTrackNotAllow = "";
                // Each cell is converted with ToString, so a DBNull cell becomes an empty string
                // and takes the blank path below.
                string strBusinessType = drw["BusinessType"].ToString();
                string strEntityType = drw["EntityType"].ToString();
                string strSource = drw["Source"].ToString();
                string strCostCentre = drw["CostCentre"].ToString();
                int intBusinessType = 0;
                int intEntityType = 0;
                int intSource = 0;
                int intCostCentre = 0;

                if (strBusinessType.Trim() != "")//Business type
                {
                    // The 30-character limit is tested on the untrimmed text, while the lookup and
                    // insert use the trimmed text.
                    if (strBusinessType.Length > 30)
                    {
                        boolInsert = false;
                        strTrackNotAllow = strTrackNotAllow + " Business type should not exceed 30 character," + strBusinessType + '\n';
                    }
                    else
                    {
                        intBusinessType = RelateFunctions.GetID("BusinessType", "Description", strBusinessType.Trim());

                        // GetID returning zero or less means no match, so the description is
                        // inserted; intBusinessType keeps that value because it is not read back
                        // after the insert.
                        if (!(intBusinessType > 0))
                        {
                            StandardLookup BusinessType = new StandardLookup();
                            BusinessType.Connection = RelateVariables.Conn; ;
                            BusinessType.TableName = "BusinessType";
                            BusinessType.FieldName = "Description";
                            BusinessType.Item = strBusinessType.Trim();
                            BusinessType.InsertData();

                        }
                    }
                }

                try
                {
                    // Only an exactly empty string gets the default; a whitespace-only value is
                    // trimmed to an empty string and is looked up as such.
                    if (strEntityType != string.Empty)//Entity Type
                    {
                        strEntityType = strEntityType.Trim();
                    }
                    else
                    {
                        strEntityType = "Company Limited By Shares";
                    }
                }
                catch
                {
                }

                // A long entity type adds a message and marks the row for logging.
                if (strEntityType.Length > 100)
                {
                    boolInsert = false;
                    strTrackNotAllow = strTrackNotAllow + " Entity type should not exceed 100 character " + strEntityType + '\n';
                }
                else
                {
                    // Unlike the other lookups, FieldName is not set for this insert, and the
                    // record is stamped with the SYSADM staff ID and an empty category type.
                    intEntityType = RelateFunctions.GetID("EntityType", "Description", strEntityType);

                    if (!(intEntityType > 0))
                    {
                        StandardLookup objEntityType = new StandardLookup();
                        objEntityType.Connection = RelateVariables.Conn; ;
                        objEntityType.TableName = "EntityType";
                        objEntityType.Item = strEntityType.Trim();
                        objEntityType.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                        objEntityType.CategoryType = "";
                        objEntityType.InsertData();
                    }
                }

                if (strSource.Trim() != "")//Source
                {
                    if (strSource.Length > 30)
                    {
                        boolInsert = false;
                        strTrackNotAllow = strTrackNotAllow + " Source type should not exceed 30 character " + strSource + '\n';
                    }
                    else
                    {
                        intSource = RelateFunctions.GetID("ClientSource", "Description", strSource.Trim());

                        if (!(intSource > 0))
                        {
                            StandardLookup objSource = new StandardLookup();
                            objSource.Connection = RelateVariables.Conn; ;
                            objSource.TableName = "ClientSource";
                            objSource.FieldName = "Description";
                            objSource.Item = strSource.Trim();
                            objSource.InsertData();
                            // Source is the only lookup that reads back the ID of the record it
                            // has just inserted.
                            intSource = objSource.GetID();
                        }
                    }
                }

                if (strCostCentre.Trim() != "")//Cost centre
                {
                    // The setting is compared as the exact string "Yes"; any other value skips
                    // validation and adds the note below.
                    if (RelateSettings.UseCostCentre == "Yes")
                    {
                        InsertCostCentre();
                        // The space test runs before the length test, so a code with spaces
                        // reports only the spaces message.
                        if (RelateFunctions.IsSpaceExist(strCostCentre.Trim())) { boolInsert = false; strTrackNotAllow = strTrackNotAllow + " You cannot put spaces in cost centre Code," + '\n'; }
                        else
                        {
                            // An invalid cost centre code marks the row for logging.
                            if (strCostCentre.Trim().Length > 10)
                            {
                                boolInsert = false;
                                strTrackNotAllow = strTrackNotAllow + " Cost Centre code should not exceed 10 character " + '\n';
                            }
                            else
                            {
                                intCostCentre = RelateFunctions.GetID("CostCentre", "Code", strCostCentre.Trim());
                                if (!(intCostCentre > 0))
                                {
                                    CostCentre objCostCentre = new CostCentre();
                                    objCostCentre.Connection = RelateVariables.Conn; ;
                                    objCostCentre.Code = strCostCentre.Trim();
                                    objCostCentre.Description = "";
                                    objCostCentre.VATnumber = "";
                                    objCostCentre.UserID = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                                    objCostCentre.InsertData();
                                }
                            }
                        }
                    }
                    else
                    {
                        // This message does not clear boolInsert, so it reaches the log only when
                        // an earlier check has already cleared the flag.
                        strTrackNotAllow = strTrackNotAllow + " Cost Centre is not selected/ticked in settings " + '\n';
                    }
                }
                else
                {
                    // InsertCostCentre runs whenever the setting is "Yes", even for rows with a
                    // blank cost centre.
                    if (RelateSettings.UseCostCentre == "Yes") InsertCostCentre();
                }

                // Gives a 1-based row number for the log; for example, the third row has index 2
                // and is logged as "Line No: 3". IndexOf scans the rows, so each lookup is linear
                // in the table size.
                int intColNum = dtbl.Rows.IndexOf(drw) + 1;

                // boolInsert is never set back to true inside the loop. Once one row fails the
                // business type, entity type, source or cost centre check, every later row is also logged.
                if (!boolInsert)
                {
                    // Every message built above is longer than 30 characters after trimming. A row
                    // whose own checks added nothing has an empty string and is skipped, so a flag
                    // left cleared by an earlier row writes nothing on its own.
                    if (strTrackNotAllow.Trim().Length > 30)
                    {

                        // Appends to a field shared across calls, so the log grows until something
                        // else clears or reads it.
                        strNewLogFile = strNewLogFile + " Line No: " + intColNum + " following field either blank or invalid Data: " + '\n' + strTrackNotAllow.Trim() + '\n' + '\n';

                    }
                }

            }

            return true;
        }


        #endregion
    }
}
