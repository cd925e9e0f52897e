/*
 * Writes this object's settings as a new row of the SETTINGS table. InsertData returns false at
 * once when HasData is true. Otherwise it builds one fixed INSERT statement, opens the shared
 * Connection if it is closed and runs the insert inside a local transaction. Every placeholder
 * gets a typed SqlParameter, and values are then copied from the object's properties and fields,
 * some converted on the way: flags become "Yes" or "No", some empty strings get defaults, some
 * text is trimmed and the hour values are re-parsed as doubles. True comes back only after the
 * commit, while a SqlException is kept in ErrorMsg and yields false.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Windows.Forms;

namespace VelroZo
{
    public partial class clsSettings
    {
        //insert the data based on instance variable
        public bool InsertData()
        {
            // The SQL text is built only from the fixed literals below. Every value reaches the
            // server through a parameter, so nothing the object holds changes the shape of the
            // statement.
            string strSQL = "";
            // Only one settings row is allowed, so nothing is written if a row already exists. The
            // method returns false in that case and also when the insert fails. Callers can tell
            // the two apart only through ErrorMsg, which is set only on a SqlException.
            if (HasData())
            {
                // Leaving here skips the cursor change, the connection and the transaction
                // entirely, so the connection's state stays exactly as the caller left it.
                return false;
            }
            // The wait cursor is set only after the early return above, so every path that sets it
            // also reaches the finally block that restores it.
            Cursor.Current = Cursors.WaitCursor;

            // The column list and the VALUES list are matched by position, not by name. A new
            // column must go in at the same place in both lists, and it also needs its own
            // Parameters.Add and Value line.
            strSQL = "INSERT INTO SETTINGS (";
            // The two lists do not break at the same places. This line holds ten columns, while
            // the first VALUES line holds six, so match by counting positions, not lines. For
            // example, PHolidayCont is the tenth column, and @PHolidayCont is the tenth
            // placeholder, the fourth on the second VALUES line.
            strSQL += "ProdWIPCont, NonProdWIPCont, BillRaisedCont,WIPBilledCont,WIPJournalCont,TimeOffOTCont,HolidayCont,StudyLeaveCont, ExamLeaveCont, PHolidayCont, ";
            // The five user-defined leave types each take a Desc column and a Cont column,
            // alternating. The placeholder list keeps the same alternation, so the pairs must not
            // be reordered in one list only.
            strSQL += "UDLeave1Desc, UDLeave1Cont, UDLeave2Desc, UDLeave2Cont, UDLeave3Desc, UDLeave3Cont, UDLeave4Desc, UDLeave4Cont, UDLeave5Desc, UDLeave5Cont, ";
            // Each fragment ends with a comma before the next fragment's first name, as VATCont
            // does here ahead of DebtorsCont on the next line. Dropping one would join two names
            // into a single unknown column and the server would reject the statement.
            strSQL += "ProfitLossCont, LossCont,DefOutlayJob, WriteOffCont, OutlayCont, AccruedCont, FeesLedgerCont, FeesLedgerDisc, VATCont,";
            strSQL += "DebtorsCont, ProformaVATCont, PurchLedgCont, PurchDiscountCont, NominalOutlayCont, ";
            // This line ends the account columns and starts the client-code columns with
            // CAutoCodeGen and CClientNoChars. The VALUES list starts that group on a line of its
            // own instead, another place where the line breaks differ.
            strSQL += "NominalAcrulCont, NominalPrePaylCont, NominalBankCont, RetProfCont, NominalBadDebtsCont, CAutoCodeGen, CClientNoChars,";
            strSQL += "COfficeNoChars, CPartnerNoChars, CDeptNoChars, CManagerNoChars, CClientPosition,";
            strSQL += "COfficePosition, CPartnerPosition, CDeptPosition, CManagerPosition, ClientSystemDesc,";
            strSQL += "ClientSystemNoChars,CAutoGenFileAsSoleTrader,ClientAutoGenStartingNo,ClientAutoGenUseSuffix,SelectClientBy,";
            strSQL += "JAutoCodeGen, JJobNoChars, JOfficeNoChars, JPartnerNoChars, JClientNoChars, JClientPosition, ";
            strSQL += "JDeptNoChars, JManagerNoChars, JJobPosition,";
            strSQL += "JOfficePosition, JPartnerPosition, JDeptPosition,";
            strSQL += "JManagerPosition, JobSystemDesc, JobSystemNoChars,";
            // The staff-code group has two name parts, SStaffSurName and SStaffForeName, each with
            // its own NoChars and Position column. The client and job groups have a single part of
            // that kind.
            strSQL += "SAutoCodeGen, SStaffSurNameNoChars, SStaffForeNameNoChars, SOfficeNoChars, SPartnerNoChars,";
            strSQL += "SDeptNoChars, SManagerNoChars, SStaffSurNamePosition, SStaffForeNamePosition,";
            strSQL += "SOfficePosition, SPartnerPosition, SDeptPosition,";
            strSQL += "SManagerPosition, StaffSystemDesc, StaffSystemNoChars,";
            // The supplier-code group is the shortest one. It has a single NoChars column plus the
            // system description and length, and no Position columns.
            strSQL += "PAutoCodeGen, PSupplierNoChars, SupplierSystemDesc, SupplierSystemNoChars,";
            strSQL += "DiaryStartTime, DiaryEndTime, ";
            // WIPHours is followed by WIPHours1 to WIPHours7, which gives eight hour columns in
            // all, plus WIPMinutes before them.
            strSQL += "TimeSheetReview, ShowTenClients, ActivityCode, WIPTrType, WIPMinutes, WIPHours, WIPHours1, WIPHours2, WIPHours3, WIPHours4, WIPHours5, WIPHours6, WIPHours7, RndOffTSAmt, SetDefTimeValueToZero, ";
            // Mail and SMS connection settings, including the SMS subscriber and proxy
            // credentials, are written as ordinary columns of this same row.
            strSQL += "POPServer, POPPort, IMAPServer, IMAPPort, SMTPServer, SMTPPort, AttachmentStore, SendMailUsingInternet, SMSProvider, SMSSubscriberID, SMSSubscriberPwd, SMSApiID, SMSUseProxy, SMSProxyAddress, ";
            strSQL += "SMSProxyPort, SMSProxyUserName, SMSProxyPassword,CallbackNo, AutoInvoice,ShowLinkedClientName, AutoSubConAddress, AutoAllocate, InvoiceType, InvCrnDocPath, ";
            // All four audit columns are filled by this insert, so a new row starts with both its
            // creation pair and its last-change pair set.
            strSQL += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn, BatchPeriod, NetToGross,";
            strSQL += "PracticeName, AddrID1, Phone1, Phone2, Mobile1, Mobile2, Fax, Email1, Email2, Web, Other1, Other2, VATNumber, CurrencyID,CurrencySymbol,WIPStyle, ";
            strSQL += "UseActivity,UseOffice,UseDept,UseManager,UseDefJobs,UseRecJobs, UseCostCentre, UseSkype, UsePublishForDocument, ShowClientWithJob, CheckRecEntries, ";
            strSQL += "AgedDebtPrdNo, AgedDebtType, AgedCredPrdNo,AgedCredType,AgedWIPPrdNo,AgedWIPType,ZeroToChar, ";
            strSQL += "VATOnPayment, VATOnReceipt, WIPLimitExceeds, FeesLimitExceeds, WIPBudgetExceeds, FeesBudgetExceeds,CostCentreID,SuspenseCCID, ";
            strSQL += "IndExpPrefix, StartIndExpNo, BuildLodgAmt, AutoLodgement, LodgementPrefix, StartLodgementNo, AutoReceipt, ReceiptPrefix, StartReceiptNo, ";
            strSQL += "PrefixLodgementDigit, PrefixReceiptDigit, ";
            // Each outside system has its own small group of System, path, database, server or
            // table columns. Adding a system means adding columns here and placeholders at the
            // same positions in the matching VALUES line.
            strSQL += "SAPSystem, SAPDataPath, CosecSystem, CosecDataPath, IRISSystem, IRISDatabase, IRISServer, AdestSystem, AdestDataPath,XAPLSystem,XAPLDataPath,GarrirelSystem,AdestTable, PersonalTaxSystem, PersonalTaxDataPath, PersonalTaxReturnPDFPath, CorporationTaxSystem, CorporationTaxDataPath, ";
            strSQL += "TemplateFormat, BillStandWIPTemp, BillStandTemp, BillProfWIPTemp, BillProfTemp, ";
            strSQL += "CrNoteStandWIPTemp, CrNoteStandTemp, CrNoteProfWIPTemp, CrNoteProfTemp, PrefixDigit, ";
            strSQL += "StaffCostCentreTime, AutoInvRecBill, DecimalAutoInvRecBill, PassAllTimeSheet, PassAllExpense, AutoSaveTimeSheet,HideClosedClients,HideClosedSuppliers, ";
            strSQL += "ClientBankAcAssetCont,ClientBankAcLiabilityCont,CloseWIPPL,CloseWIPBS,UseStandardReports,StatementMessage,";
            // StatementMessage and StatementMessage1 to StatementMessage12 make thirteen message
            // columns in all.
            strSQL += "StatementMessage1,StatementMessage2, StatementMessage3,StatementMessage4, StatementMessage5, StatementMessage6, StatementMessage7, StatementMessage8, ";
            strSQL += "StatementMessage9, StatementMessage10,StatementMessage11, StatementMessage12, ";
            // This single line carries seventeen columns, from UseUserDefinedReports to
            // AllowDriveToClose. Its VALUES counterpart lists the same seventeen in the same
            // order.
            strSQL += "UseUserDefinedReports, ShowWIPWarning, TSWeekDiaryFormat, ProformaAlert, IgnoreWIPAlert,WIPDescNote,WordWrap,DraftBilling,Review,Approve,AutoNumDraftBills,RefNoMandatoryinBillCrn,TSAlert,TSFreq,TSTolerance,WIP_CC_Mismatch,AllowDriveToClose, ";
            // INVUDatabase and INVUServer receive the object's Database and Server values. The LF
            // columns receive the strLF fields, and LFUserName is fed from strLFUser.
            strSQL += "LunchStartTime, LunchEndTime,SameSequenceForBillCRN,SameSequenceForPurchaseBillCRN,INVUDatabase,INVUServer,LFServer,LFDatabase,LFUserName,LFPassword, LFTable, ";
            strSQL += "PostProspectWIP, IncomingCallPrefix, OutgoingCallPrefix, MinPhoneNoLength, PhoneCountryCode, PhoneAreaCode, IsPYearAsBase, IsPostCodeLastLine,UseAddressLink,AutoAddSubContact,DeriveWebAddress,UseCommFolders,PHolidaySelCountries,HideClosedJobs,CurrencyGainLoss,BankRecExcel,VATReturnExcel,";
            // Four mail-merge groups follow, for client, contact, prospect and supplier. The
            // contact group has no CodePos column, so it has six columns where each of the other
            // three has seven.
            strSQL += "AutoSaveClientMMerge,UseClientMMergeCommPath,ClientMMergeRootPath,ClientMMergeCodePos,";
            strSQL += "ClientMMergeNamePos,ClientMMergeSubFolderPath,ClientMMergeAddDate,";
            strSQL += "AutoSaveContactMMerge,UseContactMMergeCommPath,ContactMMergeRootPath,";
            strSQL += "ContactMMergeNamePos,ContactMMergeSubFolderPath,ContactMMergeAddDate,";
            strSQL += "AutoSaveProspectMMerge,UseProspectMMergeCommPath,ProspectMMergeRootPath,ProspectMMergeCodePos,";
            strSQL += "ProspectMMergeNamePos,ProspectMMergeSubFolderPath,ProspectMMergeAddDate, ";
            strSQL += "AutoSaveSupplierMMerge,UseSupplierMMergeCommPath,SupplierMMergeRootPath,SupplierMMergeCodePos,";
            // Past SupplierMMergeAddDate, this fragment carries unrelated option columns appended
            // to the same line. Only their position ties them to the placeholders.
            strSQL += "SupplierMMergeNamePos,SupplierMMergeSubFolderPath,SupplierMMergeAddDate,UseBillParagraphDataEntry,ShowBillRTFReadOnly,UserCanChangePassword,EnhancedLinkedClientFunction,KeepContact1InMailMerge,AutoRecovery,DeletedFeesLog,DonotCopyAddrJobs,";
            strSQL += "DonotCreateClientMMergeFolder,DonotCreateContactMMergeFolder,DonotCreateProspectMMergeFolder,DonotCreateSupplierMMergeFolder,UseQuotes,";
            strSQL += "AutoConvertProforma,JOfficeSuffix,AutoAddQuoteforNewJobs,PostTimeByJobOnly,EMailStatementstoAccountsDepartment,DirectExpenseCont,";
            strSQL += "InDirectExpenseCont,UseReceiptOnly,SuppressWIPAllocBillBackRep,EmailStatementPDF,EmailBillPDF,";
            // This fragment ends the column list. The closing parenthesis and trailing space keep
            // it apart from the VALUES keyword added next.
            strSQL += "UseInterestCalculation,NomForIntCharged,VATForIntCharged,InterestRate,PostWhenIntOver,MinCreditTerms,UseInvoiceGenSuffix,FeesJournalinInterestCalc,IsMTDCCRepresent) ";
            // From here on, each placeholder must sit at the same position as its column above. A
            // placeholder name may differ from its column name only where noted.
            strSQL += "VALUES (";
            strSQL += "@ProdWIPCont, @NonProdWIPCont, @BillRaisedCont, @WIPBilledCont, @WIPJournalCont, @TimeOffOTCont,";
            strSQL += "@HolidayCont,@StudyLeaveCont,@ExamLeaveCont, @PHolidayCont, ";
            strSQL += "@UDLeave1Desc, @UDLeave1Cont, @UDLeave2Desc, @UDLeave2Cont, @UDLeave3Desc, @UDLeave3Cont, @UDLeave4Desc, @UDLeave4Cont, @UDLeave5Desc, @UDLeave5Cont, ";
            // @ProfitLossCont is the twenty-first placeholder, after the ten leave-contact values
            // and the ten user-defined leave values. It matches ProfitLossCont as the twenty-first
            // column.
            strSQL += "@ProfitLossCont, @LossCont,@DefOutlayJob, @WriteOffCont, @OutlayCont, @AccruedCont, @FeesLedgerCont, @FeesLedgerDisc, @VATCont,";
            strSQL += "@DebtorsCont, @ProformaVATCont, @PurchLedgCont, @PurchDiscountCont, @NominalOutlayCont, ";
            strSQL += "@NominalAcrulCont, @NominalPrePaylCont, @NominalBankCont, @RetProfCont, @NominalBadDebtsCont, ";
            // The client-code group starts on a fresh line here, while in the column list it
            // starts at the end of a line.
            strSQL += "@CAutoCodeGen, @CClientNoChars, @COfficeNoChars, @CPartnerNoChars, @CDeptNoChars,";
            strSQL += "@CManagerNoChars, @CClientPosition, @COfficePosition,";
            strSQL += "@CPartnerPosition, @CDeptPosition, @CManagerPosition,";
            strSQL += "@ClientSystemDesc, @ClientSystemNoChars,@CAutoGenFileAsSoleTrader,@ClientAutoGenStartingNo,@ClientAutoGenUseSuffix,@SelectClientBy,";
            strSQL += "@JAutoCodeGen, @JJobNoChars, @JOfficeNoChars, @JPartnerNoChars, @JClientNoChars, @JClientPosition, ";
            strSQL += "@JDeptNoChars, @JManagerNoChars, @JJobPosition,";
            strSQL += "@JOfficePosition, @JPartnerPosition, @JDeptPosition,";
            strSQL += "@JManagerPosition, @JobSystemDesc, @JobSystemNoChars,";
            strSQL += "@SAutoCodeGen, @SStaffSurNameNoChars, @SStaffForeNameNoChars, @SOfficeNoChars, @SPartnerNoChars,";
            strSQL += "@SDeptNoChars, @SManagerNoChars, @SStaffSurNamePosition, @SStaffForeNamePosition,";
            strSQL += "@SOfficePosition, @SPartnerPosition, @SDeptPosition,";
            strSQL += "@SManagerPosition, @StaffSystemDesc, @StaffSystemNoChars,";
            strSQL += "@PAutoCodeGen, @PSupplierNoChars, @SupplierSystemDesc, @SupplierSystemNoChars,";
            strSQL += "@DiaryStartTime, @DiaryEndTime, ";
            strSQL += "@TimeSheetReview, @ShowTenClients, @ActivityCode, @WIPTrType, @WIPMinutes, @WIPHours, @WIPHours1, @WIPHours2, @WIPHours3, @WIPHours4, @WIPHours5, @WIPHours6, @WIPHours7, @RndOffTSAmt, @SetDefTimeValueToZero, ";
            strSQL += "@POPServer, @POPPort, @IMAPServer, @IMAPPort, @SMTPServer, @SMTPPort, @AttachmentStore, @SendMailUsingInternet, @SMSProvider, @SMSSubscriberID, @SMSSubscriberPwd, @SMSApiID, @SMSUseProxy, @SMSProxyAddress, ";
            strSQL += "@SMSProxyPort, @SMSProxyUserName, @SMSProxyPassword,@CallbackNo, @AutoInvoice,@ShowLinkedClientName, @AutoSubConAddress, @AutoAllocate, @InvoiceType, @InvCrnDocPath, ";
            strSQL += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn,@BatchPeriod,@NetToGross,";
            // @AddrID fills the AddrID1 column through its position in the list.
            strSQL += "@PracticeName, @AddrID, @Phone1, @Phone2, @Mobile1, @Mobile2, @Fax, @Email1, @Email2, @Web, @Other1, @Other2, @VATNumber, @CurrencyID,@CurrencySymbol,@WIPStyle, ";
            // @GenRecEntries sits in the place of the CheckRecEntries column. Because the lists
            // match by position, the parameter name does not have to match the column name.
            strSQL += "@UseActivity,@UseOffice,@UseDept,@UseManager,@UseDefJobs,@UseRecJobs,@UseCostCentre, @UseSkype, @UsePublishForDocument,@ShowClientWithJob, @GenRecEntries, ";
            strSQL += "@AgedDebtPrdNo, @AgedDebtType, @AgedCredPrdNo,@AgedCredType,@AgedWIPPrdNo,@AgedWIPType,@ZeroToChar, ";
            strSQL += "@VATOnPayment, @VATOnReceipt, @WIPLimitExceeds, @FeesLimitExceeds, @WIPBudgetExceeds, @FeesBudgetExceeds,@CostCentreID,@SuspenseCCID, ";
            strSQL += "@IndExpPrefix, @StartIndExpNo, @BuildLodgAmt, @AutoLodgement, @LodgementPrefix, @StartLodgementNo, @AutoReceipt, @ReceiptPrefix, @StartReceiptNo, ";
            strSQL += "@PrefixLodgementDigit,@PrefixReceiptDigit, ";
            strSQL += "@SAPSystem, @SAPDataPath, @CosecSystem, @CosecDataPath, @IRISSystem, @IRISDatabase, @IRISServer, @AdestSystem, @AdestDataPath,@XAPLSystem,@XAPLDataPath,@GarrirelSystem,@AdestTable, @PersonalTaxSystem, @PersonalTaxDataPath, @PersonalTaxReturnPDFPath, @CorporationTaxSystem, @CorporationTaxDataPath, ";
            strSQL += "@TemplateFormat, @BillStandWIPTemp, @BillStandTemp, @BillProfWIPTemp, @BillProfTemp, ";
            strSQL += "@CrNoteStandWIPTemp, @CrNoteStandTemp, @CrNoteProfWIPTemp, @CrNoteProfTemp, @PrefixDigit, ";
            strSQL += "@StaffCostCentreTime, @AutoInvRecBill, @DecimalAutoInvRecBill, @PassAllTimeSheet, @PassAllExpense, @AutoSaveTimeSheet,@HideClosedClients,@HideClosedSuppliers,";
            strSQL += "@ClientBankAcAssetCont,@ClientBankAcLiabilityCont,@CloseWIPPL,@CloseWIPBS,@UseStandardReports,@StatementMessage,";
            strSQL += "@StatementMessage1,@StatementMessage2, @StatementMessage3,@StatementMessage4, @StatementMessage5, @StatementMessage6, @StatementMessage7, @StatementMessage8, ";
            strSQL += "@StatementMessage9, @StatementMessage10,@StatementMessage11, @StatementMessage12, ";
            // The alert, note, word-wrap and draft-billing placeholders on this line receive a
            // default instead of the field's value when that field is an empty string.
            strSQL += "@UseUserDefinedReports, @ShowWIPWarning, @TSWeekDiaryFormat, @ProformaAlert, @IgnoreWIPAlert,@WIPDescNote,@WordWrap,@DraftBilling,@Review,@Approve,@AutoNumDraftBills,@RefNoMandatoryinBillCrn,@TSAlert,@TSFreq,@TSTolerance,@WIP_CC_Mismatch,@AllowDriveToClose, ";
            strSQL += "@LunchStartTime, @LunchEndTime,@SameSequenceForBillCRN,@SameSequenceForPurchaseBillCRN,@INVUDatabase,@INVUServer,@LFServer,@LFDatabase,@LFUserName,@LFPassword, @LFTable, ";
            strSQL += "@PostProspectWIP, @IncomingCallPrefix, @OutgoingCallPrefix, @MinPhoneNoLength, @PhoneCountryCode, @PhoneAreaCode, @IsPYearAsBase, @IsPostCodeLastLine,@UseAddressLink,@AutoAddSubContact,@DeriveWebAddress,@UseCommFolders,@PHolidaySelCountries,@HideClosedJobs,@CurrencyGainLoss,@BankRecExcel,@VATReturnExcel,";
            strSQL += "@AutoSaveClientMMerge,@UseClientMMergeCommPath,@ClientMMergeRootPath,@ClientMMergeCodePos,";
            strSQL += "@ClientMMergeNamePos,@ClientMMergeSubFolderPath,@ClientMMergeAddDate,";
            strSQL += "@AutoSaveContactMMerge,@UseContactMMergeCommPath,@ContactMMergeRootPath,";
            strSQL += "@ContactMMergeNamePos,@ContactMMergeSubFolderPath,@ContactMMergeAddDate,";
            strSQL += "@AutoSaveProspectMMerge,@UseProspectMMergeCommPath,@ProspectMMergeRootPath,@ProspectMMergeCodePos,";
            strSQL += "@ProspectMMergeNamePos,@ProspectMMergeSubFolderPath,@ProspectMMergeAddDate,";
            strSQL += "@AutoSaveSupplierMMerge,@UseSupplierMMergeCommPath,@SupplierMMergeRootPath,@SupplierMMergeCodePos,";
            strSQL += "@SupplierMMergeNamePos,@SupplierMMergeSubFolderPath,@SupplierMMergeAddDate,@UseBillParagraphDataEntry,@ShowBillRTFReadOnly,@UserCanChangePassword,@EnhancedLinkedClientFunction,@KeepContact1InMailMerge,@AutoRecovery,@DeletedFeesLog,@DonotCopyAddrJobs,";
            strSQL += "@DonotCreateClientMMergeFolder,@DonotCreateContactMMergeFolder,@DonotCreateProspectMMergeFolder,@DonotCreateSupplierMMergeFolder,@UseQuotes,";
            strSQL += "@AutoConvertProforma,@JOfficeSuffix,@AutoAddQuoteforNewJobs,@PostTimeByJobOnly,@EMailStatementstoAccountsDepartment,@DirectExpenseCont,";
            strSQL += "@InDirectExpenseCont,@UseReceiptOnly,@SuppressWIPAllocBillBackRep,@EmailStatementPDF,@EmailBillPDF,";
            // The statement is one INSERT with a single VALUES row, so a call writes at most one
            // row.
            strSQL += "@UseInterestCalculation,@NomForIntCharged,@VATForIntCharged,@InterestRate,@PostWhenIntOver,@MinCreditTerms,@UseInvoiceGenSuffix,@FeesJournalinInterestCalc,@IsMTDCCRepresent) ";

            
            // Both start as null so the catch and finally blocks can tell how far the try got. If
            // the SqlCommand constructor or Connection.Open fails, tran is still null, and no
            // rollback or dispose of it is tried.
            SqlCommand cmd = null;
            SqlTransaction tran = null;

            // Everything from building the command to the commit sits in this one try. Any
            // SqlException along the way ends in the single catch below.
            try
            {
                // Connection is shared by this object. It is opened here only when it is Closed,
                // and it is left open afterwards for the caller.
                cmd = new SqlCommand(strSQL, Connection);

                // If Open throws a SqlException, the catch below records it and returns false with
                // tran still null, so no rollback is attempted.
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }

                // The command must be enlisted in this transaction. While a local transaction is
                // pending on the connection, SqlCommand refuses to run a command without it.
                tran = Connection.BeginTransaction();

                // The command was built before the transaction existed, so the transaction is
                // attached here, ahead of any execution.
                cmd.Transaction = tran;

                // Each placeholder in the SQL needs a parameter of the same name, or SQL Server
                // rejects the batch. A parameter whose Value is a C# null is not sent at all,
                // which has the same effect. Use DBNull.Value to store NULL.
                cmd.Parameters.Add(new SqlParameter("@ProdWIPCont", SqlDbType.Int));
                // Parameters are added in a different order from the placeholders: @ProfitLossCont
                // is the fourth one added but the twenty-first placeholder. SqlClient binds
                // parameters by name, so the order of these Add calls does not have to follow the
                // SQL.
                cmd.Parameters.Add(new SqlParameter("@NonProdWIPCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@BillRaisedCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ProfitLossCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@LossCont", SqlDbType.Int));
                // @DefOutlayJob is the only VarChar in this first group. The other account values
                // here are Int.
                cmd.Parameters.Add(new SqlParameter("@DefOutlayJob", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WriteOffCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@OutlayCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@AccruedCont", SqlDbType.Int));

                cmd.Parameters.Add(new SqlParameter("@WIPBilledCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@WIPJournalCont", SqlDbType.Int));

                cmd.Parameters.Add(new SqlParameter("@TimeOffOTCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@HolidayCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@StudyLeaveCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ExamLeaveCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@PHolidayCont", SqlDbType.Int));
                // VarChar parameters are declared without a Size, so SqlClient takes the size from
                // each value when the command runs. The column definition alone then limits how
                // long a stored string can be.
                cmd.Parameters.Add(new SqlParameter("@UDLeave1Desc", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UDLeave1Cont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@UDLeave2Desc", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UDLeave2Cont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@UDLeave3Desc", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UDLeave3Cont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@UDLeave4Desc", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UDLeave4Cont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@UDLeave5Desc", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UDLeave5Cont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@FeesLedgerCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@FeesLedgerDisc", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@VATCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DebtorsCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ProformaVATCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@PurchLedgCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@PurchDiscountCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@NominalOutlayCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@NominalAcrulCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@NominalPrePaylCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@NominalBankCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@RetProfCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@NominalBadDebtsCont", SqlDbType.Int));

                // The client-code group pairs CAutoCodeGen, sent as VarChar, with Int NoChars and
                // Position values for each part of the code.
                cmd.Parameters.Add(new SqlParameter("@CAutoCodeGen", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CClientNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@COfficeNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CPartnerNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CDeptNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CManagerNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CClientPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@COfficePosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CPartnerPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CDeptPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CManagerPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ClientSystemDesc", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ClientSystemNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CAutoGenFileAsSoleTrader", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ClientAutoGenStartingNo", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ClientAutoGenUseSuffix", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SelectClientBy", SqlDbType.VarChar));

                // The job-code group has the same shape as the client-code group, plus JJobNoChars
                // and JJobPosition for the job part itself.
                cmd.Parameters.Add(new SqlParameter("@JAutoCodeGen", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@JJobNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JOfficeNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JClientNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JClientPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JPartnerNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JDeptNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JManagerNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JJobPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JOfficePosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JPartnerPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JDeptPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JManagerPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JobSystemDesc", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@JobSystemNoChars", SqlDbType.Int));

                // The staff-code group adds separate surname and forename parts. Every count and
                // position in it is Int.
                cmd.Parameters.Add(new SqlParameter("@SAutoCodeGen", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SStaffSurNameNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SStaffForeNameNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SOfficeNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SPartnerNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SDeptNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SManagerNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SStaffSurNamePosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SStaffForeNamePosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SOfficePosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SPartnerPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SDeptPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SManagerPosition", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@StaffSystemDesc", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@StaffSystemNoChars", SqlDbType.Int));
                // The diary start and end are sent as DateTime and are declared among the
                // staff-code parameters. In the SQL they come after the supplier-code columns
                // instead, which name binding allows.
                cmd.Parameters.Add(new SqlParameter("@DiaryStartTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@DiaryEndTime", SqlDbType.DateTime));
                // The supplier-code parameters come after the diary times here. Their order is
                // free for the same reason.
                cmd.Parameters.Add(new SqlParameter("@PAutoCodeGen", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PSupplierNoChars", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SupplierSystemDesc", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SupplierSystemNoChars", SqlDbType.Int));


                // These time-sheet options are VarChar and are later filled through ToString, so
                // each is stored as the text form of whatever its property holds.
                cmd.Parameters.Add(new SqlParameter("@TimeSheetReview", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ShowTenClients", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ActivityCode", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPTrType", SqlDbType.VarChar));
                // Hour and minute values are stored as Float.
                cmd.Parameters.Add(new SqlParameter("@WIPMinutes", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@WIPHours", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@WIPHours1", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@WIPHours2", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@WIPHours3", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@WIPHours4", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@WIPHours5", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@WIPHours6", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@WIPHours7", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@RndOffTSAmt", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SetDefTimeValueToZero", SqlDbType.VarChar));

                //Add email (POP/IMAP/SMTP) settings
                cmd.Parameters.Add(new SqlParameter("@POPServer", SqlDbType.VarChar));
                // The mail ports are Int, while their server names are VarChar.
                cmd.Parameters.Add(new SqlParameter("@POPPort", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@IMAPServer", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@IMAPPort", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SMTPServer", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SMTPPort", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@AttachmentStore", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SendMailUsingInternet", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SMSProvider", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SMSSubscriberID", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SMSSubscriberPwd", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SMSApiID", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SMSUseProxy", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SMSProxyAddress", SqlDbType.VarChar));
                // SMSProxyPort is VarChar, unlike the Int mail ports, so the stored proxy port is
                // whatever text the property holds.
                cmd.Parameters.Add(new SqlParameter("@SMSProxyPort", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SMSProxyUserName", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SMSProxyPassword", SqlDbType.VarChar));
                // CallbackNo is filled from the SMSCallback property further down.
                cmd.Parameters.Add(new SqlParameter("@CallbackNo", SqlDbType.VarChar));
                


                cmd.Parameters.Add(new SqlParameter("@AutoInvoice", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ShowLinkedClientName", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AutoSubConAddress", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AutoAllocate", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@InvoiceType", SqlDbType.VarChar));

                // Document and data paths are sent as NText, so their length is not limited by a
                // VarChar size.
                cmd.Parameters.Add(new SqlParameter("@InvCrnDocPath", SqlDbType.NText));
                // CreatedBy and LastChangedBy are Int user identifiers, while CreatedOn and
                // LastChangedOn are DateTime.
                cmd.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                // BatchPeriod and NetToGross are VarChar and are copied without any conversion.
                cmd.Parameters.Add(new SqlParameter("@BatchPeriod", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@NetToGross", SqlDbType.VarChar));


                //Practice Settings
                cmd.Parameters.Add(new SqlParameter("@PracticeName", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AddrID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@Phone1", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Phone2", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Mobile1", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Mobile2", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Email1", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Email2", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Web", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Other1", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Other2", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@VATNumber", SqlDbType.VarChar));
                // CurrencyID is Int, while CurrencySymbol is VarChar. They are filled from
                // CurrencyID and PracticeCurrencySymbol.
                cmd.Parameters.Add(new SqlParameter("@CurrencyID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CurrencySymbol", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@WIPStyle", SqlDbType.VarChar));
                // The Use options are VarChar and are copied as the object holds them, without the
                // Yes/No mapping applied to the boolean fields further down.
                cmd.Parameters.Add(new SqlParameter("@UseActivity", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseOffice", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseDept", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseManager", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseDefJobs", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseRecJobs", SqlDbType.VarChar));

                // UseQuotes and the job options after it are declared here, although their
                // placeholders sit near the end of the SQL. Name binding still pairs them with the
                // right columns.
                cmd.Parameters.Add(new SqlParameter("@UseQuotes", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AutoConvertProforma", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@EMailStatementstoAccountsDepartment", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AutoAddQuoteforNewJobs", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostTimeByJobOnly", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@JOfficeSuffix", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@UseCostCentre", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseSkype", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UsePublishForDocument", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@ShowClientWithJob", SqlDbType.VarChar));
                // @GenRecEntries is the parameter for the CheckRecEntries column, and it takes
                // GenerateRecEntries further down.
                cmd.Parameters.Add(new SqlParameter("@GenRecEntries", SqlDbType.VarChar));

                // The period numbers and AgedDebtType, AgedCredType and AgedWIPType are all Int,
                // while ZeroToChar is VarChar.
                cmd.Parameters.Add(new SqlParameter("@AgedDebtPrdNo", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@AgedDebtType", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@AgedCredPrdNo", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@AgedCredType", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@AgedWIPPrdNo", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@AgedWIPType", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ZeroToChar", SqlDbType.VarChar));

                // The VAT options and the four Exceeds options are VarChar. The Exceeds values
                // come from the ActionOn properties.
                cmd.Parameters.Add(new SqlParameter("@VATOnPayment", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@VATOnReceipt", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPLimitExceeds", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesLimitExceeds", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPBudgetExceeds", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesBudgetExceeds", SqlDbType.VarChar));
                // Cost centre identifiers are sent as VarChar, unlike the ledger control accounts,
                // which are Int.
                cmd.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SuspenseCCID", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@IndExpPrefix", SqlDbType.VarChar));
                // Each numbering scheme pairs a VarChar prefix with an Int starting number, once
                // each for IndExp, lodgements and receipts.
                cmd.Parameters.Add(new SqlParameter("@StartIndExpNo", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@BuildLodgAmt", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AutoLodgement", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@LodgementPrefix", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@StartLodgementNo", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@AutoReceipt", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ReceiptPrefix", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@StartReceiptNo", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@PrefixLodgementDigit", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@PrefixReceiptDigit", SqlDbType.Int));


             
                cmd.Parameters.Add(new SqlParameter("@SAPSystem", SqlDbType.VarChar));
                // The data paths for outside systems are NText, while the system names beside them
                // are VarChar.
                cmd.Parameters.Add(new SqlParameter("@SAPDataPath", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@CosecSystem", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CosecDataPath", SqlDbType.NText));
                // The IRIS group stores a database name and a server name rather than a data path
                // like the other systems.
                cmd.Parameters.Add(new SqlParameter("@IRISSystem", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@IRISDatabase", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@IRISServer", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AdestSystem", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AdestDataPath", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@XAPLSystem", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@XAPLDataPath", SqlDbType.NText));
                
                // AdestTable is declared after GarrirelSystem here, while in the SQL it sits among
                // the same systems.
                cmd.Parameters.Add(new SqlParameter("@GarrirelSystem", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AdestTable", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PersonalTaxSystem", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PersonalTaxDataPath", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@PersonalTaxReturnPDFPath", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@CorporationTaxSystem", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CorporationTaxDataPath", SqlDbType.NText));



                // TemplateFormat and the eight template names, four for bills and four for credit
                // notes, are all VarChar.
                cmd.Parameters.Add(new SqlParameter("@TemplateFormat", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@BillStandWIPTemp", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@BillStandTemp", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@BillProfWIPTemp", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@BillProfTemp", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CrNoteStandWIPTemp", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CrNoteStandTemp", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CrNoteProfWIPTemp", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CrNoteProfTemp", SqlDbType.VarChar));
                // PrefixDigit is VarChar, while PrefixLodgementDigit and PrefixReceiptDigit are
                // Int. Values must suit each type.
                cmd.Parameters.Add(new SqlParameter("@PrefixDigit", SqlDbType.VarChar));

                
                cmd.Parameters.Add(new SqlParameter("@AutoInvRecBill", SqlDbType.VarChar));
                // DecimalAutoInvRecBill is the only Int among these time and billing options.
                cmd.Parameters.Add(new SqlParameter("@DecimalAutoInvRecBill", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@StaffCostCentreTime", SqlDbType.VarChar));
                // The lunch start and end are DateTime, like the diary times.
                cmd.Parameters.Add(new SqlParameter("@LunchStartTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@LunchEndTime", SqlDbType.DateTime));
                // These parameters are VarChar because the values set later are the strings "Yes"
                // or "No", chosen from boolean fields.
                cmd.Parameters.Add(new SqlParameter("@PassAllTimeSheet", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PassAllExpense", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AutoSaveTimeSheet", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@TSAlert", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AllowDriveToClose", SqlDbType.VarChar));
                // TSFreq and TSTolerance are sent as text, so any numeric meaning has to be parsed
                // by whoever reads them back.
                cmd.Parameters.Add(new SqlParameter("@TSFreq", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@TSTolerance", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIP_CC_Mismatch", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@HideClosedClients", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@HideClosedSuppliers", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@HideClosedJobs", SqlDbType.VarChar));
                
                // These account and closing values are Int, like the other control accounts.
                cmd.Parameters.Add(new SqlParameter("@ClientBankAcAssetCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ClientBankAcLiabilityCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CloseWIPPL", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CloseWIPBS", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CurrencyGainLoss", SqlDbType.Int));

                cmd.Parameters.Add(new SqlParameter("@UseStandardReports", SqlDbType.VarChar));
                // The base statement message and its twelve numbered variants are all NText.
                cmd.Parameters.Add(new SqlParameter("@StatementMessage", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage1", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage2", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage3", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage4", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage5", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage6", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage7", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage8", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage9", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage10", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage11", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@StatementMessage12", SqlDbType.NText));
                cmd.Parameters.Add(new SqlParameter("@UseUserDefinedReports", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ShowWIPWarning", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@TSWeekDiaryFormat", SqlDbType.VarChar));
                // ProformaAlert and IgnoreWIPAlert get "Ask" when their fields are empty strings.
                cmd.Parameters.Add(new SqlParameter("@ProformaAlert", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@IgnoreWIPAlert", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@WIPDescNote", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@WordWrap", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@DraftBilling", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Review", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@Approve", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@AutoNumDraftBills", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@RefNoMandatoryinBillCrn", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@SameSequenceForBillCRN", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SameSequenceForPurchaseBillCRN", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@INVUDatabase", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@INVUServer", SqlDbType.VarChar));

                // The LF connection details, including LFUserName and LFPassword, are plain
                // VarChar values.
                cmd.Parameters.Add(new SqlParameter("@LFServer", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@LFDatabase", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@LFUserName", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@LFPassword", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@LFTable", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PostProspectWIP", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@IncomingCallPrefix", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@OutgoingCallPrefix", SqlDbType.VarChar));
                // MinPhoneNoLength is the only Int among the phone options.
                cmd.Parameters.Add(new SqlParameter("@MinPhoneNoLength", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@PhoneCountryCode", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PhoneAreaCode", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@IsPYearAsBase", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@IsPostCodeLastLine", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseAddressLink", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AutoAddSubContact", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@DeriveWebAddress", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseCommFolders", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@PHolidaySelCountries", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@BankRecExcel", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@VATReturnExcel", SqlDbType.VarChar));


                // Each mail-merge group uses Int for its position values and VarChar for
                // everything else.
                cmd.Parameters.Add(new SqlParameter("@AutoSaveClientMMerge", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseClientMMergeCommPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ClientMMergeRootPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ClientMMergeCodePos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ClientMMergeNamePos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ClientMMergeSubFolderPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ClientMMergeAddDate", SqlDbType.VarChar));

                // The contact group has a NamePos parameter but no CodePos parameter.
                cmd.Parameters.Add(new SqlParameter("@AutoSaveContactMMerge", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseContactMMergeCommPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ContactMMergeRootPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ContactMMergeNamePos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ContactMMergeSubFolderPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ContactMMergeAddDate", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@AutoSaveProspectMMerge", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseProspectMMergeCommPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ProspectMMergeRootPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ProspectMMergeCodePos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ProspectMMergeNamePos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ProspectMMergeSubFolderPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ProspectMMergeAddDate", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@AutoSaveSupplierMMerge", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseSupplierMMergeCommPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SupplierMMergeRootPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SupplierMMergeCodePos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SupplierMMergeNamePos", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SupplierMMergeSubFolderPath", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SupplierMMergeAddDate", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@UseBillParagraphDataEntry", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ShowBillRTFReadOnly", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@UserCanChangePassword", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@EnhancedLinkedClientFunction", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@KeepContact1InMailMerge", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@AutoRecovery", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@DeletedFeesLog", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@DonotCopyAddrJobs", SqlDbType.VarChar));

                cmd.Parameters.Add(new SqlParameter("@DonotCreateClientMMergeFolder", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@DonotCreateContactMMergeFolder", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@DonotCreateProspectMMergeFolder", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@DonotCreateSupplierMMergeFolder", SqlDbType.VarChar));

                // DirectExpenseCont and InDirectExpenseCont are Int, like the other control
                // accounts.
                cmd.Parameters.Add(new SqlParameter("@DirectExpenseCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@InDirectExpenseCont", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@UseReceiptOnly", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@SuppressWIPAllocBillBackRep", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@EmailStatementPDF", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@EmailBillPDF", SqlDbType.VarChar));


                cmd.Parameters.Add(new SqlParameter("@UseInterestCalculation", SqlDbType.VarChar));
                // NomForIntCharged and VATForIntCharged are Int account values.
                cmd.Parameters.Add(new SqlParameter("@NomForIntCharged", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@VATForIntCharged", SqlDbType.Int));
                // InterestRate and PostWhenIntOver are Float, and MinCreditTerms is a whole
                // number.
                cmd.Parameters.Add(new SqlParameter("@InterestRate", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@PostWhenIntOver", SqlDbType.Float));
                cmd.Parameters.Add(new SqlParameter("@MinCreditTerms", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@UseInvoiceGenSuffix", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@FeesJournalinInterestCalc", SqlDbType.VarChar));

                // IsMTDCCRepresent is both the last parameter and the last column. A new setting
                // can be appended after it in all four places: the column list, VALUES, an Add
                // call and a Value line.
                cmd.Parameters.Add(new SqlParameter("@IsMTDCCRepresent", SqlDbType.VarChar));




                // Values are set by name after all the parameters exist. Naming a parameter that
                // was never added throws IndexOutOfRangeException, which the catch below does not
                // handle, but the finally block still cleans up.
                cmd.Parameters["@ProdWIPCont"].Value = ProdWIPCont;
                cmd.Parameters["@NonProdWIPCont"].Value = NonProdWIPCont;
                cmd.Parameters["@BillRaisedCont"].Value = BillRaisedCont;
                cmd.Parameters["@ProfitLossCont"].Value = ProfitLossCont;
                cmd.Parameters["@LossCont"].Value = LossCont;
                cmd.Parameters["@DefOutlayJob"].Value = DefOutlayJob;
                cmd.Parameters["@WriteOffCont"].Value = WriteOffCont;
                cmd.Parameters["@OutlayCont"].Value = OutlayCont;
                cmd.Parameters["@AccruedCont"].Value = AccruedCont;
                cmd.Parameters["@WIPBilledCont"].Value = WIPBilledCont;
                cmd.Parameters["@WIPJournalCont"].Value = WIPJournalCont;

                cmd.Parameters["@TimeOffOTCont"].Value = TimeOffOTCont;
                cmd.Parameters["@HolidayCont"].Value = HolidayCont;
                cmd.Parameters["@StudyLeaveCont"].Value = StudyLeaveCont;
                cmd.Parameters["@ExamLeaveCont"].Value = ExamLeaveCont;
                cmd.Parameters["@PHolidayCont"].Value = PHolidayCont;
                cmd.Parameters["@UDLeave1Desc"].Value = UDLeave1Desc;
                cmd.Parameters["@UDLeave1Cont"].Value = UDLeave1Cont;
                cmd.Parameters["@UDLeave2Desc"].Value = UDLeave2Desc;
                cmd.Parameters["@UDLeave2Cont"].Value = UDLeave2Cont;
                cmd.Parameters["@UDLeave3Desc"].Value = UDLeave3Desc;
                cmd.Parameters["@UDLeave3Cont"].Value = UDLeave3Cont;
                cmd.Parameters["@UDLeave4Desc"].Value = UDLeave4Desc;
                cmd.Parameters["@UDLeave4Cont"].Value = UDLeave4Cont;
                cmd.Parameters["@UDLeave5Desc"].Value = UDLeave5Desc;
                cmd.Parameters["@UDLeave5Cont"].Value = UDLeave5Cont;
                cmd.Parameters["@FeesLedgerCont"].Value = FeesLedgerCont;
                cmd.Parameters["@FeesLedgerDisc"].Value = FeesLedgerDisc;
                cmd.Parameters["@VATCont"].Value = VATCont;
                cmd.Parameters["@DebtorsCont"].Value = DebtorsCont;
                cmd.Parameters["@ProformaVATCont"].Value = ProformaVATCont;
                // Property names differ from parameter names in this stretch. PurchaseLedgCont
                // fills @PurchLedgCont, NominalAccrualControl fills @NominalAcrulCont,
                // NominalPrepaymentControl fills @NominalPrePaylCont, DefaultBankAccount fills
                // @NominalBankCont and RetainedProfitAccount fills @RetProfCont.
                cmd.Parameters["@PurchLedgCont"].Value = PurchaseLedgCont;
                cmd.Parameters["@PurchDiscountCont"].Value = PurchaseDiscountCont;
                cmd.Parameters["@NominalOutlayCont"].Value = NominalOutlayCont;
                cmd.Parameters["@NominalAcrulCont"].Value = NominalAccrualControl;
                cmd.Parameters["@NominalPrePaylCont"].Value = NominalPrepaymentControl;
                cmd.Parameters["@NominalBankCont"].Value = DefaultBankAccount;
                cmd.Parameters["@RetProfCont"].Value = RetainedProfitAccount;
                cmd.Parameters["@NominalBadDebtsCont"].Value = NominalBadDebtsCont;

                // ToString turns the value into text for the VarChar column. If CAutoCodeGen is a
                // reference holding null, the call throws a NullReferenceException, which the
                // catch does not handle.
                cmd.Parameters["@CAutoCodeGen"].Value = CAutoCodeGen.ToString();
                cmd.Parameters["@CClientNoChars"].Value = CClientNoChars;
                cmd.Parameters["@COfficeNoChars"].Value = COfficeNoChars;
                cmd.Parameters["@CPartnerNoChars"].Value = CPartnerNoChars;
                cmd.Parameters["@CDeptNoChars"].Value = CDeptNoChars;
                cmd.Parameters["@CManagerNoChars"].Value = CManagerNoChars;
                // The Pos properties fill the Position parameters; for example, CClientPos goes to
                // @CClientPosition.
                cmd.Parameters["@CClientPosition"].Value = CClientPos;
                cmd.Parameters["@COfficePosition"].Value = COfficePos;
                cmd.Parameters["@CPartnerPosition"].Value = CPartnerPos;
                cmd.Parameters["@CDeptPosition"].Value = CDeptPos;
                cmd.Parameters["@CManagerPosition"].Value = CManagerPos;
                cmd.Parameters["@ClientSystemDesc"].Value = ClientSystemDesc;
                cmd.Parameters["@ClientSystemNoChars"].Value = ClientSystemNoChars;
                cmd.Parameters["@CAutoGenFileAsSoleTrader"].Value = CAutoGenFileAsSoleTrader;
                cmd.Parameters["@ClientAutoGenStartingNo"].Value = ClientAutoGenStartingNo;
                cmd.Parameters["@ClientAutoGenUseSuffix"].Value = ClientAutoGenUseSuffix;
                // SelectClientBy is filled from the ClientSearchBy property.
                cmd.Parameters["@SelectClientBy"].Value = ClientSearchBy;


                // The job group follows the client pattern: JAutoCodeGen goes through ToString,
                // and the other J values are copied as they are.
                cmd.Parameters["@JAutoCodeGen"].Value = JAutoCodeGen.ToString();
                cmd.Parameters["@JJobNoChars"].Value = JJobNoChars;
                cmd.Parameters["@JOfficeNoChars"].Value = JOfficeNoChars;
                cmd.Parameters["@JClientNoChars"].Value = JClientNoChars;
                cmd.Parameters["@JClientPosition"].Value = JClientPos;
                cmd.Parameters["@JPartnerNoChars"].Value = JPartnerNoChars;
                cmd.Parameters["@JDeptNoChars"].Value = JDeptNoChars;
                cmd.Parameters["@JManagerNoChars"].Value = JManagerNoChars;
                cmd.Parameters["@JJobPosition"].Value = JJobPos;
                cmd.Parameters["@JOfficePosition"].Value = JOfficePos;
                cmd.Parameters["@JPartnerPosition"].Value = JPartnerPos;
                cmd.Parameters["@JDeptPosition"].Value = JDeptPos;
                cmd.Parameters["@JManagerPosition"].Value = JManagerPos;
                cmd.Parameters["@JobSystemDesc"].Value = JobSystemDesc;
                cmd.Parameters["@JobSystemNoChars"].Value = JobSystemNoChars;

                // The staff-code values copy straight across, with SStaffSurNamePos and
                // SStaffForeNamePos filling the two name Position parameters.
                cmd.Parameters["@SAutoCodeGen"].Value = SAutoCodeGen.ToString();
                cmd.Parameters["@SStaffSurNameNoChars"].Value = SStaffSurNameNoChars;
                cmd.Parameters["@SStaffForeNameNoChars"].Value = SStaffForeNameNoChars;
                cmd.Parameters["@SOfficeNoChars"].Value = SOfficeNoChars;
                cmd.Parameters["@SPartnerNoChars"].Value = SPartnerNoChars;
                cmd.Parameters["@SDeptNoChars"].Value = SDeptNoChars;
                cmd.Parameters["@SManagerNoChars"].Value = SManagerNoChars;
                cmd.Parameters["@SStaffSurNamePosition"].Value = SStaffSurNamePos;
                cmd.Parameters["@SStaffForeNamePosition"].Value = SStaffForeNamePos;
                cmd.Parameters["@SOfficePosition"].Value = SOfficePos;
                cmd.Parameters["@SPartnerPosition"].Value = SPartnerPos;
                cmd.Parameters["@SDeptPosition"].Value = SDeptPos;
                cmd.Parameters["@SManagerPosition"].Value = SManagerPos;
                cmd.Parameters["@StaffSystemDesc"].Value = StaffSystemDesc;
                cmd.Parameters["@StaffSystemNoChars"].Value = StaffSystemNoChars;

                cmd.Parameters["@PAutoCodeGen"].Value = PAutoCodeGen.ToString();
                cmd.Parameters["@PSupplierNoChars"].Value = PSupplierNoChars;
                cmd.Parameters["@SupplierSystemDesc"].Value = SupplierSystemDesc;
                cmd.Parameters["@SupplierSystemNoChars"].Value = SupplierSystemNoChars;
                // The diary times are read from the fields dtWorkHrFrom and dtWorkHrTo, not from
                // properties.
                cmd.Parameters["@DiaryStartTime"].Value = dtWorkHrFrom;
                cmd.Parameters["@DiaryEndTime"].Value = dtWorkHrTo;

                // EnforceTSReview fills @TimeSheetReview, and SetDefaultActivity fills
                // @ActivityCode. Each goes through ToString for its VarChar column.
                cmd.Parameters["@TimeSheetReview"].Value = EnforceTSReview.ToString();
                cmd.Parameters["@ShowTenClients"].Value = ShowTenClients.ToString();
                cmd.Parameters["@ActivityCode"].Value = SetDefaultActivity.ToString();
                cmd.Parameters["@WIPTrType"].Value = WIPTrType.ToString();
                // The value goes through ToString and double.Parse, both in the current culture,
                // so it round-trips. A value that does not parse throws a FormatException. The
                // catch below does not handle that exception, so it propagates. The finally block
                // still disposes the open transaction, which rolls it back, and still resets the
                // cursor.
                cmd.Parameters["@WIPMinutes"].Value = double.Parse(WIPMinutes.ToString());
                // WIPHours takes the same ToString and double.Parse path as WIPMinutes.
                cmd.Parameters["@WIPHours"].Value = double.Parse(WIPHours.ToString());
                // WIPHours1 to WIPHours7 take the day values Monday to Sunday, in that order.
                cmd.Parameters["@WIPHours1"].Value = double.Parse(MondayWIPHours.ToString());
                cmd.Parameters["@WIPHours2"].Value = double.Parse(TuesdayWIPHours.ToString());
                cmd.Parameters["@WIPHours3"].Value = double.Parse(WednesdayWIPHours.ToString());
                cmd.Parameters["@WIPHours4"].Value = double.Parse(ThursdayWIPHours.ToString());
                cmd.Parameters["@WIPHours5"].Value = double.Parse(FridayWIPHours.ToString());
                cmd.Parameters["@WIPHours6"].Value = double.Parse(SaturdayWIPHours.ToString());
                cmd.Parameters["@WIPHours7"].Value = double.Parse(SundayWIPHours.ToString());
                // RoundOffTSAmt fills @RndOffTSAmt, and SetDefNonChTimeValueToZero fills
                // @SetDefTimeValueToZero.
                cmd.Parameters["@RndOffTSAmt"].Value = RoundOffTSAmt.ToString();
                cmd.Parameters["@SetDefTimeValueToZero"].Value = SetDefNonChTimeValueToZero.ToString();
                // POPServer and IMAPServer go through ToString, while SMTPServer is assigned
                // directly. For string values both ways give the same text.
                cmd.Parameters["@POPServer"].Value = POPServer.ToString();
                cmd.Parameters["@POPPort"].Value = POPPort;
                cmd.Parameters["@IMAPServer"].Value = IMAPServer.ToString();
                cmd.Parameters["@IMAPPort"].Value = IMAPPort;
                cmd.Parameters["@SMTPServer"].Value = SMTPServer;
                cmd.Parameters["@SMTPPort"].Value = SMTPPort;
                cmd.Parameters["@AttachmentStore"].Value = AttachmentStore;
                cmd.Parameters["@SendMailUsingInternet"].Value = SendMailUsingInternet;
                cmd.Parameters["@SMSProvider"].Value = SMSProvider;
                cmd.Parameters["@SMSSubscriberID"].Value = SMSSubscriberID;
                cmd.Parameters["@SMSSubscriberPwd"].Value = SMSSubscriberPwd;
                cmd.Parameters["@SMSApiID"].Value = SMSApiID;
                cmd.Parameters["@SMSUseProxy"].Value = SMSUseProxy;
                cmd.Parameters["@SMSProxyAddress"].Value = SMSProxyAddress;
                cmd.Parameters["@SMSProxyPort"].Value = SMSProxyPort;
                cmd.Parameters["@SMSProxyUserName"].Value = SMSProxyUserName;
                cmd.Parameters["@SMSProxyPassword"].Value = SMSProxyPassword;
                // CallbackNo takes the SMSCallback property.
                cmd.Parameters["@CallbackNo"].Value = SMSCallback;
                // These billing options are read straight from fields rather than through
                // properties.
                cmd.Parameters["@AutoInvoice"].Value = strAutoInvoice;
                cmd.Parameters["@ShowLinkedClientName"].Value = strShowLinkedClientName;
                cmd.Parameters["@AutoSubConAddress"].Value = strAutoSubConAddress;
                cmd.Parameters["@AutoAllocate"].Value = strAutoAllocate;
                cmd.Parameters["@InvoiceType"].Value = strInvoiceType;
                // @InvCrnDocPath takes the DocumentLocation property.
                cmd.Parameters["@InvCrnDocPath"].Value = DocumentLocation;
                // The same UserID is used as both the creator and the last editor of the new row.
                cmd.Parameters["@CreatedBy"].Value = UserID;
                // CreatedOn and LastChangedOn come from two separate calls to local DateTime.Now,
                // so they can differ by a few ticks.
                cmd.Parameters["@CreatedOn"].Value = DateTime.Now;
                cmd.Parameters["@LastChangedBy"].Value = UserID;
                cmd.Parameters["@LastChangedOn"].Value = DateTime.Now;
                cmd.Parameters["@BatchPeriod"].Value = BatchPeriod;
                cmd.Parameters["@NetToGross"].Value = NetToGross;

                cmd.Parameters["@PracticeName"].Value = PracticeName;
                cmd.Parameters["@AddrID"].Value = AddrID;
                cmd.Parameters["@Phone1"].Value = Phone1;
                cmd.Parameters["@Phone2"].Value = Phone2;
                cmd.Parameters["@Mobile1"].Value = Mobile1;
                cmd.Parameters["@Mobile2"].Value = Mobile2;
                cmd.Parameters["@Fax"].Value = Fax;
                cmd.Parameters["@Email1"].Value = Email1;
                cmd.Parameters["@Email2"].Value = Email2;
                cmd.Parameters["@Web"].Value = Web;
                cmd.Parameters["@Other1"].Value = Other1;
                cmd.Parameters["@Other2"].Value = Other2;
                // The practice VAT number and currency symbol come from PracticeVATNumber and
                // PracticeCurrencySymbol.
                cmd.Parameters["@VATNumber"].Value = PracticeVATNumber;
                cmd.Parameters["@CurrencyID"].Value = CurrencyID;
                cmd.Parameters["@CurrencySymbol"].Value = PracticeCurrencySymbol;
                cmd.Parameters["@WIPStyle"].Value = WIPStyle;
                cmd.Parameters["@UseActivity"].Value = UseActivity;
                cmd.Parameters["@UseOffice"].Value = UseOffice;
                // UseDepartment fills @UseDept, UseDefaultJob fills @UseDefJobs and UseRecJob
                // fills @UseRecJobs.
                cmd.Parameters["@UseDept"].Value = UseDepartment;
                cmd.Parameters["@UseManager"].Value = UseManager;
                cmd.Parameters["@UseDefJobs"].Value = UseDefaultJob;
                cmd.Parameters["@UseRecJobs"].Value = UseRecJob;
                cmd.Parameters["@UseQuotes"].Value = UseQuotes;
                // AutoConvertProformaOnceReceiptAllocated fills @AutoConvertProforma.
                cmd.Parameters["@AutoConvertProforma"].Value = AutoConvertProformaOnceReceiptAllocated;
                cmd.Parameters["@EMailStatementstoAccountsDepartment"].Value = EMailStatementstoAccountsDepartment;
                cmd.Parameters["@AutoAddQuoteforNewJobs"].Value = AutoAddQuoteforNewJobs;
                cmd.Parameters["@PostTimeByJobOnly"].Value = PostTimeByJobOnly;
                // OfficeSufficOnJobCode fills @JOfficeSuffix.
                cmd.Parameters["@JOfficeSuffix"].Value = OfficeSufficOnJobCode;
                cmd.Parameters["@UseCostCentre"].Value = UseCostCentre;
                cmd.Parameters["@UseSkype"].Value = UseSkype;
                cmd.Parameters["@UsePublishForDocument"].Value = UsePublishForDocument;
                cmd.Parameters["@ShowClientWithJob"].Value = ShowClientWithJob;
                // GenerateRecEntries reaches the CheckRecEntries column through @GenRecEntries.
                cmd.Parameters["@GenRecEntries"].Value = GenerateRecEntries;
                cmd.Parameters["@AgedDebtPrdNo"].Value = AgedDebtPrdNo;
                cmd.Parameters["@AgedDebtType"].Value = AgedDebtType;
                cmd.Parameters["@AgedCredPrdNo"].Value = AgedCredPrdNo;
                cmd.Parameters["@AgedCredType"].Value = AgedCredType;
                cmd.Parameters["@AgedWIPPrdNo"].Value = AgedWIPPrdNo;
                cmd.Parameters["@AgedWIPType"].Value = AgedWIPType;
                cmd.Parameters["@ZeroToChar"].Value = ZeroToChar;
                cmd.Parameters["@VATOnPayment"].Value = VATOnPayment;
                cmd.Parameters["@VATOnReceipt"].Value = VATOnReceipt;
                // The four ActionOn properties fill the matching Exceeds parameters.
                cmd.Parameters["@WIPLimitExceeds"].Value = ActionOnWIPLimitExceeds;
                cmd.Parameters["@FeesLimitExceeds"].Value = ActionOnFeesLimitExceeds;
                cmd.Parameters["@WIPBudgetExceeds"].Value = ActionOnWIPBudgetExceeds;
                cmd.Parameters["@FeesBudgetExceeds"].Value = ActionOnFeesBudgetExceeds;
                // DefaultCCID fills @CostCentreID, which is sent as text.
                cmd.Parameters["@CostCentreID"].Value = DefaultCCID;
                cmd.Parameters["@SuspenseCCID"].Value = SuspenseCCID;
                cmd.Parameters["@IndExpPrefix"].Value = IndExpPrefix;
                cmd.Parameters["@StartIndExpNo"].Value = StartIndExpNo;
                cmd.Parameters["@BuildLodgAmt"].Value = BuildLodgAmt;
                cmd.Parameters["@AutoLodgement"].Value = AutoLodgement;
                cmd.Parameters["@LodgementPrefix"].Value = LodgementPrefix;
                cmd.Parameters["@StartLodgementNo"].Value = StartLodgementNo;
                cmd.Parameters["@AutoReceipt"].Value = AutoReceipt;
                cmd.Parameters["@ReceiptPrefix"].Value = ReceiptPrefix;
                cmd.Parameters["@StartReceiptNo"].Value = StartReceiptNo;
                cmd.Parameters["@PrefixLodgementDigit"].Value = PrefixLodgementDigit;
                cmd.Parameters["@PrefixReceiptDigit"].Value = PrefixReceiptDigit;
                

                // The SAP values come from properties, while most of the systems after it are read
                // directly from str fields.
                cmd.Parameters["@SAPSystem"].Value = SAPSystem;
                cmd.Parameters["@SAPDataPath"].Value = SAPDataPath;
                cmd.Parameters["@CosecSystem"].Value = strCosecSystem;
                cmd.Parameters["@CosecDataPath"].Value = strCosecDataPath;
                cmd.Parameters["@IRISSystem"].Value = strIRISSystem;
                cmd.Parameters["@IRISDatabase"].Value = strIRISdatabase;
                cmd.Parameters["@IRISServer"].Value = strIRISServer;
                cmd.Parameters["@AdestSystem"].Value = strAdestSystem;
                cmd.Parameters["@AdestDataPath"].Value = strAdestDataPath;
                cmd.Parameters["@XAPLSystem"].Value = strXAPLSystem;
                cmd.Parameters["@XAPLDataPath"].Value = strXAPLDataPath;
                
                cmd.Parameters["@GarrirelSystem"].Value = strGarrirelSystem;
                cmd.Parameters["@AdestTable"].Value = strAdestTable;
                cmd.Parameters["@PersonalTaxSystem"].Value = strPersonalTaxSystem;
                cmd.Parameters["@PersonalTaxDataPath"].Value = strPersonalTaxDataPath;
                cmd.Parameters["@PersonalTaxReturnPDFPath"].Value = strPersonalTaxReturnPDFPath;
                // CorporationTaxSystem is read through a property, while its data path comes from
                // a field.
                cmd.Parameters["@CorporationTaxSystem"].Value = CorporationTaxSystem;
                cmd.Parameters["@CorporationTaxDataPath"].Value = strCorporationTaxDataPath;
                cmd.Parameters["@TemplateFormat"].Value = strTemplateFormat;
                cmd.Parameters["@BillStandWIPTemp"].Value = strBillStandWIPTemp;
                cmd.Parameters["@BillStandTemp"].Value = strBillStandTemp;
                cmd.Parameters["@BillProfWIPTemp"].Value = strBillProfWIPTemp;
                cmd.Parameters["@BillProfTemp"].Value = strBillProfTemp;
                cmd.Parameters["@CrNoteStandWIPTemp"].Value = strCrNoteStandWIPTemp;
                cmd.Parameters["@CrNoteStandTemp"].Value = strCrNoteStandTemp;
                cmd.Parameters["@CrNoteProfWIPTemp"].Value = strCrNoteProfWIPTemp;
                cmd.Parameters["@CrNoteProfTemp"].Value = strCrNoteProfTemp;
                cmd.Parameters["@PrefixDigit"].Value = strPrefixDigit;
                
                cmd.Parameters["@AutoInvRecBill"].Value = strAutoInvRecBill;
                // The decimals value is read from the Int field intDecimalAutoInvRecBill.
                cmd.Parameters["@DecimalAutoInvRecBill"].Value = intDecimalAutoInvRecBill;
                cmd.Parameters["@StaffCostCentreTime"].Value = strStaffCostCentreTime;
                // The lunch times come from the fields dtLunchHrFrom and dtLunchHrTo.
                cmd.Parameters["@LunchStartTime"].Value = dtLunchHrFrom;
                cmd.Parameters["@LunchEndTime"].Value = dtLunchHrTo;
                // Boolean options are stored as the text "Yes" or "No", not as bit values. Readers
                // of these columns must compare against those exact strings.
                if (boolPassTimeSheet) cmd.Parameters["@PassAllTimeSheet"].Value = "Yes"; else cmd.Parameters["@PassAllTimeSheet"].Value = "No";
                // For example, boolPassExpense true stores "Yes" and false stores "No". No other
                // value can reach the column from here.
                if (boolPassExpense) cmd.Parameters["@PassAllExpense"].Value = "Yes"; else cmd.Parameters["@PassAllExpense"].Value = "No";
                if (boolAutoSaveTimeSheet) cmd.Parameters["@AutoSaveTimeSheet"].Value = "Yes"; else cmd.Parameters["@AutoSaveTimeSheet"].Value = "No";
                if (boolTSAlert) cmd.Parameters["@TSAlert"].Value = "Yes"; else cmd.Parameters["@TSAlert"].Value = "No";
                if (boolAllowDrive) cmd.Parameters["@AllowDriveToClose"].Value = "Yes"; else cmd.Parameters["@AllowDriveToClose"].Value = "No";
                // Unlike the flags just above, TSFreq and TSTolerance are copied from their fields
                // without mapping or defaults.
                cmd.Parameters["@TSFreq"].Value = strTSFreq;
                cmd.Parameters["@TSTolerance"].Value = strTSTolerance;
                cmd.Parameters["@WIP_CC_Mismatch"].Value = strWIP_CC_Mismatch;
                // The three HideClosed values are copied as the fields hold them. Only the boolean
                // fields are mapped to Yes or No.
                cmd.Parameters["@HideClosedClients"].Value = strHideClosedClients;
                cmd.Parameters["@HideClosedSuppliers"].Value = strHideClosedSuppliers;
                cmd.Parameters["@HideClosedJobs"].Value = strHideClosedJobs;
                cmd.Parameters["@ClientBankAcAssetCont"].Value = ClientBankAcAssetCont;
                cmd.Parameters["@ClientBankAcLiabilityCont"].Value = ClientBankAcLiabilityCont;
                cmd.Parameters["@CloseWIPPL"].Value = CloseWIPPL;
                cmd.Parameters["@CloseWIPBS"].Value = CloseWIPBS;
                cmd.Parameters["@CurrencyGainLoss"].Value = CurrencyGainLoss;
                // Stored as "Yes" or "No", like the other boolean options above.
                if (boolUseStandardReports) cmd.Parameters["@UseStandardReports"].Value = "Yes"; else cmd.Parameters["@UseStandardReports"].Value = "No";
                // The statement messages get no defaults, so an empty field stores an empty
                // message.
                cmd.Parameters["@StatementMessage"].Value = strStatementMessage;
                cmd.Parameters["@StatementMessage1"].Value = strStatementMessage1;
                cmd.Parameters["@StatementMessage2"].Value = strStatementMessage2;
                cmd.Parameters["@StatementMessage3"].Value = strStatementMessage3;
                cmd.Parameters["@StatementMessage4"].Value = strStatementMessage4;
                cmd.Parameters["@StatementMessage5"].Value = strStatementMessage5;
                cmd.Parameters["@StatementMessage6"].Value = strStatementMessage6;
                cmd.Parameters["@StatementMessage7"].Value = strStatementMessage7;
                cmd.Parameters["@StatementMessage8"].Value = strStatementMessage8;
                cmd.Parameters["@StatementMessage9"].Value = strStatementMessage9;
                cmd.Parameters["@StatementMessage10"].Value = strStatementMessage10;
                cmd.Parameters["@StatementMessage11"].Value = strStatementMessage11;
                cmd.Parameters["@StatementMessage12"].Value = strStatementMessage12;
                // Stored as "Yes" or "No", like the other boolean options above.
                if (boolUseUserDefinedReports) cmd.Parameters["@UseUserDefinedReports"].Value = "Yes"; else cmd.Parameters["@UseUserDefinedReports"].Value = "No";
                if (boolShowWIPWarning) cmd.Parameters["@ShowWIPWarning"].Value = "Yes"; else cmd.Parameters["@ShowWIPWarning"].Value = "No";
                if (boolTSWeekDiaryFormat) cmd.Parameters["@TSWeekDiaryFormat"].Value = "Yes"; else cmd.Parameters["@TSWeekDiaryFormat"].Value = "No";
                // Only an exact empty string is replaced by the default "Ask". A null value passes
                // through unchanged.
                if (strProformaAlert == "") cmd.Parameters["@ProformaAlert"].Value = "Ask"; else cmd.Parameters["@ProformaAlert"].Value = strProformaAlert;
                // IgnoreWIPAlert follows the same rule. An empty field stores "Ask", and any other
                // value, such as "No", is stored unchanged.
                if (strIgnoreWIPAlert == "") cmd.Parameters["@IgnoreWIPAlert"].Value = "Ask"; else cmd.Parameters["@IgnoreWIPAlert"].Value = strIgnoreWIPAlert;
                // An empty note text is stored as "WIP Description", so the column never holds an
                // empty string from this path.
                if (strWIPDescNote == "") cmd.Parameters["@WIPDescNote"].Value = "WIP Description"; else cmd.Parameters["@WIPDescNote"].Value = strWIPDescNote; 
                // WordWrap defaults to "No" rather than "Ask" when empty.
                if (strWordWrap == "") cmd.Parameters["@WordWrap"].Value = "No"; else cmd.Parameters["@WordWrap"].Value = strWordWrap;

                // An empty value for each draft-billing option is stored as "No".
                if (strDraftBilling == "") cmd.Parameters["@DraftBilling"].Value = "No"; else cmd.Parameters["@DraftBilling"].Value = strDraftBilling;
                if (strReview == "") cmd.Parameters["@Review"].Value = "No"; else cmd.Parameters["@Review"].Value = strReview;
                if (strApprove == "") cmd.Parameters["@Approve"].Value = "No"; else cmd.Parameters["@Approve"].Value = strApprove;
                if (strAutoNumDraftBills == "") cmd.Parameters["@AutoNumDraftBills"].Value = "No"; else cmd.Parameters["@AutoNumDraftBills"].Value = strAutoNumDraftBills;
                // The field strRefNoMandetoryInBillCrn feeds the RefNoMandatoryinBillCrn column,
                // and an empty value in it also becomes "No".
                if (strRefNoMandetoryInBillCrn == "") cmd.Parameters["@RefNoMandatoryinBillCrn"].Value = "No"; else cmd.Parameters["@RefNoMandatoryinBillCrn"].Value = strRefNoMandetoryInBillCrn;


                // The value is trimmed before storing, so trailing spaces never reach the column.
                cmd.Parameters["@SameSequenceForBillCRN"].Value = UseSameSequenceBCRN.ToString().Trim();
                // The purchase variant is trimmed the same way; for example, "Yes " is stored as
                // "Yes".
                cmd.Parameters["@SameSequenceForPurchaseBillCRN"].Value = UseSameSequencePurchaseBCRN.ToString().Trim();

                // The database and server names are trimmed before storing.
                cmd.Parameters["@INVUDatabase"].Value = Database.ToString().Trim();
                // @INVUServer takes the Server property, and @INVUDatabase takes the Database
                // property.
                cmd.Parameters["@INVUServer"].Value = Server.ToString().Trim();

                cmd.Parameters["@LFServer"].Value = strLFServer;
                cmd.Parameters["@LFDatabase"].Value = strLFDatabase;
                // LFUserName comes from the field strLFUser.
                cmd.Parameters["@LFUserName"].Value = strLFUser;
                cmd.Parameters["@LFPassword"].Value = strLFPassword;
                cmd.Parameters["@LFTable"].Value = strLFTable;
                cmd.Parameters["@PostProspectWIP"].Value = PostProspectWIP;
                cmd.Parameters["@IncomingCallPrefix"].Value = IncomingCallPrefix;
                cmd.Parameters["@OutgoingCallPrefix"].Value = OutgoingCallPrefix;
                cmd.Parameters["@MinPhoneNoLength"].Value = MinPhoneNoLength;
                cmd.Parameters["@PhoneCountryCode"].Value = PhoneCountryCode;
                cmd.Parameters["@PhoneAreaCode"].Value = PhoneAreaCode;
                cmd.Parameters["@IsPYearAsBase"].Value = IsPYearAsBase;
                cmd.Parameters["@IsPostCodeLastLine"].Value = IsPostCodeLastLine;
                cmd.Parameters["@UseAddressLink"].Value = UseAddressLink;
                cmd.Parameters["@AutoAddSubContact"].Value = AutoAddSubContact;
                cmd.Parameters["@DeriveWebAddress"].Value = DeriveWebAddress;
                cmd.Parameters["@UseCommFolders"].Value = UseCommFolders;
                cmd.Parameters["@PHolidaySelCountries"].Value = PHolidaySelCountries;
                cmd.Parameters["@BankRecExcel"].Value = BankRecExcel;
                cmd.Parameters["@VATReturnExcel"].Value = VATReturnExcel;
                
                // The mail-merge settings are copied as they stand, group by group, in the same
                // order as their parameters.
                cmd.Parameters["@AutoSaveClientMMerge"].Value = AutoSaveClientMMerge;
                cmd.Parameters["@UseClientMMergeCommPath"].Value = UseClientMMergeCommPath;
                cmd.Parameters["@ClientMMergeRootPath"].Value = ClientMMergeRootPath;
                cmd.Parameters["@ClientMMergeCodePos"].Value = ClientMMergeCodePos;
                cmd.Parameters["@ClientMMergeNamePos"].Value = ClientMMergeNamePos;
                cmd.Parameters["@ClientMMergeSubFolderPath"].Value = ClientMMergeSubFolderPath;
                cmd.Parameters["@ClientMMergeAddDate"].Value = ClientMMergeAddDate;


                cmd.Parameters["@AutoSaveContactMMerge"].Value = AutoSaveContactMMerge;
                cmd.Parameters["@UseContactMMergeCommPath"].Value = UseContactMMergeCommPath;
                cmd.Parameters["@ContactMMergeRootPath"].Value = ContactMMergeRootPath;
                // The contact group sets only a NamePos value, since no ContactMMergeCodePos
                // parameter exists to fill.
                cmd.Parameters["@ContactMMergeNamePos"].Value = ContactMMergeNamePos;
                cmd.Parameters["@ContactMMergeSubFolderPath"].Value = ContactMMergeSubFolderPath;
                cmd.Parameters["@ContactMMergeAddDate"].Value = ContactMMergeAddDate;

                cmd.Parameters["@AutoSaveProspectMMerge"].Value = AutoSaveProspectMMerge;
                cmd.Parameters["@UseProspectMMergeCommPath"].Value = UseProspectMMergeCommPath;
                cmd.Parameters["@ProspectMMergeRootPath"].Value = ProspectMMergeRootPath;
                cmd.Parameters["@ProspectMMergeCodePos"].Value = ProspectMMergeCodePos;
                cmd.Parameters["@ProspectMMergeNamePos"].Value = ProspectMMergeNamePos;
                cmd.Parameters["@ProspectMMergeSubFolderPath"].Value = ProspectMMergeSubFolderPath;
                cmd.Parameters["@ProspectMMergeAddDate"].Value = ProspectMMergeAddDate;

                cmd.Parameters["@AutoSaveSupplierMMerge"].Value = AutoSaveSupplierMMerge;
                cmd.Parameters["@UseSupplierMMergeCommPath"].Value = UseSupplierMMergeCommPath;
                cmd.Parameters["@SupplierMMergeRootPath"].Value = SupplierMMergeRootPath;
                cmd.Parameters["@SupplierMMergeCodePos"].Value = SupplierMMergeCodePos;
                cmd.Parameters["@SupplierMMergeNamePos"].Value = SupplierMMergeNamePos;
                cmd.Parameters["@SupplierMMergeSubFolderPath"].Value = SupplierMMergeSubFolderPath;
                cmd.Parameters["@SupplierMMergeAddDate"].Value = SupplierMMergeAddDate;
                cmd.Parameters["@UseBillParagraphDataEntry"].Value = UseBillParagraphDataEntry;
                cmd.Parameters["@ShowBillRTFReadOnly"].Value = ShowBillRTFReadOnly;
                
                cmd.Parameters["@UserCanChangePassword"].Value = UserCanChangePassword;
                cmd.Parameters["@EnhancedLinkedClientFunction"].Value = EnhancedLinkedClientFunction;

                cmd.Parameters["@KeepContact1InMailMerge"].Value = KeepContact1InMailMerge;
                cmd.Parameters["@AutoRecovery"].Value = AutoRecovery;

                // The DeletedFeeslog property supplies the DeletedFeesLog column.
                cmd.Parameters["@DeletedFeeslog"].Value = DeletedFeeslog;
                cmd.Parameters["@DonotCopyAddrJobs"].Value = DonotCopyAddrJobs;

                cmd.Parameters["@DonotCreateClientMMergeFolder"].Value = DonotCreateClientMMergeFolder;
                cmd.Parameters["@DonotCreateContactMMergeFolder"].Value = DonotCreateContactMMergeFolder;
                cmd.Parameters["@DonotCreateProspectMMergeFolder"].Value = DonotCreateProspectMMergeFolder;
                cmd.Parameters["@DonotCreateSupplierMMergeFolder"].Value = DonotCreateSupplierMMergeFolder;

                cmd.Parameters["@DirectExpenseCont"].Value = DirectExpenseCont;
                cmd.Parameters["@InDirectExpenseCont"].Value = InDirectExpenseCont;
                cmd.Parameters["@UseReceiptOnly"].Value = UseReceiptOnly;
                // SuppressWIPAllocationinBillBackingReport fills @SuppressWIPAllocBillBackRep.
                cmd.Parameters["@SuppressWIPAllocBillBackRep"].Value = SuppressWIPAllocationinBillBackingReport;
                cmd.Parameters["@EmailStatementPDF"].Value = EmailStatementPDF;
                cmd.Parameters["@EmailBillPDF"].Value = EmailBillPDF;

                cmd.Parameters["@UseInterestCalculation"].Value = UseInterestCalculation;
                cmd.Parameters["@NomForIntCharged"].Value = NomForIntCharged;
                cmd.Parameters["@VATForIntCharged"].Value = VATForIntCharged;
                // InterestRate and PostWhenIntOver are assigned directly to their Float
                // parameters, without the ToString and double.Parse round trip used for the WIP
                // hours.
                cmd.Parameters["@InterestRate"].Value = InterestRate;
                cmd.Parameters["@PostWhenIntOver"].Value = PostWhenIntOver;
                cmd.Parameters["@MinCreditTerms"].Value = MinCreditTerms;
                cmd.Parameters["@UseInvoiceGenSuffix"].Value = UseInvoiceGenSuffix;
                cmd.Parameters["@FeesJournalinInterestCalc"].Value = FeesJournalinInterestCalc;
                cmd.Parameters["@IsMTDCCRepresent"].Value = IsMTDCCRepresent;



                // The row is inserted and committed together. Nothing becomes visible until the
                // commit succeeds.
                cmd.ExecuteNonQuery();
                // The commit is the last step in the try block, so true is returned only after the
                // row is durable.
                tran.Commit();
            }
            catch (SqlException err)
            {
                // The full exception text, including the stack, is kept for the caller to show or
                // log.
                ErrorMsg = err.ToString();
                // Rollback undoes the pending insert so that no partial settings row remains.
                if (tran != null) tran.Rollback();
                if (cmd != null) cmd.Dispose();
                // The finally block still runs before this false is returned, so the transaction
                // is disposed and the cursor reset on this path as well.
                return false;
            }
            finally
            {
                // cmd is disposed here on the success path and on any exception the catch does not
                // take. On the SqlException path it has already been disposed once in the catch.
                if (cmd != null) cmd.Dispose();
                // Disposing a transaction that was never committed rolls it back, which covers the
                // exceptions that are not caught above.
                if (tran != null) tran.Dispose();
                // The cursor is restored on every path that set it to wait.
                Cursor.Current = Cursors.Default;
            }
            // Reached only when the insert and the commit both succeed.
            return true;
        }
    }
}
