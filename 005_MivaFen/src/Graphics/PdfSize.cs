/*
 * Holds a width and height with no checks, so zero or negative values are kept; the parameterless
 * form gives 0 by 0. ToString fills a looked-up format with both numbers using the current
 * culture.
 */
using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public class PdfSize
	{
		private double width;
		private double height;

		public PdfSize()
		{
			width = 0d;
			height = 0d;
		}

		public PdfSize(double width, double height)
		{
			this.width = width;
			this.height = height;
		}

		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public double Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		public override string ToString()
		{
			return String.Format(SelectionResolver.NavigateProcess(76969), width, height);
		}
	}
}
