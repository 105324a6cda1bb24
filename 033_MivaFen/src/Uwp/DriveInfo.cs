/*
 * Base text run that holds a string, a font, a text direction (left to right by default) and a
 * kind value from ActivatorTable. The virtual trim, measure, wrap, write and split methods do
 * nothing here and return 0.0, null or false until a subclass overrides them. ShowPlugin is the
 * factory: it checks the font and picks DialogProvider or CommandSite.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class DriveInfo
	{
		/// <summary>
		/// Kind of run; CommandSite uses it to mark word runs and separator runs.
		/// </summary>
		protected ActivatorTable picture;
		protected PdfTextDirection faxData;
		protected string inputContext;
		protected PdfFont rawDataEditor;

		protected DriveInfo(string webData, PdfFont pdfFont)
		{
			inputContext = webData;
			rawDataEditor = pdfFont;
			faxData = PdfTextDirection.LeftToRight;
		}

		internal ActivatorTable UnregisterStub
		{
			get { return picture; }
			set { picture = value; }
		}

		/// <summary>
		/// True only for the two kinds CommandSite gives to space and newline runs.
		/// </summary>
		internal bool ReduceComponent => picture == ActivatorTable.versionID || picture == ActivatorTable.lastData;

	    internal PdfTextDirection SortImage
		{
			get { return faxData; }
			set { faxData = value; }
		}

		internal string UncheckAssembly => inputContext;

	    internal PdfFont RebuildAssembly => rawDataEditor;

	    internal virtual void Allocate(char[] characters)
		{
		}

		internal virtual void RemoveProject(char[] characters)
		{
		}

		internal virtual double ClearStub(bool spaceAndTrimAtTheEnd)
		{
			return 0.0;
		}

		internal virtual PdfTextLineCollection SelectBitmap(PdfStringLayoutOptions options)
		{
			return null;
		}

		internal virtual bool SelectLine(Stream outputStream, byte[] tempBuffer, byte[] temp2, double lineWidth)
		{
			return false;
		}

		internal virtual List<DriveInfo> ExtractResource()
		{
			return null;
		}

		/// <summary>
		/// Throws on a null font; the choice of run type depends only on the font's EnableXmlFile
		/// flag.
		/// </summary>
		internal static DriveInfo ShowPlugin(string text, PdfFont font, PdfTextDirection textDirection)
		{
			if (font == null)
				throw new System.ArgumentNullException("font cannot be null.");

			if (CleanServer(text, font))
				return new DialogProvider(text, font, textDirection);
			return new CommandSite(text, font);
		}

		/// <summary>
		/// The text argument is not consulted; only the font decides.
		/// </summary>
		internal static bool CleanServer(string text, PdfFont font) => font.EnableXmlFile;

	    public override string ToString() => UncheckAssembly;
	}
}
