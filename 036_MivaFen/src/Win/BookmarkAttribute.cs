/*
 * Reads one rule made of four count-prefixed integer arrays, in stream order FindProject,
 * ChangeImage, ExitIcon and ProcessBuilder, each filled by DisableToolbox right after its count.
 * The stored ChangeImage count includes one entry that is not kept. ProcessBuilder holds two
 * integers per stored count, read as pairs.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class BookmarkAttribute : OtfTable
	{
		private int[] keywordsInitialized;

		private ushort propStoreToken;

		private int[] rootLine;

		private int[] syncObject;

		private int[] colorCount;

		// end fields

		public BookmarkAttribute()
		{
		}




		internal int[] FindProject
		{
			get { return keywordsInitialized; }
		}

		internal int[] ChangeImage
		{
			get { return rootLine; }
		}

		internal int[] ExitIcon
		{
			get { return syncObject; }
		}

		internal int[] ProcessBuilder
		{
			get { return colorCount; }
		}



		// static methods
		internal static BookmarkAttribute DisposeActivator(Stream dataSet)
		{
			BookmarkAttribute act = new BookmarkAttribute();

			ushort unicodeCount = PrintActivator(dataSet, ref act.isValid);

			act.keywordsInitialized = new int[unicodeCount];

			DisableToolbox(dataSet, act.keywordsInitialized, ref act.isValid);




			act.propStoreToken = PrintActivator(dataSet, ref act.isValid);

			// Sized one less than the stored count; a count of 3 gives two entries.
			act.rootLine = new int[act.propStoreToken - 1];

			DisableToolbox(dataSet, act.rootLine, ref act.isValid);




			ushort keysCount = PrintActivator(dataSet, ref act.isValid);

			act.syncObject = new int[keysCount];

			DisableToolbox(dataSet, act.syncObject, ref act.isValid);

			ushort replsCount = PrintActivator(dataSet, ref act.isValid);

			// A count of 2 yields four integers, that is, two pairs.
			act.colorCount = new int[replsCount * 2];

			DisableToolbox(dataSet, act.colorCount, ref act.isValid);

			return act;
		}
	}

}
