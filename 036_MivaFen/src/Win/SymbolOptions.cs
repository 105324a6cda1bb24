/*
 * Base for a piece of text tied to a font, a direction and a kind. Its static ResolveSelection
 * picks the subclass: XmlFileSite when the font's SelectDisk is set, otherwise ImageManager. Its
 * virtual trim, width, line and split members do nothing here, or return 0, false or null, and
 * subclasses override them.
 */
namespace MivaFen.Win
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;

	internal class SymbolOptions
	{
		internal MenuSerializer DisconnectImage
		{
			get
			{
				return keywordsID;
			}
			set
			{
				keywordsID = value;
			}
		}

		internal bool AttachBuilder
		{
			get
			{
				// True for the two kinds that XmlFileSite.EditOptions gives its separator symbols:
				// emptyValue when the glyph code is 32, otherwise handlerCollection.
				return DisconnectImage == MenuSerializer.emptyValue || DisconnectImage == MenuSerializer.handlerCollection;
			}
		}

		internal PdfTextDirection IncreaseTemplate
		{
			get
			{
				return lastCaption;
			}
			set
			{
				lastCaption = value;
			}
		}
		
		internal string ShowPage
		{
			get
			{
				return lineAvailable;
			}
		}
		internal PdfFont QuoteMethod
		{
			get
			{
				return nextMessage;
			}
		}

		internal virtual void JoinPage(char[] trimChars)
		{

		}
		internal virtual void QuotePage(char[] trimChars)
		{

		}
		internal virtual double TestStream(bool includeSpacing)
		{
			return 0;
		}
		internal virtual PdfTextLineCollection ExitNode(PdfStringLayoutOptions layoutOptions)
		{
			return null;
		}
		internal virtual bool RegisterDialog(Stream stream, byte[] prefix, byte[] suffix, double spacing)
		{
			return false;
		}
		internal virtual List<SymbolOptions> EditOptions()
		{
			return null;
		}

		/// <summary>
		/// Only font is checked for null; text is passed on unchecked.
		/// </summary>
		internal static SymbolOptions ResolveSelection(string text, PdfFont font, PdfTextDirection direction)
		{
			if (font == null)
			{
				throw new ArgumentNullException(DomainContext.RebuildFunction(81450));
			}
			if (ClearTemplate(text, font))
			{
				return new XmlFileSite(text, font, direction);
			}
			return new ImageManager(text, font);
		}
		internal static bool ClearTemplate(string text, PdfFont font)
		{
			// The text argument is ignored; the choice rests only on the font.
			return font.SelectDisk;
		}

		protected MenuSerializer keywordsID;
		protected PdfTextDirection lastCaption;
		protected string lineAvailable;
		protected PdfFont nextMessage;

		protected SymbolOptions(string text, PdfFont font)
		{
			lineAvailable = text;
			nextMessage = font;
			// XmlFileSite overwrites this default right after the base constructor runs.
			lastCaption = PdfTextDirection.LeftToRight;
		}

		public override string ToString()
		{
			return ShowPage;
		}
	}
}
