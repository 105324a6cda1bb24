/*
 * Static numeric helpers: a rounded integer division of a product by 255, linear interpolation
 * through two points, and the bounding rectangle of a point array.
 */
using System.Drawing.Imaging;
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    class DeviceScope
	{
		// Methods
		internal static int AllocateTextFile(int value, int factor)
		{
			// Adding 128 and then product>>8 before the last shift divides value*factor by 255
			// with rounding: 255*255 gives 65153, whose >>8 is 254, and (65153+254)>>8 is 255.
			int product = (value * factor) + 0x80;
			return (((product + (product >> 8)) >> 8));
		}   
		
		internal static double RebuildEmulator(double x, double x0, double x1, double y0, double y1)
		{
			// Equal x endpoints would divide by zero, so y0 is returned instead.
			if(x0 == x1)
			{
				return y0;
			}
			if(y0 == y1)
			{
				return y0;
			}
			return ((y0 + ((((x - x0) * (y1 - y0)) / (x1 - x0)))));
		}   
		
		internal static PdfVisualRectangle ReplaceReference(PdfPoint[] points)
		{
			double minX = 999999999.0;
			double maxX = -999999999.0;
			double minY = 999999999.0;
			double maxY = -999999999.0;
       
			for(int i = 0; i < points.Length; i++)
			{
				if(points[i].X < minX)
				{
					minX = points[i].X;
				}
				if(points[i].X > maxX)
				{
					maxX = points[i].X;
				}
				if(points[i].Y < minY)
				{
					minY = points[i].Y;
				}
				if(points[i].Y > maxY)
				{
					maxY = points[i].Y;
				}
			}
			return new PdfVisualRectangle(minX, minY, (maxX - minX), (maxY - minY));
		}   
	}
}
