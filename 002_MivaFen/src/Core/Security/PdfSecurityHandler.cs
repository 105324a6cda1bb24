/*
 * Defines the per-object operations a handler can override: whole-array and stream encryption or
 * decryption keyed by object and generation numbers, an InitEncrypt, EncryptPart, FinishEncrypt
 * sequence for incremental output, and building the encryption dictionary. The defaults encrypt
 * nothing: the array and stream variants and the dictionary return null, EncryptPart and
 * EncryptStream pass data through unchanged, and the remaining methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Security
{
    /// <summary>
    /// Provides a base implementation of a data encryption handler. This is an abstract class and cannot be instantiated.
    /// </summary>
    public abstract class PdfSecurityHandler
    {
        #region Local Variables

        /// <summary>
        /// Protected backing field for DocumentID, so derived handlers can read it directly.
        /// </summary>
        protected byte[] documentID;

        #endregion Local Variables

        #region Protected Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="PdfSecurityHandler" /> class.
        /// </summary>
        public PdfSecurityHandler()
        {
        }

        #endregion Protected Constructors

        internal byte[] DocumentID
        {
            get { return documentID; }
            set { documentID = value; }
        }

        internal virtual void CalculateObjectEncryptionKeyLength() { }

        internal virtual byte[] EncryptData(byte[] data, int objectNumber, int generationNumber) { return null; }

        internal virtual byte[] DecryptData(byte[] data, int objectNumber, int generationNumber) { return null; }

        internal virtual void InitEncrypt(int objectNumber, int generationNumber) { }

        /// <summary>
        /// By default the data is written unchanged, so a handler that does not override this still
        /// produces output.
        /// </summary>
        internal virtual void EncryptPart(byte[] data, int offset, int count, Stream stream) { stream.Write(data, offset, count); }

        internal virtual void FinishEncrypt(Stream stream) { }

        internal virtual void EncryptStream(Stream sourceStream, Stream destinationStream, int objectNumber, int generationNumber)
        {
            sourceStream.CopyTo(destinationStream);
        }

        internal virtual Stream EncryptData(Stream stream, int objectNumber, int generationNumber)
        {
            return null;
        }

        internal virtual Stream DecryptData(Stream stream, int objectNumber, int generationNumber)
        {
            return null;
        }

        internal virtual PdfCosDictionaryContainer CreateEncryptDictionary() { return null; }
    }
}
