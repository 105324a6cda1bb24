/*
 * Keeps a table of decoded streams by index, a matrix, a four-number array with defaults, and
 * fixed fallback answers for the inherited lookups. EditStub fills the stream table and
 * AttachContext reads it back. AttachContext therefore returns null for any index EditStub has not
 * stored.
 */
namespace MivaFen.Render.Mono
{
	using System.Collections.Generic;

	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	internal class SolutionContext : ViewHelper
	{
		private Dictionary<int, PdfStream> rootManager;

		private PdfMatrix keywordsSet;

		private double[] categoryEnabled;

		private OtfEncodingRecordTable[] reasonCount;
		internal SolutionContext()
		{
			timerList = IconProvider.rootSession;

			keywordsSet = new PdfMatrix();
			// This holds {0, 0, 1, 1} until DeployCommand replaces it.
			categoryEnabled = new double[] { 0, 0, 1, 1 };

			rootManager = new Dictionary<int, PdfStream>();
			reasonCount = new OtfEncodingRecordTable[1];
		}
		internal PdfMatrix CleanTreeNode
		{
			get { return keywordsSet; }
			set { keywordsSet = value; }
		}
		internal double[] DeployCommand
		{
			get { return categoryEnabled; }
			set { categoryEnabled = value; }
		}
		internal override OtfEncodingRecordTable[] ConnectStub
		{
			get { return reasonCount; }
		}
		internal PdfStream AttachContext(int propStoreAvailable)
		{
			PdfStream stream = null;
			if (rootManager.ContainsKey(propStoreAvailable))
			{
				stream = rootManager[propStoreAvailable];
			}
			return stream;
		}
		internal override int CopyXmlFile(int propStoreAvailable)
		{
			// 0xF000 maps to 0; any other value passes through unchanged.
			if (propStoreAvailable == 0xF000)
			{
				propStoreAvailable = 0;
			}
			return propStoreAvailable;
		}
		protected override GlyphDefinition ExtractAddin(int propStoreAvailable, double handlerEnabled, ExtensibleGraphicPath logDisposed)
		{
			return null;
		}
		internal override int ExtractBuilder(string propStoreAvailable)
		{
			return -1;
		}
		internal void EditStub(PdfCosDictionary propStoreAvailable)
		{
			for (int index = 0; index < rootWrapper.Length; ++index)
			{
				if (rootWrapper[index] != null)
				{
					// The key joins a ToolboxSettings string to the entry. Only PdfCosStream
					// values are stored, and each replaces any earlier stream for that index.
					PdfCosStream cosStream = propStoreAvailable[ToolboxSettings.CloneLine(41059) + rootWrapper[index]] as PdfCosStream;
					if (cosStream != null)
					{
						rootManager[index] = cosStream.DecodedStream;
					}
				}
			}
		}
	}
}
