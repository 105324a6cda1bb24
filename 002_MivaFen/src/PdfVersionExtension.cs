/*
 * Wraps one developer-extension dictionary, which records an extension level and the PDF base
 * version it builds on. Level and PdfVersion read and write that dictionary directly, with the
 * version held as a name such as /1.7. The developer ID is kept apart, in a name object set to
 * /ADBE on every constructor path, because both public constructors chain to the internal one. The
 * second public constructor runs the defaults first and then overwrites all three values with its
 * arguments.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
    /// <summary>
    /// Represents extension made to PDF specification.
    ///
    /// <para>This class is NOT thread safe.</para>
    /// </summary>
    public class PdfVersionExtension
    {
        private PdfCosDictionary cosDictionary;
        /// <summary>
        /// Holds the developer ID; its Value is what ExtensionDeveloperID gets and sets, separate
        /// from cosDictionary.
        /// </summary>
        private PdfCosName cosName;

        #region public PdfVersionExtension()

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVersionExtension"/> class.
        /// </summary>
        public PdfVersionExtension()
            : this(new PdfCosDictionary())
        {
            // Runs after the internal constructor, so the dictionary already exists; the defaults
            // are level 3 on base version 1.7.
            Level = 3;
            PdfVersion = PdfVersion.Version17;
        }

        #endregion public PdfVersionExtension()

        #region public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version)

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVersionExtension"/> class.
        /// </summary>
        /// <param name="extensionDeveloperID">Unique developer ID of the extension.</param>
        /// <param name="level">The extension level.</param>
        /// <param name="version">The version of the PDF specification.</param>
        public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version)
            : this()
        {
            // this() has already written level 3 and /1.7, so these assignments replace the
            // defaults; a negative level still goes through the clamp in Level.
            ExtensionDeveloperID = extensionDeveloperID;
            Level = level;
            PdfVersion = version;
        }

        #endregion public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version)

        internal PdfVersionExtension(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
            // Starts the developer ID as /ADBE for both wrapped and new instances.
            cosName = new PdfCosName("/ADBE");
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            set { cosDictionary = value; }
        }

        #region public string ExtensionDeveloperID

        /// <summary>
        /// Gets or sets the extension developer ID.
        ///
        /// <para>ExtensionDeveloperID is a unique identifier of the developer and no two developers must have the same developer ID.</para>
        /// </summary>
        public string ExtensionDeveloperID
        {
            get
            {
                // Returns the Value of the name object, not an entry read from cosDictionary.
                return cosName.Value;
            }
            set
            {
                cosName.Value = value;
            }
        }

        #endregion public string ExtensionDeveloperID

        /// <summary>
        /// Gets or sets the number that identifies the extension.
        /// </summary>
        public int Level
        {
            // A missing /ExtensionLevel reads as 0, the same value the setter writes for negative
            // input.
            get { return cosDictionary.GetKeyValueAsInteger("/ExtensionLevel", 0); }
            set
            {
                // Negative levels are clamped, so setting -5 stores 0.
                if (value < 0)
                {
                    value = 0;
                }

                cosDictionary[PdfNames.ExtensionLevel] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets PDF extension base version.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Cannot set PDF version to unknown.</exception>
        public PdfVersion PdfVersion
        {
            get
            {
                var pdfVersion = PdfVersion.Unknown;

                // Names carry their leading slash, so /1.7 maps to Version17; a missing or
                // unlisted /BaseVersion gives Unknown.
                var s = cosDictionary.GetKeyValueAsString("/BaseVersion", "");
                switch (s)
                {
                    case "/1.0":
                        pdfVersion = PdfVersion.Version10;
                        break;

                    case "/1.1":
                        pdfVersion = PdfVersion.Version11;
                        break;

                    case "/1.2":
                        pdfVersion = PdfVersion.Version12;
                        break;

                    case "/1.3":
                        pdfVersion = PdfVersion.Version13;
                        break;

                    case "/1.4":
                        pdfVersion = PdfVersion.Version14;
                        break;

                    case "/1.5":
                        pdfVersion = PdfVersion.Version15;
                        break;

                    case "/1.6":
                        pdfVersion = PdfVersion.Version16;
                        break;

                    case "/1.7":
                        pdfVersion = PdfVersion.Version17;
                        break;

                    case "/2.0":
                        pdfVersion = PdfVersion.Version20;
                        break;

                }

                return pdfVersion;
            }
            set
            {
                // Unknown is refused outright, so this setter never records an unknown version.
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
                }

                // Fallback for enum values with no case below: they are written as /1.4 rather
                // than left unset.
                var abbreviatedName = "/1.4";

                switch (value)
                {
                    case PdfVersion.Version10:
                        abbreviatedName = "/1.0";
                        break;

                    case PdfVersion.Version11:
                        abbreviatedName = "/1.1";
                        break;

                    case PdfVersion.Version12:
                        abbreviatedName = "/1.2";
                        break;

                    case PdfVersion.Version13:
                        abbreviatedName = "/1.3";
                        break;

                    case PdfVersion.Version14:
                        abbreviatedName = "/1.4";
                        break;

                    case PdfVersion.Version15:
                        abbreviatedName = "/1.5";
                        break;

                    case PdfVersion.Version16:
                        abbreviatedName = "/1.6";
                        break;

                    case PdfVersion.Version17:
                        abbreviatedName = "/1.7";
                        break;

                    case PdfVersion.Version20:
                        abbreviatedName = "/2.0";
                        break;
                }

                // The mapping mirrors the getter, so any listed version survives a set-then-get
                // round trip; for example, Version20 is written as /2.0 and reads back as
                // Version20.
                cosDictionary[PdfNames.BaseVersion] = new PdfCosName(abbreviatedName);
            }
        }
    }
}
