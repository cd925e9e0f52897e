/*
 * Keeps one Applicants row for a project in private fields behind get/set properties and moves it
 * to and from SQL Server over the connection a caller assigns. FetchData reads the rows for the
 * current ProjectID into a new DataTable. InsertData writes the properties as a new row and stores
 * the returned identity in ID, while UpdateData and DeleteData find their row by the ID and
 * ProjectID properties. The three save methods share the sqlConn, sqlComm and sqlTran fields: each
 * reopens the connection, begins a transaction, binds the properties through the Add...Parameter
 * helpers by name, then commits, or rolls back and returns false on a SqlException. Director and
 * building values are held beside the applicant values, but no statement here reads or writes
 * them.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
     /// <summary>
     /// Holds one application row for a project, along with director and building values kept in
     /// memory. It loads, inserts, updates and deletes Applicants rows over the connection given in
     /// Connection.
     /// </summary>
     public class Applicants
    {



        /// <summary>
        /// Resets the application, director and building values to zero, "" and the no-date value
        /// before a new record is filled in.
        /// </summary>
        public void InitDatabaseFields()
        {
                // These locals have the same names as the fields below and hide them inside this
                // method. The assignments that follow read these local values.
                int ID_field=0;
                // dtNull is whatever the field held at the time of the call. When called from the
                // constructor, it is still default(DateTime), which is year 1, so the dates start
                // as "no date" and save as NULL.
                DateTime RefDate1_field=dtNull;
                DateTime RefDate2_field=dtNull;
                DateTime RefDate3_field=dtNull;
                DateTime DateOfPub_field=dtNull;
                DateTime DateOfErec_field=dtNull;
                DateTime DatePlan_field=dtNull;
                // The string properties are reset to "" here rather than left null, which
                // AddCharParameter relies on because it calls Trim on its argument during
                // InsertData and UpdateData.
                string DescDev_field="";
                string ApplicantName_field="";
                string ApplicantLegal_field="";
                string ApplicantType_field="";
                string OutlinePermission_field="";
                string OutlinePermNo_field="";
                // Address IDs start at 0, and AddIntParameter sends 0 as it stands. A record saved
                // without setting them therefore stores 0 in each address column.
                int ApplicantAddrID1_field=0;
                // ProjectID is reset to 0 as well, so a caller sets it again after this method and
                // before FetchData, UpdateData or DeleteData. Left at 0, those statements match
                // only rows whose ProjectID is 0.
                int ProjectID_field=0;
                string LocalAuthority_field="";
                string OwnerName_field="";
                int OwnerAddrID1_field=0;
                string CompRegNo_field="";
                int CompAddrID1_field=0;
                string PersResp_field="";
                int DrawingsAddrID1_field=0;
                string PartlyDemolished_field="";
                string BldDemolished_field="";
                string Occupied_field="";
                // Areas, the ratio, expenses, costs and amounts start at 0.0. AddDblParameter
                // sends that as a float 0, so an unset amount is saved as zero rather than as a
                // missing value.
                double TotSiteArea_field=0;
                double FlrAreaPropBldg_field=0;
                double FlrAreaNewPropBldg_field=0;
                double TotFlrAreaOfDev_field=0;
                double FlrAreaBldgDemo_field=0;
                double TotalNonResiFlrArea_field=0;
                double PropPlotRatio_field=0;
                double TotDevFloorArea_field=0;
                // Int32 and int are the same type, so these locals assign straight to the int
                // properties declared further down.
                Int32 ChildCareSpaces_field=0;
                double TotChildFlrArea_field=0;
                Int32 StudioHouse_field=0;
                Int32 GrannyHouse_field=0;
                Int32 HouseOneBed_field=0;
                Int32 HouseTwoBed_field=0;
                Int32 HouseThreeBed_field=0;
                Int32 HouseFourBed_field=0;
                Int32 HouseFourPlusBed_field=0;
                // HouseBedTotal is reset like the single counts before it. Nothing in this class
                // adds the house counts together into it.
                Int32 HouseBedTotal_field=0;
                Int32 StudioApartment_field=0;
                Int32 GrannyApartment_field=0;
                Int32 ApartmentOneBed_field=0;
                Int32 ApartmentTwoBed_field=0;
                Int32 ApartmentThreeBed_field=0;
                Int32 ApartmentFourBed_field=0;
                Int32 ApartmentFourPlusBed_field=0;
                // ApartmentBedTotal, like HouseBedTotal, is a stored value that the caller
                // supplies, not a sum this class works out.
                Int32 ApartmentBedTotal_field=0;
                double TotNetFlrArea_field=0;
                double TotalGrossFlrArea_field=0;
                string PrevPlanApp_field="";
                string RefNumber1_field="";
                string RefNumber2_field="";
                string RefNumber3_field="";
                string ProtStru_field="";
                string Exterior_field="";
                string BordPlenala_field="";
                string RefNumber4_field="";
                string NewsPaper_field="";
                string Archeology_field="";
                string Enviroment_field="";
                string Accidents_field="";
                string WasteLicense_field="";
                string StatNotice_field="";
                string DetailsPlan_field="";
                string NoticeSentName_field="";
                Int32 NoticeAddrID1_field=0;
                string PrePlan_field="";
                string Council_field="";
                string Exempted_field="";
                double PrintDrawExp_field=0;
                double SiteInvestigateExp_field=0;
                double SurveyExp_field=0;
                double TravelExp_field=0;
                double ModelExp_field=0;
                string OtherExpDesc1_field="";
                string OtherExpDesc2_field="";
                string OtherExpDesc3_field="";
                // The OtherExp and OtherCost values are reset as whole numbers, matching their int
                // properties and the int parameters the save methods bind for them.
                Int32 OtherExp1_field=0;
                Int32 OtherExp2_field=0;
                Int32 OtherExp3_field=0;
                double ApplCost1_field=0;
                double ApplCost2_field=0;
                double SurveyCost_field=0;
                double TelFaxCost_field=0;
                double PhotoCost_field=0;
                string OtherCostDesc1_field="";
                string OtherCostDesc2_field="";
                string OtherCostDesc3_field="";
                Int32 OtherCost1_field=0;
                Int32 OtherCost2_field=0;
                Int32 OtherCost3_field=0;
                // FeesPayable starts at 0 and is not computed here from the ClassNo, Calc or
                // Amount values.
                double FeesPayable_field=0;
                Int32 ClassNo1_field=0;
                Int32 ClassNo2_field=0;
                Int32 ClassNo3_field=0;
                Int32 ClassNo4_field=0;
                // The Calc values, like the ClassNo values above them, are plain ints that a
                // caller sets. No method in this class derives them.
                Int32 Calc1_field=0;
                Int32 Calc2_field=0;
                Int32 Calc3_field=0;
                Int32 Calc4_field=0;
                double Amount1_field=0;
                double Amount2_field=0;
                double Amount3_field=0;
                double Amount4_field=0;

                //Directors
                Int32 DirID_field=0;
                // The director and building locals reset values that only their own properties
                // use. No insert, update or select in this class binds or lists them, so they live
                // in memory only.
                Int32 DirApplicantID_field=0;
                Int32 DirProjectID_field=0;
                // Name_field backs the DirName property, so DirName also starts as "" after this
                // method.
                string Name_field="";
                Int32 ApplDirectorsAddrID1_field=0;

                //Buildings
                Int32 BuildID_field=0;
                Int32 BuildApplicantID_field=0;
                Int32 BuildProjectID_field=0;
                Int32 ApplBuildingAddrID1_field=0;
                Int32 ApplBuildingFloor_field=0;
                string PresentPrevUse_field="";
                double ApplBuildingArea1_field=0;
                string ProposedUse_field="";
                double ApplBuildingArea2_field=0;




                //Applicants
                ID=ID_field;
                DescDev=DescDev_field;
                ApplicantName=ApplicantName_field;
                ApplicantLegal=ApplicantLegal_field;
                ApplicantType=ApplicantType_field;
                OutlinePermission=OutlinePermission_field;
                OutlinePermNo=OutlinePermNo_field;
                ApplicantAddrID1=ApplicantAddrID1_field;
                ProjectID=ProjectID_field;
                LocalAuthority=LocalAuthority_field;
                OwnerName=OwnerName_field;
                OwnerAddrID1=OwnerAddrID1_field;
                CompRegNo=CompRegNo_field;
                CompAddrID1=CompAddrID1_field;
                PersResp=PersResp_field;
                DrawingsAddrID1=DrawingsAddrID1_field;
                PartlyDemolished= PartlyDemolished_field;
                BldDemolished=BldDemolished_field;
                Occupied=Occupied_field;
                TotSiteArea=TotSiteArea_field;
                FlrAreaPropBldg=FlrAreaPropBldg_field;
                FlrAreaNewPropBldg=FlrAreaNewPropBldg_field;
                TotFlrAreaOfDev=TotFlrAreaOfDev_field;
                FlrAreaBldgDemo=FlrAreaBldgDemo_field;
                TotalNonResiFlrArea=TotalNonResiFlrArea_field;
                PropPlotRatio=PropPlotRatio_field;
                TotDevFloorArea=TotDevFloorArea_field;
                ChildCareSpaces=ChildCareSpaces_field;
                TotChildFlrArea=TotChildFlrArea_field;
                StudioHouse=StudioHouse_field;
                GrannyHouse=GrannyHouse_field;
                HouseOneBed=HouseOneBed_field;
                HouseTwoBed=HouseTwoBed_field;
                HouseThreeBed=HouseThreeBed_field;
                HouseFourBed=HouseFourBed_field;
                HouseFourPlusBed=HouseFourPlusBed_field;
                HouseBedTotal=HouseBedTotal_field;
                StudioApartment=StudioApartment_field;
                GrannyApartment=GrannyApartment_field;
                ApartmentOneBed=ApartmentOneBed_field;
                ApartmentTwoBed=ApartmentTwoBed_field;
                ApartmentThreeBed=ApartmentThreeBed_field;
                ApartmentFourBed=ApartmentFourBed_field;
                ApartmentFourPlusBed=ApartmentFourPlusBed_field;
                ApartmentBedTotal=ApartmentBedTotal_field;
                TotNetFlrArea=TotNetFlrArea_field;
                TotalGrossFlrArea=TotalGrossFlrArea_field;
                PrevPlanApp=PrevPlanApp_field;
                RefNumber1=RefNumber1_field;
                RefNumber2=RefNumber2_field;
                RefNumber3=RefNumber3_field;
                // The date properties receive the copy of dtNull held in the locals above. With
                // year 1, AddDateParameter later turns each of them into NULL on save.
                RefDate1=RefDate1_field;
                RefDate2=RefDate2_field;
                RefDate3=RefDate3_field;
                ProtStru=ProtStru_field;
                Exterior=Exterior_field;
                BordPlenala=BordPlenala_field;
                RefNumber4=RefNumber4_field;
                NewsPaper=NewsPaper_field;
                DateOfPub=DateOfPub_field;
                DateOfErec= DateOfErec_field;
                Archeology=Archeology_field;
                Enviroment=Enviroment_field;
                Accidents=Accidents_field;
                WasteLicense=WasteLicense_field;
                StatNotice=StatNotice_field;
                DetailsPlan=DetailsPlan_field;
                NoticeSentName=NoticeSentName_field;
                NoticeAddrID1=NoticeAddrID1_field;
                PrePlan=PrePlan_field;
                DatePlan=DatePlan_field;
                Council=Council_field;
                Exempted=Exempted_field;
                PrintDrawExp=PrintDrawExp_field;
                SiteInvestigateExp=SiteInvestigateExp_field;
                SurveyExp=SurveyExp_field;
                TravelExp=TravelExp_field;
                ModelExp=ModelExp_field;
                OtherExpDesc1=OtherExpDesc1_field;
                OtherExpDesc2=OtherExpDesc2_field;
                OtherExpDesc3=OtherExpDesc3_field;
                OtherExp1=OtherExp1_field;
                OtherExp2=OtherExp2_field;
                OtherExp3=OtherExp3_field;
                ApplCost1=ApplCost1_field;
                ApplCost2=ApplCost2_field;
                SurveyCost=SurveyCost_field;
                TelFaxCost=TelFaxCost_field;
                PhotoCost=PhotoCost_field;
                OtherCostDesc1=OtherCostDesc1_field;
                OtherCostDesc2=OtherCostDesc2_field;
                OtherCostDesc3=OtherCostDesc3_field;
                OtherCost1=OtherCost1_field;
                OtherCost2=OtherCost2_field;
                OtherCost3=OtherCost3_field;
                FeesPayable=FeesPayable_field;
                ClassNo1=ClassNo1_field;
                ClassNo2=ClassNo2_field;
                ClassNo3=ClassNo3_field;
                ClassNo4=ClassNo4_field;
                Calc1=Calc1_field;
                Calc2=Calc2_field;
                Calc3=Calc3_field;
                Calc4=Calc4_field;
                Amount1=Amount1_field;
                Amount2=Amount2_field;
                Amount3=Amount3_field;
                Amount4=Amount4_field;

                //Directors
                DirID = DirID_field;
                DirApplicantID = DirApplicantID_field;
                DirProjectID = DirProjectID_field;
                // DirName is the property over Name_field. The local named Name_field feeds it
                // here, in the same way the other locals feed their properties.
                DirName = Name_field;
                ApplDirectorsAddrID1 = ApplDirectorsAddrID1_field;

                //Buildings
                BuildID = BuildID_field;
                BuildApplicantID = BuildApplicantID_field;
                BuildProjectID = BuildProjectID_field;
                ApplBuildingAddrID1 = ApplBuildingAddrID1_field;
                ApplBuildingFloor = ApplBuildingFloor_field;
                PresentPrevUse = PresentPrevUse_field;
                ApplBuildingArea1 = ApplBuildingArea1_field;
                ProposedUse = ProposedUse_field;
                ApplBuildingArea2 = ApplBuildingArea2_field;


        }

        /// <summary>
        /// InitDatabaseFields runs before dtNull is assigned. The dates therefore take the default
        /// DateTime, which is the same year-1 value that dtNull is then given.
        /// </summary>
        public Applicants()
        {
            // Called before anything else so that the string properties hold "" and not null
            // before any save helper reads them.
            InitDatabaseFields();
            // dtNull is set after the reset. Any later call to InitDatabaseFields on this object
            // copies this year-1 date into the date properties, and that value equals
            // default(DateTime).
            dtNull = new DateTime(1, 1, 1);
        }

        #region PublicPropertyDefinition

        /// <summary>
        /// The identity of the row. It is filled in by InsertData and used by UpdateData and
        /// DeleteData to pick the row.
        /// </summary>
        public int ID
        {
            // ID stays 0 after construction or InitDatabaseFields until a successful InsertData
            // reads back an identity, or until a caller assigns a row's ID before UpdateData or
            // DeleteData.
            get { return ID_field; }
            set { ID_field = value; }
        }

        /// <summary>
        /// DirID, DirApplicantID, DirProjectID, DirName and ApplDirectorsAddrID1 are only held in
        /// this object. No SQL statement in this class reads or writes them.
        /// </summary>
        public int DirID
        {
            get { return DirID_field; }
            set { DirID_field = value; }
        }

        /// <summary>
        /// BuildID and the other building values are likewise held in memory only, with no column
        /// bound to them in any statement here.
        /// </summary>
        public int BuildID
        {
            get { return BuildID_field; }
            set { BuildID_field = value; }
        }

        /// <summary>
        /// DirApplicantID is separate from ID. Nothing in this class copies the identity returned
        /// by InsertData into it, so a caller fills it.
        /// </summary>
        public int DirApplicantID
        {
            get { return DirApplicantID_field; }
            set { DirApplicantID_field = value; }
        }

        /// <summary>
        /// BuildApplicantID is also separate from ID and is not set by InsertData.
        /// </summary>
        public int BuildApplicantID
        {
            get { return BuildApplicantID_field; }
            set { BuildApplicantID_field = value; }
        }

        /// <summary>
        /// The project key. FetchData filters on it, and UpdateData and DeleteData require it to
        /// match as well as ID.
        /// </summary>
        public int ProjectID
        {
            get { return ProjectID_field; }
            set { ProjectID_field = value; }
        }

        /// <summary>
        /// DirProjectID is not tied to ProjectID by any code here. Changing ProjectID leaves this
        /// value as it was.
        /// </summary>
        public int DirProjectID
        {
            get { return DirProjectID_field; }
            set { DirProjectID_field = value; }
        }

        /// <summary>
        /// BuildProjectID is independent of ProjectID in the same way as DirProjectID.
        /// </summary>
        public int BuildProjectID
        {
            get { return BuildProjectID_field; }
            set { BuildProjectID_field = value; }
        }

        /// <summary>
        /// The text properties pass through AddCharParameter on save. Setting one to null makes the
        /// next InsertData or UpdateData throw NullReferenceException while binding, before the
        /// statement is sent.
        /// </summary>
        public string DescDev
        {
            get { return DescDev_field; }
            set { DescDev_field = value; }
        }

        public string ApplicantName
        {
            get { return ApplicantName_field; }
            set { ApplicantName_field = value; }
        }

        public string ApplicantLegal
        {
            get { return ApplicantLegal_field; }
            set { ApplicantLegal_field = value; }
        }

        public string ApplicantType
        {
            get { return ApplicantType_field; }
            set { ApplicantType_field = value; }
        }

        public string OutlinePermission
        {
            get { return OutlinePermission_field; }
            set { OutlinePermission_field = value; }

        }

        public string OutlinePermNo
        {
            get { return OutlinePermNo_field; }
            set { OutlinePermNo_field = value; }
        }

        public int ApplicantAddrID1
        {
            get { return ApplicantAddrID1_field; }
            set { ApplicantAddrID1_field = value; }
        }

        public string LocalAuthority
        {
            get { return LocalAuthority_field; }
            set { LocalAuthority_field = value; }
        }

        public string OwnerName
        {
            get { return OwnerName_field; }
            set { OwnerName_field = value; }
        }

        public int OwnerAddrID1
        {
            get { return OwnerAddrID1_field; }
            set { OwnerAddrID1_field = value; }
        }

        public string CompRegNo
        {
            get { return CompRegNo_field; }
            set { CompRegNo_field = value; }
        }

        public int CompAddrID1
        {
            get { return CompAddrID1_field; }
            set { CompAddrID1_field = value; }
        }

        public string PersResp
        {
            get { return PersResp_field; }
            set { PersResp_field = value; }
        }

        public int DrawingsAddrID1
        {
            get { return DrawingsAddrID1_field; }
            set { DrawingsAddrID1_field = value; }
        }

        /// <summary>
        /// Held as text and sent as SqlDbType.Char, so the column receives whatever string the
        /// caller sets, or "" when unset.
        /// </summary>
        public string PartlyDemolished
        {
            get { return PartlyDemolished_field; }
            set { PartlyDemolished_field = value; }
        }

        public string BldDemolished
        {
            get { return BldDemolished_field; }
            set { BldDemolished_field = value; }
        }

        /// <summary>
        /// Saved to and read from the Occupied column.
        /// </summary>
        public string Occupied
        {
            // The getter and setter use Occuppied_field, the spelling the field list declares.
            // InitDatabaseFields reaches that field only through this property.
            get { return Occuppied_field; }
            set { Occuppied_field = value; }
        }

        public double TotSiteArea
        {
            get { return TotSiteArea_field; }
            set { TotSiteArea_field = value; }
        }

        public double FlrAreaPropBldg
        {
            get { return FlrAreaPropBldg_field; }
            set { FlrAreaPropBldg_field = value; }
        }

        public double FlrAreaNewPropBldg
        {
            get { return FlrAreaNewPropBldg_field; }
            set { FlrAreaNewPropBldg_field = value; }
        }

        public double TotFlrAreaOfDev
        {
            get { return TotFlrAreaOfDev_field; }
            set { TotFlrAreaOfDev_field = value; }
        }

        public double FlrAreaBldgDemo
        {
            get { return FlrAreaBldgDemo_field; }
            set { FlrAreaBldgDemo_field = value; }
        }

        public double TotalNonResiFlrArea
        {
            get { return TotalNonResiFlrArea_field; }
            set { TotalNonResiFlrArea_field = value; }
        }

        /// <summary>
        /// Stored as given. The class does not derive the ratio from TotSiteArea or from any of the
        /// floor areas.
        /// </summary>
        public double PropPlotRatio
        {
            get { return PropPlotRatio_field; }
            set { PropPlotRatio_field = value; }
        }

        /// <summary>
        /// As with the other totals, a caller sets this value. No method here adds the floor areas
        /// up into it.
        /// </summary>
        public double TotDevFloorArea
        {
            get { return TotDevFloorArea_field; }
            set { TotDevFloorArea_field = value; }
        }

        /// <summary>
        /// A whole-number count, sent through AddIntParameter, so 0 is stored when it is not set.
        /// </summary>
        public int ChildCareSpaces
        {
            get { return ChildCareSpaces_field; }
            set { ChildCareSpaces_field = value; }
        }

        public double TotChildFlrArea
        {
            get { return TotChildFlrArea_field; }
            set { TotChildFlrArea_field = value; }
        }

        public int StudioHouse
        {
            get { return StudioHouse_field; }
            set { StudioHouse_field = value; }
        }

        public int GrannyHouse
        {
            get { return GrannyHouse_field; }
            set { GrannyHouse_field = value; }
        }

        public int HouseOneBed
        {
            get { return HouseOneBed_field; }
            set { HouseOneBed_field = value; }
        }

        public int HouseTwoBed
        {
            get { return HouseTwoBed_field; }
            set { HouseTwoBed_field = value; }
        }

        public int HouseThreeBed
        {
            get { return HouseThreeBed_field; }
            set { HouseThreeBed_field = value; }
        }

        public int HouseFourBed
        {
            get { return HouseFourBed_field; }
            set { HouseFourBed_field = value; }
        }

        public int HouseFourPlusBed
        {
            get { return HouseFourPlusBed_field; }
            set { HouseFourPlusBed_field = value; }
        }

        /// <summary>
        /// With HouseOneBed 2 and HouseTwoBed 3, this still reads 0 until a caller sets it, for
        /// instance to 5, because nothing here adds the counts.
        /// </summary>
        public int HouseBedTotal
        {
            get { return HouseBedTotal_field; }
            set { HouseBedTotal_field = value; }
        }

        public int StudioApartment
        {
            get { return StudioApartment_field; }
            set { StudioApartment_field = value; }
        }

        public int GrannyApartment
        {
            get { return GrannyApartment_field; }
            set { GrannyApartment_field = value; }
        }

        public int ApartmentOneBed
        {
            get { return ApartmentOneBed_field; }
            set { ApartmentOneBed_field = value; }
        }

        public int ApartmentTwoBed
        {
            get { return ApartmentTwoBed_field; }
            set { ApartmentTwoBed_field = value; }
        }

        public int ApartmentThreeBed
        {
            get { return ApartmentThreeBed_field; }
            set { ApartmentThreeBed_field = value; }
        }

        public int ApartmentFourBed
        {
            get { return ApartmentFourBed_field; }
            set { ApartmentFourBed_field = value; }
        }

        public int ApartmentFourPlusBed
        {
            get { return ApartmentFourPlusBed_field; }
            set { ApartmentFourPlusBed_field = value; }
        }

        /// <summary>
        /// Set by the caller in the same way as HouseBedTotal. The apartment counts are not summed
        /// into it.
        /// </summary>
        public int ApartmentBedTotal
        {
            get { return ApartmentBedTotal_field; }
            set { ApartmentBedTotal_field = value; }
        }

        public double TotNetFlrArea
        {
            get { return TotNetFlrArea_field; }
            set { TotNetFlrArea_field = value; }
        }

        public double TotalGrossFlrArea
        {
            // This property reads and writes TotGrossFlrArea_field. The shorter name also appears
            // as the @TotGrossFlrArea parameter, while the column and the select list use
            // TotalGrossFlrArea.
            get { return TotGrossFlrArea_field; }
            set { TotGrossFlrArea_field = value; }
        }

        public string PrevPlanApp
        {
            get { return PrevPlanApp_field; }
            set { PrevPlanApp_field = value; }
        }

        public string RefNumber1
        {
            get { return RefNumber1_field; }
            set { RefNumber1_field = value; }
        }

        public string RefNumber2
        {
            get { return RefNumber2_field; }
            set { RefNumber2_field = value; }
        }

        public string RefNumber3
        {
            get { return RefNumber3_field; }
            set { RefNumber3_field = value; }
        }

        /// <summary>
        /// The year-1 value means "no date" and is stored as NULL. Any later date is stored as
        /// given.
        /// </summary>
        public DateTime RefDate1
        {
            // AddDateParameter checks only the year. A value such as 1 January 0001 at 09:00 is
            // therefore also sent as NULL.
            get { return RefDate1_field; }
            set { RefDate1_field = value; }
        }

        /// <summary>
        /// RefDate2 and RefDate3 follow the same NULL rule as RefDate1 when saved.
        /// </summary>
        public DateTime RefDate2
        {
            get { return RefDate2_field; }
            set { RefDate2_field = value; }
        }

        public DateTime RefDate3
        {
            get { return RefDate3_field; }
            set { RefDate3_field = value; }
        }

        public string ProtStru
        {
            get { return ProtStru_field; }
            set { ProtStru_field = value; }
        }

        public string Exterior
        {
            get { return Exterior_field; }
            set { Exterior_field = value; }
        }

        public string BordPlenala
        {
            get { return BordPlenala_field; }
            set { BordPlenala_field = value; }
        }

        public string RefNumber4
        {
            get { return RefNumber4_field; }
            set { RefNumber4_field = value; }
        }

        public string NewsPaper
        {
            get { return NewsPaper_field; }
            set { NewsPaper_field = value; }
        }

        /// <summary>
        /// A stored NULL comes back from FetchData as DBNull.Value in the DataTable, not as year 1.
        /// Code that loads a fetched row into this property converts DBNull to the year-1 value
        /// itself.
        /// </summary>
        public DateTime DateOfPub
        {
            get { return DateOfPub_field; }
            set { DateOfPub_field = value; }
        }

        public DateTime DateOfErec
        {
            get { return DateOfErec_field; }
            set { DateOfErec_field = value; }
        }

        public string Archeology
        {
            get { return Archeology_field; }
            set { Archeology_field = value; }
        }

        public string Enviroment
        {
            get { return Enviroment_field; }
            set { Enviroment_field = value; }
        }

        public string Accidents
        {
            get { return Accidents_field; }
            set { Accidents_field = value; }
        }

        public string WasteLicense
        {
            get { return WasteLicense_field; }
            set { WasteLicense_field = value; }
        }

        public string StatNotice
        {
            get { return StatNotice_field; }
            set { StatNotice_field = value; }
        }

        public string DetailsPlan
        {
            get { return DetailsPlan_field; }
            set { DetailsPlan_field = value; }
        }

        public string NoticeSentName
        {
            get { return NoticeSentName_field; }
            set { NoticeSentName_field = value; }
        }

        public int NoticeAddrID1
        {
            get { return NoticeAddrID1_field; }
            set { NoticeAddrID1_field = value; }
        }

        public string PrePlan
        {
            get { return PrePlan_field; }
            set { PrePlan_field = value; }
        }

        /// <summary>
        /// DatePlan uses the same year-1 rule, so an unset plan date is saved as NULL.
        /// </summary>
        public DateTime DatePlan
        {
            get { return DatePlan_field; }
            set { DatePlan_field = value; }
        }

        public string Council
        {
            get { return Council_field; }
            set { Council_field = value; }
        }

        public string Exempted
        {
            get { return Exempted_field; }
            set { Exempted_field = value; }
        }

        public double PrintDrawExp
        {
            get { return PrintDrawExp_field; }
            set { PrintDrawExp_field = value; }
        }

        public double SiteInvestigateExp
        {
            get { return SiteInvestigateExp_field; }
            set { SiteInvestigateExp_field = value; }
        }

        public double SurveyExp
        {
            get { return SurveyExp_field; }
            set { SurveyExp_field = value; }
        }

        public double TravelExp
        {
            get { return TravelExp_field; }
            set { TravelExp_field = value; }
        }

        public double ModelExp
        {
            get { return ModelExp_field; }
            set { ModelExp_field = value; }
        }

        public string OtherExpDesc1
        {
            get { return OtherExpDesc1_field; }
            set { OtherExpDesc1_field = value; }
        }

        public string OtherExpDesc2
        {
            get { return OtherExpDesc2_field; }
            set { OtherExpDesc2_field = value; }
        }

        public string OtherExpDesc3
        {
            get { return OtherExpDesc3_field; }
            set { OtherExpDesc3_field = value; }
        }

        /// <summary>
        /// The three OtherExp values are whole numbers, while the named expenses above them are
        /// doubles.
        /// </summary>
        public int OtherExp1
        {
            // An expense such as 12.50 cannot be held here. A caller converting from a double
            // casts it to int first, and that cast drops the fraction, giving 12.
            get { return OtherExp1_field; }
            set { OtherExp1_field = value; }
        }

        public int OtherExp2
        {
            get { return OtherExp2_field; }
            set { OtherExp2_field = value; }
        }

        public int OtherExp3
        {
            get { return OtherExp3_field; }
            set { OtherExp3_field = value; }
        }

        public double ApplCost1
        {
            get { return ApplCost1_field; }
            set { ApplCost1_field = value; }
        }

        public double ApplCost2
        {
            get { return ApplCost2_field; }
            set { ApplCost2_field = value; }
        }

        public double SurveyCost
        {
            get { return SurveyCost_field; }
            set { SurveyCost_field = value; }
        }

        public double TelFaxCost
        {
            get { return TelFaxCost_field; }
            set { TelFaxCost_field = value; }
        }

        public double PhotoCost
        {
            get { return PhotoCost_field; }
            set { PhotoCost_field = value; }
        }

        public string OtherCostDesc1
        {
            get { return OtherCostDesc1_field; }
            set { OtherCostDesc1_field = value; }
        }

        public string OtherCostDesc2
        {
            get { return OtherCostDesc2_field; }
            set { OtherCostDesc2_field = value; }
        }

        public string OtherCostDesc3
        {
            get { return OtherCostDesc3_field; }
            set { OtherCostDesc3_field = value; }
        }

        /// <summary>
        /// The three OtherCost values are whole numbers, while the named costs above them are
        /// doubles.
        /// </summary>
        public int OtherCost1
        {
            // As with OtherExp1, only whole numbers fit, and they are bound as int by both save
            // methods.
            get { return OtherCost1_field; }
            set { OtherCost1_field = value; }
        }

        public int OtherCost2
        {
            get { return OtherCost2_field; }
            set { OtherCost2_field = value; }
        }

        public int OtherCost3
        {
            get { return OtherCost3_field; }
            set { OtherCost3_field = value; }
        }

        /// <summary>
        /// Held as given. Nothing in this class works it out from the Amount, Calc or ClassNo
        /// values.
        /// </summary>
        public double FeesPayable
        {
            get { return FeesPayable_field; }
            set { FeesPayable_field = value; }
        }

        /// <summary>
        /// ClassNo1 to ClassNo4 are numbered like the Calc and Amount values. Each is saved under
        /// its own parameter, and the class does no sum or check across them.
        /// </summary>
        public int ClassNo1
        {
            get { return ClassNo1_field; }
            set { ClassNo1_field = value; }
        }

        public int ClassNo2
        {
            get { return ClassNo2_field; }
            set { ClassNo2_field = value; }
        }

        public int ClassNo3
        {
            get { return ClassNo3_field; }
            set { ClassNo3_field = value; }
        }

        public int ClassNo4
        {
            get { return ClassNo4_field; }
            set { ClassNo4_field = value; }
        }

        public int Calc1
        {
            get { return Calc1_field; }
            set { Calc1_field = value; }
        }

        public int Calc2
        {
            get { return Calc2_field; }
            set { Calc2_field = value; }
        }

        public int Calc3
        {
            get { return Calc3_field; }
            set { Calc3_field = value; }
        }

        public int Calc4
        {
            get { return Calc4_field; }
            set { Calc4_field = value; }
        }

        public double Amount1
        {
            get { return Amount1_field; }
            set { Amount1_field = value; }
        }

        public double Amount2
        {
            get { return Amount2_field; }
            set { Amount2_field = value; }
        }

        public double Amount3
        {
            get { return Amount3_field; }
            set { Amount3_field = value; }
        }

        public double Amount4
        {
            get { return Amount4_field; }
            set { Amount4_field = value; }
        }

        //Directors

        public string DirName
        {
            // DirName stores into Name_field. No column called Name or DirName appears in any
            // statement in this class.
            get {return Name_field;}
            set { Name_field = value; }
        }

        public int ApplDirectorsAddrID1
        {
            get { return ApplDirectorsAddrID1_field; }
            set { ApplDirectorsAddrID1_field = value; }
        }

        // Building

        public int ApplBuildingAddrID1
        {
            // Like the director values, the building values are only held in memory by this class.
            get { return ApplBuildingAddrID1_field; }
            set { ApplBuildingAddrID1_field = value; }
        }

        /// <summary>
        /// A whole number. No statement here saves it, so it keeps only what a caller assigns.
        /// </summary>
        public int ApplBuildingFloor
        {
            get { return ApplBuildingFloor_field; }
            set { ApplBuildingFloor_field = value; }
        }

        public string PresentPrevUse
        {
            get { return PresentPrevUse_field; }
            set { PresentPrevUse_field = value; }
        }

        public string ProposedUse
        {
            get { return ProposedUse_field; }
            set { ProposedUse_field = value; }
        }

        public double ApplBuildingArea1
        {
            get { return ApplBuildingArea1_field; }
            set { ApplBuildingArea1_field = value; }
        }

        public double ApplBuildingArea2
        {
            get { return ApplBuildingArea2_field; }
            set { ApplBuildingArea2_field = value; }
        }



        #endregion


        /// <summary>
        /// This must be set before FetchData or any save. Every data method opens and closes this
        /// connection and leaves it closed.
        /// </summary>
        public SqlConnection Connection
        {
            // Returns the same SqlConnection object the caller assigned. The data methods close it
            // but do not dispose it, so the caller keeps ownership.
            get { return sqlConn; }
            // Another connection may be assigned between calls, because each data method reads
            // sqlConn afresh. Assigning null makes the next data method throw
            // NullReferenceException at its first State check.
            set { sqlConn = value; }
        }

        public string ErrorMsg
        {
            // Only FetchData writes strErrMsg; the save methods report failure only by returning
            // false. The value is null until the first failed fetch, and a later successful fetch
            // does not clear it.
            get { return strErrMsg; }
        }



        //Add parameters
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            // The parameter is always typed SqlDbType.DateTime, so the value sent must fit that
            // SQL Server type's range once it is not NULL.
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
            // Any date whose year is 1 or less is stored as NULL rather than as a date, so
            // DateTime's default value (1 January of year 1) stands for "no date". A date of 2
            // January 0002 has year 2 and would be sent as it stands.
            if(dtValue.Year>1)
                objCmd.Parameters[strParameterName].Value=dtValue;
            else
                objCmd.Parameters[strParameterName].Value=System.Convert.DBNull; 
        }

        /// <summary>
        /// Binds a text value as SqlDbType.Char under the given name without giving a size.
        /// SqlClient then takes the size from the string's length.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            // strValue must not be null: calling Trim on null throws NullReferenceException. That
            // exception is not a SqlException, so the catch blocks in the save methods do not
            // handle it. Every string property must hold at least "" before a save.
            strValue.Trim();
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
            // An empty string is sent as "" and never as NULL, so text columns receive an empty
            // value rather than NULL.
            if (strValue.Length > 0)
                objCmd.Parameters[strParameterName].Value = strValue;
            else
                objCmd.Parameters[strParameterName].Value = "";
           
        }

        /// <summary>
        /// Works like AddCharParameter, except that the parameter type is NText.
        /// </summary>
        private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            // strValue must not be null here either, for the same reason as in AddCharParameter.
            strValue.Trim();
            // Typed as NText. No save statement in this class calls this helper; all text values
            // go through AddCharParameter.
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
            if (strValue.Length > 0)
                objCmd.Parameters[strParameterName].Value = strValue;
            else
                objCmd.Parameters[strParameterName].Value = "";
          
        }

        /// <summary>
        /// The int is sent as it stands. Zero is written as 0 and not as NULL, so unset address IDs
        /// and counts are stored as 0.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }

        /// <summary>
        /// Doubles are sent as SQL float. Zero is written as 0, never as NULL.
        /// </summary>
        private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value = dblValue;
        }

        #region "FetchData"

        /// <summary>
        /// Returns every row of the Applicants table whose ProjectID equals the ProjectID property,
        /// one column per field listed in the select. Set Connection and ProjectID first. The
        /// select does not read back the director or building fields.
        /// </summary>
        public DataTable FetchData()
        {

            // A new table is created on each call, so rows from an earlier fetch never mix into
            // this result, and the caller owns the returned table.
            DataTable objSchemaTable = new DataTable();
            SqlDataAdapter objDataAdapter = new SqlDataAdapter();
            // ProjectID is an int, so the text joined into the statement is only an optional minus
            // sign and digits. Columns are listed by name, so the DataTable column names follow
            // this select list and not the property names.
            strSQL = "select ID,DescDev,ApplicantName,ApplicantLegal,ApplicantType,OutlinePermission, OutlinePermNo, ApplicantAddrId1, ProjectID, LocalAuthority, OwnerName,OwnerAddrID1,	CompRegNo, CompAddrID1, PersResp, DrawingsAddrID1, PartlyDemolished, BldDemolished, Occupied, TotSiteArea, FlrAreaPropBldg, FlrAreaNewPropBldg, TotFlrAreaOfDev, FlrAreaBldgDemo, TotalNonResiFlrArea, PropPlotRatio,TotDevFloorArea,ChildCareSpaces, TotChildFlrArea, StudioHouse, GrannyHouse, HouseOneBed, HouseTwoBed, HouseThreeBed, HouseFourBed, HouseFourPlusBed, HouseBedTotal,StudioApartment, GrannyApartment, ApartmentOneBed, ApartmentTwoBed, ApartmentThreeBed, ApartmentFourBed, ApartmentFourPlusBed, ApartmentBedTotal,TotNetFlrArea, TotalGrossFlrArea, PrevPlanApp, RefNumber1, RefNumber2, RefNumber3, RefDate1, RefDate2, RefDate3, ProtStru,Exterior, BordPlenala, RefNumber4, NewsPaper, DateOfPub, DateOfErec, Archeology,Enviroment, Accidents, WasteLicense,StatNotice, DetailsPlan, NoticeSentName, NoticeAddrID1, PrePlan, DatePlan,Council, Exempted, PrintDrawExp, SiteInvestigateExp, SurveyExp, TravelExp,ModelExp, OtherExpdesc1, OtherExpdesc2, OtherExpdesc3, OtherExp1, OtherExp2, OtherExp3,ApplCost1, ApplCost2, SurveyCost, TelFaxCost, PhotoCost, OtherCostDesc1,OtherCostDesc2, OtherCostDesc3, OtherCost1,OtherCost2, OtherCost3, FeesPayable,ClassNo1, ClassNo2, ClassNo3, ClassNo4,Calc1,Calc2,Calc3,Calc4,Amount1, Amount2, Amount3, Amount4 from applicants where ProjectID=" + ProjectID.ToString();
			// The connection is closed first so the adapter finds it closed. Fill then opens the
			// connection and closes it again itself.
			if (sqlConn.State != System.Data.ConnectionState.Closed)
			{
				sqlConn.Close();
			}
            objDataAdapter.SelectCommand = new SqlCommand(strSQL, sqlConn);
            

            // When the select fails with a SqlException, its message goes to ErrorMsg and the
            // table comes back empty or partly filled, so a caller tells "no applications for
            // this project" apart from "query failed" by ErrorMsg.
            try
            {
                // Fill adds a column for each name in the select list and a row for each matching
                // applicant, so a project with three applications gives three rows. The rows are
                // not copied into this object's properties, which keep the values they held.
                objDataAdapter.Fill(objSchemaTable);
            }
            catch (SqlException e)
            {
                // Only the message text is kept and the exception is not rethrown. FetchData
                // therefore does not throw for a SqlException raised by Fill.
                strErrMsg = e.Message;
            }
            finally
            {
                // Runs whether or not Fill succeeded, so the connection is always left closed when
                // the method returns.
                sqlConn.Close();
                // Disposing the adapter does not dispose sqlConn, so the connection stays usable
                // for the next call.
                objDataAdapter.Dispose();
            }

            // Never null. With no matching rows, the table has the selected columns and zero rows.
            return objSchemaTable;
        }

        #endregion

        /// <summary>
        /// Inserts one Applicants row from the current property values inside its own transaction.
        /// On success, ID is set to the new identity value and the method returns true. It returns
        /// false after a rollback when SQL Server reports an error.
        /// </summary>
        public bool InsertData()
        {
            // This method adds a new record to the database.
            try
            {


                SqlDataReader objReader = null;
                // sqlTran and sqlComm are cleared first so the catch block can tell how far the
                // method got. If Open fails, both are still null, and nothing is rolled back or
                // disposed.
                sqlTran = null;
                sqlComm = null;
                // An open connection is closed and reopened, so this call never joins a
                // transaction or reader left open on it by earlier work.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                // A failure to open raises SqlException, which the catch turns into false with
                // sqlTran still null.
                sqlConn.Open();

                // Every command run by this method must carry this transaction. SqlClient refuses
                // to run a command on a connection with a pending local transaction unless the
                // command's Transaction is set.
                sqlTran = sqlConn.BeginTransaction();
                // A new command is made on each call, so parameters from an earlier save never
                // carry over onto this insert.
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;



                // The column list and the VALUES list are matched by position. A column added to
                // one list must be added at the same place in the other and also given a parameter
                // below. Otherwise the insert fails, or values land in the wrong columns.
                sqlComm.CommandText = "INSERT INTO Applicants (DescDev,ApplicantName,ApplicantLegal,ApplicantType,OutlinePermission, OutlinePermNo, ApplicantAddrId1, ProjectID, LocalAuthority, OwnerName, OwnerAddrID1,	CompRegNo, CompAddrID1, PersResp, DrawingsAddrID1, PartlyDemolished, BldDemolished, Occupied, TotSiteArea, FlrAreaPropBldg, FlrAreaNewPropBldg, TotFlrAreaOfDev, FlrAreaBldgDemo, TotalNonResiFlrArea, PropPlotRatio,TotDevFloorArea,ChildCareSpaces, TotChildFlrArea, StudioHouse, GrannyHouse, HouseOneBed, HouseTwoBed, HouseThreeBed, HouseFourBed, HouseFourPlusBed, HouseBedTotal, StudioApartment, GrannyApartment, ApartmentOneBed, ApartmentTwoBed, ApartmentThreeBed, ApartmentFourBed, ApartmentFourPlusBed, ApartmentBedTotal, TotNetFlrArea, TotalGrossFlrArea, PrevPlanApp, RefNumber1, RefNumber2, RefNumber3, RefDate1, RefDate2, RefDate3, ProtStru, Exterior, BordPlenala, RefNumber4, NewsPaper, DateOfPub, DateOfErec, Archeology, Enviroment, Accidents, WasteLicense, StatNotice, DetailsPlan, NoticeSentName, NoticeAddrID1, PrePlan, DatePlan, Council, Exempted, PrintDrawExp, SiteInvestigateExp, SurveyExp, TravelExp, ModelExp, OtherExpdesc1, OtherExpdesc2, OtherExpdesc3, OtherExp1, OtherExp2, OtherExp3,ApplCost1, ApplCost2, SurveyCost, TelFaxCost, PhotoCost, OtherCostDesc1, OtherCostDesc2, OtherCostDesc3, OtherCost1,OtherCost2, OtherCost3, FeesPayable, ClassNo1, ClassNo2, ClassNo3, ClassNo4,Calc1,Calc2,Calc3,Calc4,Amount1, Amount2, Amount3, Amount4) " +
            @"VALUES (@DescDev,@ApplicantName,@ApplicantLegal,@ApplicantType,@OutlinePermission, @OutlinePermNo,@ApplicantAddrId1, @ProjectID, @LocalAuthority, @OwnerName, @OwnerAddrID1,	@CompRegNo, @CompAddrID1, @PersResp, @DrawingsAddrID1, @PartlyDemolished, @BldDemolished, @Occupied, @TotSiteArea, @FlrAreaPropBldg, @FlrAreaNewPropBldg, @TotFlrAreaOfDev, @FlrAreaBldgDemo, @TotalNonResiFlrArea,@PropPlotRatio,@TotDevFloorArea, @ChildCareSpaces, @TotChildFlrArea, @StudioHouse, @GrannyHouse, @HouseOneBed, @HouseTwoBed, @HouseThreeBed, @HouseFourBed, @HouseFourPlusBed, @HouseBedTotal, @StudioApartment, @GrannyApartment, @ApartmentOneBed, @ApartmentTwoBed, @ApartmentThreeBed, @ApartmentFourBed, @ApartmentFourPlusBed, @ApartmentBedTotal, @TotNetFlrArea, @TotGrossFlrArea, @PrevPlanApp, @RefNumber1, @RefNumber2, @RefNumber3, @RefDate1, @RefDate2, @RefDate3, @PrtStru, @Exterior, @BordPlenala, @RefNumber4, @NewsPaper, @DateOfPub, @DateOfErec, @Archeology, @Enviroment, @Accidents, @WasteLicense, @StatNotice, @DetailsPlan, @NoticeSentName, @NoticeAddrID1, @PrePlan, @DatePlan, @Council, @Exempted, @PrintDrawExp, @SiteInvestigateExp, @SurveyExp, @TravelExp, @ModelExp, @OtherExpdesc1, @OtherExpdesc2, @OtherExpdesc3, @OtherExp1, @OtherExp2, @OtherExp3,@ApplCost1, @ApplCost2, @SurveyCost, @TelFaxCost, @PhotoCost, @OtherCostDesc1, @OtherCostDesc2, @OtherCostDesc3, @OtherCost1,@OtherCost2, @OtherCost3, @FeesPayable, @ClassNo1, @ClassNo2, @ClassNo3, @ClassNo4,@Calc1,@Calc2,@Calc3,@Calc4,@Amount1, @Amount2, @Amount3, @Amount4)" +
                @"SELECT @@IDENTITY AS ID";
                // The order of these Add calls does not matter, because SqlClient binds parameters
                // by name. Only the names must match the statement text.
                AddCharParameter(sqlComm, "@DescDev", DescDev);
                AddCharParameter(sqlComm, "@ApplicantName", ApplicantName);
                AddCharParameter(sqlComm, "@ApplicantLegal",ApplicantLegal);
                AddCharParameter(sqlComm, "@ApplicantType", ApplicantType);
                AddCharParameter(sqlComm, "@OutlinePermission", OutlinePermission);
                AddCharParameter(sqlComm, "@OutlinePermNo", OutlinePermNo);
                AddIntParameter(sqlComm, "@ApplicantAddrId1", ApplicantAddrID1);
                // The new row is tied to the current ProjectID. With ProjectID 0 the row goes in
                // under project 0, and a FetchData for another project will not return it.
                AddIntParameter(sqlComm, "@ProjectID", ProjectID);
                AddCharParameter(sqlComm, "@LocalAuthority", LocalAuthority);
                AddCharParameter(sqlComm, "@OwnerName", OwnerName);
                AddIntParameter(sqlComm, "@OwnerAddrID1", OwnerAddrID1);
                AddCharParameter(sqlComm, "@CompRegNo", CompRegNo);
                AddIntParameter(sqlComm, "@CompAddrID1", CompAddrID1);
                AddCharParameter(sqlComm, "@PersResp", PersResp);
                AddIntParameter(sqlComm, "@DrawingsAddrID1", DrawingsAddrID1);
                AddCharParameter(sqlComm, "@PartlyDemolished", PartlyDemolished);
                AddCharParameter(sqlComm, "@BldDemolished", BldDemolished);
                AddCharParameter(sqlComm, "@Occupied", Occupied);
                AddDblParameter(sqlComm, "@TotSiteArea", TotSiteArea);
                AddDblParameter(sqlComm, "@FlrAreaPropBldg", FlrAreaPropBldg);
                AddDblParameter(sqlComm, "@FlrAreaNewPropBldg", FlrAreaNewPropBldg);
                AddDblParameter(sqlComm, "@TotFlrAreaOfDev", TotFlrAreaOfDev);
                AddDblParameter(sqlComm, "@FlrAreaBldgDemo", FlrAreaBldgDemo);
                AddDblParameter(sqlComm, "@TotalNonResiFlrArea", TotalNonResiFlrArea);
                AddDblParameter(sqlComm, "@PropPlotRatio", PropPlotRatio);
                AddDblParameter(sqlComm, "@TotDevFloorArea", TotDevFloorArea);
                // Counts such as this one go in as int columns and are sent as 0 when unset, never
                // as NULL.
                AddIntParameter(sqlComm, "@ChildCareSpaces", ChildCareSpaces);
                AddDblParameter(sqlComm, "@TotChildFlrArea", TotChildFlrArea);
                AddIntParameter(sqlComm, "@StudioHouse", StudioHouse);
                AddIntParameter(sqlComm, "@GrannyHouse", GrannyHouse);
                AddIntParameter(sqlComm, "@HouseOneBed", HouseOneBed);
                AddIntParameter(sqlComm, "@HouseTwoBed", HouseTwoBed);
                AddIntParameter(sqlComm, "@HouseThreeBed", HouseThreeBed);
                AddIntParameter(sqlComm, "@HouseFourBed", HouseFourBed);
                AddIntParameter(sqlComm, "@HouseFourPlusBed", HouseFourPlusBed);
                AddIntParameter(sqlComm, "@HouseBedTotal", HouseBedTotal);
                AddIntParameter(sqlComm, "@StudioApartment", StudioApartment);
                AddIntParameter(sqlComm, "@GrannyApartment", GrannyApartment);
                AddIntParameter(sqlComm, "@ApartmentOneBed", ApartmentOneBed);
                AddIntParameter(sqlComm, "@ApartmentTwoBed", ApartmentTwoBed);
                AddIntParameter(sqlComm, "@ApartmentThreeBed", ApartmentThreeBed);
                AddIntParameter(sqlComm, "@ApartmentFourBed", ApartmentFourBed);
                AddIntParameter(sqlComm, "@ApartmentFourPlusBed", ApartmentFourPlusBed);
                AddIntParameter(sqlComm, "@ApartmentBedTotal", ApartmentBedTotal);
                AddDblParameter(sqlComm, "@TotNetFlrArea", TotNetFlrArea);
                // The parameter name is @TotGrossFlrArea to match the VALUES list, although the
                // property is TotalGrossFlrArea.
                AddDblParameter(sqlComm, "@TotGrossFlrArea", TotalGrossFlrArea);
                AddCharParameter(sqlComm, "@PrevPlanApp", PrevPlanApp);
                AddCharParameter(sqlComm, "@RefNumber1", RefNumber1);
                AddCharParameter(sqlComm, "@RefNumber2", RefNumber2);
                AddCharParameter(sqlComm, "@RefNumber3", RefNumber3);
                // Dates left at year 1 reach the column as NULL, through AddDateParameter.
                AddDateParameter(sqlComm, "@RefDate1", RefDate1);
                AddDateParameter(sqlComm, "@RefDate2", RefDate2);
                AddDateParameter(sqlComm, "@RefDate3", RefDate3);
                // @PrtStru is the name the statement uses for the ProtStru column.
                AddCharParameter(sqlComm, "@PrtStru", ProtStru);
                AddCharParameter(sqlComm, "@Exterior", Exterior);
                AddCharParameter(sqlComm, "@BordPlenala", BordPlenala);
                AddCharParameter(sqlComm, "@RefNumber4", RefNumber4);
                AddCharParameter(sqlComm, "@NewsPaper", NewsPaper);
                // DateOfPub and DateOfErec follow the same year-1-to-NULL rule as the reference
                // dates.
                AddDateParameter(sqlComm, "@DateOfPub", DateOfPub);
                AddDateParameter(sqlComm, "@DateOfErec", DateOfErec);
                AddCharParameter(sqlComm, "@Archeology", Archeology);
                AddCharParameter(sqlComm, "@Enviroment", Enviroment);
                AddCharParameter(sqlComm, "@Accidents", Accidents);
                AddCharParameter(sqlComm, "@WasteLicense", WasteLicense);
                AddCharParameter(sqlComm, "@StatNotice", StatNotice);
                AddCharParameter(sqlComm, "@DetailsPlan", DetailsPlan);
                AddCharParameter(sqlComm, "@NoticeSentName", NoticeSentName);
                AddIntParameter(sqlComm, "@NoticeAddrID1", NoticeAddrID1);
                AddCharParameter(sqlComm, "@PrePlan", PrePlan);
                AddDateParameter(sqlComm, "@DatePlan", DatePlan);
                AddCharParameter(sqlComm, "@Council", Council);
                AddCharParameter(sqlComm, "@Exempted", Exempted);
                AddDblParameter(sqlComm, "@PrintDrawExp", PrintDrawExp);
                AddDblParameter(sqlComm, "@SiteInvestigateExp", SiteInvestigateExp);
                AddDblParameter(sqlComm, "@SurveyExp", SurveyExp);
                AddDblParameter(sqlComm, "@TravelExp", TravelExp);
                AddDblParameter(sqlComm, "@ModelExp", ModelExp);
                // The parameter names @OtherExpdesc1 to @OtherExpdesc3 are spelled here exactly as
                // the statement text writes them.
                AddCharParameter(sqlComm, "@OtherExpdesc1", OtherExpDesc1);
                AddCharParameter(sqlComm, "@OtherExpdesc2", OtherExpDesc2);
                AddCharParameter(sqlComm, "@OtherExpdesc3", OtherExpDesc3);
                // These three are sent as int columns, unlike the double expense amounts above
                // them.
                AddIntParameter(sqlComm, "@OtherExp1", OtherExp1);
                AddIntParameter(sqlComm, "@OtherExp2", OtherExp2);
                AddIntParameter(sqlComm, "@OtherExp3", OtherExp3);
                AddDblParameter(sqlComm, "@ApplCost1", ApplCost1);
                AddDblParameter(sqlComm, "@ApplCost2", ApplCost2);
                AddDblParameter(sqlComm, "@SurveyCost", SurveyCost);
                AddDblParameter(sqlComm, "@TelFaxCost", TelFaxCost);
                AddDblParameter(sqlComm, "@PhotoCost", PhotoCost);
                AddCharParameter(sqlComm, "@OtherCostDesc1", OtherCostDesc1);
                AddCharParameter(sqlComm, "@OtherCostDesc2", OtherCostDesc2);
                AddCharParameter(sqlComm, "@OtherCostDesc3", OtherCostDesc3);
                AddIntParameter(sqlComm, "@OtherCost1", OtherCost1);
                AddIntParameter(sqlComm, "@OtherCost2", OtherCost2);
                AddIntParameter(sqlComm, "@OtherCost3", OtherCost3);
                AddDblParameter(sqlComm, "@FeesPayable", FeesPayable);
                AddIntParameter(sqlComm, "@ClassNo1", ClassNo1);
                AddIntParameter(sqlComm, "@ClassNo2", ClassNo2);
                AddIntParameter(sqlComm, "@ClassNo3", ClassNo3);
                AddIntParameter(sqlComm, "@ClassNo4", ClassNo4);
                AddIntParameter(sqlComm, "@Calc1", Calc1);
                AddIntParameter(sqlComm, "@Calc2", Calc2);
                AddIntParameter(sqlComm, "@Calc3", Calc3);
                AddIntParameter(sqlComm, "@Calc4", Calc4);
                AddDblParameter(sqlComm, "@Amount1", Amount1);
                AddDblParameter(sqlComm, "@Amount2", Amount2);
                AddDblParameter(sqlComm, "@Amount3", Amount3);
                AddDblParameter(sqlComm, "@Amount4", Amount4);
                 
        


                  

                // The insert and the identity select run as one batch in the same transaction.
                objReader = sqlComm.ExecuteReader();

                // When no row comes back, ID keeps whatever value it held before the call, and the
                // method still commits and returns true.
                if (objReader.Read())
                {
                    // Convert.ToInt32 turns the numeric identity value into an int. A value
                    // outside int range would throw OverflowException here.
                    ID = System.Convert.ToInt32(objReader["ID"]);
                }

                // The values already reached the server with ExecuteReader. Clearing the
                // parameters only empties the command before it is disposed.
                sqlComm.Parameters.Clear();


                // The reader must be closed before Commit. A transaction cannot be committed while
                // a data reader is still open on its connection.
                objReader.Close();
                // The new row becomes visible to other connections once Commit returns.
                sqlTran.Commit();
                // The connection is closed after every successful call, so a caller never gets it
                // back open.
                sqlConn.Close();
                // The command is disposed after the connection is closed. The shared sqlComm field
                // still refers to the disposed command until the next save replaces it.
                sqlComm.Dispose();
                return true;
            }


            catch (SqlException)
            {
                // Undoes the insert, so a failed save leaves no partial row. ID keeps its value
                // from before the call.
                if (sqlTran != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                // A false return gives no reason: the exception is dropped and ErrorMsg is not
                // set, so a caller only learns that the row was not saved.
                return false;
            }
        }

        /// <summary>
        /// Writes every current property value over the row whose ID and ProjectID match these
        /// properties, inside its own transaction. It returns true when the statement runs, even if
        /// no row matched. It returns false after a rollback on a SqlException.
        /// </summary>
        public bool UpdateData()
        {


            try
            {
                // The connection is closed and reopened for the same reason as in InsertData.
                sqlTran = null;
                sqlComm = null;
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;


                // The row is found by the ID and ProjectID values joined into the text as int
                // literals. ProjectID is also set from @ProjectID, so the row keeps the same
                // project. To move a row to another project, the old ProjectID would have to be
                // used in the where clause.
                sqlComm.CommandText = "Update Applicants set DescDev=@DescDev,ApplicantName=@ApplicantName,ApplicantLegal=@ApplicantLegal,ApplicantType=@ApplicantType,OutlinePermission=@OutlinePermission, OutlinePermNo=@OutlinePermNo,ApplicantAddrId1= @ApplicantAddrId1, ProjectID=@ProjectID, LocalAuthority=@LocalAuthority, OwnerName=@OwnerName, OwnerAddrID1=@OwnerAddrID1,CompRegNo=@CompRegNo, CompAddrID1= @CompAddrID1, PersResp= @PersResp, DrawingsAddrID1=@DrawingsAddrID1, PartlyDemolished=@PartlyDemolished, BldDemolished=@BldDemolished, Occupied=@Occupied, TotSiteArea=@TotSiteArea, FlrAreaPropBldg= @FlrAreaPropBldg, FlrAreaNewPropBldg=@FlrAreaNewPropBldg, TotFlrAreaOfDev=@TotFlrAreaOfDev, FlrAreaBldgDemo=@FlrAreaBldgDemo, TotalNonResiFlrArea=@TotalNonResiFlrArea, PropPlotRatio=@PropPlotRatio,TotDevFloorArea=@TotDevFloorArea,ChildCareSpaces=@ChildCareSpaces, TotChildFlrArea= @TotChildFlrArea, StudioHouse=@StudioHouse, GrannyHouse= @GrannyHouse, HouseOneBed= @HouseOneBed, HouseTwoBed=@HouseTwoBed, HouseThreeBed=@HouseThreeBed, HouseFourBed=@HouseFourBed, HouseFourPlusBed= @HouseFourPlusBed, HouseBedTotal=@HouseBedTotal, StudioApartment=@StudioApartment, GrannyApartment=@GrannyApartment, ApartmentOneBed=@ApartmentOneBed, ApartmentTwoBed=@ApartmentTwoBed, ApartmentThreeBed= @ApartmentThreeBed, ApartmentFourBed= @ApartmentFourBed, ApartmentFourPlusBed= @ApartmentFourPlusBed, ApartmentBedTotal= @ApartmentBedTotal, TotNetFlrArea=@TotNetFlrArea, TotalGrossFlrArea=@TotGrossFlrArea, PrevPlanApp=@PrevPlanApp, RefNumber1=@RefNumber1, RefNumber2=@RefNumber2, RefNumber3=@RefNumber3, RefDate1=@RefDate1, RefDate2=@RefDate2, RefDate3=@RefDate3, ProtStru=@PrtStru, Exterior=@Exterior, BordPlenala=@BordPlenala, RefNumber4=@RefNumber4, NewsPaper=@NewsPaper, DateOfPub=@DateOfPub, DateOfErec= @DateOfErec, Archeology=@Archeology, Enviroment=@Enviroment, Accidents=@Accidents, WasteLicense=@WasteLicense, StatNotice=@StatNotice, DetailsPlan=@DetailsPlan, NoticeSentName=@NoticeSentName, NoticeAddrID1=@NoticeAddrID1, PrePlan=@PrePlan, DatePlan= @DatePlan, Council=@Council, Exempted=@Exempted, PrintDrawExp= @PrintDrawExp, SiteInvestigateExp=@SiteInvestigateExp, SurveyExp=@SurveyExp, TravelExp= @TravelExp, ModelExp=@ModelExp, OtherExpdesc1=@OtherExpdesc1, OtherExpdesc2=@OtherExpdesc2, OtherExpdesc3=@OtherExpdesc3, OtherExp1=@OtherExp1, OtherExp2=@OtherExp2, OtherExp3= @OtherExp3,ApplCost1=@ApplCost1, ApplCost2=@ApplCost2, SurveyCost= @SurveyCost, TelFaxCost=@TelFaxCost, PhotoCost=@PhotoCost, OtherCostDesc1=@OtherCostDesc1, OtherCostDesc2=@OtherCostDesc2, OtherCostDesc3=@OtherCostDesc3, OtherCost1= @OtherCost1,OtherCost2=@OtherCost2, OtherCost3=@OtherCost3, FeesPayable= @FeesPayable, ClassNo1=@ClassNo1, ClassNo2=@ClassNo2, ClassNo3=@ClassNo3, ClassNo4=@ClassNo4,Calc1=@Calc1,Calc2=@Calc2,Calc3=@Calc3,Calc4=@Calc4,Amount1=@Amount1, Amount2=@Amount2, Amount3= @Amount3, Amount4=@Amount4 where ID=" + ID.ToString() + " and ProjectID=" + ProjectID.ToString();
                // The statement text never uses @ID. The row is picked by the literal ID in the
                // where clause.
                AddIntParameter(sqlComm, "@ID", ID);
                AddCharParameter(sqlComm, "@DescDev", DescDev);
                AddCharParameter(sqlComm, "@ApplicantName", ApplicantName);
                AddCharParameter(sqlComm, "@ApplicantLegal", ApplicantLegal);
                AddCharParameter(sqlComm, "@ApplicantType", ApplicantType);
                AddCharParameter(sqlComm, "@OutlinePermission", OutlinePermission);
                AddCharParameter(sqlComm, "@OutlinePermNo", OutlinePermNo);
                AddIntParameter(sqlComm, "@ApplicantAddrId1", ApplicantAddrID1);
                // Writing the same ProjectID back leaves the row's project unchanged, because the
                // where clause already required this value.
                AddIntParameter(sqlComm, "@ProjectID", ProjectID);
                AddCharParameter(sqlComm, "@LocalAuthority", LocalAuthority);
                AddCharParameter(sqlComm, "@OwnerName", OwnerName);
                AddIntParameter(sqlComm, "@OwnerAddrID1", OwnerAddrID1);
                AddCharParameter(sqlComm, "@CompRegNo", CompRegNo);
                AddIntParameter(sqlComm, "@CompAddrID1", CompAddrID1);
                AddCharParameter(sqlComm, "@PersResp", PersResp);
                AddIntParameter(sqlComm, "@DrawingsAddrID1", DrawingsAddrID1);
                AddCharParameter(sqlComm, "@PartlyDemolished", PartlyDemolished);
                AddCharParameter(sqlComm, "@BldDemolished", BldDemolished);
                AddCharParameter(sqlComm, "@Occupied", Occupied);
                AddDblParameter(sqlComm, "@TotSiteArea", TotSiteArea);
                AddDblParameter(sqlComm, "@FlrAreaPropBldg", FlrAreaPropBldg);
                AddDblParameter(sqlComm, "@FlrAreaNewPropBldg", FlrAreaNewPropBldg);
                AddDblParameter(sqlComm, "@TotFlrAreaOfDev", TotFlrAreaOfDev);
                AddDblParameter(sqlComm, "@FlrAreaBldgDemo", FlrAreaBldgDemo);
                AddDblParameter(sqlComm, "@TotalNonResiFlrArea", TotalNonResiFlrArea);
                AddDblParameter(sqlComm, "@PropPlotRatio", PropPlotRatio);
                AddDblParameter(sqlComm, "@TotDevFloorArea", TotDevFloorArea);
                AddIntParameter(sqlComm, "@ChildCareSpaces", ChildCareSpaces);
                AddDblParameter(sqlComm, "@TotChildFlrArea", TotChildFlrArea);
                AddIntParameter(sqlComm, "@StudioHouse", StudioHouse);
                AddIntParameter(sqlComm, "@GrannyHouse", GrannyHouse);
                AddIntParameter(sqlComm, "@HouseOneBed", HouseOneBed);
                AddIntParameter(sqlComm, "@HouseTwoBed", HouseTwoBed);
                AddIntParameter(sqlComm, "@HouseThreeBed", HouseThreeBed);
                AddIntParameter(sqlComm, "@HouseFourBed", HouseFourBed);
                AddIntParameter(sqlComm, "@HouseFourPlusBed", HouseFourPlusBed);
                AddIntParameter(sqlComm, "@HouseBedTotal", HouseBedTotal);
                AddIntParameter(sqlComm, "@StudioApartment", StudioApartment);
                AddIntParameter(sqlComm, "@GrannyApartment", GrannyApartment);
                AddIntParameter(sqlComm, "@ApartmentOneBed", ApartmentOneBed);
                AddIntParameter(sqlComm, "@ApartmentTwoBed", ApartmentTwoBed);
                AddIntParameter(sqlComm, "@ApartmentThreeBed", ApartmentThreeBed);
                AddIntParameter(sqlComm, "@ApartmentFourBed", ApartmentFourBed);
                AddIntParameter(sqlComm, "@ApartmentFourPlusBed", ApartmentFourPlusBed);
                AddIntParameter(sqlComm, "@ApartmentBedTotal", ApartmentBedTotal);
                AddDblParameter(sqlComm, "@TotNetFlrArea", TotNetFlrArea);
                // As in InsertData, the statement uses @TotGrossFlrArea for the TotalGrossFlrArea
                // column.
                AddDblParameter(sqlComm, "@TotGrossFlrArea", TotalGrossFlrArea);
                AddCharParameter(sqlComm, "@PrevPlanApp", PrevPlanApp);
                AddCharParameter(sqlComm, "@RefNumber1", RefNumber1);
                AddCharParameter(sqlComm, "@RefNumber2", RefNumber2);
                AddCharParameter(sqlComm, "@RefNumber3", RefNumber3);
                // A date left at year 1 overwrites a stored date with NULL. For example, loading a
                // fetched row without copying its RefDate1 back into this property clears that
                // date on update.
                AddDateParameter(sqlComm, "@RefDate1", RefDate1);
                AddDateParameter(sqlComm, "@RefDate2", RefDate2);
                AddDateParameter(sqlComm, "@RefDate3", RefDate3);
                // As in InsertData, the statement uses @PrtStru for the ProtStru column.
                AddCharParameter(sqlComm, "@PrtStru", ProtStru);
                AddCharParameter(sqlComm, "@Exterior", Exterior);
                AddCharParameter(sqlComm, "@BordPlenala", BordPlenala);
                AddCharParameter(sqlComm, "@RefNumber4", RefNumber4);
                AddCharParameter(sqlComm, "@NewsPaper", NewsPaper);
                AddDateParameter(sqlComm, "@DateOfPub", DateOfPub);
                AddDateParameter(sqlComm, "@DateOfErec", DateOfErec);
                AddCharParameter(sqlComm, "@Archeology", Archeology);
                AddCharParameter(sqlComm, "@Enviroment", Enviroment);
                AddCharParameter(sqlComm, "@Accidents", Accidents);
                AddCharParameter(sqlComm, "@WasteLicense", WasteLicense);
                AddCharParameter(sqlComm, "@StatNotice", StatNotice);
                AddCharParameter(sqlComm, "@DetailsPlan", DetailsPlan);
                AddCharParameter(sqlComm, "@NoticeSentName", NoticeSentName);
                AddIntParameter(sqlComm, "@NoticeAddrID1", NoticeAddrID1);
                AddCharParameter(sqlComm, "@PrePlan", PrePlan);
                AddDateParameter(sqlComm, "@DatePlan", DatePlan);
                AddCharParameter(sqlComm, "@Council", Council);
                AddCharParameter(sqlComm, "@Exempted", Exempted);
                AddDblParameter(sqlComm, "@PrintDrawExp", PrintDrawExp);
                AddDblParameter(sqlComm, "@SiteInvestigateExp", SiteInvestigateExp);
                AddDblParameter(sqlComm, "@SurveyExp", SurveyExp);
                AddDblParameter(sqlComm, "@TravelExp", TravelExp);
                AddDblParameter(sqlComm, "@ModelExp", ModelExp);
                AddCharParameter(sqlComm, "@OtherExpdesc1", OtherExpDesc1);
                AddCharParameter(sqlComm, "@OtherExpdesc2", OtherExpDesc2);
                AddCharParameter(sqlComm, "@OtherExpdesc3", OtherExpDesc3);
                // As in InsertData, these three go out as int parameters while the named expenses
                // go out as floats.
                AddIntParameter(sqlComm, "@OtherExp1", OtherExp1);
                AddIntParameter(sqlComm, "@OtherExp2", OtherExp2);
                AddIntParameter(sqlComm, "@OtherExp3", OtherExp3);
                AddDblParameter(sqlComm, "@ApplCost1", ApplCost1);
                AddDblParameter(sqlComm, "@ApplCost2", ApplCost2);
                AddDblParameter(sqlComm, "@SurveyCost", SurveyCost);
                AddDblParameter(sqlComm, "@TelFaxCost", TelFaxCost);
                AddDblParameter(sqlComm, "@PhotoCost", PhotoCost);
                AddCharParameter(sqlComm, "@OtherCostDesc1", OtherCostDesc1);
                AddCharParameter(sqlComm, "@OtherCostDesc2", OtherCostDesc2);
                AddCharParameter(sqlComm, "@OtherCostDesc3", OtherCostDesc3);
                AddIntParameter(sqlComm, "@OtherCost1", OtherCost1);
                AddIntParameter(sqlComm, "@OtherCost2", OtherCost2);
                AddIntParameter(sqlComm, "@OtherCost3", OtherCost3);
                AddDblParameter(sqlComm, "@FeesPayable", FeesPayable);
                AddIntParameter(sqlComm, "@ClassNo1", ClassNo1);
                AddIntParameter(sqlComm, "@ClassNo2", ClassNo2);
                AddIntParameter(sqlComm, "@ClassNo3", ClassNo3);
                AddIntParameter(sqlComm, "@ClassNo4", ClassNo4);
                AddIntParameter(sqlComm, "@Calc1", Calc1);
                AddIntParameter(sqlComm, "@Calc2", Calc2);
                AddIntParameter(sqlComm, "@Calc3", Calc3);
                AddIntParameter(sqlComm, "@Calc4", Calc4);
                AddDblParameter(sqlComm, "@Amount1", Amount1);
                AddDblParameter(sqlComm, "@Amount2", Amount2);
                AddDblParameter(sqlComm, "@Amount3", Amount3);
                AddDblParameter(sqlComm, "@Amount4", Amount4);
            
              



                // The number of affected rows is not checked, so updating a row that no longer
                // exists still counts as success.
                sqlComm.ExecuteNonQuery();
                // The update has already run. Clearing the parameters before Commit does not
                // affect the written row.
                sqlComm.Parameters.Clear();

                // The changed row is visible to other connections once Commit returns. Until then
                // it stays inside this method's transaction.
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }

            catch (SqlException)
            {

                // Rolls back, so a failed update leaves the stored row as it was.
                if (sqlTran != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                // As in InsertData, the exception is dropped, so false is the only sign that the
                // row was not changed.
                return false;
            }

        }

        /// <summary>
        /// Deletes the single row matching both ID and ProjectID. It returns true when the
        /// statement runs, including when nothing matched, and false after a rollback on a
        /// SqlException.
        /// </summary>
        public bool DeleteData()
        {

            // This method deletes a record from the database.
            try
            {
                // These are cleared so the catch block skips Rollback and Dispose when Open fails.
                sqlTran = null;
                sqlComm = null;
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                // The single delete also runs inside a transaction, so a SqlException from it is
                // rolled back in the same way as the saves.
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;


                // Both keys must match, so a right ID paired with another project's ProjectID
                // deletes nothing. The values are ints, so only digits and a minus sign enter the
                // text.
                sqlComm.CommandText = "Delete from Applicants where ID=" + ID.ToString() + " and ProjectID=" + ProjectID.ToString();
                // The affected-row count, 1 or 0, is not kept. The properties, including ID, keep
                // their values after the row is gone, so an UpdateData called next would match
                // nothing.
                sqlComm.ExecuteNonQuery();
                // The delete command has no parameters.
                sqlComm.Parameters.Clear();

                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }

            catch (SqlException)
            {
                if (sqlTran != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                // The caller receives only false. The exception and its message are not kept
                // anywhere, ErrorMsg included.
                return false;
            }


        }

        private SqlDataReader oReader;
        /// <summary>
        /// Backing field for Connection. Every data method reads it directly, closing and reopening
        /// the connection it refers to.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Holds the select text built by the last FetchData. Only FetchData writes it.
        /// </summary>
        private string strSQL;
        /// <summary>
        /// One object must run only one data method at a time. InsertData, UpdateData and
        /// DeleteData all keep their command in this shared field.
        /// </summary>
        private SqlCommand sqlComm;
        /// <summary>
        /// Shared by the three save methods in the same way as sqlComm. Each of them sets it to
        /// null before beginning a new transaction.
        /// </summary>
        private SqlTransaction sqlTran;
        /// <summary>
        /// Backing field for ErrorMsg. It is written only in FetchData's catch block.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// The year-1 date that InitDatabaseFields copies into the date properties, and that
        /// AddDateParameter turns into NULL.
        /// </summary>
        private DateTime dtNull;
        public SqlCommand SaveComm;


        /// <summary>
        /// Set by InsertData from the identity value the server returns. UpdateData and DeleteData
        /// join it into their where clauses as an int literal.
        /// </summary>
        private int ID_field;
        private string DescDev_field;
        private string ApplicantName_field;
        private string ApplicantLegal_field;
        private string ApplicantType_field;
        private string OutlinePermission_field;
        private string OutlinePermNo_field;
        private int ApplicantAddrID1_field;
        /// <summary>
        /// Joined as text into the where clauses of FetchData, UpdateData and DeleteData, and bound
        /// as a parameter by the insert and update.
        /// </summary>
        private int ProjectID_field;
        private string LocalAuthority_field;
        private string OwnerName_field;
        private int OwnerAddrID1_field;
        private string CompRegNo_field;
        private int CompAddrID1_field;
        private string PersResp_field;
        private int DrawingsAddrID1_field;
        private string PartlyDemolished_field;
        private string BldDemolished_field;
        /// <summary>
        /// Backing field for Occupied. The property is the only code that refers to it by this
        /// name.
        /// </summary>
        private string Occuppied_field;
        private double TotSiteArea_field;
        private double FlrAreaPropBldg_field;
        private double FlrAreaNewPropBldg_field;
        private double TotFlrAreaOfDev_field;
        private double FlrAreaBldgDemo_field;
        private double TotalNonResiFlrArea_field;
        private double PropPlotRatio_field;
        private double TotDevFloorArea_field;
        private Int32 ChildCareSpaces_field;
        private double TotChildFlrArea_field;
        private Int32 StudioHouse_field;
        private Int32 GrannyHouse_field;
        private Int32 HouseOneBed_field;
        private Int32 HouseTwoBed_field;
        private Int32 HouseThreeBed_field;
        private Int32 HouseFourBed_field;
        private Int32 HouseFourPlusBed_field;
        private Int32 HouseBedTotal_field;
        private Int32 StudioApartment_field;
        private Int32 GrannyApartment_field;
        private Int32 ApartmentOneBed_field;
        private Int32 ApartmentTwoBed_field;
        private Int32 ApartmentThreeBed_field;
        private Int32 ApartmentFourBed_field;
        private Int32 ApartmentFourPlusBed_field;
        private Int32 ApartmentBedTotal_field;
        private double TotNetFlrArea_field;
        /// <summary>
        /// Backing field for TotalGrossFlrArea, written by InitDatabaseFields through that
        /// property.
        /// </summary>
        private double TotGrossFlrArea_field;
        private string PrevPlanApp_field;
        private string RefNumber1_field;
        private string RefNumber2_field;
        private string RefNumber3_field;
        /// <summary>
        /// The date fields hold year 1 even before InitDatabaseFields runs, because that is
        /// DateTime's default value.
        /// </summary>
        private DateTime RefDate1_field;
        private DateTime RefDate2_field;
        private DateTime RefDate3_field;
        private string ProtStru_field;
        private string Exterior_field;
        private string BordPlenala_field;
        private string RefNumber4_field;
        private string NewsPaper_field;
        private DateTime DateOfPub_field;
        private DateTime DateOfErec_field;
        private string Archeology_field;
        private string Enviroment_field;
        private string Accidents_field;
        private string WasteLicense_field;
        private string StatNotice_field;
        private string DetailsPlan_field;
        private string NoticeSentName_field;
        private int NoticeAddrID1_field;
        private string PrePlan_field;
        private DateTime DatePlan_field;
        private string Council_field;
        private string Exempted_field;
        private double PrintDrawExp_field;
        private double SiteInvestigateExp_field;
        private double SurveyExp_field;
        private double TravelExp_field;
        private double ModelExp_field;
        private string OtherExpDesc1_field;
        private string OtherExpDesc2_field;
        private string OtherExpDesc3_field;
        /// <summary>
        /// An Int32 field, so the OtherExp values keep no fraction.
        /// </summary>
        private Int32 OtherExp1_field;
        private Int32 OtherExp2_field;
        private Int32 OtherExp3_field;
        private double ApplCost1_field;
        private double ApplCost2_field;
        private double SurveyCost_field;
        private double TelFaxCost_field;
        private double PhotoCost_field;
        private string OtherCostDesc1_field;
        private string OtherCostDesc2_field;
        private string OtherCostDesc3_field;
        private Int32 OtherCost1_field;
        private Int32 OtherCost2_field;
        private Int32 OtherCost3_field;
        private double FeesPayable_field;
        private Int32 ClassNo1_field;
        private Int32 ClassNo2_field;
        private Int32 ClassNo3_field;
        private Int32 ClassNo4_field;
        private Int32 Calc1_field;
        private Int32 Calc2_field;
        private Int32 Calc3_field;
        private Int32 Calc4_field;
        private double Amount1_field;
        private double Amount2_field;
        private double Amount3_field;
        private double Amount4_field;
        /// <summary>
        /// The director fields below are written and read only through their properties and
        /// InitDatabaseFields.
        /// </summary>
        private Int32 DirID_field;
        private Int32 DirApplicantID_field;
        private Int32 DirProjectID_field;
        /// <summary>
        /// Backing field for DirName. InitDatabaseFields resets it to "" through that property.
        /// </summary>
        private string Name_field;
        private Int32 ApplDirectorsAddrID1_field;

        /// <summary>
        /// The building fields below, like the director fields, are reached only through their
        /// properties and InitDatabaseFields.
        /// </summary>
        private Int32 BuildID_field;
        private Int32 BuildApplicantID_field;
        private Int32 BuildProjectID_field;
        private Int32 ApplBuildingAddrID1_field;
        private Int32 ApplBuildingFloor_field;
        private string PresentPrevUse_field;
        private double ApplBuildingArea1_field;
        private string ProposedUse_field;
        private double ApplBuildingArea2_field;



    }

}
