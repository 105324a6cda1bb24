using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Provides extension mechanism, which can be used to register developer prefixes and version numbers when developers introduce extensions to the Pdf format. 
    /// This property can be used to differentiate between multiple extensions to the base format that are being used in a Pdf file.
    /// </summary>
    public class PdfVersionExtension
    {
        #region Private fields

        /// <summary>
        /// Level and PdfVersion live only in this dictionary, while the developer identifier is
        /// kept in a separate name field.
        /// </summary>
        private PdfCosDictionary _cosDictionary;

        private PdfCosName _extensionDeveloperID;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a PdfVersionExtension.
        /// </summary>
        public PdfVersionExtension()
            : this(new PdfCosDictionary())
        {
            // These defaults are applied after the internal constructor has created the empty
            // dictionary and the default developer name; the three-argument constructor then
            // overwrites all three.
            this.Level = 3;
            this.PdfVersion = PdfVersion.Version17;
        }

        /// <summary>
        /// Initializes a PdfVersionExtension.
        /// </summary>
        /// <param name="extensionDeveloperID">The extension developer identifier.</param>
        /// <param name="level">The extension level, which indicates which of multiple revisions of the extension is being used. 
        /// Minimum value is zero.</param>
        /// <param name="version">The base version to which the extension developer has determined the extension conforms.</param>
        public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version)
            : this()
        {
            this.ExtensionDeveloperID = extensionDeveloperID;
            this.Level = level;
            this.PdfVersion = version;
        }

        internal PdfVersionExtension(PdfCosDictionary cosDictionary)
        {
            _cosDictionary = cosDictionary;

            // Every instance starts with this name as its developer identifier until
            // ExtensionDeveloperID is set.
            _extensionDeveloperID = new PdfCosName("/ADBE");
        }

        #endregion
        #region Internal properties

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return _cosDictionary;
            }
            set
            {
                _cosDictionary = value;
            }
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Gets or sets the extension developer identifier, which designates the developer of an extension that is being used in a Pdf file.
        /// </summary>
        public string ExtensionDeveloperID
        {
            get
            {
                // Value comes straight from the separate name object, so reading it gives back
                // whatever form was set, with or without a slash.
                return _extensionDeveloperID.Value;
            }
            set
            {
                _extensionDeveloperID.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the extension level, which indicates which of multiple revisions of the extension is being used.
        /// </summary>
        public int Level
        {
            get
            {
                return _cosDictionary.GetKeyValueAsInt("/ExtensionLevel", 0);
            }
            set
            {
                // Negative levels are clamped to zero instead of rejected, because zero is the
                // documented minimum.
                if (value < 0)
                {
                    value = 0;
                }

                _cosDictionary[PdfNames.ExtensionLevel] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the Pdf version to which the extension developer has determined the extension conforms. 
        /// PdfVersion property cannot be set to PdfVersion.Unknown.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                PdfVersion version = PdfVersion.Unknown;

                // Only the exact names /1.0 to /1.7 are recognised; a missing, empty or any other
                // entry yields Unknown.
                string baseVersionValue = _cosDictionary.GetKeyValueAsString("/BaseVersion", "");

                if (baseVersionValue != null)
                {
                    switch (baseVersionValue)
                    {
                        case "/1.0":
                            version = PdfVersion.Version10;
                            break;
                        case "/1.1":
                            version = PdfVersion.Version11;
                            break;
                        case "/1.2":
                            version = PdfVersion.Version12;
                            break;
                        case "/1.3":
                            version = PdfVersion.Version13;
                            break;
                        case "/1.4":
                            version = PdfVersion.Version14;
                            break;
                        case "/1.5":
                            version = PdfVersion.Version15;
                            break;
                        case "/1.6":
                            version = PdfVersion.Version16;
                            break;
                        case "/1.7":
                            version = PdfVersion.Version17;
                            break;
                    }
                }

                return version;
            }
            set
            {
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
                }

                // Falls back to /1.4 for any enum value the switch does not list, so a newer
                // version written here would read back as Version14.
                string baseVersionValue = "/1.4";

                switch (value)
                {
                    case PdfVersion.Version10:
                        baseVersionValue = "/1.0";
                        break;
                    case PdfVersion.Version11:
                        baseVersionValue = "/1.1";
                        break;
                    case PdfVersion.Version12:
                        baseVersionValue = "/1.2";
                        break;
                    case PdfVersion.Version13:
                        baseVersionValue = "/1.3";
                        break;
                    case PdfVersion.Version14:
                        baseVersionValue = "/1.4";
                        break;
                    case PdfVersion.Version15:
                        baseVersionValue = "/1.5";
                        break;
                    case PdfVersion.Version16:
                        baseVersionValue = "/1.6";
                        break;
                    case PdfVersion.Version17:
                        baseVersionValue = "/1.7";
                        break;
                }

                _cosDictionary[PdfNames.BaseVersion] = new PdfCosName(baseVersionValue);
            }
        }

        #endregion
    }
}
