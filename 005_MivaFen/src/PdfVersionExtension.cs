/*
 * Wraps an extensions dictionary entry that records a developer extension level and the base
 * version it builds on. Level and PdfVersion read and write the dictionary directly, converting
 * between PdfVersion enum values and name constants from ResourceNames. ExtensionDeveloperID is
 * kept in a separate developerID name object rather than in the dictionary. Both public
 * constructors chain to the internal one, so every instance has a dictionary and a developerID
 * before any property accessor runs, which those accessors rely on.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// <para>Represents extension value.</para>
    /// <para>See pdf specification for more details.</para>
    /// </summary>
    public class PdfVersionExtension
    {
        /// <summary>
        /// Holds the ExtensionLevel and BaseVersion entries; it can be replaced through
        /// CosDictionary.
        /// </summary>
        private PdfCosDictionary extensionDictionary;
        /// <summary>
        /// Created in the internal constructor, which every constructor reaches, so
        /// ExtensionDeveloperID never meets a null field.
        /// </summary>
        private PdfCosName developerID;

        #region *Constructors*

        /// <summary>
        /// <para>Creates an instance of PdfVersionExtension.</para>
        /// </summary>
        public PdfVersionExtension() : this(new PdfCosDictionary())
        {
            // Defaults applied after the chained constructor has stored the new dictionary: level
            // 3 and base version 1.7.
            Level = 3;
            PdfVersion = PdfVersion.Version17;
        }

        /// <summary>
        /// <para>Creates an instance of PdfVersionExtension.</para>
        /// </summary>
        public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version) : this()
        {
            // Runs after this() has set the defaults, so these arguments overwrite them.
            ExtensionDeveloperID = extensionDeveloperID;
            Level = level;
            PdfVersion = version;
        }

        internal PdfVersionExtension(PdfCosDictionary extensionDictionary)
        {
            this.extensionDictionary = extensionDictionary;
            // Starts from a default developer ID constant in ResourceNames; the passed dictionary
            // is not consulted for it.
            developerID = new PdfCosName(ResourceNames.AdobeDeveloperID);
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return extensionDictionary; }
            set { extensionDictionary = value; }
        }

        #endregion

        #region *Properties*

        /// <summary>
        /// Gets or sets pdf DeveloperID.
        /// </summary>
        public string ExtensionDeveloperID
        {
            get { return developerID.Value; }
            set { developerID.Value = value; }
        }

        /// <summary>
        /// Gets or sets pdf Extension Level (see pdf specification 7.12 Extensions Dictionary for more details).
        /// </summary>
        public int Level
        {
            // A missing ExtensionLevel entry reads as 0.
            get { return extensionDictionary.GetInt32(PdfNames.ExtensionLevel, 0); }
            set
            {
                // Negative values are clamped rather than rejected; for example, setting -5 stores
                // 0.
                if (value < 0)
                {
                    value = 0;
                }

                extensionDictionary[PdfNames.ExtensionLevel] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets in pdf version base version of the developer extension.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                var value = extensionDictionary.GetString(PdfNames.BaseVersion, string.Empty);

                // Unknown is returned when BaseVersion is missing (read as an empty string) or
                // holds any string not matched by the cases below.
                PdfVersion result = PdfVersion.Unknown;

                switch (value)
                {
                    case ResourceNames.EndPageInEditor:
                        result = PdfVersion.Version10;
                        break;
                    case ResourceNames.SelectionInGenerator:
                        result = PdfVersion.Version11;
                        break;
					case ResourceNames.UpgradeProduct:
                        result = PdfVersion.Version12;
                        break;
                    case ResourceNames.ValueOfName:
                        result = PdfVersion.Version13;
                        break;
                    case ResourceNames.SelectionInEditor:
                        result = PdfVersion.Version14;
                        break;
                    case ResourceNames.PasswordUseAes128bit:
                        result = PdfVersion.Version15;
                        break;
                    case ResourceNames.UnitOfSelection:
                        result = PdfVersion.Version16;
                        break;
                    case ResourceNames.NoOverwriteExistingFile:
						result = PdfVersion.Version17;
                        break;
                }

                return result;
            }
            set
            {
                // Unknown has no corresponding string to write, so it is refused instead of
                // stored.
                if (value == PdfVersion.Unknown)
                {
					throw new ArgumentOutOfRangeException(MivozaResourceProvider.ProvidePdfVersionExtensionPdfVersionWithUnknownValue, MivozaResourceProvider.ProvidePdfVersionExtensionPdfVersionPropertySetUnknownMessage);
                }

                // Fallback for any enum value not listed below; it is the same constant that
                // Version14 maps to.
                var pdfVersion = ResourceNames.SelectionInEditor;

                switch (value)
                {
                    case PdfVersion.Version10:
                        pdfVersion = ResourceNames.EndPageInEditor;
                        break;
                    case PdfVersion.Version11:
                        pdfVersion = ResourceNames.SelectionInGenerator;
                        break;
                    case PdfVersion.Version12:
                        pdfVersion = ResourceNames.UpgradeProduct;
                        break;
                    case PdfVersion.Version13:
                        pdfVersion = ResourceNames.ValueOfName;
                        break;
                    case PdfVersion.Version14:
                        pdfVersion = ResourceNames.SelectionInEditor;
                        break;
                    case PdfVersion.Version15:
                        pdfVersion = ResourceNames.PasswordUseAes128bit;
                        break;
                    case PdfVersion.Version16:
                        pdfVersion = ResourceNames.UnitOfSelection;
                        break;
                    case PdfVersion.Version17:
                        pdfVersion = ResourceNames.NoOverwriteExistingFile;
                        break;
                }

                // Stored as a name object, replacing any earlier BaseVersion entry.
                extensionDictionary[PdfNames.BaseVersion] = new PdfCosName(pdfVersion);
            }
        }

        #endregion
    }
}
