/*
 * Serves as a QueueProvider that supplies no outlines of its own: SelectNode returns null and
 * RegisterToolbar returns -1. It keeps a matrix, a four-value array that starts at 0, 0, 1, 1, and
 * a map from code positions to decoded PDF streams. ListToolbox fills that map from a PDF
 * dictionary, and ShowPane returns null for a position until ListToolbox has stored a stream
 * there.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	internal class MenuItemInfo : QueueProvider
	{
		private Dictionary<int, PdfStream> namesInitialized;

		private PdfMatrix captionEnabled;

		private double[] logInstance;

		private OtfEncodingRecordTable[] parentWrapper;

		internal PdfMatrix InsertCondition
		{
			get
			{
				return captionEnabled;
			}
			set
			{
				captionEnabled = value;
			}
		}

		internal double[] ClearGroup
		{
			get
			{
				return logInstance;
			}
			set
			{
				logInstance = value;
			}
		}

		internal override OtfEncodingRecordTable[] OpenBitmap => parentWrapper;

		internal MenuItemInfo()
		{
			fontHandle = ConfigService.childName;
			captionEnabled = new PdfMatrix();
			logInstance = new double[4]
			{
				0.0,
				0.0,
				1.0,
				1.0
			};
			namesInitialized = new Dictionary<int, PdfStream>();
			parentWrapper = new OtfEncodingRecordTable[1];
		}

		internal PdfStream ShowPane(int generator)
		{
			PdfStream result = null;
			if (namesInitialized.ContainsKey(generator))
			{
				result = namesInitialized[generator];
			}
			return result;
		}

		internal override int ClearSelection(int generator)
		{
			// The value 61440 is mapped to 0, and every other code is returned unchanged.
			if (generator == 61440)
			{
				generator = 0;
			}
			return generator;
		}

		protected override GlyphDefinition SelectNode(int generator, double currentManager, ExtensibleGraphicPath parentAddress)
		{
			return null;
		}

		internal override int RegisterToolbar(string generator)
		{
			return -1;
		}

		internal void ListToolbox(PdfCosDictionary generator)
		{
			// The index i in valuesID becomes the key in namesInitialized. Null names are skipped,
			// and so are entries that are missing or are not streams, which leaves any earlier
			// stream for that index in place.
			for (int i = 0; i < valuesID.Length; i++)
			{
				if (valuesID[i] != null)
				{
					PdfCosStream pdfCosStream = generator[ConditionSet.ShowStub(1) + valuesID[i]] as PdfCosStream;
					if (pdfCosStream != null)
					{
						namesInitialized[i] = pdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
