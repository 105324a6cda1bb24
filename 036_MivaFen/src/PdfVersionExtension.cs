/*
 * Wraps a PdfCosDictionary that describes one developer extension and reads and writes its level
 * and base version entries, while the developer ID is kept in a separate PdfCosName field. The
 * public constructors build a new dictionary and fill in defaults, whereas the internal one wraps
 * a given dictionary without writing to it. RegisterClient exposes or replaces that dictionary.
 * Version values are stored as names built from resource strings, and the getter turns them back
 * into PdfVersion values by matching the same strings.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents information about a PDF extension that has been applied to a portion of the document’s content
    /// </summary>
    public class PdfVersionExtension
    {
        /// <summary>
        /// Backing dictionary that Level and PdfVersion read and write; replacing it through
        /// RegisterClient changes what they return.
        /// </summary>
        private PdfCosDictionary dictionary;
        /// <summary>
        /// Holds the developer ID; ExtensionDeveloperID reads and writes this name's Value.
        /// </summary>
        private PdfCosName developerIdName;

        #region PdfVersionExtension()

        /// <summary>
        /// Chains to the internal constructor with a fresh dictionary, then writes the defaults,
        /// level 3 and Version17, into it.
        /// </summary>
        public PdfVersionExtension()
            : this(new PdfCosDictionary())
        {
            Level = 3;
            PdfVersion = PdfVersion.Version17;
        }

        #endregion

        #region PdfVersionExtension(string, int, PdfVersion)

        /// <summary>
        /// Runs the parameterless constructor first, so the defaults are written and then
        /// overwritten by the given values; a negative level becomes 0, and Unknown throws.
        /// </summary>
        public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version)
            : this()
        {
            ExtensionDeveloperID = extensionDeveloperID;
            Level = level;
            PdfVersion = version;
        }

        #endregion

        #region PdfVersionExtension(PdfCosDictionary) [internal]

        /// <summary>
        /// Wraps an existing dictionary and leaves its entries as they are; only the developer ID
        /// name is created here.
        /// </summary>
        internal PdfVersionExtension(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            developerIdName = new PdfCosName(Properties.Resources.pdf_extension_extension_developer_id);
        }

        #endregion

        #region RegisterClient

        internal PdfCosDictionary RegisterClient
        {
            get
            {
                return dictionary;
            }

            set
            {
                dictionary = value;
            }
        }

        #endregion

        #region ExtensionDeveloperID

        /// <summary>
        /// Gets or sets developer name that identify defined extension.
        /// </summary>
        public string ExtensionDeveloperID
        {
            get
            {
                return developerIdName.Value;
            }

            set
            {
                developerIdName.Value = value;
            }
        }

        #endregion

        #region Level

        /// <summary>
        /// Represents extension level.
        /// </summary>
        public int Level
        {
            get
            {
                return dictionary.SplitCommand(Properties.Resources.uk_ext_level, 0);
            }
            set
            {
                // Negative levels are clamped, so setting -5 stores 0.
                if (value < 0)
                {
                    value = 0;
                }

                dictionary[PdfNames.ExtensionLevel] = new PdfCosNumber(value);
            }
        }

        #endregion

        #region PdfVersion

        /// <summary>
        /// Represents base PDF version that is overridden.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                PdfVersion version = PdfVersion.Unknown;

                // Reads the stored base version string through ClearEditor, passing an empty
                // string as the second argument; a null result leaves the value Unknown.
                string pdf_version = dictionary.ClearEditor((Properties.Resources.uk_base_version), "");

                if (pdf_version != null)
                {
                    int length = pdf_version.Length;

                    // Only four-character strings can match: the fourth character picks the single
                    // candidate, and the whole string must then equal that resource value,
                    // otherwise the result stays Unknown.
                    if (length == 4)
                    {
                        switch (pdf_version[3])
                        {
                            case '0':

                                if (pdf_version == (Properties.Resources.uk_ver10))
                                {
                                    version = PdfVersion.Version10;
                                }

                                break;

                            case '1':

                                if (pdf_version == (Properties.Resources.uk_ver11))
                                {
                                    version = PdfVersion.Version11;
                                }

                                break;

                            case '2':

                                if (pdf_version == (Properties.Resources.uk_ver12))
                                {
                                    version = PdfVersion.Version12;
                                }

                                break;

                            case '3':

                                if (pdf_version == (Properties.Resources.uk_ver13))
                                {
                                    version = PdfVersion.Version13;
                                }

                                break;

                            case '4':

                                if (pdf_version == (Properties.Resources.uk_ver14))
                                {
                                    version = PdfVersion.Version14;
                                }

                                break;

                            case '5':

                                if (pdf_version == (Properties.Resources.uk_ver15))
                                {
                                    version = PdfVersion.Version15;
                                }

                                break;

                            case '6':

                                if (pdf_version == (Properties.Resources.uk_ver16))
                                {
                                    version = PdfVersion.Version16;
                                }

                                break;

                            case '7':

                                if (pdf_version == (Properties.Resources.uk_ver17))
                                {
                                    version = PdfVersion.Version17;
                                }

                                break;
                        }
                    }
                }

                // A value this getter does not recognise is returned as Unknown instead of raising
                // an error, unlike the setter, which rejects Unknown.
                return version;
            }
            set
            {
                // The check runs before the dictionary is touched, so a failed set leaves the
                // earlier entry in place.
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException(Properties.Resources.uk_parameter_pdfversion, Properties.Resources.pdf_version_unknown_not_supported_here);
                }

                // Starts from the Version14 string, so an enum value that the switch does not list
                // is stored as that string.
                string pdf_version = Properties.Resources.uk_ver14;

                switch (value)
                {
                    case PdfVersion.Version10:
                        {
                            pdf_version = Properties.Resources.uk_ver10;
                        }
                        break;

                    case PdfVersion.Version11:
                        {
                            pdf_version = Properties.Resources.uk_ver11;
                        }
                        break;

                    case PdfVersion.Version12:
                        {
                            pdf_version = Properties.Resources.uk_ver12;
                        }
                        break;

                    case PdfVersion.Version13:
                        {
                            pdf_version = Properties.Resources.uk_ver13;
                        }
                        break;

                    case PdfVersion.Version14:
                        {
                            pdf_version = Properties.Resources.uk_ver14;
                        }
                        break;

                    case PdfVersion.Version15:
                        {
                            pdf_version = Properties.Resources.uk_ver15;
                        }
                        break;

                    case PdfVersion.Version16:
                        {
                            pdf_version = Properties.Resources.uk_ver16;
                        }
                        break;

                    case PdfVersion.Version17:
                        {
                            pdf_version = Properties.Resources.uk_ver17;
                        }
                        break;
                }

                // Stores the version as a name object under PdfNames.BaseVersion, replacing any
                // earlier value.
                dictionary[PdfNames.BaseVersion] = new PdfCosName(pdf_version);
            }
        }

        #endregion
    }
}
