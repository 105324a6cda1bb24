/*
 * Base for a piece of text bound to a font, holding the text, the font, a FormList tag and a
 * direction that starts left-to-right. PrintCommand chooses the subclass. The virtual members here
 * do nothing and return 0, null or false unless a subclass overrides them.
 */
namespace MivaFen.Xamarin.Android
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using MivaFen.Core;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;

	internal class ProcessDesigner
	{
		protected FormList properties;
		protected PdfTextDirection direction;
		protected String text;
		protected PdfFont font;

		protected ProcessDesigner(String text, PdfFont font)
		{
			// The tag is not set here; MethodCollection assigns it in its own constructor.
			this.text = text;
			this.font = font;
			this.direction = PdfTextDirection.LeftToRight;
		}

		internal FormList OpenReference
		{
			get { return properties; }
			set { properties = value; }
		}
		/// <summary>
		/// True when the tag is FormList.font, as MethodCollection.RebuildToolbar sets on space
		/// pieces, or FormList.rootContainer.
		/// </summary>
		internal Boolean SortContext { get { return properties == FormList.font || properties == FormList.rootContainer; } }
		internal PdfTextDirection SearchView { get { return direction; } set { direction = value; } }
		internal String AttachAspect { get { return text; } }
		internal PdfFont SplitTeltanex { get { return font; } }

		internal virtual void NavigateRegistry(char[] chars) { /*do nothing*/ }
		internal virtual void RemoveStream(char[] chars) { /*do nothing*/ }
		internal virtual Double SplitTextFile(Boolean charSpacing) { return 0.0; }
		internal virtual PdfTextLineCollection AttachDatabase(PdfStringLayoutOptions layoutOptions) { return null; }
		internal virtual Boolean ExtractMethod(Stream stream, byte[] c1, byte[] c2, Double kerning) { return false; }
		internal virtual List<ProcessDesigner> RebuildToolbar() { return null; }

		internal static ProcessDesigner PrintCommand(String text, PdfFont font, PdfTextDirection textDirection)
		{
			if (font == null)
				throw new ArgumentNullException(FunctionResolver.OpenNode(81632));
			// The choice rests only on the font's AllocateDevice flag, since SortCommand ignores
			// the text. The requested direction reaches only NodeTree.
			if (SortCommand(text, font))
				return new NodeTree(text, font, textDirection);
			return new MethodCollection(text, font);
		}

		internal static Boolean SortCommand(String text, PdfFont font)
		{
			return font.AllocateDevice;
		}

		public override String ToString()
		{
			return AttachAspect;
		}
	}
}
