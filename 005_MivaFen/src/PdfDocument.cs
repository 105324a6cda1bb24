using System;
using System.Collections.Generic;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
	using System.Collections.Generic;
	using System.IO;
    using CoreGraphics;
    using Foundation;
    using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Security;
	using MivaFen.Forms;
	using MivaFen.Portfolios;
	using MivaFen.Security;
	using MivaFen.DigitalSignatures;
    using UIKit;

	/// <summary>
	/// Represents an PDF Document
	/// </summary>
	public abstract class PdfDocument
	{
		/// <summary>
		/// Session in which the document was saved
		/// </summary>
		protected int sessionID;

		/// <summary>
		/// The underlying PDF file
		/// </summary>
		protected PdfFile pdfFile;

		/// <summary>
		/// Permanent part of the file identifier
		/// </summary>
		protected byte[] id1;

		/// <summary>
		/// Changing part of the file identifier
		/// </summary>
		protected byte[] id2;

		/// <summary>
		/// Security handler of the document
		/// </summary>
		protected PdfSecurityHandler securityHandler;

		/// <summary>
		/// Document security store
		/// </summary>
		protected PdfDocumentSecurityStore documentSecurityStore;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfDocument"/> class.
		/// </summary>
		protected PdfDocument()
		{
            sessionID = 0;
            pdfFile = new PdfFile();
        }

		/// <summary>
		/// Sets the session in which the document is saved
		/// </summary>
		internal int SaveSession
		{
			set { this.sessionID = value; }
		}

		/// <summary>
		/// Gets the active pdf file
		/// </summary>
		internal PdfFile ActiveFile
		{
			get { return pdfFile; }
		}

		/// <summary>
		/// Cos Dictionary
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get { return this.pdfFile.ChangeResource; }
		}

		/// <summary>
		/// Document ID
		/// </summary>
		public byte[] ID
		{
			get
			{
				// The 32-byte ID is the two 16-byte halves side by side: permanent part at 0,
				// changing part at 16.
				byte[] id = new byte[32];
				Buffer.BlockCopy(this.id1, 0, id, 0, this.id1.Length);
                Buffer.BlockCopy(this.id2, 0, id, 16, this.id2.Length);
				return id;
			}
			set
			{
				// Anything but exactly 32 bytes is rejected so each half gets 16 bytes.
				if (value == null || value.Length != 32)
				{
					throw new ArgumentException(SelectionResolver.NavigateProcess(14261));
				}
				Buffer.BlockCopy(value, 0, this.id1, 0, this.id1.Length);
				Buffer.BlockCopy(value, 16, this.id2, 0, this.id2.Length);
            }
		}

		/// <summary>
		/// gets the security handler for the document
		/// </summary>
		public PdfSecurityHandler SecurityHandler
		{
			get { return this.securityHandler; }
		}

		/// <summary>Gets or sets the document security store dictionary.</summary>
		/// <value>The document security store dictionary.</value>
		public PdfDocumentSecurityStore DocumentSecurityStore
		{
			get
			{
				return this.documentSecurityStore;
			}
			set
			{
				this.documentSecurityStore = value;
				if (this.documentSecurityStore == null)
				{
					// Setting null removes the DSS entry from the catalog; otherwise the catalog
					// points at the store's dictionary.
					this.pdfFile.ChangeResource[PdfNames.DSS] = null;
				}
				else
				{
					this.pdfFile.ChangeResource[PdfNames.DSS] = this.documentSecurityStore.EditAspect;
                }
            }
        }

		/// <summary>
		/// Natural language of the document.
		/// </summary>
		public virtual string Language
		{
			get { return this.pdfFile.ChangeResource.GetKeyValueAsString(PdfNames.Lang, null); }
            // A null language removes the Lang entry instead of writing an empty string.
            set { this.pdfFile.ChangeResource[PdfNames.Lang] = value == null ? null : new PdfCosString(value); }
        }

		/// <summary>
		/// Initializes the document.
		/// </summary>
		/// <param name="file">The file.</param>
		protected virtual void InitDocument(PdfFile file)
		{
            /*******************************************************************/
            /* Trailer ID is recommended, but not strictly required.           */
            /* It's required for signed documents. File identifier consists of */
            /* two parts. The first one permanent, the second one - changes    */
            /* each time the document is saved. When either the permanent or   */
            /* changing part of the ID of document A does not match the corre- */
            /* sponding part of the ID of document B then documents are not   */
            /* equivalent.                                                     */
            /*******************************************************************/
            Random rand = new Random();

            // Both halves start equal; for a new document the changing part matches the permanent
            // one until a save alters it.
            id1 = new byte[16];
            rand.NextBytes(id1);

            id2 = new byte[16];
            Buffer.BlockCopy(id1, 0, id2, 0, 16);
		}

		/// <summary>
		/// Updates the file attachments.
		/// </summary>
		protected virtual void UpdateFileAttachments()
		{
		}

		/// <summary>
        /// Loads the document from the specified file.
        /// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <returns>Returns new PdfDocument instance</returns>
        public static PdfDocument Load(string fileName)
        {
			return Load(fileName, null);
        }

        /// <summary>Loads the document from the specified file.</summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="password">Password to user/owner.</param>
        /// <returns>Returns new PdfDocument instance</returns> 
        public static PdfDocument Load(string fileName, string password)
		{
            // The file is opened with shared read, so other readers can open it while the document
            // is loaded.
            using( FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read) )
            {
				return Load(fs, password);
			}
		}

        /// <summary>Saves the PDF Document to specified file.</summary>
        /// <param name="fileName">Specify the file name and path to save to.</param>
		public void Save(string fileName)
		{
			this.Save(fileName, null, false);
		}

        /// <summary>
        /// Saves the PDF Document to specified file with specified security.
        /// </summary>
        /// <param name="fileName">Specify the file name and path to save to.</param>
        /// <param name="securityHandler">Security Handler</param>
		public void Save(string fileName, PdfSecurityHandler securityHandler)
		{
			this.Save(fileName, securityHandler, false);
		}

        /// <summary>
        /// Saves the PDF Document to specified file with specified security 
        /// and allows to enable/disable PDF objects compression.
        /// </summary>
        /// <param name="fileName">Specify the file name and path to save to.</param>
        /// <param name="enableObjectCompression">true if PDF objects should be compressed; false otherwise.</param>
		public void Save(string fileName, bool enableObjectCompression)
		{
			this.Save(fileName, null, enableObjectCompression);
		}

		/// <summary>
        /// Saves the PDF Document to specified file with specified security 
        /// and allows to enable/disable PDF objects compression.
        /// </summary>
        /// <param name="fileName">Specify the file name and path to save to.</param>
        /// <param name="securityHandler">Security Handler.</param>
        /// <param name="enableObjectCompression">true if PDF objects should be compressed; false otherwise.</param>
		public virtual void Save(string fileName, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			// FileMode.Create overwrites an existing file.
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				this.Save(fs, securityHandler, enableObjectCompression);
				fs.Flush();
				fs.Close();
            }
        }

		/// <summary>
		/// Loads the document from the specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns>Returns new PdfDocument instance</returns>
        public static PdfDocument Load(Stream stream)
        {
			return Load(stream, null);
        }

        /// <summary>
        /// Loads the document from the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="password">The user/owner password</param>
        /// <returns>Returns new PdfDocument instance</returns>
        public static PdfDocument Load(Stream stream, string password)
		{
			PdfDocument doc = null;
			PdfFile file = new PdfFile(stream, password, null);

			// A catalog with a Collection entry is loaded as a portfolio; any other file becomes a
			// fixed document.
			if (file.ChangeResource[PdfNames.Collection] == null)
			{
				doc = new PdfFixedDocument(file);
			}
			else
			{
				doc = new PdfPortfolio(file);
			}

			return doc;
		}

        /// <summary>
        /// Saves the PDF Document with to the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
		public void Save(Stream stream)
		{
			this.Save(stream, null);
		}

		/// <summary>
        /// Saves the PDF Document with to the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="securityHandler">Security Handler</param>
		public void Save(Stream stream, PdfSecurityHandler securityHandler)
		{
			this.Save(stream, securityHandler, false);
		}

		/// <summary>
        /// Saves the PDF Document with to the specified stream.
        /// Allows to enable/disable pdf objects compression.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="enableObjectCompression">true if pdf objects should be compressed; false otherwise.</param>
		public void Save(Stream stream, bool enableObjectCompression)
		{
			this.Save(stream, null, enableObjectCompression);
		}


		/// <summary>
        /// Saves the PDF Document with to the specified stream with specified security.
        /// Allows to enable/disable pdf objects compression.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="securityHandler">Security Handler.</param>
        /// <param name="enableObjectCompression">true if pdf objects should be compressed; false otherwise.</param>
		public virtual void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			Random rand = this.pdfFile.DisposeServer();
			// The session number is picked once, from the file's random source, and reused by
			// later saves unless set through SaveSession.
			if (this.sessionID == 0)
			{
				this.sessionID = rand.Next();
			}
            pdfFile.RemoveCommand(stream, this.id1, this.id2, securityHandler, enableObjectCompression, this.sessionID);
		}
	}
}
