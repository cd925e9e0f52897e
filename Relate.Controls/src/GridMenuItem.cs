/*
 * Draws a Windows Forms menu item itself, with an optional 16-pixel icon in a left margin and text
 * indented past it. The constructor stores the icon, wires the measure and draw handlers, and
 * fixes the row height once from the system menu font. mi_MeasureItem and mi_DrawItem both use
 * that same height and the fixed indent, so sizing and painting stay consistent. Owner drawing is
 * off only for the text-only constructor; the other overloads turn it on by default.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Relate.Controls
{
  /// <summary>
  /// Summary description for GridMenuItem.
  /// </summary>
  internal class GridMenuItem : MenuItem
  {
    Bitmap image;
    bool compsiteWidth;
    const int indention = 20;
    int textheight;
    /// <summary>
    /// With no handler, no image and owner drawing off, the item is sized and painted by Windows
    /// like a plain menu item.
    /// </summary>
    public GridMenuItem(string s) : this(s,null,null,false,false) {}
    public GridMenuItem(string s,System.EventHandler e) : 
      this(s, e,null,true,false) {}
    public GridMenuItem(string s,System.EventHandler e,Image im) : 
      this(s, e,im,true,false) {}
    public GridMenuItem(string s,System.EventHandler e,Image im,bool ownerdraw) : 
      this(s, e,im,ownerdraw,false) {}
    /// <summary>
    /// The image argument must be a Bitmap or null, because it is cast before use.
    /// </summary>
    public GridMenuItem(string s,System.EventHandler e,Image im,bool ownerdraw,bool compositewidth)
    {
      compsiteWidth = compositewidth;
      this.Text = s;
      Click+=e;
      image = (Bitmap)im;
      if (image != null)
        image.MakeTransparent();
      this.DrawItem+=new System.Windows.Forms.DrawItemEventHandler(this.mi_DrawItem);
      this.MeasureItem+=new System.Windows.Forms.MeasureItemEventHandler(this.mi_MeasureItem);
      this.OwnerDraw = ownerdraw;
      // Each row is at least the indent tall: a menu font 13 pixels high gives 13 + 4 = 17, which
      // is raised to 20.
      textheight = Math.Max(SystemInformation.MenuFont.Height+4,indention);
    }

    private void mi_MeasureItem(object sender, MeasureItemEventArgs e)
    {
      e.ItemWidth = (int)e.Graphics.MeasureString(Text,SystemInformation.MenuFont).Width;
      e.ItemHeight = textheight;
      if (compsiteWidth)
        e.ItemWidth += indention;
    }

    private void mi_DrawItem(object sender, DrawItemEventArgs e)
    {
      MenuItem mi = sender as MenuItem;
      SolidBrush drawBrush = new SolidBrush(e.ForeColor);
      // Text starts after the 20-pixel margin plus a 4-pixel gap, so 24 pixels in from the item's
      // left edge.
      int x = e.Bounds.Left+indention+4;
      // Centres the font in the row: with a row of 20 and a font height of 13, the text is drawn 3
      // pixels below the top.
      int y = e.Bounds.Top + (textheight-e.Font.Height)/2;
      // Centres the 16-pixel icon square in the same row, 2 pixels down for a 20-pixel row.
      int yy = e.Bounds.Top + (textheight-16)/2 ;
      Rectangle r = new Rectangle(4,yy,16,16);
      Graphics g = e.Graphics;
      if (image != null)
      {
        // Grows the check frame to 18x18 so it surrounds the icon instead of covering its edge.
        r.Inflate(1,1);
      }
      e.DrawBackground();
      e.DrawFocusRectangle();

      if ((e.State & DrawItemState.Selected) == 0)
      {
        g.FillRectangle(new SolidBrush(SystemColors.Control),e.Bounds);
        if((e.State & DrawItemState.Disabled) != 0)
        {
          // A white copy one pixel down and right, under the grey text drawn later, gives disabled
          // items an etched look.
          drawBrush = new SolidBrush(Color.White);
          g.DrawString(mi.Text,e.Font,drawBrush,x +1,y+1);
        }
      }
      if ((e.State & DrawItemState.Checked) != 0)
      {
        g.FillRectangle(SystemBrushes.ControlLightLight,r);
        ControlPaint.DrawBorder3D(g,r,Border3DStyle.SunkenOuter);
        if (image == null)
          ControlPaint.DrawCheckBox(g,r,ButtonState.Checked|ButtonState.Flat);
      }
      if ((e.State & DrawItemState.Disabled) != 0)
      {
        drawBrush = new SolidBrush(SystemColors.ControlDark);
        if ((e.State & DrawItemState.Selected) != 0)
          g.FillRectangle(new SolidBrush(SystemColors.ControlDarkDark),e.Bounds);
        if (image != null)
          ControlPaint.DrawImageDisabled(g,image,4,yy,Color.Black);
      }
      else
      {
        if (image != null)
          g.DrawImageUnscaled(image,4,yy);
      }
      // Drawn last so the text sits on top of every fill above.
      g.DrawString(mi.Text,e.Font,drawBrush,x,y);
    }
  }
}
