using System;
using System.Security.Cryptography.X509Certificates;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// Represents a based PDF digital signature class.
	/// </summary>
	public abstract class PdfBaseDigitalSignature
	{
		private PdfSignatureDictionary m_signatureDictionary;

		/// <summary>
		/// Represents the X509 certificate associated with the digital certificate.
		/// </summary>
		protected X509Certificate2 certificate;

		/// <summary>
		/// Represents the signature digest algorithm to use when signing the document.
		/// </summary>
		protected PdfDigitalSignatureDigestAlgorithm digestAlgorithm;

		/// <summary>
		/// Represents the size of the Content entry.
		/// </summary>
		protected int contentsLength = 4;

		/// <summary>
		/// Initializes an instance of the PdfBaseDigitalSignature class.
		/// </summary>
		protected PdfBaseDigitalSignature()
		{
		}

		internal PdfSignatureDictionary SignatureDictionary
		{
			get
			{
				return m_signatureDictionary;
			}
			set
			{
				m_signatureDictionary = value;
			}
		}

		/// <summary>
		/// Gets a value that represents the PDF dictionary that stores signature information.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return m_signatureDictionary;
			}
		}

		/// <summary>
		/// Gets or sets a value that represents the location where the document has been signed.
		/// </summary>
		public string Location
		{
			get
			{
				// A missing entry reads as an empty string. Setting null removes the entry.
				return m_signatureDictionary.GetKeyValueAsString(PdfNames.Location, "");
			}
			set
			{
				m_signatureDictionary[PdfNames.Location] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets a value that represents the reason the document has been signed for, for example "I have approved this document".
		/// </summary>
		public string Reason
		{
			get
			{
				return m_signatureDictionary.GetKeyValueAsString(PdfNames.Reason, "");
			}
			set
			{
				m_signatureDictionary[PdfNames.Reason] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets a value that represents the signing person's name.
		/// </summary>
		public string Name
		{
			get
			{
				return m_signatureDictionary.GetKeyValueAsString(PdfNames.Name, "");
			}
			set
			{
				m_signatureDictionary[PdfNames.Name] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets a value that represents the information provided by the signer to enable a recipient to contact the signer to verify the signature.
		/// </summary>
		public string ContactInfo
		{
			get
			{
				return m_signatureDictionary.GetKeyValueAsString(PdfNames.ContactInfo, "");
			}
			set
			{
				m_signatureDictionary[PdfNames.ContactInfo] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets a value representing the signature date.
		/// </summary>
		public DateTime SignatureDate
		{
			get
			{
				// A missing entry reads as DateTime.MinValue, and setting MinValue stores the
				// current time. Because of this, MinValue cannot be stored as a real date.
				string si = m_signatureDictionary.GetKeyValueAsString(PdfNames.M, null);
				if (si != null)
				{
					return PdfDate.Decode(si);
				}
				return DateTime.MinValue;
			}
			set
			{
				string encodedDateTime = PdfDate.Encode(value == DateTime.MinValue ? DateTime.Now : value);
				m_signatureDictionary[PdfNames.M] = new PdfCosString(encodedDateTime);
			}
		}

		/// <summary>
		/// Gets a value that represents the X509 certificate associated with the digital certificate.
		/// </summary>
		public virtual X509Certificate2 Certificate
		{
			get
			{
				return certificate;
			}
			set
			{
				certificate = value;
				if (certificate != null)
				{
					// The email name from the certificate replaces any Name set earlier. Set Name
					// after Certificate to keep a custom value.
					Name = certificate.GetNameInfo(X509NameType.EmailName, false);
				}
			}
		}

		/// <summary>
		/// Gets a value that represents the signature digest algorithm to use when signing the document.
		/// </summary>
		public virtual PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
		{
			get
			{
				return digestAlgorithm;
			}
			set
			{
				// None is rejected, because signing needs a real digest.
				if (value == PdfDigitalSignatureDigestAlgorithm.None)
				{
					throw new ArgumentOutOfRangeException("SignatureDigestAlgorithm");
				}
				digestAlgorithm = value;
			}
		}

		#region Internal
		internal int ContentsLength
		{
			get
			{
				return contentsLength;
			}
			set
			{
				contentsLength = value;
			}
		}

		/// <summary>
		/// This is the byte offset of the entry in the written file. The dictionary supplies it, so
		/// it has meaning only after the file is written.
		/// </summary>
		internal long ContentsPosition
		{
			get
			{
				return m_signatureDictionary.ContentsPosition;
			}
		}

		internal long ByteRangePosition
		{
			get
			{
				return m_signatureDictionary.ByteRangePosition;
			}
		}

		internal long DateTimePosition
		{
			get
			{
				return m_signatureDictionary.DateTimePosition;
			}
		}

		/// <summary>
		/// The base class produces no signature bytes. Derived classes return the signed data.
		/// </summary>
		internal virtual byte[] GetSignatureData(HashCalculator inputData)
		{
			return null;
		}

		internal virtual int GetPadding()
		{
			// 128 * 32 = 4096 extra units of padding.
			return 128 * 32;
		}
		#endregion Internal
	}
}
