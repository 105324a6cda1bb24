/*
 * Holds a run of Unicode code points together with a style, and can split the text they form into
 * words.
 */
using System;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class NetworkSite
	{
		private int[] codePoints;
		private PackageEventArgs style;

		internal NetworkSite(int[] codePoints, PackageEventArgs style)
		{
			this.codePoints = codePoints;
			this.style = style;
		}

		internal int[] SavePartition
		{
			get
			{
				return this.codePoints;
			}
		}

		internal PackageEventArgs DeployResource
		{
			get
			{
				return this.style;
			}
		}

		// Split the text into words using spaces and line feeds as delimiters
		internal string[] ClearClient()
		{
			var text = new StringBuilder();

			for (int i = 0; i < this.codePoints.Length; i++)
			{
				// Code points above 0xFFFF become surrogate pairs; surrogate values or values
				// above 0x10FFFF make ConvertFromUtf32 throw.
				text.Append(Char.ConvertFromUtf32(this.codePoints[i]));
			}

			// Repeated delimiters yield no empty words. Tabs and carriage returns stay inside
			// words.
			return text.ToString().Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
