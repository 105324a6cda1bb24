/*
 * Keeps per-font data for a ControlEditor subclass: a PdfMatrix, a four-number array and decoded
 * streams stored by index. InsertAssistant fills the stream map from an encoding dictionary, and
 * ProcessView reads it back. ProcessContext always returns null and ChangeTreeNode always returns
 * -1.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ConfigInfo: ControlEditor
	{

		private Dictionary<int, PdfStream> decryptedSymbolStreams;
		private PdfMatrix transformMatrix;
		private double[] fontMatrix;
		

		private OtfEncodingRecordTable[] hashTables;
		
		internal ConfigInfo()
		{
			activeQuery = NetworkInvoker.optionsCollection;
			transformMatrix = new PdfMatrix();
			fontMatrix = new double[] { 0, 0, 1, 1 };
			decryptedSymbolStreams = new Dictionary<int, PdfStream>();
			
			// A one-slot array whose only element stays null; RemoveAssembly returns this same
			// array.
			hashTables = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix UncheckAspect
		{
			get { return transformMatrix; }
			set { transformMatrix = value; }
		}

		internal double[] OrderIcon
		{
			get { return fontMatrix; }
			set { fontMatrix = value; }
		}

		internal override OtfEncodingRecordTable[] RemoveAssembly
		{
			get { return hashTables;}
		}

		internal PdfStream ProcessView(int index)
		{
			PdfStream s = null;
			if (decryptedSymbolStreams.ContainsKey(index))
			{
				s = decryptedSymbolStreams[index];
			}

			return s;
		}

		internal override int FormatCondition(int code)
		{
			// Code 0xF000 maps to 0, and every other code passes through unchanged.
			if (code == 0xF000) code = 0;
			return code;
		}
		
		protected override GlyphDefinition ProcessContext(int i, double width, ExtensibleGraphicPath glyfData)
		{
			return null;
		}

		internal override int ChangeTreeNode(string name)
		{
			return -1;
		}

		
		internal void InsertAssistant(PdfCosDictionary encoding)
		{
			for (int i = 0; i < propStoreLength.Length; i++)
			{
				if (propStoreLength[i] != null)
				{
					// The key is ConfigStream.SplitClient(1) followed by the entry; only
					// PdfCosStream values are kept, so a missing key or another object type leaves
					// index i without an entry, and ProcessView then returns null for it.
					PdfCosStream glyphsDictionary = encoding[ConfigStream.SplitClient(1) + propStoreLength[i]] as PdfCosStream;
					if (glyphsDictionary != null)
					{
						decryptedSymbolStreams[i] = glyphsDictionary.DecodedStream;
					}
				}
			}
		}
	}
}
