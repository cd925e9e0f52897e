/*
 * Walks a Windows Forms control tree and replaces captions, titles, column headers, command texts
 * and tooltips with strings from Language.GetLocalizedFormString. Each lookup key is built from
 * dot-separated Tag values plus the original text. AutoLocalizeForm starts at a form whose Tag
 * prefixes every key, while LocalizeControl rebuilds the prefix from a single control's ancestors.
 * AutoLocalizeChild picks an AutoLocalizeControl overload by each child's exact runtime type, and
 * container overloads extend the prefix with their own Tag before recursing through
 * AutoLocalizeChildren. A null lookup result leaves the existing text in place, and one ToolTip
 * component is passed through every call.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Janus.Windows.GridEX;
using Janus.Windows.EditControls;
using Janus.Windows.UI.CommandBars;

using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Localization;
using Gui.Wizard;

namespace  Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Has only static members; the public constructor holds no state.
	/// </summary>
	public class FormFiller
	{
		public FormFiller()
		{

		}

		/// <summary>
		/// Passes no container, so no ToolTip is created and control tooltips are skipped, though
		/// command-bar commands still get ToolTipText.
		/// </summary>
		public static void AutoLocalizeForm (Form Base) 
		{
			AutoLocalizeForm(Base, null); 
		}


		/// <summary>
		/// Base.Tag must not be null, since ToString is called on it. The title key is formed from
		/// Tag, "." and the current title, and children then start from Tag plus ".", e.g. Tag
		/// "Orders" gives the prefix "Orders.".
		/// </summary>
		public static void AutoLocalizeForm(Form Base, IContainer Components) 
		{
			ToolTip ToolTips = null;
			// A ToolTip is created only when there is a container to own it; without one, every
			// Control tooltip lookup returns early.
			if(Components!=null)
				ToolTips = new ToolTip(Components);

			Base.Text = Language.GetLocalizedFormString(Strings.Append(Base.Tag.ToString(), ".", Base.Text)); 
			AutoLocalizeChildren(Strings.Append(Base.Tag.ToString(),"."), Base, ToolTips); 

		}

		/// <summary>
		/// Localizes one control after the form is built, taking the key prefix and ToolTip from
		/// its parent chain, so the keys line up with those AutoLocalizeForm would use.
		/// </summary>
		public static void LocalizeControl(Control control)
		{
			ToolTip ToolTips = null;
			string Base = _parentTag(control.Parent, ref ToolTips); 
			AutoLocalizeChild(Base, control, ToolTips); 
		}


		private static void AutoLocalizeChildren (string Base, Control control, ToolTip ToolTips) 
		{
			foreach (Control child in control.Controls) 
			{
				AutoLocalizeChild(Base, child, ToolTips); 
			}

		}


		/// <summary>
		/// Checks compare GetType() exactly, so a subclass of any listed type falls through to the
		/// generic Control overload.
		/// </summary>
		private static void AutoLocalizeChild (string Base, Control child, ToolTip ToolTips) 
		{
			if (child.GetType() == typeof(Janus.Windows.GridEX.GridEX)) 
			{
				AutoLocalizeControl(Base, (Janus.Windows.GridEX.GridEX)child, ToolTips); 
				return; 
			}

			if (child.GetType() == typeof(Janus.Windows.UI.CommandBars.UICommandBar)) 
			{
				AutoLocalizeControl(Base, (Janus.Windows.UI.CommandBars.UICommandBar)child, ToolTips); 
				return; 
			}

			//Wizzard?
			if (child.GetType() == typeof(Gui.Wizard.Wizard)) 
			{
				AutoLocalizeControl(Base, (Gui.Wizard.Wizard)child, ToolTips); 
				return; 
			}
			if (child.GetType() == typeof(Gui.Wizard.InfoPage)) 
			{
				AutoLocalizeControl(Base, (Gui.Wizard.InfoPage)child, ToolTips); 
				return; 
			}


			//Garrirel.UI.AeroButton
			if (child.GetType() == typeof(Garrirel.UI.AeroButton)) 
			{
				AutoLocalizeControl(Base, (Garrirel.UI.AeroButton)child, ToolTips); 
				return; 
			}


			//LinkLabel
			if (child.GetType() == typeof(LinkLabel)) 
			{
				AutoLocalizeControl(Base, (LinkLabel)child, ToolTips); 
				return; 
			}

			//TextBox
			if (child.GetType() == typeof(TextBox)) 
			{
				// Text boxes and combo boxes only get a tooltip; their Text is left alone and
				// their children are not visited.
				AutoLocalizeToolTip(Strings.Append(Base, child.Name.ToString()), child, ToolTips); 
				return; 
			}

			//UIComboBox
			if (child.GetType() == typeof(Janus.Windows.EditControls.UIComboBox)) 
			{
				AutoLocalizeToolTip(Strings.Append(Base, child.Name.ToString()), child, ToolTips); 
				return; 
			}

			//UIComboBox2
			if (child.GetType() == typeof(Janus.Windows.EditControls.UIComboBox2)) 
			{
				AutoLocalizeToolTip(Strings.Append(Base, child.Name.ToString()), child, ToolTips); 
				return; 
			}


			// Every other control takes the generic path, which also covers plain containers such
			// as panels.
			AutoLocalizeControl(Base, child, ToolTips); 

		}

		private static void AutoLocalizeToolTip (string Base, Control control, ToolTip ToolTips) 
		{
			// Without a ToolTip component there is nothing to attach to, so the lookup is skipped
			// entirely.
			if (ToolTips == null) return; 
			// The key is formed from Base, the control's current Text and ".ToolTip". Callers run
			// this before replacing Text, so the key uses the untranslated caption.
			string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.Text, ".ToolTip")); 

			// An empty translation is ignored, so no blank tooltip is attached.
			if(newLocal != null && newLocal != String.Empty)
				ToolTips.SetToolTip(control, newLocal); 
		}
		/// <summary>
		/// Sets the tooltip on the command itself and needs no ToolTip component, so it runs even
		/// when ToolTips is null; any non-null result, even an empty one, is applied.
		/// </summary>
		private static void AutoLocalizeToolTip (string Base, UICommand command, ToolTip ToolTips) 
		{

			string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, command.Text, ".ToolTip")); 

			if(newLocal != null)
				command.ToolTipText = newLocal; 
		}

		
		/// <summary>
		/// Order is tooltip, then Text, then the control's Tag is added to the prefix; the Tag
		/// applies to its children's keys only, not its own.
		/// </summary>
		private static void AutoLocalizeControl (string Base, Control control, ToolTip ToolTips) 
		{


			// Button
			if(control.GetType() == typeof(Janus.Windows.EditControls.UIButton))
				{
					// These standard UIButton captions use the bare caption as the key, shared by
					// every form, and the method returns without tooltip, prefix or children.
					if (control.Text == "OK" || control.Text == "Cancel" ||  
						control.Text == "Yes" || control.Text == "No" || 
						control.Text == "Help" || control.Text == "ExpandDetails" || 
						control.Text == "CollapseDetails" || control.Text == "Close" || control.Text == "Print"  || control.Text == "Save"  || control.Text == "Open") 
					{
						 control.Text = Language.GetLocalizedFormString(control.Text);
						return;
					}
				}

			// Must run before Text is replaced, because the tooltip key is built from the current
			// Text.
			AutoLocalizeToolTip(Base, control, ToolTips); 

			//Text
			if (control.Text != null && control.Text != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.Text)); 
				if(newLocal != null)
				{
					control.Text = newLocal;
				}
			}

			//tag
			if (control.Tag != null && control.Tag.ToString() != "") 
			{
				// Base is a local copy, so the extended prefix reaches only this control's
				// descendants, not its siblings.
				Strings.Append(ref Base, control.Tag.ToString(), "."); 
			}

			AutoLocalizeChildren(Base, control, ToolTips); 
		}

		/// <summary>
		/// The text may mark the link with two '#' characters; the markers are stripped and turned
		/// into the LinkArea. Children are not visited.
		/// </summary>
		private static void AutoLocalizeControl (string Base, LinkLabel linklabel, ToolTip ToolTips) 
		{
			AutoLocalizeToolTip(Base, linklabel, ToolTips); 


			string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, linklabel.Text)); 
			if(newLocal != null)
			{
				//Ta bort #
				string replace = newLocal.Replace("#", "");
				linklabel.Text = replace;
				
				//Sette LinkArea

				if(newLocal.Split('#').Length == 3)
				{
					//Sette LinkArea
					int possitionStart = newLocal.IndexOf("#");
					int possitionEnd = newLocal.IndexOf("#", possitionStart+1);
					// Example: "Click #here# now" splits into three parts, start is 6 and end is
					// 11, giving LinkArea(6, 4), which covers "here" in the stripped text "Click
					// here now".
					linklabel.LinkArea = new LinkArea(possitionStart, possitionEnd-possitionStart-1);
				}
				else
				{
					// With no markers, or any count other than two, the whole text becomes the
					// link.
					linklabel.LinkArea = new LinkArea(0, linklabel.Text.Length);
				}

			}
		}
		/// <summary>
		/// Unlike the generic path, the button's own Tag is appended before the Text, SubText and
		/// DisabledText lookups, while the tooltip key still uses the shorter prefix.
		/// </summary>
		private static void AutoLocalizeControl (string Base, Garrirel.UI.AeroButton button, ToolTip ToolTips) 
		{
			AutoLocalizeToolTip(Base, button, ToolTips); 


			if (button.Tag != null && button.Tag.ToString() != "") 
			{
				Strings.Append(ref Base, button.Tag.ToString(), "."); 
			}

			string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, button.Text)); 
			if(newLocal != null)
				button.Text = newLocal;

			newLocal = Language.GetLocalizedFormString(Strings.Append(Base, button.SubText)); 
			if(newLocal != null)
				button.SubText = newLocal;

			newLocal = Language.GetLocalizedFormString(Strings.Append(Base, button.DisabledText)); 
			if(newLocal != null)
				button.DisabledText = newLocal;

		}

		/// <summary>
		/// Only root-table column captions with non-empty text are translated; tooltips and nested
		/// controls are not touched.
		/// </summary>
		private static void AutoLocalizeControl (string Base, Janus.Windows.GridEX.GridEX grid, ToolTip ToolTips) 
		{

			if (grid.Tag != null && grid.Tag.ToString() != "") 
			{
				Strings.Append(ref Base, grid.Tag.ToString(), "."); 
			}

			string newLocal;

			if (grid.RootTable != null) 
			{
				foreach (GridEXColumn col in grid.RootTable.Columns) 
				{
					if(col.Caption!=string.Empty) 
					{
						newLocal = Language.GetLocalizedFormString(Strings.Append(Base, col.Caption)); 
						if(newLocal != null)
						{
							col.Caption = newLocal; 
						}
					}
				}
			}
		}

		/// <summary>
		/// Each command gets a tooltip keyed by its untranslated Text, then its translated Text. A
		/// hosted control gets a control tooltip whose prefix includes its Name.
		/// </summary>
		private static void AutoLocalizeControl (string Base, UICommandBar commandbar, ToolTip ToolTips) 
		{
			if (commandbar.Tag != null && commandbar.Tag.ToString() != string.Empty) 
			{
				Strings.Append(ref Base, commandbar.Tag.ToString(), "."); 
			}

			string newLocal;
			if(commandbar.Commands.Count>0)
			{
				foreach (UICommand command in commandbar.Commands) 
				{
					AutoLocalizeToolTip(Base, command, ToolTips); 
					if (command.Text != string.Empty) 
					{

						newLocal = Language.GetLocalizedFormString(Strings.Append(Base, command.Text)); 

						if(newLocal != null)
						{
							command.Text = newLocal; 
						}
					}

					if (command.Control != null) 
					{
						AutoLocalizeToolTip(Strings.Append(Base, command.Control.Name), command.Control, ToolTips); 
					}
				}
			}
		}

		/// <summary>
		/// The wizard's own Tag is not added; each page extends the prefix with its own Tag.
		/// </summary>
		private static void AutoLocalizeControl (string Base, Gui.Wizard.Wizard control, ToolTip ToolTips) 
		{
			foreach (WizardPage page in control.Pages) 
			{
				// Overloads are chosen at compile time and page is typed WizardPage, so the
				// WizardPage overload runs even for an InfoPage: its children are walked instead
				// of its text fields.
				AutoLocalizeControl(Base, page, ToolTips); 
			}
		}

		private static void AutoLocalizeControl (string Base, Gui.Wizard.WizardPage control, ToolTip ToolTips) 
		{
			if (control.Tag != null && control.Tag.ToString() != string.Empty) 
			{
				Strings.Append(ref Base, control.Tag.ToString(), "."); 
			}
			AutoLocalizeChildren(Base, control, ToolTips); 
		}

		/// <summary>
		/// Reached only for an InfoPage found directly among a control's children. Each non-empty
		/// text property is looked up under the page's prefix and replaced when a translation
		/// exists; child controls are not visited.
		/// </summary>
		private static void AutoLocalizeControl (string Base, Gui.Wizard.InfoPage control, ToolTip ToolTips) 
		{
			if (control.Tag != null && control.Tag.ToString() != string.Empty) 
			{
				Strings.Append(ref Base, control.Tag.ToString(), "."); 
			}

			if (control.PageTitle != null && control.PageTitle != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.PageTitle)); 
				if(newLocal != null)
				{
					control.PageTitle = newLocal;
				}
			}
			if (control.Description != null && control.Description != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.Description)); 
				if(newLocal != null)
				{
					control.Description = newLocal; 
				}
			}
			if (control.StepsTitle != null && control.StepsTitle != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.StepsTitle)); 
				if(newLocal != null)
				{
					control.StepsTitle = newLocal; 
				}
			}
			if (control.Step1 != null && control.Step1 != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.Step1)); 
				if(newLocal != null)
				{
					control.Step1 = newLocal; 
				}
			}
			if (control.Step2 != null && control.Step2 != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.Step2)); 
				if(newLocal != null)
				{
					control.Step2 = newLocal; 
				}
			}
			if (control.Step3 != null && control.Step3 != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.Step3)); 
				if(newLocal != null)
				{
					control.Step3 = newLocal; 
				}
			}
			if (control.Step4 != null && control.Step4 != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.Step4)); 
				if(newLocal != null)
				{
					control.Step4 = newLocal; 
				}
			}


			if (control.FutherDescription != null && control.FutherDescription != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.FutherDescription)); 
				if(newLocal != null)
				{
					control.FutherDescription = newLocal; 
				}
			}
			if (control.NextStepText != null && control.NextStepText != "") 
			{
				string newLocal = Language.GetLocalizedFormString(Strings.Append(Base, control.NextStepText)); 
				if(newLocal != null)
				{
					control.NextStepText = newLocal; 
				}
			}
			
		}

		/// <summary>
		/// Builds the key prefix by recursing up the parent chain. The form contributes its Tag and
		/// ".", and each ancestor below it adds Tag and "." when its Tag is non-empty. Example:
		/// form Tag "Main", panel Tag "Pnl", group box with no Tag gives "Main.Pnl.".
		/// </summary>
		private static string _parentTag (Control control, ref ToolTip ToolTips) 
		{
			if (control is Form) 
			{
				ToolTips = null; 
			
				//Finn Tooltips
				try 
				{
					// Keeps the last ToolTip found in the form's container; any exception while
					// enumerating is logged, and the prefix is still returned.
					if((((Form)control).Container)!=null)
						foreach (ToolTip tooltip in ((Form)control).Container.Components) 
						{
							ToolTips = tooltip; 
						}
				}
				catch (Exception ex) 
				{
					Log.Exception(null,"_parentTag",EventType.Error,"Could not get at components to look for ToolTips",ex,control); 
				}
					return control.Tag + ".";
			}
			// A control with no Form ancestor yields an empty prefix and no ToolTip.
			if (control == null)
				return String.Empty;
			// Reset before recursing, so only the form at the top can supply a ToolTip.
			ToolTips = null; 
			return _parentTag(control.Parent, ref ToolTips) 
				+ ((control.Tag != null && control.Tag.ToString() != string.Empty)? (control.Tag.ToString() + "." ) : String.Empty); 
		}


	}
}
