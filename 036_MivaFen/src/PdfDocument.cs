using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.DigitalSignatures;
using MivaFen.Interactive;
using MivaFen.Graphics;
using MivaFen.Portfolios;

namespace MivaFen
{
	///@~English
	///<summary>Represents a PDF document. </summary>
	public abstract class PdfDocument
	{
		///@~English
		///<summary>Gets a PDF document cos dictionary.</summary>
		public PdfCosDictionary CosDictionary
		{
			get { return pdfFile.Catalog; }
		}

		///@~English
		///<summary>Gets the ID of the PDF document. </summary>
		public byte[] ID
		{
			get
			{
				// The ID is always 32 bytes: the first half comes from id1 and the second half
				// from id2. Each half is expected to be exactly 16 bytes long.
				byte[] resultId = new byte[32];
				System.Buffer.BlockCopy(id1, 0, resultId, 0, id1.Length);
				System.Buffer.BlockCopy(id2, 0, resultId, 16, id2.Length);
				return resultId;
			}
			set
			{
				// Only exactly 32 bytes are accepted. The bytes are copied into the existing
				// arrays, so id1 and id2 must already be allocated (InitDocument does this).
				if (value == null || value.Length != 32)
					throw new ArgumentException(Texts.InvalidId);
				System.Buffer.BlockCopy(value, 0, id1, 0, id1.Length);
				System.Buffer.BlockCopy(value, 16, id2, 0, id2.Length);
			}
		}

		///@~English
		///<summary>Gets a security settings for the document.</summary>
		public PdfSecurityHandler SecurityHandler
		{
			get { return securityHandler; }
		}

		///@~English
		///<summary>Gets or sets a document security store for the document.</summary>
		public PdfDocumentSecurityStore DocumentSecurityStore
		{
			get { return documentSecurityStore; }
			set
			{
				documentSecurityStore = value;
				// Clearing the store also removes the DSS entry from the catalog, so the property
				// and the catalog stay consistent.
				if (documentSecurityStore == null)
					pdfFile.Catalog[PdfNames.DSS] = null;
				else
					pdfFile.Catalog[PdfNames.DSS] = documentSecurityStore.CosDictionary;
			}
		}

		/// @~English
		/// <summary>
		/// Gets or sets the language identifier for the document.
		/// </summary>
		/// <value>
		/// A <see cref="System.String"/> that represents the language identifier for the document.
		/// </value>
		public virtual string Language
		{
			get { return pdfFile.Catalog.GetKeyValueAsString(PdfNames.Lang, null); }
			// Setting null removes the language entry instead of writing an empty string.
			set { pdfFile.Catalog[PdfNames.Lang] = value != null ? new PdfCosString(value) : null; }
		}

		/// @~English
		/// <summary>
		/// Initializes a document.
		/// </summary>
		/// <param name="file">The <see cref="PdfFile"/> to initialize the document with.</param>
		protected virtual void InitDocument(PdfFile file)
		{
			// A fresh random first ID is generated, and the second ID starts identical to it. Each
			// half is 16 bytes, matching the layout the ID property expects.
			Random random = new Random();

			id1 = new byte[16];
			random.NextBytes(id1);

			id2 = new byte[16];
			System.Buffer.BlockCopy(id1, 0, id2, 0, 16);
		}

		/// @~English
		/// <summary>
		/// Updates the document file attachments.
		/// </summary>
		protected virtual void UpdateFileAttachments()
		{
		}

		/// @~English
		/// <summary>
		/// Opens the specified PDF file.
		/// </summary>
		/// <param name="fileName">A file to be opened.</param>
		/// <returns>A newly opened <see cref="PdfDocument"/>.</returns>
		public static PdfDocument Load(string fileName)
		{
			return Load(fileName, null);
		}

		/// @~English
		/// <summary>
		/// Opens the specified PDF file using the provided password.
		/// </summary>
		/// <param name="fileName">A file to be opened.</param>
		/// <param name="password">A password to decrypt contents of the file.</param>
		/// <returns>A newly opened <see cref="PdfDocument"/>.</returns>
		public static PdfDocument Load(string fileName, string password)
		{
			// The file is opened read-only with FileShare.Read, so other readers can still open it
			// while loading runs.
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return Load(stream, password);
			}
		}

		/// @~English
		/// <summary>
		/// Saves the document in a specified file.
		/// </summary>
		/// <param name="fileName">A file to save the document in.</param>
		public void Save(string fileName)
		{
			Save(fileName, null, false);
		}

		/// @~English
		/// <summary>
		/// Saves the document in a specified file.
		/// </summary>
		/// <param name="fileName">A file to save the document in.</param>
		/// <param name="securityHandler">Security settings.</param>
		public void Save(string fileName, PdfSecurityHandler securityHandler)
		{
			Save(fileName, securityHandler, false);
		}

		/// @~English
		/// <summary>Saves the document in a specified file.</summary>
		/// <param name="fileName">A file to save the document in.</param>
		/// <param name="enableObjectCompression">A value indicating whether to compress internal PDF objects. Needs to be set to true to create PDF with compatibility mode set to Acrobat6.</param>
		public void Save(string fileName, bool enableObjectCompression)
		{
			Save(fileName, null, enableObjectCompression);
		}

		/// @~English
		/// <summary>
		/// Saves the document in a specified file.
		/// </summary>
		/// <param name="fileName">A file to save the document in.</param>
		/// <param name="securityHandler">Security settings.</param>
		/// <param name="enableObjectCompression">A value indicating whether to compress internal PDF objects. Needs to be set to true to create PDF with compatibility mode set to Acrobat6.</param>
		public virtual void Save(string fileName, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			// FileMode.Create truncates any existing file. If saving throws partway through, a
			// partial file is left behind.
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				Save(stream, securityHandler, enableObjectCompression);
				stream.Flush();
				stream.Close();
			}
		}

		/// @~English
		/// <summary>
		/// Loads a PDF document from a stream.
		/// </summary>
		/// <param name="stream">A stream to load document from.</param>
		/// <returns>A newly loaded <see cref="PdfDocument"/>.</returns>
		public static PdfDocument Load(Stream stream)
		{
			return Load(stream, null);
		}

		/// @~English
		/// <summary>
		/// Loads a PDF document from a stream using the provided password is the document is encrypted.
		/// </summary>
		/// <param name="stream">A stream to load document from.</param>
		/// <param name="password">Password to decrypt document data if document is encrypted.</param>
		/// <returns>A newly loaded <see cref="PdfDocument"/>.</returns>
		public static PdfDocument Load(Stream stream, string password)
		{
			PdfDocument document = null;

			// A catalog with a Collection entry is loaded as a portfolio; any other catalog is
			// loaded as a fixed document.
			PdfFile file = new PdfFile(stream, password, (PdfDocumentFeatures)null);
			if (file.Catalog[PdfNames.Collection] == null)
			{
				document = new PdfFixedDocument(file);
			}
			else
				document = new PdfPortfolio(file);

			return document;
		}

		/// @~English
		/// <summary>
		/// Saves the document to a stream.
		/// </summary>
		/// <param name="stream">A stream to save the document to.</param>
		public void Save(Stream stream)
		{
			Save(stream, null);
		}

		/// @~English
		/// <summary>
		/// Saves the document to a stream.
		/// </summary>
		/// <param name="stream">A stream to save the document to.</param>
		/// <param name="securityHandler">A security settings.</param>
		public void Save(Stream stream, PdfSecurityHandler securityHandler)
		{
			Save(stream, securityHandler, false);
		}

		/// @~English
		/// <summary>
		/// Saves the document to a stream.
		/// </summary>
		/// <param name="stream">A stream to save the document to.</param>
		/// <param name="enableObjectCompression">A value indicating whether to compress internal PDF objects. Needs to be set to true to create PDF with compatibility mode set to Acrobat6.</param>
		public void Save(Stream stream, bool enableObjectCompression)
		{
			Save(stream, null, enableObjectCompression);
		}

		/// @~English
		/// <summary>
		/// Saves the document to a stream.
		/// </summary>
		/// <param name="stream">A stream to save the document to.</param>
		/// <param name="securityHandler">A security settings.</param>
		/// <param name="enableObjectCompression">A value indicating whether to compress internal PDF objects. Needs to be set to true to create PDF with compatibility mode set to Acrobat6.</param>
		public virtual void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			Random random = pdfFile.GetRandom();

			// Zero means that no session has been assigned yet. The first save picks a random ID,
			// and later saves reuse it. Random.Next can itself return 0, in which case a new ID is
			// drawn on the next save.
			if (sessionID == 0)
				sessionID = random.Next();

			pdfFile.Write(stream, id1, id2, securityHandler, enableObjectCompression, sessionID);
		}

		//fields
		protected int sessionID;
		protected PdfFile pdfFile;
		protected byte[] id1;
		protected byte[] id2;
		protected PdfSecurityHandler securityHandler;
		protected PdfDocumentSecurityStore documentSecurityStore;

		// constructors

		///@~English
		///<summary>Initializes a new document.</summary>
		protected PdfDocument()
		{
			// Starting at 0 ensures the first Save generates a session ID unless one is assigned
			// internally before then.
			this.sessionID = 0;
			pdfFile = new PdfFile();
		}

		// internal 

		///@~English
		///<summary>For internal use only.</summary>
		internal int SessionID
		{
			set
			{
				sessionID = value;
			}
		}

		///@~English
		///<summary>For internal use only.</summary>
		internal PdfFile File
		{
			get
			{
				return pdfFile;
			}
		}
	}
}
