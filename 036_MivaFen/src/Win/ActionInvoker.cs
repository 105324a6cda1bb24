/*
 * Serves as the base for text segments that hold a string, a font and a text direction. It offers
 * no-op virtual hooks for trimming, measuring, line layout and stream output, which subclasses
 * override. The static PrintOutline picks the concrete kind: text that the StreamConverter check
 * accepts is shaped by XmlFileOptions and split into segments for an XmlFileStream, and other text
 * goes to a ViewDictionary.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
namespace MivaFen.Win
{
	internal class ActionInvoker
	{
		protected MivaFen.Graphics.Text.PdfTextDirection activeMessage;
		protected string nextReason;
		protected MivaFen.Graphics.PdfFont activeLock;
		protected ActionInvoker(string text, MivaFen.Graphics.PdfFont font)
		{
			this.nextReason = text;
			activeLock = font;
			// Direction starts left-to-right; only the ViewFunction setter changes it afterwards.
			this.activeMessage = PdfTextDirection.LeftToRight;
		}
		internal MivaFen.Graphics.Text.PdfTextDirection ViewFunction
		{
			get
			{
				return activeMessage;
			}
			set
			{
				activeMessage = value;
			}
		}
		internal string ProcessTeltanex
		{
			get
			{
				return nextReason;
			}
		}
		internal MivaFen.Graphics.PdfFont UpdateBitmap
		{
			get
			{
				return activeLock;
			}
		}
		internal virtual void GeneratePane(char[] trimChars)
		{
		}
		internal virtual void RemoveFunction(char[] trimChars)
		{
		}
		internal virtual void FindFunction(StreamConverter segment)
		{
		}
		internal double ExtractOutline()
		{
			// Convenience overload that passes no widths and asks for trailing content to be
			// included.
			return ExtractOutline((double[])null, true);
		}
		internal virtual double ExtractOutline(double[] widths, bool includeTrailing)
		{
			return 0d;
		}
		internal virtual MivaFen.Graphics.Text.PdfTextLineCollection ConnectToolbox(MivaFen.Graphics.PdfStringLayoutOptions options)
		{
			return null;
		}
		internal virtual MivaFen.Graphics.Text.PdfTextLine DisconnectControl()
		{
			return null;
		}
		internal virtual bool TestProcess(System.IO.Stream stream, byte[] buffer, byte[] scratch, double width)
		{
			return false;
		}
		internal virtual void ExitStub(System.IO.Stream stream, byte[] buffer, byte[] scratch, string text, MivaFen.Graphics.Text.PdfTextRenderingMode renderingMode, double x, double[] widths, double y, double scale)
		{
		}
		internal static ActionInvoker PrintOutline(string text, MivaFen.Graphics.PdfFont font, MivaFen.Graphics.Text.PdfTextDirection direction)
		{
			// A null font is rejected before the StreamConverter check, which takes the font as an
			// argument.
			if (font == null)
			{
				throw new System.ArgumentNullException(ImageEditor.HideConnection(81766));
			}
			if (StreamConverter.DisconnectIcon(text, font))
			{
				return new XmlFileStream(new XmlFileOptions(text, font, direction).ExtractOutline(), direction);
			}
			return new ViewDictionary(text, font);
		}
	}
}
