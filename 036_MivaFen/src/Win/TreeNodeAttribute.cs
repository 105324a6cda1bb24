/*
 * Base for laid-out text: holds the text, the font and a direction that starts as left-to-right.
 * It defines virtual layout and writing steps whose defaults do nothing or return 0, null or
 * false. The static factory chooses between a run-based ReferenceDesigner and a FileLayout.
 */
namespace MivaFen.Win {
    using System;
    using System.IO;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;

    // internal class
    internal class TreeNodeAttribute {
        protected PdfTextDirection reasonSet;
        protected string wrapperSet;
        protected PdfFont queryID;
        protected TreeNodeAttribute(string value, PdfFont font) {
            this.wrapperSet = value;
            queryID = font;
            this.reasonSet = PdfTextDirection.LeftToRight;
        }
        internal PdfTextDirection SaveTreeNode {
            get {
                return reasonSet;
            }
            set {
                reasonSet = value;
            }
        }
        internal string ShowStore {
            get {
                return wrapperSet;
            }
        }
        internal  PdfFont DisconnectView {
            get {
                return queryID;
            }
        }
        internal  virtual void SearchQueue(char[] trimChars) {
        }
        internal  virtual void InsertOutline(char[] trimChars) {
        }
        internal  virtual void IncreaseStream(BitmapList run) {
        }
        /// <summary>
        /// Shorthand for the width with no width table and with spacing included.
        /// </summary>
        internal  double ProcessResource() {
            return ProcessResource(null, true);
        }
        internal  virtual double ProcessResource(double[] widths, bool includeSpacing) {
            return 0;
        }
        internal  virtual PdfTextLineCollection DetachPane(PdfStringLayoutOptions layoutOptions) {
            return null;
        }
        internal  virtual PdfTextLine ReplaceEmulator() {
            return null;
        }
        internal virtual bool ReplaceMenuItem(Stream stream, byte[] leadBytes, byte[] trailBytes, double offset) {
            return false;
        }
        internal virtual void PublishDatabase(Stream stream, byte[] leadBytes, byte[] trailBytes, string fontName, PdfTextRenderingMode renderingMode, double spacing, double[] widths, double offsetX, double offsetY) {
        }
        /// <summary>
        /// A null font throws ArgumentNullException before the text is examined. When
        /// BitmapList.ListFile accepts the text and font, BitmapInfo splits the text into runs in
        /// the given direction. Otherwise a FileLayout is returned, and the direction is not passed
        /// to it.
        /// </summary>
        internal static TreeNodeAttribute DisconnectClient(string text, PdfFont font, PdfTextDirection direction) {
            if (font == null) {
                throw new ArgumentNullException(ProcessAttribute.JoinLine(81766));
            }
            if (BitmapList.ListFile(text, font)) {
                return new ReferenceDesigner(new BitmapInfo(text, font, direction).ProcessResource(), direction);
            }
            return new FileLayout(text, font);
        }
    }
}
