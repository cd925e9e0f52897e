/*
 * Saves a form's position, size, window state and the popup settings of its lookup combos to the
 * current user's registry, and restores them later. Each value goes in its own subkey under a
 * per-form key. That subkey is named after the value, and the value is stored as a string. The
 * Save methods write those subkeys, and each Get helper reads one back, returning an empty string
 * when it is missing. The GetParameters methods use that empty string to tell a form that was
 * never saved, and otherwise apply the values to the form. A layout name appended to the form name
 * keeps several saved layouts of one form apart.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Data;

namespace NorbeLor
{
    public  class SaveFrmDimensions
    {
        /// <summary>
        /// Base path under HKEY_CURRENT_USER. It ends in a backslash so a form name can be appended
        /// directly, giving for example ...\NorbeLor\frm_Order as that form's key.
        /// </summary>
        private const string strKey = @"Software\Relate Software\NorbeLor\";

        public SaveFrmDimensions()
        {

        }
        /// <summary>
        /// Flattens a control tree depth first, placing each control before its own children, by
        /// recursing into every child collection. For a form holding panel P with combo C and
        /// button B inside it, the result is P, C, B. An empty collection yields an empty list,
        /// which is what ends the recursion.
        /// </summary>
        private List<Control> GetAllControls(Control.ControlCollection ctrls)
{
    List<Control> l = new List<Control>();
    foreach (Control ctrl in ctrls)
    {
        l.Add(ctrl);
        List<Control> l1 = GetAllControls(ctrl.Controls);
        l.AddRange(l1);
    }
    return l;
}
        /// <summary>
        /// Writes the form's settings under strKey plus the form name. CreateSubKey opens a subkey
        /// that already exists, so a later save overwrites the earlier values rather than failing.
        /// </summary>
        public void SaveParameters ( Form frm_Client)
        {
            RegistryKey rKey;
            RegistryKey RootKey;

            RegistryKey SubKey ;
            string strSubkey = strKey + frm_Client.Name;

            RootKey = Registry.CurrentUser;
            SubKey = RootKey.CreateSubKey(strSubkey);
            rKey = SubKey.CreateSubKey("FormName");
            rKey.SetValue("FormName", frm_Client.Name);

            List<Control> l = GetAllControls(frm_Client.Controls);
            foreach (Control ctrl in l)
            {
                // Only controls whose exact runtime type has this full name match. A class derived
                // from it has a different name and is skipped.
                if (ctrl.GetType().ToString() == "Relate.Controls.RelateLookUpCombo")
                {
                    Relate.Controls.RelateLookUpCombo c1  = (Relate.Controls.RelateLookUpCombo)ctrl as Relate.Controls.RelateLookUpCombo;
                if (c1 != null) 
                {
                    // Each combo gets a subkey named after the control, beside the form's Top and
                    // Left subkeys. Width holds the popup width, while Height holds the number of
                    // drop-down rows rather than a pixel height. The cast to the lookup editor
                    // base type reaches the Properties object that carries both.
                    rKey = SubKey.CreateSubKey(c1.Name);
                    rKey.SetValue("Width",((DevExpress.XtraEditors.LookUpEdit)c1).Properties.PopupWidth.ToString());
                    rKey.SetValue("Height", ((DevExpress.XtraEditors.LookUpEdit)c1).Properties.DropDownRows.ToString());
                      
                }}
            }
            // A minimized or maximized form is stored with its restore bounds, the size and place
            // it returns to.
            System.Drawing.Rectangle rcBounds = frm_Client.WindowState == FormWindowState.Normal ? frm_Client.Bounds : frm_Client.RestoreBounds;
            // A negative Top, as on a monitor above the primary one, is stored as 0. A form saved
            // with Top -20 therefore comes back at the top edge of the screen.
            rKey = SubKey.CreateSubKey("Top");
            if (rcBounds.Top >=0)
            rKey.SetValue("Top", rcBounds.Top.ToString());
            else rKey.SetValue("Top", "0");
            // Left gets the same clamping. A form on a monitor to the left of the primary one,
            // with Left -1200, is saved at 0 and reopens on the primary screen.
            rKey = SubKey.CreateSubKey("Left");
            if (rcBounds.Left >=0)
           rKey.SetValue("Left", rcBounds.Left.ToString());
            else rKey.SetValue("Left", "0");
            rKey = SubKey.CreateSubKey("Height");
            rKey.SetValue("Height", rcBounds.Height.ToString());
            rKey = SubKey.CreateSubKey("Width");
            rKey.SetValue("Width", rcBounds.Width.ToString());
            // FormWindowState has three members, so exactly one of these tests writes a value.
            rKey = SubKey.CreateSubKey("WindowState");
            if (frm_Client.WindowState == FormWindowState.Normal)
                rKey.SetValue("WindowState", "Normal");
            if (frm_Client.WindowState == FormWindowState.Minimized)
                rKey.SetValue("WindowState", "Minimized");
            if (frm_Client.WindowState == FormWindowState.Maximized)
                rKey.SetValue("WindowState", "Maximized");
        }
        /// <summary>
        /// Same as the one-argument overload, except that the key includes the layout name. The
        /// bounds are also read from the form's current Top, Left, Width and Height rather than
        /// from its restore bounds.
        /// </summary>
        public void SaveParameters(Form frm_Client,string strLayout)
        {
            RegistryKey rKey;
            RegistryKey RootKey;

            RegistryKey SubKey;
            // The layout name is concatenated with no separator. For example, form "frm_A" with
            // layout "X" uses the key ...\NorbeLor\frm_AX. With an empty layout, this writes to
            // the same key as the one-argument overload.
            string strSubkey = strKey + frm_Client.Name + strLayout;

            RootKey = Registry.CurrentUser;
            SubKey = RootKey.CreateSubKey(strSubkey);
            rKey = SubKey.CreateSubKey("FormName");
            rKey.SetValue("FormName", frm_Client.Name);

            List<Control> l = GetAllControls(frm_Client.Controls);
            foreach (Control ctrl in l)
            {
                if (ctrl.GetType().ToString() == "Relate.Controls.RelateLookUpCombo")
                {
                    Relate.Controls.RelateLookUpCombo c1 = (Relate.Controls.RelateLookUpCombo)ctrl as Relate.Controls.RelateLookUpCombo;
                    if (c1 != null)
                    { 
                    // Combo subkeys sit under the layout key, which is where the two-argument
                    // GetParameters looks for them.
                    rKey = SubKey.CreateSubKey(c1.Name);
                    rKey.SetValue("Width",((DevExpress.XtraEditors.LookUpEdit)c1).Properties.PopupWidth.ToString());
                    rKey.SetValue("Height", ((DevExpress.XtraEditors.LookUpEdit)c1).Properties.DropDownRows.ToString());
                      
                }}
            }
            rKey = SubKey.CreateSubKey("Top");
            // Top and Left are clamped at zero the same way as in the other overload.
            if (frm_Client.Top >= 0)
                rKey.SetValue("Top", frm_Client.Top.ToString());
            else rKey.SetValue("Top", "0");
            rKey = SubKey.CreateSubKey("Left");
            if (frm_Client.Left >= 0)
                rKey.SetValue("Left", frm_Client.Left.ToString());
            else rKey.SetValue("Left", "0");
            rKey = SubKey.CreateSubKey("Height");
            rKey.SetValue("Height", frm_Client.Height.ToString());
            rKey = SubKey.CreateSubKey("Width");
            rKey.SetValue("Width", frm_Client.Width.ToString());
            rKey = SubKey.CreateSubKey("WindowState");
            if (frm_Client.WindowState == FormWindowState.Normal)
                rKey.SetValue("WindowState", "Normal");
            if (frm_Client.WindowState == FormWindowState.Minimized)
                rKey.SetValue("WindowState", "Minimized");
            if (frm_Client.WindowState == FormWindowState.Maximized)
                rKey.SetValue("WindowState", "Maximized");
        }
        /// <summary>
        /// Each Get method opens one value subkey under the form and layout key, for example
        /// ...\NorbeLor\frm_OrderX\Top, and returns the stored string. An absent subkey gives an
        /// empty string, which the callers read as no saved setting.
        /// </summary>
        public string GetTop(Form frm_Client,string strLayout)
        {
            string strReturnValue;
            RegistryKey RootKey, SubKey;
           
            string strSubkey = strKey + frm_Client.Name + strLayout + "\\Top";
            RootKey = Registry.CurrentUser;
            SubKey = RootKey.OpenSubKey(strSubkey);

             
            if (SubKey != null)
            { strReturnValue = SubKey.GetValue("Top").ToString();
                return strReturnValue;
            }
            return "" ;
        }
        public string GetLeft(Form frm_Client, string strLayout)
        {
            string strReturnValue;
            RegistryKey RootKey, SubKey;
           
            
            string strSubkey = strKey + frm_Client.Name + strLayout + "\\Left";
            RootKey = Registry.CurrentUser;
            SubKey = RootKey.OpenSubKey(strSubkey);

          
            if (SubKey != null)
            {
                strReturnValue = SubKey.GetValue("Left").ToString();
                return strReturnValue;
            }
            
            return "";
        }
        /// <summary>
        /// Returns the saved outer height in pixels as text, or an empty string.
        /// </summary>
        public string GetHeight(Form frm_Client, string strLayout)
        {
            string strReturnValue;
            RegistryKey RootKey, SubKey;
           
            string strSubkey = strKey + frm_Client.Name + strLayout + "\\Height";
            RootKey = Registry.CurrentUser;
            SubKey = RootKey.OpenSubKey(strSubkey);
            
            if (SubKey != null)
            {
                strReturnValue = SubKey.GetValue("Height").ToString();
                return strReturnValue;
            }

            return "";
        }
        /// <summary>
        /// GetParameters checks this value first to decide whether the form has ever been saved
        /// under this layout.
        /// </summary>
        public string GetWidth(Form frm_Client, string strLayout)
        {
            string strReturnValue;
            RegistryKey RootKey, SubKey;
           
            string strSubkey = strKey + frm_Client.Name + strLayout + "\\Width";
            RootKey = Registry.CurrentUser;
            SubKey = RootKey.OpenSubKey(strSubkey);
            
            if (SubKey != null)
            {
                strReturnValue = SubKey.GetValue("Width").ToString();
                return strReturnValue;
            }
            return "";
        }

        /// <summary>
        /// Returns the text Normal, Minimized or Maximized written by SaveParameters, or an empty
        /// string when none was saved.
        /// </summary>
        public string GetWindowState(Form frm_Client, string strLayout)
        {
            string strReturnValue;
            RegistryKey RootKey, SubKey;
           
            string strSubkey = strKey + frm_Client.Name + strLayout + "\\WindowState";
            RootKey = Registry.CurrentUser;
            SubKey = RootKey.OpenSubKey(strSubkey);

           
            if (SubKey != null)
            {
                strReturnValue = SubKey.GetValue("WindowState").ToString();
                return strReturnValue;
            }
            return "";
        }
        /// <summary>
        /// Restores settings saved without a layout name. A form with no saved width, other than
        /// frm_Main, is set to open centred on screen. StartPosition only takes effect when a form
        /// is first shown, so this call has to come before Show.
        /// </summary>
        public void GetParameters ( Form frm_Client)
       {
            
            if (GetWidth(frm_Client,"") == "")
            { 
            if (frm_Client.Name != "frm_Main")
            frm_Client.StartPosition = FormStartPosition.CenterScreen;
            }
            List<Control> l = GetAllControls(frm_Client.Controls);
            foreach (Control ctrl in l)
            {
                if (ctrl.GetType().ToString() == "Relate.Controls.RelateLookUpCombo")
                    
                {
                    Relate.Controls.RelateLookUpCombo c1 = (Relate.Controls.RelateLookUpCombo)ctrl as Relate.Controls.RelateLookUpCombo;
                    RegistryKey RootKey, SubKey;
                    RootKey = Registry.CurrentUser;
                    // This path has no layout part, so it reads the combo subkeys written by the
                    // one-argument save or by a save with an empty layout.
                    SubKey = RootKey.OpenSubKey(strKey + frm_Client.Name + @"\" + c1.Name );
                    if (SubKey != null)
                    {
                        // The saved strings are parsed back to integers, and Height again becomes
                        // the row count: a stored "12" gives a twelve-row drop-down.
                        c1.Properties.PopupWidth = Convert.ToInt32(SubKey.GetValue("Width").ToString());
                        c1.Properties.DropDownRows = Convert.ToInt32(SubKey.GetValue("Height").ToString());
                    }
                }

            }
            // Bounds are applied only when both Top and Left were saved. Each value is read from
            // the registry again here rather than cached.
            if (GetTop(frm_Client,"")  != "" && GetLeft(frm_Client, "") != "")
            {
                // Top is clamped to 0 after assignment, in case a stored value is negative.
                frm_Client.Top = Convert.ToInt32(GetTop(frm_Client,""));
                if (frm_Client.Top < 0)
                    frm_Client.Top = 0;
                frm_Client.Left = Convert.ToInt32(GetLeft(frm_Client,""));
                frm_Client.Width = Convert.ToInt32(GetWidth(frm_Client,""));
                frm_Client.Height = Convert.ToInt32(GetHeight(frm_Client,""));
                // The window state is set last, after the bounds are in place. A form restored
                // maximized then has the saved size and place as the bounds it returns to.
                string strWinState = GetWindowState(frm_Client,"");
                if (strWinState == "Normal")
                    frm_Client.WindowState = FormWindowState.Normal;
                if (strWinState == "Minimized")
                    frm_Client.WindowState = FormWindowState.Minimized;
                if (strWinState == "Maximized")
                {
                        frm_Client.WindowState = FormWindowState.Maximized;
                }
            }
            
        }
        /// <summary>
        /// Restores a named layout the same way as the one-argument overload, from keys that end in
        /// the form name plus strLayout. Unlike that overload, it does not clamp a negative Top.
        /// </summary>
        public void GetParameters(Form frm_Client,string strLayout)
        {
            
            if (GetWidth(frm_Client,strLayout) == "")
            { 
            if (frm_Client.Name != "frm_Main")
            frm_Client.StartPosition = FormStartPosition.CenterScreen;
            }
            List<Control> l = GetAllControls(frm_Client.Controls);
            foreach (Control ctrl in l)
            {
                if (ctrl.GetType().ToString() == "Relate.Controls.RelateLookUpCombo")
                    
                {
                    Relate.Controls.RelateLookUpCombo c1 = (Relate.Controls.RelateLookUpCombo)ctrl as Relate.Controls.RelateLookUpCombo;
                    RegistryKey RootKey, SubKey;
                    RootKey = Registry.CurrentUser;
                    // Combo subkeys are read from under the layout key, matching where the
                    // two-argument save wrote them.
                    SubKey = RootKey.OpenSubKey(strKey + frm_Client.Name + strLayout + @"\" + c1.Name );
                    if (SubKey != null)
                    {
                        c1.Properties.PopupWidth = Convert.ToInt32(SubKey.GetValue("Width").ToString());
                        c1.Properties.DropDownRows = Convert.ToInt32(SubKey.GetValue("Height").ToString());
                    }
                }

            }
            if (GetTop(frm_Client,strLayout)  != "" && GetLeft(frm_Client, strLayout) != "")
            {
                frm_Client.Top = Convert.ToInt32(GetTop(frm_Client,strLayout));
                frm_Client.Left = Convert.ToInt32(GetLeft(frm_Client,strLayout));
                frm_Client.Width = Convert.ToInt32(GetWidth(frm_Client,strLayout));
                frm_Client.Height = Convert.ToInt32(GetHeight(frm_Client,strLayout));
                string strWinState = GetWindowState(frm_Client,strLayout);
                if (strWinState == "Normal")
                    frm_Client.WindowState = FormWindowState.Normal;
                if (strWinState == "Minimized")
                    frm_Client.WindowState = FormWindowState.Minimized;
                if (strWinState == "Maximized")
                {
                    // Only frm_Main is restored maximized. Any other form saved maximized opens in
                    // the normal state at its saved bounds, moved 10 pixels down, so a stored Top
                    // of 120 becomes 130.
                    if (frm_Client.Name == "frm_Main" )
                    { 
                        frm_Client.WindowState = FormWindowState.Maximized;
                       
                    }
                    else
                    {
                        frm_Client.WindowState = FormWindowState.Normal;
                        frm_Client.Top = Convert.ToInt32(GetTop(frm_Client, strLayout)) + 10;
                    }
                }
            }
            
        }






    }
}
