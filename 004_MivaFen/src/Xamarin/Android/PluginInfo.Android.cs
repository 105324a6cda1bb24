/*
 * Same glyph decoding as ConnectionSettings, but with the table from
 * ReferenceFactory.SelectSymbol(618592). ChangeDomain creates one instance on first read and
 * returns that one afterwards.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Xamarin.Android
{
	class PluginInfo : StubDictionary
	{
		private SymbolSettings colorSet;
		private static PluginInfo generatorCount;

		internal PluginInfo()
		{
			this.colorSet = SymbolSettings.OrderQueue(ReferenceFactory.SelectSymbol(618592));
		}

		internal static PluginInfo ChangeDomain
		{
			get
			{
				if (PluginInfo.generatorCount == null)
					PluginInfo.generatorCount = new PluginInfo();
				return PluginInfo.generatorCount;
			}
		}

		internal override List<PdfTextGlyph> SelectNode(byte[] currentWindow)
		{
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
			int index = 0;
			while (index < currentWindow.Length)
			{
				int length;
				// Each step yields one code and the byte length it used, so a multi-byte code
				// becomes a single glyph.
				int code = this.colorSet.ProcessXmlFile(currentWindow, index, out length);
				int unicode = this.colorSet.ToggleDisk(code);
				PdfTextGlyph glyph = new PdfTextGlyph();
				glyph.ConnectStub = code;
				// A value of -1 means no Unicode mapping and gives empty text.
				glyph.Text = unicode == -1 ? "" : ((char)unicode).ToString();
				glyphs.Add(glyph);
				index += length;
			}
			return glyphs;
		}
	}
}
