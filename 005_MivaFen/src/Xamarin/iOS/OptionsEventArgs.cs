/*
 * Wraps text and a font in a ViewDictionary and presents it as a PDF text line. The text, its
 * width and the ending test all come from that object, and writing is passed to its
 * ResolveReference.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class OptionsEventArgs : MivaFen.Graphics.Text.PdfTextLine
	{
		ViewDictionary shapedText;

		internal OptionsEventArgs(string text, MivaFen.Graphics.PdfFont font, MivaFen.Graphics.PdfVisualRectangle bounds)
			: base(bounds)
		{
			this.shapedText = new ViewDictionary(text, font);
		}

		public override string Text
		{
			get
			{
				return this.shapedText.ShowDatabase;
			}
		}

		internal override double RebuildAddin
		{
			get
			{
				// Measures the text with trailing whitespace removed.
				return this.shapedText.LoadNetwork.RemoveBitmap(this.shapedText.ShowDatabase.TrimEnd());
			}
		}

		internal override bool RebuildTextFile
		{
			get
			{
				// True when the text ends with either of two strings from MethodContext.
				return (this.Text.EndsWith(MivaFen.Xamarin.iOS.MethodContext.EditConnection(74684)) || this.Text.EndsWith(MivaFen.Xamarin.iOS.MethodContext.EditConnection(24919)));
			}
		}

		internal override void RegisterAssembly(System.IO.Stream stream, byte[] buffer, byte[] numberBuffer, double fontSize)
		{
			bool written = this.shapedText.ResolveReference(stream, buffer, numberBuffer, fontSize);
		}
	}
}
