/*
 * Base for text runs, holding the text, the font and a direction that starts left-to-right. Its
 * virtual members do nothing or return 0, null or false, so a derived class supplies real behavior
 * by overriding them. EnablePath is the factory that picks which derived run to create for a given
 * text and font.
 */
using System;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Base class for a run of text drawn with a font.
    /// </summary>
    class DomainCollection
    {
        protected PdfTextDirection urlList;

        protected string colorHeader;

        protected PdfFont propStoreAvailable;

        protected DomainCollection(string text, PdfFont font)
        {
            this.colorHeader = text;
            this.propStoreAvailable = font;
            this.urlList = PdfTextDirection.LeftToRight;
        }

        internal PdfTextDirection ChangeDialog { get { return urlList; } set { urlList = value; } }

        internal string EditRegistry { get { return colorHeader; } }

        internal PdfFont FormatRegistry { get { return propStoreAvailable; } }

        internal virtual void SortBookmark(char[] chars)
        {
        }

        internal virtual void ListBitmap(char[] chars)
        {
        }

        internal virtual void SearchAspect(SymbolTable item)
        {
        }

        internal double DisconnectPage()
        {
            // Passes null values and true, so every call through this overload reaches the
            // override with the same arguments.
            return DisconnectPage(null, true);
        }

        internal virtual double DisconnectPage(double[] values, bool flag)
        {
            return 0d;
        }

        internal virtual PdfTextLineCollection AllocateStub(PdfStringLayoutOptions options)
        {
            return null;
        }

        internal virtual PdfTextLine UncheckPlugin()
        {
            return null;
        }

        internal virtual bool QuoteMethod(Stream stream, byte[] prefix, byte[] suffix, double fontSize)
        {
            return false;
        }

        internal virtual void AllocateProject(Stream stream, byte[] prefix, byte[] suffix, string text, PdfTextRenderingMode renderingMode, double fontSize, double[] matrix, double characterSpacing, double wordSpacing)
        {
        }

        internal static DomainCollection EnablePath(string text, PdfFont font, PdfTextDirection direction)
        {
            // A null font is rejected before SymbolTable.BatchBuildServer sees it.
            if (font == null)
            {
                throw new ArgumentNullException(CommanselneNoer.TestPartition(81675));
            }
            // When the check passes, the text first becomes a LineInfo with the given direction,
            // and its DisconnectPage result is wrapped together with that direction. Otherwise the
            // direction argument is not passed on, and the run is built from the text and font
            // alone.
            if (SymbolTable.BatchBuildServer(text, font))
            {
                return new TreeNodeResolver(new LineInfo(text, font, direction).DisconnectPage(), direction);
            }
            return new RegistrySettings(text, font);
        }
    }
}
