/*
 * A DialogManager subclass that draws no glyphs of its own: ExitPackage returns null and
 * UpdateResource returns -1 for every name. It supplies a font matrix, a font box of {0,0,1,1},
 * and a one-entry encoding table array. It also keeps a map from index to decoded font file
 * streams, which ChangeSymbol fills from a font descriptor and ViewToolbar reads back.
 */
using UIKit;
using CoreGraphics;
using Foundation;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ConnectionService:DialogManager
	{
		private Dictionary<int, MivaFen.Core.PdfStream>
		fontList;

		private PdfMatrix
		fontMatrix;

		private double[] fontBox;

		private OtfEncodingRecordTable[]
		encodingTables;
		
		internal ConnectionService()
		{
			firstUserData = TextFileResolver.rootSession;

			fontMatrix =
				new PdfMatrix();

			fontBox =
				new double[] {0, 0, 1, 1};
			
			fontList =
				new Dictionary<int, MivaFen.Core.PdfStream>();

			// The array's single element stays null.
			encodingTables =
				new OtfEncodingRecordTable[1];
		}
		
		internal PdfMatrix
		CleanOutline
		{
			get{ return fontMatrix; }
			set{ fontMatrix = value; }
		}
		
		internal double[]
		ViewCondition
		{
			get{ return fontBox; }
			set{ fontBox = value; }
		}
		
		internal override
		OtfEncodingRecordTable[] DeleteQueue
		{
			get
			{
				return encodingTables;
			}
		}

		/// <summary>
		/// Returns null for any index that ChangeSymbol never filled.
		/// </summary>
		internal
		MivaFen.Core.PdfStream
		ViewToolbar(int
		fontIndex)
		{
			MivaFen.Core.PdfStream
			pdfFontFileStream = null;

			if (fontList.ContainsKey(fontIndex))
			{
				pdfFontFileStream =
					fontList[fontIndex];
			}

			return
				pdfFontFileStream;
		}

		internal
		override int GenerateRegistry(int charCode)
		{
			if (charCode ==
				0xF000)
			{
				charCode = 0;
			}

			return
				charCode;
		}

		protected override
		GlyphDefinition
		ExitPackage(int
		glyphIndex, double
		fontSize, ExtensibleGraphicPath path)
		{
			return
				null;
		}

		internal
		override int
		UpdateResource(string
		glyphName)
		{
			return
				-1;
		}

		/// <summary>
		/// For each non-null entry of propStorePosition, the descriptor key is
		/// AddinLayout.EditConnection(1) followed by that entry. When the key holds a stream, its
		/// decoded stream is stored under the entry's index; otherwise any earlier stream for that
		/// index is kept.
		/// </summary>
		internal
		void
		ChangeSymbol(PdfCosDictionary
		fontDescriptor)
		{
			for (int
				i = 0; i < propStorePosition.Length; i++)
			{
				if (propStorePosition[i] != null)
				{
					PdfCosStream
					fontFileStream =
						fontDescriptor[AddinLayout.EditConnection(1) +
						propStorePosition[i]] as
						MivaFen.Core.Cos.PdfCosStream;

					if (fontFileStream != null)
					{
						fontList[i] =
							fontFileStream.DecodedStream;
					}
				}
			}
		}
	}
}
