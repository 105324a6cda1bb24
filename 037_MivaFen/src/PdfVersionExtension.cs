/*
 * Exposes a version-extension dictionary as typed Level and PdfVersion properties, plus a
 * developer id. Level and PdfVersion read and write dictionary entries on every access. The
 * developer id lives in a separate name object created by the internal constructor. Both public
 * constructors chain through a new empty dictionary and then set defaults; the three-argument one
 * runs the defaults first and then overwrites them with its arguments.
 */
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen
{
    /// <summary>
    /// Represents the version extension that specifies additional version information required by a processor to interpret a PDF document fully.
    /// </summary>
    public class PdfVersionExtension
    {
        /// <summary>
        /// Backing dictionary for Level and PdfVersion; it can be swapped through GenerateIcon.
        /// </summary>
        private PdfCosDictionary dictionary;
        /// <summary>
        /// Created fresh by the internal constructor and never written into the dictionary within
        /// this class, so ExtensionDeveloperID does not change the dictionary.
        /// </summary>
        private PdfCosName developerId;

        /// <summary>
        /// Create the version extension object.
        /// </summary>
        public PdfVersionExtension()
            : this(new PdfCosDictionary())
        {
            // Runs after the internal constructor, so a new object holds level 3 and version 1.7
            // in its dictionary.
            Level = 3;
            PdfVersion = PdfVersion.Version17;
        }

        /// <summary>
        /// Creates the version extension object.
        /// </summary>
        /// <param name="extensionDeveloperID">The extension developer id.</param>
        /// <param name="level">The extension level.</param>
        /// <param name="version">The pdf version.</param>
        public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version) : this()
        {
            // The defaults from the parameterless constructor are already stored; these
            // assignments replace them.
            ExtensionDeveloperID = extensionDeveloperID;
            Level = level;
            PdfVersion = version;
        }

        /// <summary>
        /// Create the version extension object based on the CosDictionary.
        /// </summary>
        /// <param name="dictionary">The header dictionary.</param>
        internal PdfVersionExtension(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // The developer id starts from a fixed name even when an existing dictionary is passed
            // in.
            developerId = new PdfCosName(MemoryInfo.BatchBuildMethod(1808));
        }

        /// <summary>
        /// Gets the version extension dictionary.
        /// </summary>
        internal PdfCosDictionary GenerateIcon
        {
            get
            {
                return dictionary;
            }

            // Replacing the dictionary leaves developerId as it is.
            set
            {
                dictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the developer of the extension.
        /// </summary>
        public string ExtensionDeveloperID
        {
            get
            {
                return developerId.Value;
            }

            set
            {
                developerId.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the extension level.
        /// </summary>
        public int Level
        {
            get
            {
                // Reads through AddQueue with 0 as the fallback argument.
                return dictionary.AddQueue(MemoryInfo.BatchBuildMethod(1586), 0);
            }

            set
            {
                // Negative levels are clamped, so -5 is stored as 0; zero and positive values pass
                // unchanged.
                if (value < 0)
                {
                    value = 0;
                }

                dictionary[Core.PdfNames.ExtensionLevel] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the PDF version.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                PdfVersion pdfVersion = PdfVersion.Unknown;

                // The string is read with a fallback argument, and only a non-null result is
                // examined.
                string verString = dictionary.DetachIcon(MemoryInfo.BatchBuildMethod(1617), MemoryInfo.BatchBuildMethod(198));

                if (verString != null)
                {
                    // Only four-character strings can match. Any other length, or a string equal
                    // to none of the eight, yields Unknown.
                    switch (verString.Length)
                    {
                    case 4:
                        // The fourth character is tested first as a quick filter before the full
                        // string comparison.
                        if (verString[3] == '0' && verString == MemoryInfo.BatchBuildMethod(1642))
                        {
                            pdfVersion = PdfVersion.Version10;
                        }
                        else if (verString[3] == '1' && verString == MemoryInfo.BatchBuildMethod(1651))
                        {
                            pdfVersion = PdfVersion.Version11;
                        }
                        else if (verString[3] == '2' && verString == MemoryInfo.BatchBuildMethod(1660))
                        {
                            pdfVersion = PdfVersion.Version12;
                        }
                        else if (verString[3] == '3' && verString == MemoryInfo.BatchBuildMethod(1669))
                        {
                            pdfVersion = PdfVersion.Version13;
                        }
                        else if (verString[3] == '4' && verString == MemoryInfo.BatchBuildMethod(1678))
                        {
                            pdfVersion = PdfVersion.Version14;
                        }
                        else if (verString[3] == '5' && verString == MemoryInfo.BatchBuildMethod(1687))
                        {
                            pdfVersion = PdfVersion.Version15;
                        }
                        else if (verString[3] == '6' && verString == MemoryInfo.BatchBuildMethod(1696))
                        {
                            pdfVersion = PdfVersion.Version16;
                        }
                        else if (verString[3] == '7' && verString == MemoryInfo.BatchBuildMethod(1705))
                        {
                            pdfVersion = PdfVersion.Version17;
                        }
                        break;

                    default:
                        break;
                    }
                }

                return pdfVersion;
            }

            set
            {
                if (value == PdfVersion.Unknown)
                {
                    // Unknown cannot be written; it throws before the dictionary is touched.
                    throw new System.ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(1714), MemoryInfo.BatchBuildMethod(1735));
                }

                // The preset string is the one used for Version14, so any value outside the eight
                // cases below is written as that.
                string verString = MemoryInfo.BatchBuildMethod(1678);

                switch (value)
                {
                case PdfVersion.Version10: verString = MemoryInfo.BatchBuildMethod(1642); break;
                case PdfVersion.Version11: verString = MemoryInfo.BatchBuildMethod(1651); break;
                case PdfVersion.Version12: verString = MemoryInfo.BatchBuildMethod(1660); break;
                case PdfVersion.Version13: verString = MemoryInfo.BatchBuildMethod(1669); break;
                case PdfVersion.Version14: verString = MemoryInfo.BatchBuildMethod(1678); break;
                case PdfVersion.Version15: verString = MemoryInfo.BatchBuildMethod(1687); break;
                case PdfVersion.Version16: verString = MemoryInfo.BatchBuildMethod(1696); break;
                case PdfVersion.Version17: verString = MemoryInfo.BatchBuildMethod(1705); break;
                }

                // The version is written as a name object under BaseVersion.
                dictionary[Core.PdfNames.BaseVersion] = new PdfCosName(verString);
            }
        }
    }
}
