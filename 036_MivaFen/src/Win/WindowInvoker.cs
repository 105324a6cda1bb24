/*
 * Index subtable where every image has the same size, so a glyph's offset is computed instead of
 * looked up.
 */
using System;
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Index subtable with images of a constant size
	/// </summary>
	internal class WindowInvoker : AssemblyStack
	{

		private uint urlInstance;
		private DirectoryToken lastLog;

		internal WindowInvoker () : base ()
		{
		}

		/// <summary>
		///  Reads the image size and the shared metrics
		/// </summary>
		internal static WindowInvoker SearchAspect (System.IO.Stream nextWrapper)
		{
			WindowInvoker optionsHandle = new WindowInvoker ();
			// Size of each image
			optionsHandle.urlInstance = RebuildSelection (nextWrapper, ref optionsHandle.isValid);
			optionsHandle.lastLog = DirectoryToken.SearchAspect (nextWrapper, 0);
			return optionsHandle;
		}

		internal override uint ClearBitmap (ushort nextWrapper, ushort lockList)
		{
			// The offset grows by one image per glyph past the first. With size 64, glyph 10 and
			// first 7, the result is 3 * 64 = 192.
			return (uint) (nextWrapper - lockList) * urlInstance;
		}
	}
}
