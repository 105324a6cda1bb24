/*
 * Holds two integers set together in the constructor and has no behaviour of its own.
 */
using System.Drawing.Imaging;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;



namespace MivaFen.View.Win
{
	internal class PackageList
	{
		internal int captionLength;
		internal int previousUrl;
		internal PackageList(int first, int second)
		{
			this.captionLength = first;
			this.previousUrl = second;
		}
	}
}
