/*
 * Persists a form's position, size and window state, plus the popup width and row count of each
 * RelateLookUpCombo on it, in the current user's registry, and reads them back to place the form
 * again. Both save overloads write under a key built from strKey and the form's Name, with an
 * optional layout string appended straight after the name. Every value sits in its own subkey
 * named after the value, for example ...\frm_Orders\Top holding the value Top. The Get* readers
 * and both GetParameters overloads rebuild the same paths, so a form saved with one layout string
 * must be read back with that same string. GetAllControls supplies the flat list of nested
 * controls that both sides scan. All values are stored as strings and parsed with Convert.ToInt32
 * when read back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Relate.Controls;

namespace NorbeLor
{
    /// <summary>
    /// The class holds no instance state beyond the constant root path, so a new instance can be
    /// created for each call, as frm_Master's closing handler does.
    /// </summary>
    public class SaveFrmDimensions
    {
        //**************************************************************************************
        // This class was designed to get/save registry keys containing 
        // the previous form left, top, width, height, and windowstate values.  
        // This works in all client forms that inherit the master form that uses this class
        //**************************************************************************************
        const string strKey = @"Software\Relate Software\NorbeLor\";
        //**************************************************************************************
        public SaveFrmDimensions()
        {
        }
        //**************************************************************************************
        private List<Control> GetAllControls(Control.ControlCollection ctrls)
        {
            // Builds the list depth first, adding each control before its descendants; a form
            // holding a panel yields the panel, then the panel's children, then the panel's next
            // sibling. An empty collection returns an empty list.
            List<Control> list = new List<Control>();
            //**************************************************************************************
            foreach (Control ctrl in ctrls)
            {
                list.Add(ctrl);
                List<Control> childList = GetAllControls(ctrl.Controls);
                list.AddRange(childList);
            }

            return list;
        } 
        //**************************************************************************************
        public void SaveParameters(Form frm_Client)
        {
            RegistryKey hkp = Microsoft.Win32.Registry.CurrentUser;

            // CreateSubKey opens the key when it already exists, so saving the same form again
            // overwrites the earlier values in place.
            RegistryKey HKPKey = hkp.CreateSubKey(strKey + frm_Client.Name);
            RegistryKey HKPSub = HKPKey.CreateSubKey("FormName");
            HKPSub.SetValue("FormName", frm_Client.Name);

            List<Control> ctrls = GetAllControls(frm_Client.Controls);

            foreach (Control ctrl in ctrls)
            {
                // The full runtime type name is compared as a string, so only controls whose exact
                // type is RelateLookUpCombo match, and the cast below cannot give null.
                if (ctrl.GetType().ToString() == "Relate.Controls.RelateLookUpCombo")
                {
                    RelateLookUpCombo cbo = ctrl as RelateLookUpCombo;
                    // Each combo's subkey is named after the combo's Name, so on restore a combo
                    // is matched to its entry by name alone.
                    HKPSub = HKPKey.CreateSubKey(cbo.Name);
                    HKPSub.SetValue("Width", cbo.Properties.PopupWidth.ToString());
                    // Height holds DropDownRows, which is a count of rows rather than pixels;
                    // GetParameters writes it back to the same property.
                    HKPSub.SetValue("Height", cbo.Properties.DropDownRows.ToString());
                }
            }

            // For a minimised or maximised form the restore bounds are stored instead of the
            // current bounds.
            System.Drawing.Rectangle rcBounds = frm_Client.WindowState == FormWindowState.Normal ? frm_Client.Bounds : frm_Client.RestoreBounds;

            HKPSub = HKPKey.CreateSubKey("Top");
            // A negative Top or Left, as when the window reaches past the top or left of the
            // screen, is saved as 0; for example, Left -8 is stored as "0".
            if (rcBounds.Top >= 0) HKPSub.SetValue("Top", rcBounds.Top.ToString()); else HKPSub.SetValue("Top", "0");

            HKPSub = HKPKey.CreateSubKey("Left");
            if (rcBounds.Left >= 0) HKPSub.SetValue("Left", rcBounds.Left.ToString()); else HKPSub.SetValue("Left", "0");

            // Height and Width are stored as they are, with no clamping.
            HKPSub = HKPKey.CreateSubKey("Height");
            HKPSub.SetValue("Height", rcBounds.Height.ToString());

            HKPSub = HKPKey.CreateSubKey("Width");
            HKPSub.SetValue("Width", rcBounds.Width.ToString());

            HKPSub = HKPKey.CreateSubKey("WindowState");
            // FormWindowState has only Normal, Minimized and Maximized, so exactly one of these
            // three writes runs.
            if (frm_Client.WindowState == FormWindowState.Normal)
                HKPSub.SetValue("WindowState", "Normal");
            if (frm_Client.WindowState == FormWindowState.Minimized)
                HKPSub.SetValue("WindowState", "Minimized");
            if (frm_Client.WindowState == FormWindowState.Maximized)
                HKPSub.SetValue("WindowState", "Maximized");
        }
        //**************************************************************************************
        public void SaveParameters(Form frm_Client,string strLayout)
        {
            RegistryKey hkp = Microsoft.Win32.Registry.CurrentUser;

            // The layout string is joined to the form name with no separator: form frm_Orders with
            // layout "Grid" is stored under ...\frm_OrdersGrid, and an empty layout gives the same
            // key as the one-argument overload.
            RegistryKey HKPKey = hkp.CreateSubKey(strKey + frm_Client.Name + strLayout);
            RegistryKey HKPSub = HKPKey.CreateSubKey("FormName");
            HKPSub.SetValue("FormName", frm_Client.Name);

            List<Control> ctrls = GetAllControls(frm_Client.Controls);

            foreach (Control ctrl in ctrls)
            {
                if (ctrl.GetType().ToString() == "Relate.Controls.RelateLookUpCombo")
                {
                    RelateLookUpCombo cbo = ctrl as RelateLookUpCombo;
                    HKPSub = HKPKey.CreateSubKey(cbo.Name);
                    HKPSub.SetValue("Width", cbo.Properties.PopupWidth.ToString());
                    HKPSub.SetValue("Height", cbo.Properties.DropDownRows.ToString());
                }
            }

            // Unlike the one-argument overload, this stores the form's current Top, Left, Height
            // and Width even when the form is minimized or maximized, not its RestoreBounds.
            HKPSub = HKPKey.CreateSubKey("Top");
            if (frm_Client.Top >= 0) HKPSub.SetValue("Top", frm_Client.Top.ToString()); else HKPSub.SetValue("Top", "0");

            HKPSub = HKPKey.CreateSubKey("Left");
            if (frm_Client.Left >= 0) HKPSub.SetValue("Left", frm_Client.Left.ToString()); else HKPSub.SetValue("Left", "0");

            HKPSub = HKPKey.CreateSubKey("Height");
            HKPSub.SetValue("Height", frm_Client.Height.ToString());

            HKPSub = HKPKey.CreateSubKey("Width");
            HKPSub.SetValue("Width", frm_Client.Width.ToString());

            HKPSub = HKPKey.CreateSubKey("WindowState");
            if (frm_Client.WindowState == FormWindowState.Normal)
                HKPSub.SetValue("WindowState", "Normal");
            if (frm_Client.WindowState == FormWindowState.Minimized)
                HKPSub.SetValue("WindowState", "Minimized");
            if (frm_Client.WindowState == FormWindowState.Maximized)
                HKPSub.SetValue("WindowState", "Maximized");
        }
        //**************************************************************************************
        public string GetTop(Form frm_Client,string strLayout)
        {
            RegistryKey hkp = Microsoft.Win32.Registry.CurrentUser;
            // The path mirrors SaveParameters: the root, the form name, the layout suffix, then a
            // subkey named after the value.
            RegistryKey HKPKey = hkp.OpenSubKey(strKey + frm_Client.Name + strLayout + @"\" + "Top");

            // A missing key returns "", which callers treat as nothing saved. When the key exists,
            // the value is expected inside it, because GetValue returns null for a missing value
            // and ToString would then throw.
            if (HKPKey != null)
            {
                return HKPKey.GetValue("Top").ToString();
            }
            else
            {
                return "";
            }
        }
        //**************************************************************************************
        public string GetLeft(Form frm_Client, string strLayout)
        {
            RegistryKey hkp = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey HKPKey = hkp.OpenSubKey(strKey + frm_Client.Name + strLayout + @"\" + "Left");

            if (HKPKey != null)
            {
                return HKPKey.GetValue("Left").ToString();
            }
            else
            {
                return "";
            }
        }
        //**************************************************************************************
        public string GetHeight(Form frm_Client, string strLayout)
        {
            RegistryKey hkp = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey HKPKey = hkp.OpenSubKey(strKey + frm_Client.Name + strLayout + @"\" + "Height");

            if (HKPKey != null)
            {
                return HKPKey.GetValue("Height").ToString();
            }
            else
            {
                return "";
            }
        }
        //**************************************************************************************
        public string GetWidth(Form frm_Client, string strLayout)
        {
            RegistryKey hkp = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey HKPKey = hkp.OpenSubKey(strKey + frm_Client.Name + strLayout + @"\" + "Width");

            if (HKPKey != null)
            {
                return HKPKey.GetValue("Width").ToString();
            }
            else
            {
                return "";
            }
        }
        //**************************************************************************************
        public string GetWindowState(Form frm_Client, string strLayout)
        {
            RegistryKey hkp = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey HKPKey = hkp.OpenSubKey(strKey + frm_Client.Name + strLayout + @"\" + "WindowState");

            if (HKPKey != null)
            {
                // Returns the text SaveParameters wrote: Normal, Minimized or Maximized.
                return HKPKey.GetValue("WindowState").ToString();
            }
            else
            {
                return "";
            }
        }
        //**************************************************************************************
        public void GetParameters(Form frm_Client)
        {
            // Width serves as the marker of whether this form was ever saved. When nothing is
            // saved, every form except frm_Main is centred on screen instead of using its designer
            // position.
            if (GetWidth(frm_Client,"") == "")
            {
                if (frm_Client.Name != "frm_Main")
                    frm_Client.StartPosition = FormStartPosition.CenterScreen;
            }

            #region Set Combo Widths & Heights
            List<Control> ctrls = GetAllControls(frm_Client.Controls);

            foreach (Control ctrl in ctrls)
            {
                if (ctrl.GetType().ToString() == "Relate.Controls.RelateLookUpCombo")
                {
                    RelateLookUpCombo cbo = ctrl as RelateLookUpCombo;
                    RegistryKey hkp = Microsoft.Win32.Registry.CurrentUser;
                    // Combo entries are looked up at the form's key plus the combo's Name, where
                    // the one-argument SaveParameters put them.
                    RegistryKey HKPKey = hkp.OpenSubKey(strKey + frm_Client.Name + @"\" + cbo.Name);

                    if (HKPKey != null)
                    {
                        // The stored strings are parsed with Convert.ToInt32, so a non-numeric
                        // value throws a FormatException out of this method.
                        cbo.Properties.PopupWidth = Convert.ToInt32(HKPKey.GetValue("Width").ToString());
                        cbo.Properties.DropDownRows = Convert.ToInt32(HKPKey.GetValue("Height").ToString());
                    }
                }
            }
            #endregion

            #region Set Top,Left,Width,Height,WindowState
            // Position, size and state are restored only when both Top and Left are saved; Width
            // and Height are then parsed as well, so they must exist alongside.
            if (GetTop(frm_Client,"") != "" && GetLeft(frm_Client,"") != "")
            {
                frm_Client.Top = Convert.ToInt32(GetTop(frm_Client,""));
                // A negative Top is clamped again after loading; Left is applied as stored, since
                // saving already raised negatives to 0.
                if (frm_Client.Top < 0)
                    frm_Client.Top = 0;

                frm_Client.Left = Convert.ToInt32(GetLeft(frm_Client,""));

                frm_Client.Width = Convert.ToInt32(GetWidth(frm_Client,""));
                frm_Client.Height = Convert.ToInt32(GetHeight(frm_Client,""));

                string strWindowState = GetWindowState(frm_Client,"");

                // The bounds above are applied first and the saved state after them, and at most
                // one of these three branches matches.
                if (strWindowState == "Normal")
                    frm_Client.WindowState = FormWindowState.Normal;
                if (strWindowState == "Minimized")
                    frm_Client.WindowState = FormWindowState.Minimized;
                if (strWindowState == "Maximized")
                {
                        frm_Client.WindowState = FormWindowState.Maximized;
                }
            }
            #endregion
        }
        //**************************************************************************************
        public void GetParameters(Form frm_Client, string strLayout)
        {
            // Works like the one-argument overload, except that every path includes strLayout.
            if (GetWidth(frm_Client, strLayout) == "")
            {
                if (frm_Client.Name != "frm_Main")
                    frm_Client.StartPosition = FormStartPosition.CenterScreen;
            }

            #region Set Combo Widths & Heights
            List<Control> ctrls = GetAllControls(frm_Client.Controls);

            foreach (Control ctrl in ctrls)
            {
                if (ctrl.GetType().ToString() == "Relate.Controls.RelateLookUpCombo")
                {
                    RelateLookUpCombo cbo = ctrl as RelateLookUpCombo;
                    RegistryKey hkp = Microsoft.Win32.Registry.CurrentUser;
                    RegistryKey HKPKey = hkp.OpenSubKey(strKey + frm_Client.Name + strLayout + @"\" + cbo.Name);

                    if (HKPKey != null)
                    {
                        cbo.Properties.PopupWidth = Convert.ToInt32(HKPKey.GetValue("Width").ToString());
                        cbo.Properties.DropDownRows = Convert.ToInt32(HKPKey.GetValue("Height").ToString());
                    }
                }
            }
            #endregion

            #region Set Top,Left,Width,Height,WindowState
            if (GetTop(frm_Client,strLayout) != "" && GetLeft(frm_Client,strLayout) != "")
            {
                // No clamp is applied to Top here, unlike the one-argument overload.
                frm_Client.Top = Convert.ToInt32(GetTop(frm_Client, strLayout));
                frm_Client.Left = Convert.ToInt32(GetLeft(frm_Client, strLayout));

                frm_Client.Width = Convert.ToInt32(GetWidth(frm_Client, strLayout));
                frm_Client.Height = Convert.ToInt32(GetHeight(frm_Client, strLayout));

                string strWindowState = GetWindowState(frm_Client, strLayout);

                if (strWindowState == "Normal")
                    frm_Client.WindowState = FormWindowState.Normal;
                if (strWindowState == "Minimized")
                    frm_Client.WindowState = FormWindowState.Minimized;
                if (strWindowState == "Maximized")
                {
                    // A saved Maximized state is restored only for the form named frm_Main. Any
                    // other form is shown Normal at its saved bounds and moved down 10 pixels; for
                    // example, a saved Top of 120 gives Top 130.
                    if (frm_Client.Name == "frm_Main")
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
            #endregion
        }
        //**************************************************************************************
    }
}
