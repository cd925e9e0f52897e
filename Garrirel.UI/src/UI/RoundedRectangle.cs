using System.Drawing;
using System.Drawing.Drawing2D;

/// @cond NOCOMPILE

namespace Garrirel.UI
{
	public class RoundedRectangle
	{
		public RoundedRectangle()
		{
		}

		/// <summary>
		/// Returns a closed path; the caller owns and must dispose it.
		/// </summary>
		public GraphicsPath GetRoundCorners(RectangleF rectangle, float radius) 
		{ 
			GraphicsPath path = new GraphicsPath(); 
			path.StartFigure(); 

			// Zero or negative radius yields a plain rectangle.
			if (radius <= 0.0) 
			{ 
				path.AddRectangle(rectangle); 
				path.CloseFigure(); 
				return path; 
			} 

			// If the corner radius is greater than 1/2 
			// of the width or height,then set it to the max size 
			if (radius > (rectangle.Width / 2.0f)) 
			{ 
				radius = rectangle.Width / 2.0f; 
			} 
			if (radius > rectangle.Height / 2.0f) 
			{ 
				radius = rectangle.Height / 2.0f; 
			} 

			// The radius is truncated to a whole number before doubling, e.g. 2.7 gives a diameter
			// of 4.
			float diameter = (int) radius * 2; 
			if (diameter <= 0.0f) 
			{ 
				path.AddRectangle(rectangle); 
				path.CloseFigure(); 
				return path; 
			} 
			// Arcs are placed in clockwise order from the top-left corner so consecutive arcs join
			// with straight edges.
			RectangleF arcRectangle = new RectangleF(rectangle.X, rectangle.Y, diameter, diameter);
			
			// top left arc 
			path.AddArc(arcRectangle, 180, 90); 
			
			// top right arc 
			arcRectangle.X = rectangle.X + rectangle.Width - diameter; 
			path.AddArc(arcRectangle, 270, 90); 
			
			// bottom right arc 
			arcRectangle.Y = rectangle.Y + rectangle.Height - diameter; 
			path.AddArc(arcRectangle, 0, 90); 

			// bottom left arc 
			arcRectangle.X = rectangle.X; 
			path.AddArc(arcRectangle, 90, 90); 

			path.CloseFigure(); 
			return path; 
		} 

	}
}

/// @endcond
