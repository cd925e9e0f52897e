#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;

#endregion

namespace VelroZo
{
	/// <summary>
	/// The list fillers NorbeLor's RelateFunctions call: values of FieldName in TableName put
	/// into combos, check lists and list boxes, and the count behind IsUnique.
	/// </summary>
	public partial class StandardLookup
	{
		#region ( FILL )

		/// <summary>
		/// Adds every distinct non-blank value of the field to the combo, sorted.
		/// </summary>
		public bool FetchData(ComboBox objCombo)
		{
			foreach ( object objValue in ReadList( "SELECT DISTINCT " + FieldName + " FROM " + TableName + " ORDER BY " + FieldName, null, null ) )
				objCombo.Items.Add( objValue );
			return true;
		}

		/// <summary>
		/// Adds every distinct non-blank value of the field to the check list, sorted.
		/// </summary>
		public bool FetchData(CheckedListBoxControl objCheckList)
		{
			foreach ( object objValue in ReadList( "SELECT DISTINCT " + FieldName + " FROM " + TableName + " ORDER BY " + FieldName, null, null ) )
				objCheckList.Items.Add( objValue );
			return true;
		}

		/// <summary>
		/// A reader over the rows that meet the selection criteria (an SQL condition); a partner ID
		/// above 0 keeps that partner's rows only. Closing the reader closes the connection.
		/// </summary>
		public SqlDataReader FetchData(string strSelectionCriteria, int intPartnerId)
		{
			string strWhere = strSelectionCriteria.Trim();
			if ( intPartnerId > 0 )
				strWhere += ( strWhere.Length > 0 ? " AND " : "" ) + "PartnerID = @PartnerID";
			string strSQL = "SELECT * FROM " + TableName + ( strWhere.Length > 0 ? " WHERE " + strWhere : "" ) + " ORDER BY " + FieldName;
			objSQlComm = new SqlCommand( strSQL, sqlConn );
			objSQlComm.Parameters.Add ( new SqlParameter ("@PartnerID", SqlDbType.Int) ).Value = intPartnerId;
			if ( sqlConn.State == ConnectionState.Closed )
				sqlConn.Open();
			return objSQlComm.ExecuteReader( CommandBehavior.CloseConnection );
		}

		/// <summary>
		/// Adds the field of the rows whose condition field holds the value to the list box.
		/// </summary>
		public bool FillSelectedData(ListBox objListBox, string strCondFieldName, int intCondFieldValue)
		{
			foreach ( object objValue in ReadList( "SELECT " + FieldName + " FROM " + TableName + " WHERE " + strCondFieldName + " = @Value ORDER BY " + FieldName, "@Value", intCondFieldValue ) )
				objListBox.Items.Add( objValue );
			return true;
		}

		/// <summary>
		/// Adds "description - rate" for each row to the combo.
		/// </summary>
		public bool FillRateData(ComboBoxEdit objCombo, string strRateFieldName)
		{
			foreach ( DataRow objRow in ReadTable( "SELECT " + FieldName + ", " + strRateFieldName + " FROM " + TableName + " ORDER BY " + FieldName, null, null ).Rows )
				objCombo.Properties.Items.Add( objRow[0].ToString().Trim() + " - " + objRow[1].ToString().Trim() );
			return true;
		}

		/// <summary>
		/// Adds the contact types of the type and entity type (a blank one matches all) to the
		/// combo; a non-blank strExtra comes first.
		/// </summary>
		public bool FillContactTypes(ComboBoxEdit objCombo, string strType, string strEntityType, string strExtra)
		{
			if ( strExtra.Trim().Length > 0 )
				objCombo.Properties.Items.Add( strExtra.Trim() );
			string strSQL = "SELECT " + FieldName + " FROM " + TableName + " WHERE (@Type = '' OR Type = @Type) AND (@EntityType = '' OR EntityType = @EntityType) ORDER BY " + FieldName;
			foreach ( DataRow objRow in ReadTable( strSQL, "@Type", strType, "@EntityType", strEntityType ).Rows )
				objCombo.Properties.Items.Add( objRow[0] );
			return true;
		}

		/// <summary>
		/// How many other rows (ID other than intID) of strTable hold the number in strFieldName.
		/// </summary>
		public int GetRecCount(string strTable, string strFieldName, int intFieldValue, int intID)
		{
			DataTable dtblCount = ReadTable( "SELECT COUNT(*) FROM " + strTable + " WHERE " + strFieldName + " = @Value AND ID <> @ID", "@Value", intFieldValue, "@ID", intID );
			return Convert.ToInt32( dtblCount.Rows[0][0] );
		}

		private List<object> ReadList(string strSQL, string strName, object objValue)
		{
			List<object> lstValues = new List<object>();
			foreach ( DataRow objRow in ReadTable( strSQL, strName, objValue ).Rows )
				if ( objRow[0].ToString().Trim().Length > 0 )
					lstValues.Add( objRow[0] );
			return lstValues;
		}

		/// <summary>
		/// The rows of the query, with its parameters given as name, value pairs.
		/// </summary>
		private DataTable ReadTable(string strSQL, params object[] objParameters)
		{
			DataTable dtblRead = new DataTable();
			objSQlComm = new SqlCommand( strSQL, sqlConn );
			for ( int i = 0; i + 1 < objParameters.Length; i += 2 )
				if ( objParameters[i] != null )
					objSQlComm.Parameters.AddWithValue( (string)objParameters[i], objParameters[i + 1] ?? DBNull.Value );
			new SqlDataAdapter( objSQlComm ).Fill( dtblRead );
			return dtblRead;
		}

		#endregion
	}
}
