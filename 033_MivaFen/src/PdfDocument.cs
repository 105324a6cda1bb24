using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen
{
  /// <summary>
  /// Represents a PDF document.
  /// </summary>
  public abstract class PdfDocument
  {
    #region Members

    /// <summary>
    /// The session ID that identifies the updates to the same document.
    /// </summary>
    protected int sessionID;

    #endregion

    #region Protected Members

    /// <summary>
    /// PDF file data.
    /// </summary>
    protected PdfFile pdfFile;

		/// <summary>
		/// First document ID string.
		/// </summary>
		protected byte[] id1;

		/// <summary>
		/// Second document ID string.
		/// </summary>
		protected byte[] id2;

    /// <summary>
    /// Cached security handler. This is not the actual saved in the document security handler.
    /// </summary>
    protected PdfSecurityHandler securityHandler;

		/// <summary>
		/// PDF document security store.
		/// </summary>
		protected DigitalSignatures.PdfDocumentSecurityStore documentSecurityStore;

		#endregion

		/// <summary>
		/// Constructs PDF document.
		/// </summary>
		protected PdfDocument()
		{
			// Zero means no session ID yet; Save picks a random one on first use.
			sessionID = 0;
			pdfFile = new PdfFile();
		}

		#region Protected and Internal Members

		/// <summary>
		/// Sets document session ID.
		/// </summary>
		internal int SessionID
		{
			// Set only; reading the value is left to Save.
			set
			{
				sessionID = value;
			}
		}

		/// <summary>
		/// Document low-level SDK API.
		/// </summary>
		internal Core.PdfFile File
		{
			get
			{
				return pdfFile;
			}
		}

    #endregion

    #region Public Members

    /// <summary>
    /// Document COS dictionary.
    /// </summary>
    public PdfCosDictionary CosDictionary
    {
      get
      {
        return pdfFile.Document;
      }
    }

		/// <summary>
		/// Document ID string.
		/// </summary>
		public byte[] ID
		{
			// Returns a new 32-byte array: bytes 0 to 15 come from id1 and bytes 16 to 31 from
			// id2. It needs InitDocument to have run, or id1 is null.
			get
			{
				byte[] id = new byte[32];
				Buffer.BlockCopy(id1, 0, id, 0, id1.Length);
				Buffer.BlockCopy(id2, 0, id, 16, id2.Length);

				return id;
			}

			set
			{
				// Only exactly 32 bytes are accepted, split 16 and 16 into the existing arrays.
				if (value == null || value.Length != 32)
				{
					throw new ArgumentException("Document ID must be a 32byte array.");
				}

				// Copies into the arrays already held, so the caller's array is not kept.
				Buffer.BlockCopy(value, 0, id1, 0, id1.Length);
				Buffer.BlockCopy(value, 16, id2, 0, id2.Length);
			}
		}

    /// <summary>
    /// Gets the current security handler.
    /// </summary>
    /// <remarks>
    /// The value of the property will be null if the current document is not encrypted.
    /// To set security handler use the Save method.
    /// </remarks>
    public PdfSecurityHandler SecurityHandler
    {
      get
      {
        return securityHandler;
      }
    }

		#region PdfSecurityStore

		#region PdfDocumentSecurityStore

		/// <summary>
		/// Gets or sets document security store.
		/// </summary>
		public DigitalSignatures.PdfDocumentSecurityStore DocumentSecurityStore
		{
			get
			{
				return documentSecurityStore;
			}

			set
			{
				// A null store removes the DSS entry from the document dictionary; otherwise that
				// entry points at the store's dictionary.
				documentSecurityStore = value;

				if (documentSecurityStore == null)
				{
					pdfFile.Document[PdfNames.DSS] = null;
					return;
				}

				pdfFile.Document[PdfNames.DSS] = documentSecurityStore.CosDictionary;
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Gets or sets document language.
		/// </summary>
		public virtual string Language
		{
			get
			{
				return pdfFile.Document.GetKeyValueAsString(PdfNames.Lang, null);
			}

			set
			{
				// Null removes the Lang entry instead of writing an empty string.
				pdfFile.Document[PdfNames.Lang] = value == null ? null : new PdfCosString(value);
			}
		}

    #endregion

    #region Protected Members

		/// <summary>
		/// Initializes PDF document.
		/// </summary>
		/// <param name="file">PDF document low-level data.</param>
		protected virtual void InitDocument(PdfFile file)
		{
			// Both ID halves start out equal: id2 is a copy of the random id1.
			Random random = new Random();

			id1 = new byte[16];
			random.NextBytes(id1);

			id2 = new byte[16];
			Buffer.BlockCopy(id1, 0, id2, 0, 16);
		}

    /// <summary>
    /// Updates document file attachments.
    /// </summary>
    protected virtual void UpdateFileAttachments()
    {
    }

    #endregion

    #region Public Members

    /// <summary>
    /// Loads PDF document from the specified file.
    /// </summary>
    /// <param name="fileName">File to read data from.</param>
    /// <returns>Loaded document.</returns>
    public static PdfDocument Load(string fileName)
		{
      return Load(fileName, null);
		}

    /// <summary>
    /// Loads normal (non encrypted) or password protected encrypted PDF document from the specified file,
    /// using default security handler.
    /// </summary>
    /// <param name="fileName">File to read data from.</param>
    /// <param name="password">Document password.</param>
    /// <returns>Loaded document.</returns>
    public static PdfDocument Load(string fileName, string password)
    {
      // The file is opened read-only and closed after Load returns; the stream is read during
      // loading.
      using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        return Load(file, password);
      }
    }

    /// <summary>
    /// Saves the PDF document to the specified file.
    /// </summary>
    /// <param name="fileName">File to save to.</param>
		public void Save(string fileName)
		{
			Save(fileName, null, false);
		}

    /// <summary>
    /// Saves encrypted PDF document to the specified file.
    /// </summary>
    /// <param name="fileName">File to save to.</param>
    /// <param name="securityHandler">Security handler to use to encrypt the document.</param>
		public void Save(string fileName, PdfSecurityHandler securityHandler)
		{
      Save(fileName, securityHandler, false);
		}

		/// <summary>
		/// Saves the PDF document to the specified file.
		/// </summary>
		/// <param name="fileName">File to save to.</param>
		/// <param name="enableObjectCompression">Enable object compression for PDF documents of version 1.5 or higher.</param>
		public void Save(string fileName, bool enableObjectCompression)
		{
			Save(fileName, null, enableObjectCompression);
		}

		/// <summary>
		/// Saves the PDF document to the specified file.
		/// </summary>
		/// <param name="fileName">File to save to.</param>
		/// <param name="securityHandler">Security handler to use to encrypt the document.</param>
		/// <param name="enableObjectCompression">Enable object compression for PDF documents of version 1.5 or higher.</param>
		public virtual void Save(string fileName, PdfSecurityHandler securityHandler, bool enableObjectCompression)
    {
      // Create overwrites any existing file. Other readers may open it while it is written.
      using (FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
      {
        Save(file, securityHandler, enableObjectCompression);
        file.Flush();
				file.Close();
      }
    }

    /// <summary>
    /// Loads PDF document from the specified file.
    /// </summary>
    /// <param name="stream">Stream to read data from.</param>
    /// <returns>Loaded document.</returns>
    public static PdfDocument Load(Stream stream)
		{
			return Load(stream, null);
		}

    /// <summary>
    /// Loads normal (non encrypted) or password protected encrypted PDF document from the specified file
    /// using default security handler.
    /// </summary>
    /// <param name="stream">Stream to read data from.</param>
    /// <param name="password">Document password.</param>
    /// <returns>Loaded document.</returns>
    public static PdfDocument Load(Stream stream, string password)
    {
      PdfDocument resultDocument = null;
      // A document with a Collection entry loads as a portfolio; otherwise it loads as a fixed
      // document.
      PdfFile file = new PdfFile(stream, password, null);
      if (file.Document[PdfNames.Collection] == null)
      {
        resultDocument = new PdfFixedDocument(file);
      }
      else
      {
        resultDocument = new Portfolios.PdfPortfolio(file);
      }

      return resultDocument;
    }

    /// <summary>
    /// Saves PDF document to the specified stream.
    /// </summary>
    /// <param name="stream">Stream to write data to.</param>
    public void Save(Stream stream)
		{
      Save(stream, null);
		}

    /// <summary>
    /// Saves encrypted PDF document to the stream.
    /// </summary>
    /// <param name="stream">Stream to save to.</param>
    /// <param name="securityHandler">Security handler to use to encrypt the document.</param>
		public void Save(Stream stream, PdfSecurityHandler securityHandler)
		{
      Save(stream, securityHandler, false);
		}

		/// <summary>
		/// Saves the PDF document to the specified stream.
		/// </summary>
		/// <param name="stream">Stream to write data to.</param>
		/// <param name="enableObjectCompression">Enable object compression for PDF documents of version 1.5 or higher.</param>
		public void Save(Stream stream, bool enableObjectCompression)
		{
			Save(stream, null, enableObjectCompression);
		}

		/// <summary>
		/// Saves PDF document to the specified stream.
		/// </summary>
		/// <param name="stream">Stream to write data to.</param>
		/// <param name="securityHandler">Security handler to use to encrypt the document.</param>
		/// <param name="enableObjectCompression">Enable object compression for PDF documents of version 1.5 or higher.</param>
		public virtual void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
    {
			// The session ID is chosen once and reused on later saves, so all saves of this object
			// share it.
			Random random = pdfFile.GetRandom();

      if (sessionID == 0)
      {
        sessionID = random.Next();
      }

			this.pdfFile.WriteToStream(stream, this.id1, this.id2, securityHandler, enableObjectCompression, sessionID);
    }

    #endregion
  }
}
