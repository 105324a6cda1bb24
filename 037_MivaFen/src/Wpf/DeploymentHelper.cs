/*
 * Holds a string, a PdfFont and a text direction, and defines overridable hooks for measuring,
 * laying out and writing that text; here each hook does nothing or returns 0, null or false. The
 * static DeleteFile factory checks the font and asks StreamList.DetachDomain about the string and
 * font. It then returns either a ConnectionEditor built from an XmlFileConverter's result and the
 * given direction, or a BitmapEventArgs built from the string and font.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class DeploymentHelper
    {
        #region Protected Fields

        protected PdfTextDirection activeCancel;
        protected string optionsHandle;
        protected PdfFont handlerToken;

        #endregion Protected Fields

        #region Protected Constructors

        /// <summary>
        /// The string parameter is stored in optionsHandle and the font in handlerToken. The
        /// direction starts as LeftToRight and changes only through QuoteBuilder.
        /// </summary>
        protected DeploymentHelper(string activeCancel, PdfFont optionsHandle)
        {
            this.optionsHandle = activeCancel;
            this.handlerToken = optionsHandle;
            this.activeCancel = PdfTextDirection.LeftToRight;
        }

        #endregion Protected Constructors

        #region Internal Properties

        internal PdfTextDirection QuoteBuilder
        {
            set
            {
                this.activeCancel = value;
            }
            get
            {
                return this.activeCancel;
            }
        }

        internal string UnregisterProcess
        {
            get
            {
                return this.optionsHandle;
            }
        }

        internal PdfFont ExtractIcon
        {
            get
            {
                return this.handlerToken;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal virtual void DeleteConnection(char[] activeCancel)
        {
        }

        internal virtual void OrderAssistant(char[] activeCancel)
        {
        }

        internal virtual void PrintResource(StreamList activeCancel)
        {
        }

        /// <summary>
        /// Calls the two-argument overload with a null array and true; in this base class that
        /// overload returns 0.
        /// </summary>
        internal double AllocateContext()
        {
            return this.AllocateContext(null, true);
        }

        internal virtual double AllocateContext(double[] activeCancel, bool optionsHandle)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection LoadView(PdfStringLayoutOptions activeCancel)
        {
            return null;
        }

        internal virtual PdfTextLine FormatResource()
        {
            return null;
        }

        internal virtual bool JoinNode(Stream activeCancel, byte[] optionsHandle, byte[] handlerToken, double dataCount)
        {
            return false;
        }

        internal virtual void ChangeActivity(Stream activeCancel, byte[] optionsHandle, byte[] handlerToken, string dataCount, PdfTextRenderingMode managerDisposed, double currentGenerator, double[] rootKeywords, double uriInstance, double lineLength)
        {
        }

        /// <summary>
        /// Throws ArgumentNullException for a null font, while a null string is passed on
        /// unchecked. The direction argument is used only on the ConnectionEditor path.
        /// </summary>
        internal static DeploymentHelper DeleteFile(string activeCancel, PdfFont optionsHandle, PdfTextDirection handlerToken)
        {
            if (optionsHandle == null)
            {
                throw new ArgumentNullException(StubEventArgs.RebuildConfig(81359));
            }
            // When DetachDomain returns true, the parameterless AllocateContext result of a new
            // XmlFileConverter is handed to ConnectionEditor together with the direction.
            if (StreamList.DetachDomain(activeCancel, optionsHandle))
            {
                return new ConnectionEditor(new XmlFileConverter(activeCancel, optionsHandle, handlerToken).AllocateContext(), handlerToken);
            }
            return new BitmapEventArgs(activeCancel, optionsHandle);
        }

        #endregion Internal Methods
    }
}
