using System.IO;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Xamarin.iOS
{
	#region DeploymentQueue Class

	/// <summary>
	/// Holds the encryption state used while saving: key length, output stream, security handler
	/// and per-object keys.
	/// </summary>
	class DeploymentQueue
	{
		#region Private Fields

		private PdfStandardFormatter standard;
		private int keyLength;
		private Stream stream;
		private PdfSecurityHandler securityHandler;
		private long[] objectKeys;
		private long nextObjectKey;
		private bool encryptPermanently;

		#endregion

		#region DeploymentQueue Constructor

		/// <summary>
		/// Standard and ObjectKeys are not set here, so they stay null until assigned.
		/// </summary>
		internal DeploymentQueue(int keyLength, Stream stream, PdfSecurityHandler securityHandler, bool encryptPermanently)
		{
			this.keyLength = keyLength;
			this.stream = stream;
			this.encryptPermanently = encryptPermanently;
			this.securityHandler = securityHandler;
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Standard that defined encryption.
		/// </summary>
		internal PdfStandardFormatter Standard
		{
			get
			{
				return this.standard;
			}

			set
			{
				this.standard = value;
			}
		}

        /// <summary>
        /// Encryption key length in bytes.
        /// </summary>
        internal int KeyLength
        {
            get
            {
                return this.keyLength;
            }
        }

        /// <summary>
        /// Stream
        /// </summary>
        internal Stream DataStream
		{
			get
			{
				return this.stream;
			}
		}

        /// <summary>
        /// Security handler
        /// </summary>
        internal PdfSecurityHandler SecurityHandler
		{
			get
			{
				return this.securityHandler;
			}

			set
			{
				this.securityHandler = value;
			}
		}

        /// <summary>
        /// Object keys.
        /// </summary>
        internal long[] ObjectKeys
		{
			get
			{
				return this.objectKeys;
			}

			set
			{
				this.objectKeys = value;
			}
		}

        /// <summary>
        /// Object key.
        /// </summary>
        internal long ObjectKey
		{
			get
			{
				return this.nextObjectKey;
			}

			set
			{
				this.nextObjectKey = value;
			}
		}

        /// <summary>
        /// Encrypt permanently.
        /// </summary>
        internal bool EncryptPermanently
		{
			get
			{
				return this.encryptPermanently;
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Resizes the object keys so that they hold the given index.
		/// </summary>
		/// <param name="index"> Index of value. </param>
		internal void SaveAspect(long index)
		{
			// Resizes objectKeys to index + 1 entries and keeps the existing values, so index 9
			// gives 10 entries. A null array becomes a new array of that size. Index + 1 must fit
			// in an int.
			System.Array.Resize(ref objectKeys, (int) (index + 1));
		}

		#endregion
	}

	#endregion
}
