/*
 * Defines an abstract base for PDF security handling whose virtual hooks default to doing nothing:
 * the transform overloads and ListSelection return null, and the void hooks are empty. OpenStream
 * alone has a working default, copying bytes straight to its output. A byte array is kept in a
 * protected field that subclasses read directly and other internal code sets through QuoteNode.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Primitives;

namespace MivaFen.Core.Security
{
    #region PdfSecurityHandler

    /// <summary>
    /// Represents the base class for the classes for handling the security in PDF documents.
    /// </summary>
    public abstract class PdfSecurityHandler
    {
        #region Protected Fields

        /// <summary>
        /// Stays null until assigned through QuoteNode, because the constructor leaves it unset.
        /// </summary>
        protected byte[] documentID;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PdfSecurityHandler class.
        /// </summary>
        public PdfSecurityHandler()
        {
        }

        #endregion

        #region Internal Properties

        internal byte[] QuoteNode
        {
            get { return documentID; }
            // Stores the given array reference itself.
            set { documentID = value; }
        }

        #endregion

        #region Internal Methods

        internal virtual void ToggleXmlFile()
        {
        }

        internal virtual byte[] ReplaceMenuItem(byte[] data, int objectNumber, int generationNumber)
        {
            // The base gives null rather than the input, so unchanged data is never echoed back.
            return null;
        }

        internal virtual byte[] LoadImage(byte[] data, int objectNumber, int generationNumber)
        {
            return null;
        }

        internal virtual void CheckDatabase(int objectNumber, int generationNumber)
        {
        }

        internal virtual void OpenStream(byte[] buffer, int offset, int count, Stream output)
        {
            // Pass-through default: writes count bytes starting at offset unchanged.
            output.Write(buffer, offset, count);
        }

        internal virtual void CheckAssistant(Stream stream)
        {
        }

        internal virtual void QuoteImage(Stream input, Stream output, int objectNumber, int generationNumber)
        {
        }

        internal virtual Stream ReplaceMenuItem(Stream stream, int objectNumber, int generationNumber)
        {
            // Like the byte-array overloads, the stream overloads return null in the base.
            return null;
        }

        internal virtual Stream LoadImage(Stream stream, int objectNumber, int generationNumber)
        {
            return null;
        }

        internal virtual PdfCosDictionaryContainer ListSelection()
        {
            return null;
        }

        #endregion
    }
    //PdfSecurityHandler
    #endregion
}
