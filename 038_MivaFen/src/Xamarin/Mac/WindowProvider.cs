/*
 * Base type for font-bound text providers. It stores an identifier, a PdfFont and a text
 * direction, and its virtual shaping, layout and writing methods return do-nothing defaults: no
 * action, zero width, a null layout or false. The protected constructor means instances come only
 * from derived types, and Create chooses between them.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class WindowProvider
    {

        protected PdfTextDirection m_direction;
        protected string m_id;
        protected PdfFont m_font;

        #region Constructors

        protected WindowProvider(string id, PdfFont font)
        {
            m_id = id;
            m_font = font;
            m_direction = PdfTextDirection.LeftToRight;
        }

        #endregion
        
        #region Properties

        internal PdfTextDirection Direction
        {
            get
            {
                return m_direction;
            }
            set
            {
                m_direction = value;
            }
        }

        internal string ID
        {
            get
            {
                return m_id;
            }
        }

        internal PdfFont Font
        {
            get
            {
                return m_font;
            }
        }

        #endregion

        #region Methods

        internal virtual void GetGlyphs( char[] text)
        {

        }

        internal virtual void ReverseText( char[] text)
        {

        }

        internal virtual void ArabicShape(TemplateManager info)
        {

        }

        internal virtual double GetLigaturesWidth()
        {
            return 0.0;
        }

        internal virtual PdfTextLineCollection Layout(PdfStringLayoutOptions options)
        {
            return null;
        }

        internal virtual bool WriteText(Stream stream, byte[] bytes, byte[] hexBytes, double bits)
        {
            return false;
        }

        internal virtual void WriteText(Stream stream, byte[] bytes, byte[] hexBytes, string text, PdfTextRenderingMode mode, double size, double lineHeight, double imageData)
        {

        }

        #endregion
        
        #region Static Methods

        internal static WindowProvider Create(string id, PdfFont font, PdfTextDirection direction)
        {
            // A null font fails here, before AddFunction or any provider constructor sees it.
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            // When AddFunction accepts this id and font, the provider is built from BuilderSite's
            // ClearImage result plus the requested direction. Otherwise a VectorSettings is built
            // from the id and font alone, and the direction argument is not passed to it.
            if (TemplateManager.AddFunction(id, font))
            {               
                    return new ProjectInfo(new BuilderSite(id, font, direction).ClearImage(), direction);
            }
            else
            {
                return new VectorSettings(id, font);
            }
        }

        #endregion
    }
}
