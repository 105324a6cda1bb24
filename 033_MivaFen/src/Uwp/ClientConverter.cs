/*
 * Wraps a PDF file specification dictionary and exposes its file name, description and
 * embedded-files entry as properties that read from and write straight into that dictionary. The
 * parameterless constructor creates a new dictionary and marks its /Type as Filespec. The other
 * constructor wraps an existing dictionary and builds an AspectHelper from its /EF entry when one
 * is present. The CheckAspect setter keeps that helper and the /EF entry in step.
 */
namespace MivaFen.Uwp
{
    using Core;
    using Core.Cos;
    using Core.Security;

    /// <summary>
    ///     Represents standard or custom attachment metadata.
    /// </summary>
    internal class ClientConverter
    {
        /// <summary>
        /// Every property reads and writes this dictionary directly, so any change is visible at
        /// once through CleanOptions.
        /// </summary>
        private PdfCosDictionary dictionary;
        /// <summary>
        /// Helper for the /EF sub-dictionary. It is null when no /EF dictionary was found at
        /// construction, or after CheckAspect is set to null.
        /// </summary>
        private AspectHelper embeddedFiles;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ClientConverter" /> class.
        /// </summary>
        internal ClientConverter()
            : this(new PdfCosDictionaryContainer())
        {
            // Only the parameterless constructor sets /Type, so a wrapped dictionary keeps
            // whatever /Type it already had.
            dictionary[PdfNames.Type] = PdfNames.Filespec;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ClientConverter" /> class.
        /// </summary>
        /// <param name="dictionary">The file specification dictionary.</param>
        internal ClientConverter(PdfCosDictionary dictionary)
            : base()
        {
            this.dictionary = dictionary;
            // The "as" cast gives null when /EF is missing or is not a dictionary, which leaves
            // embeddedFiles null instead of throwing.
            PdfCosDictionary embeddedFilesDictionary = dictionary[PdfNames.EF] as PdfCosDictionary;

            if (embeddedFilesDictionary != null)
            {
                embeddedFiles = new AspectHelper(embeddedFilesDictionary);
            }
        }

        /// <summary>
        ///     Gets the internal file attachment file dictionary.
        /// </summary>
        internal PdfCosDictionary CleanOptions
        {
            get { return dictionary; }
        }

        /// <summary>
        ///     Gets or sets the name of the attached file.
        /// </summary>
        internal string ToggleDockingPane
        {
            get
            {
                // /UF is read first, with null as the second argument. A null result falls back to
                // /F, with an empty string as the second argument.
                string fileName = dictionary.LoadActivity("/UF", null);

                if (fileName == null)
                {
                    fileName = dictionary.LoadActivity("/F", "");
                }

                return fileName;
            }
            set
            {
                // An empty string is rejected with ArgumentNullException, the same as null.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentNullException("FileName");
                }
                // The same string is written to both /F and /UF, so the getter returns it
                // whichever key it finds first.
                dictionary[PdfNames.F] = new PdfCosString(value);
                dictionary[PdfNames.UF] = new PdfCosString(value);
            }
        }


        internal string DeleteSymbol
        {
            get { return dictionary.LoadActivity("/Desc", ""); }
            set
            {
                if (value != null)
                {
                    dictionary[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    // Null is passed through to the /Desc indexer rather than being wrapped in a
                    // PdfCosString.
                    dictionary[PdfNames.Desc] = null;
                }
            }
        }


        internal AspectHelper CheckAspect
        {
            get { return embeddedFiles; }
            set
            {
                // A non-null helper's dictionary (its CleanOptions) is stored under /EF, and null
                // is stored when the helper is null, so the cached field and the entry stay
                // paired.
                embeddedFiles = value;
                if (embeddedFiles != null)
                {
                    dictionary[PdfNames.EF] = embeddedFiles.CleanOptions;
                }
                else
                {
                    dictionary[PdfNames.EF] = null;
                }
            }
        }
    }
}
