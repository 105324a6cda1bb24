using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen
{
	/// <summary>
	/// Represents a class contains information about specific developer extension to version of a PDF document.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Extensions to a given version of PDF are identified by a prefix consisting of a registered developer
	/// prefix and an optional extension level number, both of which are included in the version extension dictionary.
	/// The prefix maps uniquely to a description of the extension.
	/// </para>
	/// </remarks>
    public class PdfVersionExtension
    {
        /// <summary>
        /// Holds the level and base version entries; the developer prefix lives in its own field.
        /// </summary>
        private PdfCosDictionary extensionDictionary;
        /// <summary>
        /// ExtensionDeveloperID reads and writes this name object, not the dictionary.
        /// </summary>
        private PdfCosName developerPrefix;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVersionExtension"/> class.
        /// </summary>
        public PdfVersionExtension()
            : this(new PdfCosDictionary())
        {
            // The internal constructor has already created an empty dictionary, so these writes
            // give a new extension level 3 and version 1.7.
            Level = 3;
            PdfVersion = PdfVersion.Version17;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVersionExtension"/> class.
        /// </summary>
        /// <param name="extensionDeveloperID">Developers identifier.</param>
        /// <param name="level">The extension level.</param>
        /// <param name="version">Version specific for this extension.</param>
        public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version)
            : this()
        {
            // this() has already written level 3 and version 1.7; these assignments overwrite
            // them.
            ExtensionDeveloperID = extensionDeveloperID;
            Level = level;
            PdfVersion = version;
        }

        internal PdfVersionExtension(PdfCosDictionary extensionDictionary)
        {
            this.extensionDictionary = extensionDictionary;
            // Every instance, even one wrapping an existing dictionary, starts with a fresh
            // developer prefix name.
            developerPrefix = new PdfCosName(FunctionResolver.OpenNode(1642));
        }

        internal PdfCosDictionary ExtensionDictionary
        {
            get
            {
                return extensionDictionary;
            }
            set
            {
                // Replacing the dictionary leaves the developer prefix unchanged.
                extensionDictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets developer identifier.
        /// </summary>
        /// <value>The developer identifier.</value>
        public string ExtensionDeveloperID
        {
            get
            {
                return developerPrefix.Value;
            }

            set
            {
                developerPrefix.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets extension level.
        /// </summary>
        /// <value>The extension level.</value>
        public int Level
        {
            get
            {
                return extensionDictionary.PublishPartition(FunctionResolver.OpenNode(1420), 0);
            }

            set
            {
                // Negative levels are stored as 0 instead of throwing, so the stored level is
                // never negative.
                if (value < 0)
                {
                    value = 0;
                }

                extensionDictionary[PdfNames.ExtensionLevel] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the PDF version.
        /// </summary>
        /// <value>The PDF version.</value>
        /// <exception cref="System.ArgumentOutOfRangeException"><c>PdfVersion.Unknown</c> is invalid value for the version of the PDF document, so you have to specify actual version.</exception>
        public PdfVersion PdfVersion
        {
            get
            {
                PdfVersion version = PdfVersion.Unknown;

                string specifiedVersion = extensionDictionary.NavigateControl(FunctionResolver.OpenNode(1451), "");

                // A missing entry falls through to Unknown, the same as an unrecognized value.
                if (specifiedVersion != null)
                {
                    int len = specifiedVersion.Length;

                    // Only four-character values can match; any other length yields Unknown.
                    if (len == 4)
                    {
                        // The last character picks the candidates, and the full comparison below
                        // confirms one. For example, a value ending in '5' is compared only with
                        // the 1.5 string, and one ending in '0' with the 1.0 and 2.0 strings.
                        switch (specifiedVersion[3])
                        {
                            case '0':
                                if (specifiedVersion == FunctionResolver.OpenNode(1476))
                                {
                                    version = PdfVersion.Version10;
                                }
                                else if (specifiedVersion == "/2.0")
                                {
                                    version = PdfVersion.Version20;
                                }
                                break;

                            case '1':
                                if (specifiedVersion == FunctionResolver.OpenNode(1485))
                                {
                                    version = PdfVersion.Version11;
                                }
                                break;

                            case '2':
                                if (specifiedVersion == FunctionResolver.OpenNode(1494))
                                {
                                    version = PdfVersion.Version12;
                                }
                                break;

                            case '3':
                                if (specifiedVersion == FunctionResolver.OpenNode(1503))
                                {
                                    version = PdfVersion.Version13;
                                }
                                break;

                            case '4':
                                if (specifiedVersion == FunctionResolver.OpenNode(1512))
                                {
                                    version = PdfVersion.Version14;
                                }
                                break;

                            case '5':
                                if (specifiedVersion == FunctionResolver.OpenNode(1521))
                                {
                                    version = PdfVersion.Version15;
                                }
                                break;

                            case '6':
                                if (specifiedVersion == FunctionResolver.OpenNode(1530))
                                {
                                    version = PdfVersion.Version16;
                                }
                                break;

                            case '7':
                                if (specifiedVersion == FunctionResolver.OpenNode(1539))
                                {
                                    version = PdfVersion.Version17;
                                }
                                break;
                        }
                    }
                }

                return version;
            }

            set
            {
                // Unknown is rejected before anything is written, so a throw leaves the dictionary
                // unchanged.
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(1548), FunctionResolver.OpenNode(1569));
                }

                // Any value without a case below is written with the same string as Version14.
                string versionNameString = FunctionResolver.OpenNode(1512);

                switch (value)
                {
                    // These are the same strings the getter compares against, so each listed
                    // version reads back as itself.
                    case PdfVersion.Version10:
                        versionNameString = FunctionResolver.OpenNode(1476);
                        break;

                    case PdfVersion.Version11:
                        versionNameString = FunctionResolver.OpenNode(1485);
                        break;

                    case PdfVersion.Version12:
                        versionNameString = FunctionResolver.OpenNode(1494);
                        break;

                    case PdfVersion.Version13:
                        versionNameString = FunctionResolver.OpenNode(1503);
                        break;

                    case PdfVersion.Version14:
                        versionNameString = FunctionResolver.OpenNode(1512);
                        break;

                    case PdfVersion.Version15:
                        versionNameString = FunctionResolver.OpenNode(1521);
                        break;

                    case PdfVersion.Version16:
                        versionNameString = FunctionResolver.OpenNode(1530);
                        break;

                    case PdfVersion.Version17:
                        versionNameString = FunctionResolver.OpenNode(1539);
                        break;

                    case PdfVersion.Version20:
                        versionNameString = "/2.0";
                        break;
                }

                // The version is stored as a name object, replacing any earlier entry under this
                // key.
                extensionDictionary[PdfNames.BaseVersion] = new PdfCosName(versionNameString);
            }
        }
    }
}
