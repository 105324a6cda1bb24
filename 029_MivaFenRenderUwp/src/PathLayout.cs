/*
 * Holds per-font data for the StreamEditor base. It keeps a matrix, a four-number array defaulting
 * to 0, 0, 1, 1 and a one-entry encoding-table array. RemoveBitmap fills a map from name position
 * to decoded stream, which FindEditor reads back. Glyph building and name lookup are left empty,
 * returning null and -1.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	internal class PathLayout : StreamEditor
	{
		private Dictionary<int, PdfStream> containerAvailable;
		private PdfMatrix cancelInitialized;
		private double[] lockList;
		private OtfEncodingRecordTable[] childCaption;

		internal PathLayout()
		{
			propStoreInstance = PaneScope.userDataToken;
			cancelInitialized = new PdfMatrix();
			lockList = new double[]
			{
				0.0,
				0.0,
				1.0,
				1.0
			};
			containerAvailable = new Dictionary<int, PdfStream>();
			childCaption = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix ListDialog
		{
			get
			{
				return cancelInitialized;
			}
			set
			{
				cancelInitialized = value;
			}
		}

		internal double[] ReduceTreeNode
		{
			get
			{
				return lockList;
			}
			set
			{
				lockList = value;
			}
		}

		internal override OtfEncodingRecordTable[] QuoteProcess
		{
			get
			{
				return childCaption;
			}
		}

		/// <summary>
		/// Returns null for an index RemoveBitmap did not fill.
		/// </summary>
		internal PdfStream FindEditor(int activeCategory)
		{
			PdfStream result = null;
			bool flag = containerAvailable.ContainsKey(activeCategory);
			if (flag)
			{
				result = containerAvailable[activeCategory];
			}
			return result;
		}

		/// <summary>
		/// Maps only 61440 to 0; every other code is returned unchanged.
		/// </summary>
		internal override int ClearCommand(int activeCategory)
		{
			bool flag = activeCategory == 61440;
			if (flag)
			{
				activeCategory = 0;
			}
			return activeCategory;
		}

		protected override GlyphDefinition BuildConfig(int activeCategory, double nextLine, ExtensibleGraphicPath manager)
		{
			GlyphDefinition result = null;
			return result;
		}

		internal override int ExtractDeployment(string activeCategory)
		{
			int result = -1;
			return result;
		}

		/// <summary>
		/// Each non-null name in rootNames is looked up with a leading slash, and an entry that is
		/// a stream is stored at that name's position; other entries and null names are skipped.
		/// </summary>
		internal void RemoveBitmap(PdfCosDictionary activeCategory)
		{
			for (int i = 0; i < rootNames.Length; i++)
			{
				string text = rootNames[i];
				bool flag = null != text;
				if (flag)
				{
					string key = "/" + text;
					PdfCosStream pdfCosStream = activeCategory[key] as PdfCosStream;
					bool flag2 = null != pdfCosStream;
					if (flag2)
					{
						containerAvailable[i] = pdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
