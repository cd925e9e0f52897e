/*
 * Inserts one row into the StaffMandatory table: one setting value per staff field, each paired
 * with a companion string flag. It shows a wait cursor and opens the class's shared Connection if
 * it is closed. It then runs a single parameterised INSERT inside a local transaction and commits.
 * It returns true on success; on a SqlException it stores the error text in ErrorMsg, rolls back
 * and returns false. The finally block disposes the command and transaction and restores the
 * cursor on every exit path, including exceptions that are not caught here.
 */
namespace VelroZo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    public partial class clsSettings
    {
        /// <summary>
        /// The arguments come in pairs: a value (an int ID, string, double or DateTime) followed by
        /// a string flag that is stored in the matching Mandatory column. Each pair maps one-to-one
        /// onto a named SQL parameter, and nothing is validated or transformed here except the two
        /// dates. The method returns true only after Commit succeeds. It returns false only when a
        /// SqlException is caught. Any other exception type leaves the method by propagating to the
        /// caller.
        /// </summary>
        public bool InsertStaffMandatory(int intOfficeID, string strChkOfficeID,
            int intDeptID, string strChkDeptID, int intPartnerID, string strChkPartnerID,
            int intManagerID, string strChkManagerID, string strStaffType, string strChkStaffType,
            int intGradeID, string strChkGradeID, string strTitle, string strChkTitle,
            int intStatusID, string strChkStatusID, DateTime dtDOJ, string strChkDOJ,
            DateTime dtDOL, string strChkDOL, int intWIPID, string strChkWIPID, int intNonChWIPID, string strChkNonChWIPID,
            int intCostCentreID, string strChkCostCentreID, double dblAccUnits, string strChkAccUnits, 
            string strBudgetUnits, string strChkBudgetUnits, double dblChargBudget, string strChkChargBudg, 
            double dblNonChargBudget, string strChkNonChargBudget, 
            string strAddr11, string strAddr11Mandatory, string strAddr12, string strAddr12Mandatory,
            string strAddr13, string strAddr13Mandatory, string strAddr14, string strAddr14Mandatory,
            string strCity1, string strCity1Mandatory, string strCounty1, string strCounty1Mandatory,
            string strCountry1, string strCountry1Mandatory, string strPostCode1, string strPostCode1Mandatory,
            string strAddr21, string strAddr21Mandatory, string strAddr22, string strAddr22Mandatory,
            string strAddr23, string strAddr23Mandatory, string strAddr24, string strAddr24Mandatory,
            string strCity2, string strCity2Mandatory, string strCounty2, string strCounty2Mandatory,
            string strCountry2, string strCountry2Mandatory, string strPostCode2, string strPostCode2Mandatory,
            string strPhone, string strChkPhone, string strMobile, string strChkMobile, string strFax, string strChkFax, 
            string strEMail, string strChkEMail, string strWeb, string strChkWeb,
            string strDesc11, string strDesc11Mandatory, string strDesc12, string strDesc12Mandatory,
            string strDesc13, string strDesc13Mandatory, string strDesc14, string strDesc14Mandatory,
            string strDesc15, string strDesc15Mandatory, string strDesc16, string strDesc16Mandatory,
            string strDesc17, string strDesc17Mandatory, string strDesc18, string strDesc18Mandatory,
            string strDesc19, string strDesc19Mandatory,
            double dblRate11, string strRate11Mandatory, double dblRate12, string strRate12Mandatory,
            double dblRate13, string strRate13Mandatory, double dblRate14, string strRate14Mandatory,
            double dblRate15, string strRate15Mandatory, double dblRate16, string strRate16Mandatory,
            double dblRate17, string strRate17Mandatory, double dblRate18, string strRate18Mandatory,
            double dblRate19, string strRate19Mandatory,
            double dblCost11, string strCost11Mandatory, double dblCost12, string strCost12Mandatory,
            double dblCost13, string strCost13Mandatory, double dblCost14, string strCost14Mandatory,
            double dblCost15, string strCost15Mandatory, double dblCost16, string strCost16Mandatory,
            double dblCost17, string strCost17Mandatory, double dblCost18, string strCost18Mandatory,
            double dblCost19, string strCost19Mandatory,
            double dblMile1, string strMile1Mandatory, double dblTran1, string strTran1Mandatory
            )
        {
            // Set before any work so the user sees a busy cursor during the database round trip.
            // The finally block puts back Cursors.Default whether the insert succeeds, fails with
            // a SqlException or throws something else.
            Cursor.Current = Cursors.WaitCursor;
            // The statement is assembled from fixed text only, and every value reaches the server
            // through a named parameter. The column list and the VALUES list must line up position
            // by position. To add a field, insert the column and its placeholder at the same
            // position in both lists, then add a matching Parameters.Add and a Value assignment
            // further down.
            string Insertsql = "Insert into StaffMandatory(";
            Insertsql = Insertsql + "OfficeID,OfficeMandatory,DeptID,DeptMandatory,PartnerID,PartnerMandatory,";
            Insertsql = Insertsql + "ManagerID,ManagerMandatory,GradeID,GradeMandatory,StaffType,";
            Insertsql = Insertsql + "TypeMandatory,Title,TitleMandatory,StatusID,StatusMandatory,TakeOnDate,";
            Insertsql = Insertsql + "TakeOnDateMandatory,LeavingDate,LeavingMandatory,DefWIPID,DefWIPMandatory,";
            Insertsql = Insertsql + "DefNonChWIPID,DefNonChWIPMandatory,DefCostCentreID,DefCostCentreMandatory,AccUnits,AccUnitsMandatory,";
            Insertsql = Insertsql + "BudgetOn,BudgetOnMandatory,BudgetCh,BudgetChMandatory,BudgetNonCh,BudgetNonChMandatory,";
            Insertsql = Insertsql + "Addr11,Addr11Mandatory,Addr12,Addr12Mandatory,";
            Insertsql = Insertsql + "Addr13,Addr13Mandatory,Addr14,Addr14Mandatory,";
            Insertsql = Insertsql + "City1,City1Mandatory, County1, County1Mandatory,Country1,Country1Mandatory,PostCode1,PostCode1Mandatory,";
            Insertsql = Insertsql + "Addr21,Addr21Mandatory,Addr22,Addr22Mandatory,Addr23,Addr23Mandatory,Addr24,Addr24Mandatory,";
            Insertsql = Insertsql + "City2,City2Mandatory,County2,County2Mandatory,";
            Insertsql = Insertsql + "Country2,Country2Mandatory,PostCode2,PostCode2Mandatory,";
            Insertsql = Insertsql + "Phone,PhoneMandatory,Mobile,MobileMandatory,";
            Insertsql = Insertsql + "Fax,FaxMandatory,EMail,EMailMandatory,Web,WebMandatory,";
            // Unlike the interleaved value/flag pairs above, the Desc, Rate and Cost columns are
            // listed as three value blocks, then Mile1 and Tran1, then all their flag columns
            // together. The VALUES list below repeats exactly this grouping, so any edit here must
            // be mirrored there.
            Insertsql = Insertsql + "Desc11, Desc12, Desc13, Desc14, Desc15, Desc16, Desc17, Desc18, Desc19,";
            Insertsql = Insertsql + "Rate11, Rate12, Rate13, Rate14, Rate15, Rate16, Rate17, Rate18, Rate19,";
            Insertsql = Insertsql + "Cost11, Cost12, Cost13, Cost14, Cost15, Cost16, Cost17, Cost18, Cost19,";
            Insertsql = Insertsql + "Mile1, Tran1,";
            Insertsql = Insertsql + "Desc11Mandatory, Desc12Mandatory, Desc13Mandatory, Desc14Mandatory,";
            Insertsql = Insertsql + "Desc15Mandatory, Desc16Mandatory, Desc17Mandatory, Desc18Mandatory, Desc19Mandatory,";
            Insertsql = Insertsql + "Rate11Mandatory, Rate12Mandatory, Rate13Mandatory, Rate14Mandatory, Rate15Mandatory,";
            Insertsql = Insertsql + "Rate16Mandatory, Rate17Mandatory, Rate18Mandatory, Rate19Mandatory,";
            Insertsql = Insertsql + "Cost11Mandatory, Cost12Mandatory, Cost13Mandatory, Cost14Mandatory, Cost15Mandatory,";
            Insertsql = Insertsql + "Cost16Mandatory, Cost17Mandatory, Cost18Mandatory, Cost19Mandatory,";
            Insertsql = Insertsql + "Mile1Mandatory, Tran1Mandatory,";
            // The audit columns close the column list. The following "Values " text is appended
            // straight after the closing parenthesis, giving ")Values (", which T-SQL parses
            // without a separating space.
            Insertsql = Insertsql + "CreatedBy,CreatedOn,LastChangedBy,LastChangedOn)";
            Insertsql = Insertsql + "Values ";
            // Placeholders are matched to SqlParameter objects by name, not by position. So the
            // order of the Parameters.Add calls below does not have to follow this list. Only the
            // column-to-placeholder pairing between the two lists matters.
            Insertsql = Insertsql + "(@OfficeID,@OfficeMandatory,@DeptID,@DeptMandatory,@PartnerID,@PartnerMandatory,";
            Insertsql = Insertsql + "@ManagerID,@ManagerMandatory,@GradeID,@GradeMandatory,@StaffType,";
            Insertsql = Insertsql + "@TypeMandatory,@Title,@TitleMandatory,@StatusID,@StatusMandatory,@TakeOnDate,";
            Insertsql = Insertsql + "@TakeOnDateMandatory,@LeavingDate,@LeavingMandatory,@DefWIPID,@DefWIPMandatory,";
            Insertsql = Insertsql + "@DefNonChWIPID,@DefNonChWIPMandatory,@DefCostCentreID,@DefCostCentreMandatory,";
            Insertsql = Insertsql + "@AccUnits,@AccUnitsMandatory,@BudgetOn,@BudgetOnMandatory,";
            Insertsql = Insertsql + "@BudgetCh,@BudgetChMandatory,@BudgetNonCh,@BudgetNonChMandatory,";
            Insertsql = Insertsql + "@Addr11,@Addr11Mandatory,";
            Insertsql = Insertsql + "@Addr12,@Addr12Mandatory,@Addr13,@Addr13Mandatory,@Addr14,@Addr14Mandatory,";
            Insertsql = Insertsql + "@City1,@City1Mandatory, @County1, @County1Mandatory,@Country1,@Country1Mandatory,";
            Insertsql = Insertsql + "@PostCode1,@PostCode1Mandatory,@Addr21,@Addr21Mandatory,@Addr22,@Addr22Mandatory,";
            Insertsql = Insertsql + "@Addr23,@Addr23Mandatory,@Addr24,@Addr24Mandatory,";
            Insertsql = Insertsql + "@City2,@City2Mandatory,@County2,@County2Mandatory,@Country2,@Country2Mandatory,";
            Insertsql = Insertsql + "@PostCode2,@PostCode2Mandatory,";
            Insertsql = Insertsql + "@Phone,@PhoneMandatory,@Mobile,@MobileMandatory,";
            Insertsql = Insertsql + "@Fax,@FaxMandatory,@EMail,@EMailMandatory,@Web,@WebMandatory,";
            // Same grouping as the column list: nine Desc values, nine Rate values, nine Cost
            // values, Mile1 and Tran1, then their flags in the same sequence.
            Insertsql = Insertsql + "@Desc11, @Desc12, @Desc13, @Desc14, @Desc15, @Desc16,";
            Insertsql = Insertsql + "@Desc17, @Desc18, @Desc19,";
            Insertsql = Insertsql + "@Rate11, @Rate12, @Rate13, @Rate14, @Rate15, @Rate16, @Rate17, @Rate18, @Rate19,";
            Insertsql = Insertsql + "@Cost11, @Cost12, @Cost13, @Cost14, @Cost15, @Cost16, @Cost17, @Cost18, @Cost19,";
            Insertsql = Insertsql + "@Mile1, @Tran1,";
            Insertsql = Insertsql + "@Desc11Mandatory, @Desc12Mandatory, @Desc13Mandatory, @Desc14Mandatory,";
            Insertsql = Insertsql + "@Desc15Mandatory, @Desc16Mandatory, @Desc17Mandatory, @Desc18Mandatory, @Desc19Mandatory,";
            Insertsql = Insertsql + "@Rate11Mandatory, @Rate12Mandatory, @Rate13Mandatory, @Rate14Mandatory, @Rate15Mandatory,";
            Insertsql = Insertsql + "@Rate16Mandatory, @Rate17Mandatory, @Rate18Mandatory, @Rate19Mandatory,";
            Insertsql = Insertsql + "@Cost11Mandatory, @Cost12Mandatory, @Cost13Mandatory, @Cost14Mandatory, @Cost15Mandatory,";
            Insertsql = Insertsql + "@Cost16Mandatory, @Cost17Mandatory, @Cost18Mandatory, @Cost19Mandatory,";
            Insertsql = Insertsql + "@Mile1Mandatory, @Tran1Mandatory,";
            Insertsql = Insertsql + "@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn)";
        
            // Declared outside the try so the catch and finally blocks can reach them. transInsert
            // stays null if a failure happens before BeginTransaction, which is why the later
            // rollback and dispose calls check it first.
            SqlCommand cmdInsert = null;
            SqlTransaction transInsert = null;
            try
            {
                // The command uses the class-level Connection rather than a connection owned by
                // this method, so its open state is shared with other code in the class.
                cmdInsert = new SqlCommand(Insertsql, this.Connection);
                // Only a Closed connection is opened, so a connection that is already open is
                // reused as is. The method never closes the connection, so it is left open after
                // return on every path.
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                // The transaction must be assigned to the command before execution. SqlClient
                // rejects a command run on a connection with a pending local transaction unless
                // the command's Transaction property is set. With it set, a failed insert can be
                // rolled back as a unit.
                transInsert = this.Connection.BeginTransaction();
                cmdInsert.Transaction = transInsert;
                // Parameters are declared first with a SqlDbType and no size, then filled by name
                // in a second pass below. For VarChar parameters without an explicit size,
                // SqlClient infers the size from the assigned string at execution time.
                cmdInsert.Parameters.Add(new SqlParameter("@OfficeID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@OfficeMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@DeptID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@DeptMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@PartnerID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@PartnerMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@ManagerID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@ManagerMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@GradeID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@GradeMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@StaffType", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@TypeMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Title", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@TitleMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@StatusID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@StatusMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@TakeOnDate", SqlDbType.DateTime));
                cmdInsert.Parameters.Add(new SqlParameter("@TakeOnDateMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@LeavingDate", SqlDbType.DateTime));
                cmdInsert.Parameters.Add(new SqlParameter("@LeavingMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@DefWIPID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@DefWIPMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@DefNonChWIPID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@DefNonChWIPMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@DefCostCentreID", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@DefCostCentreMandatory", SqlDbType.VarChar));
                // AccUnits is declared Decimal but receives a double argument further down. The
                // provider converts the double to a decimal when sending it, and no precision or
                // scale is set on the parameter.
                cmdInsert.Parameters.Add(new SqlParameter("@AccUnits", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@AccUnitsMandatory", SqlDbType.VarChar));

                // BudgetOn is a VarChar carrying the string budget-units argument, while the two
                // budget amounts that follow are Decimal parameters fed from doubles.
                cmdInsert.Parameters.Add(new SqlParameter("@BudgetOn", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@BudgetOnMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@BudgetCh", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@BudgetChMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@BudgetNonCh", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@BudgetNonChMandatory", SqlDbType.VarChar));

                // First address block: four address lines plus city, county, country and post
                // code, each followed by its flag parameter. The second block below has the same
                // shape with the "2" suffix.
                cmdInsert.Parameters.Add(new SqlParameter("@Addr11", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr11Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr12", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr12Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr13", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr13Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr14", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr14Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@City1", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@City1Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@County1", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@County1Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Country1", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Country1Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@PostCode1", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@PostCode1Mandatory", SqlDbType.VarChar));

                cmdInsert.Parameters.Add(new SqlParameter("@Addr21", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr21Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr22", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr22Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr23", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr23Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr24", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Addr24Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@City2", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@City2Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@County2", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@County2Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Country2", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Country2Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@PostCode2", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@PostCode2Mandatory", SqlDbType.VarChar));

                // Contact fields: phone, mobile, fax, e-mail and web, each with a flag parameter.
                // All are plain VarChar strings passed through unchanged.
                cmdInsert.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@PhoneMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Mobile", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@MobileMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@FaxMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@EMail", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@EMailMandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Web", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@WebMandatory", SqlDbType.VarChar));

                // The nine description parameters are added before their nine flags. The Rate and
                // Cost groups below follow the same pattern, with Decimal values and VarChar
                // flags.
                cmdInsert.Parameters.Add(new SqlParameter("@Desc11", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc12", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc13", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc14", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc15", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc16", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc17", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc18", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc19", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc11Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc12Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc13Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc14Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc15Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc16Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc17Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc18Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Desc19Mandatory", SqlDbType.VarChar));

                cmdInsert.Parameters.Add(new SqlParameter("@Rate11", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate12", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate13", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate14", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate15", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate16", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate17", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate18", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate19", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate11Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate12Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate13Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate14Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate15Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate16Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate17Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate18Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Rate19Mandatory", SqlDbType.VarChar));

                cmdInsert.Parameters.Add(new SqlParameter("@Cost11", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost12", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost13", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost14", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost15", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost16", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost17", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost18", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost19", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost11Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost12Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost13Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost14Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost15Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost16Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost17Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost18Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Cost19Mandatory", SqlDbType.VarChar));

                // Mile1 and Tran1 are single Decimal values with their own flags, filled from
                // double arguments like the rates and costs.
                cmdInsert.Parameters.Add(new SqlParameter("@Mile1", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Mile1Mandatory", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Tran1", SqlDbType.Decimal));
                cmdInsert.Parameters.Add(new SqlParameter("@Tran1Mandatory", SqlDbType.VarChar));

                // Audit parameters are filled from fixed values and the clock, not from the
                // method's arguments.
                cmdInsert.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                cmdInsert.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));


                // Values are assigned through the name indexer, so each name must exactly match
                // one added above. An unknown name makes the collection throw an exception that is
                // not a SqlException. That exception is not handled by the catch below; it
                // propagates after the finally block runs.
                cmdInsert.Parameters["@OfficeID"].Value = intOfficeID;
                cmdInsert.Parameters["@OfficeMandatory"].Value = strChkOfficeID;
                cmdInsert.Parameters["@DeptID"].Value = intDeptID;
                cmdInsert.Parameters["@DeptMandatory"].Value = strChkDeptID;
                cmdInsert.Parameters["@PartnerID"].Value = intPartnerID;
                cmdInsert.Parameters["@PartnerMandatory"].Value = strChkPartnerID;
                cmdInsert.Parameters["@ManagerID"].Value = intManagerID;
                cmdInsert.Parameters["@ManagerMandatory"].Value = strChkManagerID;
                cmdInsert.Parameters["@GradeID"].Value = intGradeID;
                cmdInsert.Parameters["@GradeMandatory"].Value = strChkGradeID;
                cmdInsert.Parameters["@StaffType"].Value = strStaffType;
                cmdInsert.Parameters["@TypeMandatory"].Value = strChkStaffType;
                cmdInsert.Parameters["@Title"].Value = strTitle;
                cmdInsert.Parameters["@TitleMandatory"].Value = strChkTitle;
                cmdInsert.Parameters["@StatusID"].Value = intStatusID;
                cmdInsert.Parameters["@StatusMandatory"].Value = strChkStatusID;
                // A DateTime argument cannot be null, so a year of 1 is taken to mean no date.
                // default(DateTime) and DateTime.MinValue both have Year 1, so they are written as
                // DBNull and the column receives NULL. A date in year 2 or later is stored as
                // given. The leaving date below uses the same test.
                cmdInsert.Parameters["@TakeOnDate"].Value = (dtDOJ.Year > 1) ? dtDOJ : DBNull.Value;
                cmdInsert.Parameters["@TakeOnDateMandatory"].Value = strChkDOJ;
                cmdInsert.Parameters["@LeavingDate"].Value = (dtDOL.Year > 1) ? dtDOL : DBNull.Value;
                cmdInsert.Parameters["@LeavingMandatory"].Value = strChkDOL;
                cmdInsert.Parameters["@DefWIPID"].Value = intWIPID;
                cmdInsert.Parameters["@DefWIPMandatory"].Value = strChkWIPID;
                cmdInsert.Parameters["@DefNonChWIPID"].Value = intNonChWIPID;
                cmdInsert.Parameters["@DefNonChWIPMandatory"].Value = strChkNonChWIPID;
                cmdInsert.Parameters["@DefCostCentreID"].Value = intCostCentreID;
                cmdInsert.Parameters["@DefCostCentreMandatory"].Value = strChkCostCentreID;
                // The doubles are assigned directly to the Decimal parameters, and the provider
                // performs the conversion. No rounding or range check happens here, so a value
                // outside the column's decimal range fails at ExecuteNonQuery as a SqlException.
                cmdInsert.Parameters["@AccUnits"].Value = dblAccUnits;
                cmdInsert.Parameters["@AccUnitsMandatory"].Value = strChkAccUnits;
                cmdInsert.Parameters["@BudgetOn"].Value = strBudgetUnits;
                cmdInsert.Parameters["@BudgetOnMandatory"].Value = strChkBudgetUnits;
                cmdInsert.Parameters["@BudgetCh"].Value = dblChargBudget;
                cmdInsert.Parameters["@BudgetChMandatory"].Value = strChkChargBudg;
                cmdInsert.Parameters["@BudgetNonCh"].Value = dblNonChargBudget;
                cmdInsert.Parameters["@BudgetNonChMandatory"].Value = strChkNonChargBudget;

                // String arguments are assigned as given, with no trimming or length check. Unlike
                // the two dates, a null string is not replaced with DBNull.Value.
                cmdInsert.Parameters["@Addr11"].Value = strAddr11;
                cmdInsert.Parameters["@Addr11Mandatory"].Value = strAddr11Mandatory;
                cmdInsert.Parameters["@Addr12"].Value = strAddr12;
                cmdInsert.Parameters["@Addr12Mandatory"].Value = strAddr12Mandatory;
                cmdInsert.Parameters["@Addr13"].Value = strAddr13;
                cmdInsert.Parameters["@Addr13Mandatory"].Value = strAddr13Mandatory;
                cmdInsert.Parameters["@Addr14"].Value = strAddr14;
                cmdInsert.Parameters["@Addr14Mandatory"].Value = strAddr14Mandatory;
                cmdInsert.Parameters["@City1"].Value = strCity1;
                cmdInsert.Parameters["@City1Mandatory"].Value = strCity1Mandatory;
                cmdInsert.Parameters["@County1"].Value = strCounty1;
                cmdInsert.Parameters["@County1Mandatory"].Value = strCounty1Mandatory;
                cmdInsert.Parameters["@Country1"].Value = strCountry1;
                cmdInsert.Parameters["@Country1Mandatory"].Value = strCountry1Mandatory;
                cmdInsert.Parameters["@PostCode1"].Value = strPostCode1;
                cmdInsert.Parameters["@PostCode1Mandatory"].Value = strPostCode1Mandatory;

                // The second address block is filled exactly like the first, each value followed
                // by its own flag argument.
                cmdInsert.Parameters["@Addr21"].Value = strAddr21;
                cmdInsert.Parameters["@Addr21Mandatory"].Value = strAddr21Mandatory;
                cmdInsert.Parameters["@Addr22"].Value = strAddr22;
                cmdInsert.Parameters["@Addr22Mandatory"].Value = strAddr22Mandatory;
                cmdInsert.Parameters["@Addr23"].Value = strAddr23;
                cmdInsert.Parameters["@Addr23Mandatory"].Value = strAddr23Mandatory;
                cmdInsert.Parameters["@Addr24"].Value = strAddr24;
                cmdInsert.Parameters["@Addr24Mandatory"].Value = strAddr24Mandatory;
                cmdInsert.Parameters["@City2"].Value = strCity2;
                cmdInsert.Parameters["@City2Mandatory"].Value = strCity2Mandatory;
                cmdInsert.Parameters["@County2"].Value = strCounty2;
                cmdInsert.Parameters["@County2Mandatory"].Value = strCounty2Mandatory;
                cmdInsert.Parameters["@Country2"].Value = strCountry2;
                cmdInsert.Parameters["@Country2Mandatory"].Value = strCountry2Mandatory;
                cmdInsert.Parameters["@PostCode2"].Value = strPostCode2;
                cmdInsert.Parameters["@PostCode2Mandatory"].Value = strPostCode2Mandatory;
                cmdInsert.Parameters["@Phone"].Value = strPhone;
                cmdInsert.Parameters["@PhoneMandatory"].Value = strChkPhone;
                cmdInsert.Parameters["@Mobile"].Value = strMobile;
                cmdInsert.Parameters["@MobileMandatory"].Value = strChkMobile;
                cmdInsert.Parameters["@Fax"].Value = strFax;
                cmdInsert.Parameters["@FaxMandatory"].Value = strChkFax;
                cmdInsert.Parameters["@EMail"].Value = strEMail;
                cmdInsert.Parameters["@EMailMandatory"].Value = strChkEMail;
                cmdInsert.Parameters["@Web"].Value = strWeb;
                cmdInsert.Parameters["@WebMandatory"].Value = strChkWeb;

                // Each Desc value is set next to its flag here, even though they were added in
                // separate groups. Because parameters are looked up by name, the assignment order
                // has no effect on the statement.
                cmdInsert.Parameters["@Desc11"].Value = strDesc11;
                cmdInsert.Parameters["@Desc11Mandatory"].Value = strDesc11Mandatory;
                cmdInsert.Parameters["@Desc12"].Value = strDesc12;
                cmdInsert.Parameters["@Desc12Mandatory"].Value = strDesc12Mandatory;
                cmdInsert.Parameters["@Desc13"].Value = strDesc13;
                cmdInsert.Parameters["@Desc13Mandatory"].Value = strDesc13Mandatory;
                cmdInsert.Parameters["@Desc14"].Value = strDesc14;
                cmdInsert.Parameters["@Desc14Mandatory"].Value = strDesc14Mandatory;
                cmdInsert.Parameters["@Desc15"].Value = strDesc15;
                cmdInsert.Parameters["@Desc15Mandatory"].Value = strDesc15Mandatory;
                cmdInsert.Parameters["@Desc16"].Value = strDesc16;
                cmdInsert.Parameters["@Desc16Mandatory"].Value = strDesc16Mandatory;
                cmdInsert.Parameters["@Desc17"].Value = strDesc17;
                cmdInsert.Parameters["@Desc17Mandatory"].Value = strDesc17Mandatory;
                cmdInsert.Parameters["@Desc18"].Value = strDesc18;
                cmdInsert.Parameters["@Desc18Mandatory"].Value = strDesc18Mandatory;
                cmdInsert.Parameters["@Desc19"].Value = strDesc19;
                cmdInsert.Parameters["@Desc19Mandatory"].Value = strDesc19Mandatory;

                // Rate values go from double to Decimal, as for AccUnits. Each flag is a string
                // argument stored unchanged.
                cmdInsert.Parameters["@Rate11"].Value = dblRate11;
                cmdInsert.Parameters["@Rate11Mandatory"].Value = strRate11Mandatory;
                cmdInsert.Parameters["@Rate12"].Value = dblRate12;
                cmdInsert.Parameters["@Rate12Mandatory"].Value = strRate12Mandatory;
                cmdInsert.Parameters["@Rate13"].Value = dblRate13;
                cmdInsert.Parameters["@Rate13Mandatory"].Value = strRate13Mandatory;
                cmdInsert.Parameters["@Rate14"].Value = dblRate14;
                cmdInsert.Parameters["@Rate14Mandatory"].Value = strRate14Mandatory;
                cmdInsert.Parameters["@Rate15"].Value = dblRate15;
                cmdInsert.Parameters["@Rate15Mandatory"].Value = strRate15Mandatory;
                cmdInsert.Parameters["@Rate16"].Value = dblRate16;
                cmdInsert.Parameters["@Rate16Mandatory"].Value = strRate16Mandatory;
                cmdInsert.Parameters["@Rate17"].Value = dblRate17;
                cmdInsert.Parameters["@Rate17Mandatory"].Value = strRate17Mandatory;
                cmdInsert.Parameters["@Rate18"].Value = dblRate18;
                cmdInsert.Parameters["@Rate18Mandatory"].Value = strRate18Mandatory;
                cmdInsert.Parameters["@Rate19"].Value = dblRate19;
                cmdInsert.Parameters["@Rate19Mandatory"].Value = strRate19Mandatory;

                // The cost values follow the same double-to-Decimal path as the rates, each paired
                // with its own flag string.
                cmdInsert.Parameters["@Cost11"].Value = dblCost11;
                cmdInsert.Parameters["@Cost11Mandatory"].Value = strCost11Mandatory;
                cmdInsert.Parameters["@Cost12"].Value = dblCost12;
                cmdInsert.Parameters["@Cost12Mandatory"].Value = strCost12Mandatory;
                cmdInsert.Parameters["@Cost13"].Value = dblCost13;
                cmdInsert.Parameters["@Cost13Mandatory"].Value = strCost13Mandatory;
                cmdInsert.Parameters["@Cost14"].Value = dblCost14;
                cmdInsert.Parameters["@Cost14Mandatory"].Value = strCost14Mandatory;
                cmdInsert.Parameters["@Cost15"].Value = dblCost15;
                cmdInsert.Parameters["@Cost15Mandatory"].Value = strCost15Mandatory;
                cmdInsert.Parameters["@Cost16"].Value = dblCost16;
                cmdInsert.Parameters["@Cost16Mandatory"].Value = strCost16Mandatory;
                cmdInsert.Parameters["@Cost17"].Value = dblCost17;
                cmdInsert.Parameters["@Cost17Mandatory"].Value = strCost17Mandatory;
                cmdInsert.Parameters["@Cost18"].Value = dblCost18;
                cmdInsert.Parameters["@Cost18Mandatory"].Value = strCost18Mandatory;
                cmdInsert.Parameters["@Cost19"].Value = dblCost19;
                cmdInsert.Parameters["@Cost19Mandatory"].Value = strCost19Mandatory;

                // Mileage and transport values are set last among the caller-supplied fields, each
                // with its flag.
                cmdInsert.Parameters["@Mile1"].Value = dblMile1;
                cmdInsert.Parameters["@Mile1Mandatory"].Value = strMile1Mandatory;
                cmdInsert.Parameters["@Tran1"].Value = dblTran1;
                cmdInsert.Parameters["@Tran1Mandatory"].Value = strTran1Mandatory;

                // Both user columns always receive the fixed value 999, independent of any
                // argument. CreatedOn and LastChangedOn each read DateTime.Now, the local machine
                // clock, with a separate call. The two timestamps can therefore differ by a small
                // amount.
                cmdInsert.Parameters["@CreatedBy"].Value = 999;
                cmdInsert.Parameters["@CreatedOn"].Value = DateTime.Now;
                cmdInsert.Parameters["@LastChangedBy"].Value = 999;
                cmdInsert.Parameters["@LastChangedOn"].Value = DateTime.Now;

                // The affected-row count returned by ExecuteNonQuery is not checked. Commit is
                // reached only if execution throws nothing, so the row becomes visible to other
                // connections only after this pair of calls completes.
                cmdInsert.ExecuteNonQuery();
                transInsert.Commit();
                
            }
            catch (SqlException exSQL)
            {
                // Only SqlException is handled here, covering server-side errors such as
                // constraint violations, type conversion failures and connection problems raised
                // during execution. The full exception text, including the stack trace, is kept in
                // ErrorMsg for the caller to read after a false return.
                ErrorMsg = exSQL.ToString();
                // The rollback runs only when a transaction was started and is still active. A
                // SqlTransaction that has already completed reports a null Connection, and the
                // guard skips rollback in that case.
                if (transInsert != null && transInsert.Connection != null) transInsert.Rollback();
                // The command is disposed here and again in the finally block. Calling Dispose a
                // second time on a SqlCommand has no further effect.
                cmdInsert.Dispose();
                
                // The finally block still runs before this value reaches the caller, so the cursor
                // is restored and the transaction disposed on the failure path too.
                return false;
            }
            finally
            {
                // Runs on success, on a handled SqlException and on any exception that propagates.
                // The command is released on all three paths.
                cmdInsert.Dispose();
                // Disposing a transaction that was neither committed nor rolled back rolls it
                // back. This covers exceptions other than SqlException that skip the catch block
                // above.
                if (transInsert != null) transInsert.Dispose();
                // Restores the normal cursor set aside at the start, so a failure never leaves the
                // UI showing the wait cursor.
                Cursor.Current = Cursors.Default;
            }
            // Reached only when the try block finishes without an exception, which means Commit
            // has succeeded.
            return true;
        }

    }
}
