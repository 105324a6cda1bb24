/*
 * Holds the settings shared by every digital signature: a signature dictionary, a certificate, a
 * digest algorithm and a contents length. The public text and date properties read and write
 * entries of that dictionary directly, so SignatureDictionary must be assigned before any of them
 * is used. The internal offset properties also read through to the same dictionary. Two virtual
 * methods supply base results for building and sizing the signature contents, which derived
 * classes can replace.
 */
using System;
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Uwp;

// ReSharper disable once CheckNamespace
namespace MivaFen.DigitalSignatures
{
    // ************************************************************************
    /// <summary>
    /// Represents a base class for digital signatures.
    /// </summary>
    // ************************************************************************
    public abstract class PdfBaseDigitalSignature
    {
        #region Fields
        /// <summary>
        /// Backing store for every dictionary-based property and offset below. Nothing in this
        /// class creates it; it is set only through the SignatureDictionary property.
        /// </summary>
        private PdfSignatureDictionary signatureDictionary;

        protected System.Security.Cryptography.X509Certificates.X509Certificate2 certificate;
        protected PdfDigitalSignatureDigestAlgorithm digestAlgorithm;

        /// <summary>
        /// Starting value reported by ContentsLength until the internal setter replaces it.
        /// </summary>
        protected int contentsLength = 4;

        #endregion

        #region Constructors

        // ********************************************************************
        /// <summary>
        /// Creates a new instance of the PdfBaseDigitalSignature class.
        /// </summary>
        // ********************************************************************
        protected PdfBaseDigitalSignature()
        {
        }
        #endregion Constructors

        #region Internal Properties
        internal PdfSignatureDictionary SignatureDictionary
        {
            get
            {
                return signatureDictionary;
            }
            set
            {
                signatureDictionary = value;
            }
        }
        #endregion Internal Properties

        #region Public Properties

        // ********************************************************************
        /// <summary>
        /// Gets dictionary that stores signature attributes.
        /// </summary>
        // ********************************************************************
        public PdfCosDictionary CosDictionary
        {
            // Returns the same object as SignatureDictionary, typed as its base dictionary, so
            // entries edited through it are what Location, Reason, Name, ContactInfo and
            // SignatureDate read back.
            get
            {
                return signatureDictionary;
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets the location of signing.
        /// </summary>
        // ********************************************************************
        public string Location
        {
            get
            {
                // A missing Location entry reads as an empty string rather than null, because ""
                // is passed as the fallback value.
                return signatureDictionary.GetKeyValueAsString(PdfNames.Location, "");
            }
            set
            {
                // Null is handed to the dictionary indexer unwrapped; any other value, including
                // "", is stored as a PdfCosString. Reason, Name and ContactInfo follow the same
                // pattern.
                signatureDictionary[PdfNames.Location] = value == null ? null : new PdfCosString(value);
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets the reason of signing
        /// </summary>
        // ********************************************************************
        public string Reason
        {
            get
            {
                return signatureDictionary.GetKeyValueAsString(PdfNames.Reason, "");
            }
            set
            {
                signatureDictionary[PdfNames.Reason] = value == null ? null : new PdfCosString(value);
            }
        }


        /// <summary>
        /// Besides direct assignment, this entry is overwritten whenever a non-null Certificate is
        /// assigned.
        /// </summary>
        public string Name
        {
            get
            {
                return signatureDictionary.GetKeyValueAsString(PdfNames.Name, "");
            }
            set
            {
                signatureDictionary[PdfNames.Name] = value == null ? null : new PdfCosString(value);
            }
        }


        public string ContactInfo
        {
            get
            {
                return signatureDictionary.GetKeyValueAsString(PdfNames.ContactInfo, "");
            }
            set
            {
                signatureDictionary[PdfNames.ContactInfo] = value == null ? null : new PdfCosString(value);
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets a signature date.
        /// </summary>
        // ********************************************************************
        public DateTime SignatureDate
        {
            get
            {
                // Null is used as the fallback here, unlike the text properties, so an absent M
                // entry can be told apart from a present one.
                string value = signatureDictionary.GetKeyValueAsString(PdfNames.M, null);
                if (value != null)
                {
                    return PdfDateConverter.ParseDate(value);
                }
                else
                {
                    // An absent date reads as DateTime.MinValue.
                    return DateTime.MinValue;
                }
            }
            set
            {
                // DateTime.MinValue is replaced by DateTime.Now before formatting, so assigning
                // MinValue stores the current local time and a later read returns that time, not
                // MinValue.
                string str = PdfDateConverter.FormatDate(value == DateTime.MinValue ? DateTime.Now : value);
                signatureDictionary[PdfNames.M] = new PdfCosString(str);
            }
        }


        // ********************************************************************
        /// <summary>
        /// Get or set certificate.
        /// </summary>
        // ********************************************************************
        public virtual System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate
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
                    // A non-null certificate replaces Name with the e-mail name taken from its
                    // subject; passing false selects the subject rather than the issuer. Assigning
                    // null leaves Name unchanged.
                    Name = certificate.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.EmailName, false);
                }
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets signature digest algorithm.
        /// </summary>
        // ********************************************************************
        public virtual PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
        {
            get
            {
                return digestAlgorithm;
            }
            set
            {
                // Only Unknown is rejected. Until the setter is first called, the field holds the
                // enum's default value.
                if (value == PdfDigitalSignatureDigestAlgorithm.Unknown)
                {
                    throw new ArgumentOutOfRangeException("SignatureDigestAlgorithm cannot be Unknown.");
                }
                digestAlgorithm = value;
            }
        }
        #endregion Public Properties

        #region Internal Properties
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
        #endregion

        #region Internal Properties
        internal long ContentsOffset
        {
            get
            {
                // The three offsets are read live from the signature dictionary, so they reflect
                // whatever it holds at the time of the call.
                return signatureDictionary.ContentsOffset;
            }
        }


        internal long ContentsEndOffset
        {
            get
            {
                return signatureDictionary.ContentsEndOffset;
            }
        }


        internal long ByteRangeOffset
        {
            get
            {
                return signatureDictionary.ByteRangeOffset;
            }
        }

        #endregion Internal Properties

        #region Internal Methods
        /// <summary>
        /// Virtual hook. This base version ignores the reader and returns null.
        /// </summary>
        internal virtual byte[] CreateSignatureContents(PdfTokenizer reader)
        {
            return null;
        }


        /// <summary>
        /// Virtual hook. This base version returns a fixed 4096, whatever the certificate or digest
        /// algorithm.
        /// </summary>
        internal virtual int GetSignatureContentsLength()
        {
            return 4096;
        }
        #endregion Internal Methods
    }
}
