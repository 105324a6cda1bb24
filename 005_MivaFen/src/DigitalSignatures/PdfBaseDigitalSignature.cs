using System;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// Represents a digital signature object.
	/// </summary>
	public abstract class PdfBaseDigitalSignature
	{
		#region Public properties

		/// <summary>
		/// Every public property reads and writes through this dictionary, so it must be assigned,
		/// through BuildPage, before any of them is used.
		/// </summary>
		private MivaFen.Xamarin.iOS.SolutionToken signatureDictionary;

		/// <summary>
		/// Gets the underlaying signature dictionary.
		/// </summary>
		internal MivaFen.Xamarin.iOS.SolutionToken BuildPage
		{
			get
			{
				return this.signatureDictionary;
			}
			set
			{
				this.signatureDictionary = value;
			}
		}


		protected PdfBaseDigitalSignature() { }

		/// <summary>
		/// Gets the underlaying signature dictionary of the digital signature object.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return this.signatureDictionary;
			}
		}

		/// <summary>
		/// Gets or sets the CPU hostname or physical location of the signing.
		/// </summary>
		public string Location
		{
			get
			{
				// A missing entry reads as an empty string; setting null removes the entry.
				return this.signatureDictionary.GetKeyValueAsString(PdfNames.Location, "");
			}
			set
			{
				this.signatureDictionary[PdfNames.Location] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets the reason for the signing, such as (I agree...).
		/// </summary>
		public string Reason
		{
			get
			{
				return this.signatureDictionary.GetKeyValueAsString(PdfNames.Reason, "");
			}
			set
			{
				this.signatureDictionary[PdfNames.Reason] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets the name of the person signing the document.
		/// </summary>
		public string Name
		{
			get
			{
				return this.signatureDictionary.GetKeyValueAsString(PdfNames.Name, "");
			}
			set
			{
				this.signatureDictionary[PdfNames.Name] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets the information provided by the signer to enable a recepient.
		/// </summary>
		public string ContactInfo
		{
			get
			{
				return this.signatureDictionary.GetKeyValueAsString(PdfNames.ContactInfo, "");
			}
			set
			{
				this.signatureDictionary[PdfNames.ContactInfo] = value != null ? new PdfCosString(value) : null;
			}
		}


		/// <summary>
		/// Gets the time of signing.
		/// </summary>
		public DateTime SignatureDate
		{
			get
			{
				// A missing M entry gives DateTime.MinValue rather than throwing.
				string vdateStr = this.signatureDictionary.GetKeyValueAsString(PdfNames.M, null);
				if (vdateStr != null)
				{
					return ConditionTable.DisableDrive(vdateStr);
				}

				return DateTime.MinValue;
			}

			set
			{
				// Assigning DateTime.MinValue writes the current local time, so reading it back
				// does not return MinValue.
				string vdateStr = ConditionTable.UpdateOptions(value == DateTime.MinValue ? DateTime.Now : value);
				this.signatureDictionary[PdfNames.M] = new PdfCosString(vdateStr);

			}
		}

		/// <summary>
		/// Gets or sets an X509Certificate2 object containing client certificate of the signatory.
		/// </summary>
		public virtual X509Certificate2 Certificate
		{
			get
			{
				return this.certificate;
			}
			set
			{
				this.certificate = value;
				if (this.certificate != null)
				{
					// Setting a certificate overwrites Name with the certificate's email name; a
					// Name set earlier is lost.
					this.Name = this.certificate.GetNameInfo(X509NameType.EmailName, false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of hash algorithm used to encode the signature.
		/// </summary>
		public virtual PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
		{
			get
			{
				return this.digestAlgorithm;
			}

			set
			{
				// Undefined is rejected, so once a value is set, only a concrete algorithm can be
				// stored.
				if (value == PdfDigitalSignatureDigestAlgorithm.Undefined)
				{
					throw new ArgumentOutOfRangeException("nameof(value)");
				}

				this.digestAlgorithm = value;
			}
		}

		#endregion

		#region Internal properties and methods

		internal int SplitBookmark
		{
			get
			{
				return this.contentsLength;
			}
			set
			{
				this.contentsLength = value;
			}
		}

		internal long ReplaceFile
		{
			get
			{
				return this.signatureDictionary.AddDirectory;
			}
		}

		internal long BatchBuildTreeNode
		{
			get
			{
				return this.signatureDictionary.FindContext;
			}
		}

		internal long UpdateOptions
		{
			get
			{
				return this.signatureDictionary.CheckStream;
			}
		}

		internal virtual byte[] DisconnectForm(Xamarin.iOS.PaneSettings reader)
		{
			return null;
		}

		/// <summary>
		/// Default value of SplitBookmark; subclasses may change it.
		/// </summary>
		protected int contentsLength = 4;

		virtual internal int ResolveServer()
		{
			return 4096;
		}

		#endregion

		protected X509Certificate2 certificate;
		protected PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
	}
}
