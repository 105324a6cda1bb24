/*
 * Decodes a byte string into glyphs with a SymbolSettings table built from
 * ReferenceFactory.SelectSymbol(618623). That table is shared through one instance, which
 * ChangeDomain creates on first read.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Xamarin.Android
{
	class ConnectionSettings : StubDictionary
	{
		private SymbolSettings keywords;
		private static ConnectionSettings generatorCount;

		internal ConnectionSettings()
		{
			this.keywords = SymbolSettings.OrderQueue(ReferenceFactory.SelectSymbol(618623));
		}

		internal static ConnectionSettings ChangeDomain
		{
			get
			{
				if (ConnectionSettings.generatorCount == null)
					ConnectionSettings.generatorCount = new ConnectionSettings();
				return ConnectionSettings.generatorCount;
			}
		}

		internal override List<PdfTextGlyph> SelectNode(byte[] currentWindow)
		{
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
			int index = 0;
			while (index < currentWindow.Length)
			{
				int length;
				// The table reports how many bytes the code at index took, and index then advances
				// by exactly that amount.
				int code = this.keywords.ProcessXmlFile(currentWindow, index, out length);
				int unicode = this.keywords.ToggleDisk(code);
				PdfTextGlyph glyph = new PdfTextGlyph();
				glyph.ConnectStub = code;
				// A mapping of -1 leaves the glyph's text empty while its code is still kept.
				glyph.Text = unicode == -1 ? "" : ((char)unicode).ToString();
				glyphs.Add(glyph);
				index += length;
			}
			return glyphs;
		}
	}
}
