/*
 * A DevExpress date editor that shows and accepts day/month/year text and gives callers a DateTime
 * through Date. The constructor and OnCreateControl both apply the same formats, mask and blank
 * null text. Delete or Backspace with the whole text selected empties the value. OnLeave fills in
 * a missing month or year from the current date, then parses the text as a British date. It clears
 * any result outside the years 1900 to 2100.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Globalization;
using System.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace Relate.Controls
{
   public class RelateDateEdit : DevExpress.XtraEditors.DateEdit
   {

      #region Variable Declarations
      /// <summary>
      /// Holds the last value converted by the Date setter.
      /// </summary>
      DateTime dtDate = new DateTime();
      #endregion

      #region Constructors
      public RelateDateEdit()
      {
         // set properties to what we want
         this.LookAndFeel.UseDefaultLookAndFeel = true;
         this.Properties.Appearance.Font = new Font("Tahoma", 8);

         this.Properties.Buttons[0].Kind = ButtonPredefines.Combo;
         this.Properties.ButtonsStyle= DevExpress.XtraEditors.Controls.BorderStyles.Default;
         this.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;

         // Starts empty, so the null text is shown instead of a date.
         this.EditValue = null;
         this.Properties.DisplayFormat.FormatString= "dd/MM/yyyy";
         this.Properties.DisplayFormat.FormatType   = DevExpress.Utils.FormatType.DateTime;
         this.Properties.EditFormat.FormatString    = "dd/MM/yyyy";
         this.Properties.EditFormat.FormatType      = DevExpress.Utils.FormatType.DateTime;
         this.Properties.NullText = " ";

         // Accepts a day of 1 to 31 and a month of 1 to 12, each with an optional leading zero,
         // followed by a year of two or four digits.
         this.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
         this.Properties.Mask.PlaceHolder= ' ';
         this.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
         this.Properties.Mask.UseMaskAsDisplayFormat= false;
         this.Refresh();

      }
      #endregion

      #region Overriden Procedures

      /// <summary>
      /// Re-applies the constructor's settings after the control exists, so settings changed
      /// between construction and creation are overwritten.
      /// </summary>
      protected override void OnCreateControl()
      {
         base.OnCreateControl();		
         this.LookAndFeel.UseDefaultLookAndFeel = true;
         this.Properties.ButtonsStyle= DevExpress.XtraEditors.Controls.BorderStyles.Default;
         this.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
         this.Properties.DisplayFormat.FormatString= "dd/MM/yyyy";
         this.Properties.DisplayFormat.FormatType   = DevExpress.Utils.FormatType.DateTime;
         this.Properties.EditFormat.FormatString    = "dd/MM/yyyy";
         this.Properties.EditFormat.FormatType      = DevExpress.Utils.FormatType.DateTime;
         this.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
         this.Properties.Mask.PlaceHolder= ' ';
         this.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
         this.Properties.Mask.UseMaskAsDisplayFormat= false;
         this.Properties.NullText = " ";


         if (this.Properties.Buttons.Count>0)
				this.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Combo;
         // Enter moves focus to the next control.
         this.EnterMoveNextControl = true;

      }

      #endregion

      #region Use these instead of standard ones
      //------ use Date instead of DateEdit All your code should use and reference date and text instead of DateTime and DateEdit which should be used internally only
      [CategoryAttribute("Relate")]
      [Description("Date - returns DateTime type")]
      public DateTime Date
      {
         set 
         { 
            try
            {
               // Any failure in conversion or assignment lands in the catch below and leaves the
               // editor empty.
               dtDate = Convert.ToDateTime(value);
               base.DateTime = dtDate;
               // The default DateTime, as made by new DateTime(), is shown as an empty box rather
               // than as year 1.
               if(IsBlankDate(base.DateTime))
               {
                  this.EditValue = null;
               }
            }
            catch
            {
               this.EditValue = null;
            }
         }

         // Returns the base DateTime even when EditValue is null, so an empty editor does not
         // yield a blank Date.
         get { return base.DateTime;}
      }
      #endregion

      [CategoryAttribute("Relate")]
      [Description("Whether the control is Read-Only")]
      public new bool ReadOnly
      { // whether editable/readonly
         set { base.Properties.ReadOnly = value;}
         get { return base.Properties.ReadOnly;}
      }

      #region Event Handlers

      protected override void OnKeyDown(KeyEventArgs e)
      {
         base.OnKeyDown(e);

         if (e.KeyValue== 46)//the DEL key from the text box  if the length of the text is smaller or equal to the selectionLenght
         {
            // The whole text is selected, or the box is empty, so the value is cleared. Editing is
            // not allowed when the control is read-only or disabled.
            if(this.SelectionLength == this.Text.Length && !ReadOnly && this.Enabled)
            {
               this.EditValue = null;
               e.Handled= true;
            }
         }
      }

      protected override void OnKeyPress(KeyPressEventArgs e)
      {
         base.OnKeyPress(e);

         // Backspace is handled the same way as Delete in OnKeyDown.
         if (e.KeyChar==8)//the BACKSPACE key from the text box  if the length of the text is smaller or equal to the selectionLenght
         {
            if(this.SelectionLength == this.Text.Length && !ReadOnly && this.Enabled)
            {
               this.EditValue = null;
               e.Handled= true;
            }
         }
      }

      /// <summary>
      /// The check stops at seconds, so a year-1 midnight value with milliseconds still counts as
      /// blank.
      /// </summary>
      private bool IsBlankDate(DateTime dt)
      {
         // dates are always blank when created using New and new date doesnt support nulls so was this was used 
            if (dt.Year == 1 && dt.Month == 1 && dt.Day == 1 && dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0)
               return true;
            else 
               return false;

      }

      protected override void OnLeave(System.EventArgs e)
      {
         base.OnLeave(e);
         //check for empty text box
         if(this.Text.Trim() != "")
         {
            //validation
            // valid day must exit
            // valid month must exist
            // valid year must exist

            // try to fix missing / problems
            try
            {
               // check day month year
               string strPart = "";
               // Characters 3 and 4 hold the month in a "dd/MM/yyyy" layout; blank means the month
               // was not typed.
               strPart = this.Text.Trim().Substring(3,2);
               if(strPart.Trim() == "")
               {
                  // month or year missing
                  string strMonth = "";
                  string strYear = "";
                  strMonth = Convert.ToString(DateTime.Now.Month);
                  strYear = Convert.ToString(DateTime.Now.Year);
                  // "07/" becomes "07/" + current month + "/" + current year. The month is not
                  // zero-padded, which the parse still accepts.
                  this.Text = this.Text.Substring(0,3) + strMonth +  "/" + strYear;
               }
               else
               {
                  strPart = "";
                  strPart = this.Text.Substring(6,2);
                  if(strPart.Trim()=="")
                  {
                     // year missing
                     string strMonth = "";
                     string strYear = "";
                     strMonth = Convert.ToString(DateTime.Now.Month);
                     strYear = Convert.ToString( DateTime.Now.Year);
                     // Keeps "dd/MM" and appends the current year.
                     this.Text = this.Text.Substring(0,5)+ "/" + strYear;
                  }
               }
               // en-GB parses the text as day first. A parse failure is swallowed, and the
               // previous DateTime is kept for the range check below.
               this.DateTime = DateTime.Parse(this.Text,new  CultureInfo("en-GB", false));
            }
            catch
            {
            } 
         }
         // round at year 1900 and 2100
         if(this.DateTime.Year < 1900 || this.DateTime.Month > 12 || this.DateTime.Year > 2100 || this.DateTime.Month < 1)
         {
            // A year before 1900 or after 2100, including the blank year 1, empties the editor.
            this.EditValue = null;
         }
      }

      protected override void OnClick(System.EventArgs e)
      {
         base.OnClick (e);
      }
      protected override void OnEnter(System.EventArgs e)
      {
         base.OnEnter (e);
         // Whole text selected on entry, so typing replaces the date and Delete or Backspace
         // clears it.
         this.SelectAll();
      }
      #endregion


      #region Component Designer generated code

      private void InitializeComponent()
      {
            this.SuspendLayout();
            this.EnterMoveNextControl = true;
            this.ResumeLayout(false);

      }

      #endregion

   }
}
