using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Mono;

namespace MivaFen.Mono
{
    /// <summary>
    /// Single text item in text file
    /// </summary>
    internal class NetworkScope
    {
        #region Fields

        protected PdfTextDirection _textDirection;
        protected string blanks;
        protected PdfFont tFont;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TextItem class.
        /// </summary>
        /// <param name="blanks">The string contains this TextItem</param>
        /// <param name="font">The PdfFont for this TextItem object</param>
        protected NetworkScope(string blanks, PdfFont font)
        {
            // Left-to-right is the default; ImageQueue sets its own direction afterwards.
            this._textDirection = PdfTextDirection.LeftToRight;
            this.blanks = blanks;
            this.tFont = font;
        }

        #endregion Constructors

        #region Properties

        /// <param name="value">The PdfTextDirection to set</param>
        internal PdfTextDirection ReplaceGroup
        {
            get { return this._textDirection; }
            set { this._textDirection = value; }
        }

        internal string ResolveActivity
        {
            get { return blanks; }
        }

        internal PdfFont UncheckGroup
        {
            get { return this.tFont; }
        }

        #endregion Properties

        #region Methods

        internal virtual void AddOutline(char[] blanks)
        { }
        
        internal virtual void ListPage(char[] blanks)
        { }
        
        internal virtual void DisconnectFile(PackageSet tItem)
        { }

        /// <summary>
        /// This passes no widths and atHome set to true.
        /// </summary>
        internal double DisposeMethod()
        {
            return this.DisposeMethod(null, true);
        }
        
        internal virtual double DisposeMethod(double[] width, bool atHome)
        {
            return 0.00;
        }

        internal virtual PdfTextLineCollection SelectTreeNode(
            PdfStringLayoutOptions options)
        {
            return null;
        }

        internal virtual PdfTextLine UncheckNode()
        {
            return null;
        }

        internal virtual bool DeleteNode(System.IO.Stream writer, byte[] textColorCS, byte[] textColorCR,
            double lineWidth)
        {
            return false;
        }

        internal virtual void CloneTextFile(System.IO.Stream writer, byte[] textColorCS, byte[] textColorCR,
            string fontName,
            PdfTextRenderingMode textMode, double charSpacing, double[] textColor,
            double size, double hScale)
        {

        }


        /// <summary>
        /// Create an object of TextItem type depending on the blanking of the string
        /// </summary>
        /// <param name="chunk">The string to create the object from</param>
        /// <param name="font">The PdfFont object</param>
        /// <param name="direction">The text direction</param>
        /// <returns><c>TextItem</c> object</returns>
        internal static NetworkScope FindPlugin(string chunk, PdfFont font,
            PdfTextDirection direction)
        {
            // The font must not be null; the check comes before any string work.
            if (font == null)
                throw new ArgumentNullException(ClientSettings.CloneDirectory(81518));

            // Text that needs the PDF chunk path is shaped, split into words, and wrapped in an
            // ImageQueue; any other text becomes a plain item.
            if (PackageSet.CloneReference(chunk, font))//Pdf chunk
            {
                PaneContext textEngine = new PaneContext(chunk, font, direction);
                return new ImageQueue(textEngine.DisconnectFile(), direction);
            }
            else //text
                return new ActivatorManager(chunk, font);
        }

        #endregion Methods

    }
}
