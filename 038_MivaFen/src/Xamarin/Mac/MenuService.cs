/*
 * Base type for a run of text with a font and a direction. The static OrderProcess factory chooses
 * the subclass. Here the virtual members for trimming, appending, measuring, line layout and
 * output do nothing and return 0, null or false, and subclasses keep their state in the protected
 * fields.
 */
using System;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;


namespace MivaFen.Xamarin.Mac
{
    internal class MenuService
    {
        protected PdfTextDirection activeOptions;

        protected string parentFilter;

        /// <summary>
        /// Null for MethodQueue, which passes no font to this constructor, so ClearBookmark returns
        /// null there.
        /// </summary>
        protected PdfFont messageCount;

        protected MenuService(string text, PdfFont font)
        {
            this.parentFilter = text;
            messageCount = font;
            this.activeOptions = PdfTextDirection.LeftToRight;
        }

        internal PdfTextDirection InsertXmlFile
        {
            get
            {
                return activeOptions;
            }
            set
            {
                activeOptions = value;
            }
        }

        internal string PrintXmlFile
        {
            get
            {
                return parentFilter;
            }
        }

        internal PdfFont ClearBookmark
        {
            get
            {
                return messageCount;
            }
        }

        internal virtual void CheckNode(char[] trimChars)
        {
        }

        internal virtual void OrderMenuItem(char[] trimChars)
        {
        }

        internal virtual void BuildAspect(FileLoader fragment)
        {
        }

        internal double CheckVector()
        {
            return CheckVector(null, true);
        }

        internal virtual double CheckVector(double[] positions, bool measureFlag)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection NavigateGroup(PdfStringLayoutOptions layoutOptions)
        {
            return null;
        }

        internal virtual PdfTextLine FindPane()
        {
            return null;
        }

        internal virtual bool RebuildSolution(System.IO.Stream stream, byte[] prefix, byte[] suffix, double width)
        {
            return false;
        }

        internal virtual void DisableComponent(System.IO.Stream stream, byte[] prefix, byte[] suffix, string fontName, PdfTextRenderingMode renderingMode, double wordSpacing, double[] glyphPositions, double leading, double textRise)
        {
        }

        /// <summary>
        /// A null font throws. When FileLoader.DetachQueue accepts the text and font, an
        /// AssistantTree built with the given direction produces the fragment list, which a
        /// MethodQueue then wraps. Otherwise the text becomes a single ControlStream, whose
        /// direction stays LeftToRight whatever direction was passed.
        /// </summary>
        internal static MenuService OrderProcess(string text, PdfFont font, PdfTextDirection direction)
        {
            if (font == null)
            {
                throw new ArgumentNullException(TreeNodeService.ClearVector(82284));
            }
            if (FileLoader.DetachQueue(text, font))
            {
                AssistantTree assistantTree = new AssistantTree(text, font, direction);
                return new MethodQueue(assistantTree.CheckVector(), direction);
            }
            return new ControlStream(text, font);
        }
    }
}
