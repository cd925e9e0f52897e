/*
 * Remembers and restores one window's position, size and form state, stored as XML attributes
 * inside WindowStates. AttachControl hooks the control's handle creation and destruction. When the
 * handle is created, saved bounds are applied, or the current bounds are captured if none were
 * saved. Move and SizeChanged handlers then keep the fields current through StoreState. Handle
 * destruction unhooks those two handlers, and Dispose unhooks all four.
 */
namespace Garrirel.Integration.Client.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Garrirel.UI;

	using System.Xml;
	using System.Xml.Serialization;

	[Serializable]
	public class WindowState : IDisposable
	{
		[XmlAttribute]public int Left;
		[XmlAttribute]public int Top;
		[XmlAttribute]public int Width;
		[XmlAttribute]public int Height;
		[XmlAttribute]public FormWindowState State;
		[XmlAttribute]public bool GotState;

		System.Windows.Forms.Control _control;

		public void AttachControl(System.Windows.Forms.Control control)
		{
			_control=control;
			_control.HandleCreated+=new EventHandler(ControlCreated);
			_control.HandleDestroyed+=new EventHandler(ControlDestroyed);

			// The saved form state is applied at once, before the handle exists, while the bounds
			// wait for ControlCreated.
			if (GotState && _control is Form)
			{
				((Form)_control).WindowState=this.State;
			}
		}

		void ControlMoved(object sender, System.EventArgs e)
		{
			StoreState();
		}

		void ControlSized(object sender, System.EventArgs e)
		{
			StoreState();
		}


		void ControlCreated(object sender, System.EventArgs e)
		{
			if (Width==0 && Height==0)
			{
				// If we have seen a control with no width or height create
				// then we must assume its a bad window state and should
				// accept this new size

				StoreState();
			} 
			else 
			{
				if (_control is Form)
				{
					Form f=(Form)_control;
					switch (f.FormBorderStyle)
					{
						case FormBorderStyle.None:
						case FormBorderStyle.FixedSingle:
						case FormBorderStyle.Fixed3D:
						case FormBorderStyle.FixedDialog:
						case FormBorderStyle.FixedToolWindow:
                        
							// for forms that cannot be sized, only set the position

							f.Location=new System.Drawing.Point(Left,Top);
							f.DesktopLocation = new System.Drawing.Point(Left,Top);
							// Manual start position makes Windows Forms keep the restored location
							// instead of choosing its own.
							f.StartPosition = FormStartPosition.Manual;
							break;
						case FormBorderStyle.Sizable:
						case FormBorderStyle.SizableToolWindow:
                        
							// for sizable forms, set both position and size

							f.Location=new System.Drawing.Point(Left,Top);
							f.DesktopBounds=new Rectangle(Left,Top,Width,Height);
							f.StartPosition = FormStartPosition.Manual;
							break;
					}
				} 
				else 
				{
					_control.Bounds=new Rectangle(Left,Top,Width,Height);
				}
			}

			// Tracking starts only after the restore, so the Move and SizeChanged events that the
			// restore raises do not call StoreState.
			_control.Move+=new EventHandler(ControlMoved);
			_control.SizeChanged+=new EventHandler(ControlSized);
		}

		
		void ControlDestroyed(object sender, System.EventArgs e)
		{
			_control.Move-=new EventHandler(ControlMoved);
			_control.SizeChanged-=new EventHandler(ControlSized);
		}

		/// <summary>
		/// A zero-sized control or a minimized form clears GotState and leaves the stored bounds
		/// alone. A maximized form records only State and keeps the last normal bounds. A normal
		/// form records DesktopBounds, and other controls record Bounds.
		/// </summary>
		void StoreState()
		{
			if (_control.Width==0 || _control.Height==0)
			{
				GotState=false;
				return;
			}
			if (_control is Form)
			{
				State=((Form)_control).WindowState;

				switch (State)
				{
					case FormWindowState.Minimized:
						GotState=false;
						return;
					case FormWindowState.Normal:
						Rectangle r=((Form)_control).DesktopBounds;
						Left=r.Left;
						Top=r.Top;
						Width=r.Width;
						Height=r.Height;
						break;
				}
			} 
			else 
			{
				Left=_control.Bounds.Left;
				Top=_control.Bounds.Top;
				Width=_control.Bounds.Width;
				Height=_control.Bounds.Height;
			}
			GotState=true;
		}

		#region IDisposable Members
		/// <summary>
		/// Releses resources allocated to instance
		/// </summary>
		public void Dispose()
		{
			if (_control!=null)
			{
				_control.HandleCreated-=new EventHandler(ControlCreated);
				_control.HandleDestroyed-=new EventHandler(ControlDestroyed);
				_control.Move-=new EventHandler(ControlMoved);
				_control.SizeChanged-=new EventHandler(ControlSized);
			}
		}
		#endregion
	}
}
