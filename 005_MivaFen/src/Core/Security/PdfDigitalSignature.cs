using System;
using MivaFen.Core.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Primitives;
using MivaFen.Core.Operators;
using MivaFen.Xamarin.iOS;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace MivaFen.Core.Security
{
    /// <summary>
    /// Represent PDF digital signature object.
    /// </summary>
    public partial class PdfDigitalSignature : PdfCosObject
    {
        #region Private members

        /// <summary>
        /// Holds the entries written for this signature; both constructors create it.
        /// </summary>
        private BuilderCollection optionsMap;

        private int nameDisposed;

        #endregion Private members

        #region Internal constructors

        /// <summary>
        /// Create instance of PdfDigitalSignature class with specified PdfDictionary
        /// </summary>
        /// <param name="cosDictionary">Cos dictionary associated with this signature.</param>
        internal PdfDigitalSignature(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            this.optionsMap = new BuilderCollection(this, BuilderType.PdfName, PdfProperties.Type, PdfName.Parent, PdfName.Length);
        }

        /// <summary>
        /// Create instance of PdfDigitalSignature class
        /// </summary>
        internal PdfDigitalSignature()
        {
            // New signatures start with Filter set to AdobePPKLite; the other names passed here
            // are handed to the collection along with this object.
            this.optionsMap = new BuilderCollection(this, BuilderType.PdfName, PdfProperties.Type, PdfName.Parent, PdfName.Length)
                                  {
                                      {
                                          PdfProperties.Filter,
                                          PdfName.AdobePPKLite
                                          }
                                  };
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Exposes the same collection the public setters write to, not a copy.
        /// </summary>
        internal BuilderCollection ViewDockingPane
        {
            get
            {
                return this.optionsMap;
            }
        }

        /// <summary>
        /// Forwards the byte range position recorded on this signature.
        /// </summary>
        internal int SelectForm
        {
            get { return this.SignatureByteRangePosition; }
        }

        /// <summary>
        /// Forwards the byte range end position recorded on this signature.
        /// </summary>
        internal long ShowAssistant
        {
            get { return this.SignatureByteRangeEndPosition; }
        }

        /// <summary>
        /// Forwards where the signature contents start.
        /// </summary>
        internal long EnableTextFile
        {
            get { return this.SignatureContentsStartPosition; }
        }

        /// <summary>
        /// Has no setter, so it keeps its default of zero unless set in a constructor.
        /// </summary>
        internal long UnregisterNetwork
        {
            get;
        }

        #endregion Internal properties

        #region Public properties

        /// <summary>
        /// Sets the location of the signing.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        public string Location
        {
            set
            {
                // Null, empty or whitespace text removes the entry instead of writing a blank
                // string.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.optionsMap.Remove(PdfProperties.Location);
                }
                else
                {
                    // Setting again replaces any earlier Location.
                    this.optionsMap.SetString(PdfProperties.Location, value);
                }
            }
        }

        /// <summary>
        /// Sets the reason for the signing, such as (I agree...).
        /// </summary>
        public string Reason
        {
            set
            {
                // Null, empty or whitespace text removes the Reason entry.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.optionsMap.Remove(PdfProperties.Reason);
                }
                else
                {
                    this.optionsMap.SetString(PdfProperties.Reason, value);
                }
            }
        }

        /// <summary>
        /// Sets the name of the signing person or authority.
        /// </summary>
        public string Name
        {
            set
            {
                // Null, empty or whitespace text removes the Name entry.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.optionsMap.Remove(PdfName.Name);
                }
                else
                {
                    this.optionsMap.SetString(PdfName.Name, value);
                }
            }
        }

        /// <summary>
        /// Sets the contact information to use to verify the signature.
        /// </summary>
        public string ContactInfo
        {
            set
            {
                // Null, empty or whitespace text removes the ContactInfo entry.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.optionsMap.Remove(PdfProperties.ContactInfo);
                }
                else
                {
                    this.optionsMap.SetString(PdfProperties.ContactInfo, value);
                }
            }
        }

        #endregion Public properties
    }
}
