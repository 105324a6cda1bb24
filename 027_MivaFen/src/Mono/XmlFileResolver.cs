/*
 * Wraps a file specification dictionary and exposes its file name, description and embedded-file
 * holder as properties. Every setter writes straight into the wrapped dictionary, so the wrapper
 * and the dictionary stay in step. The parameterless constructor creates a new dictionary marked
 * with type Filespec. The other constructor adopts an existing dictionary and wraps its EF entry,
 * if present, in a DiskStack.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono {
    internal class XmlFileResolver {
        private PdfCosDictionary cosDictionary;
        private DiskStack embeddedFiles;

        /// <summary>
        /// The chained constructor runs first; the new dictionary has no EF entry, so embeddedFiles
        /// stays null.
        /// </summary>
        internal XmlFileResolver() : this(new PdfCosDictionaryContainer()) {
            cosDictionary[PdfNames.Type] = PdfNames.Filespec;
        }

        internal XmlFileResolver(PdfCosDictionary dictionary) {
            this.cosDictionary = dictionary;
            PdfCosDictionary embeddedFilesDictionary = dictionary[PdfNames.EF] as PdfCosDictionary;
            if (embeddedFilesDictionary != null) {
                embeddedFiles = new DiskStack(embeddedFilesDictionary);
            }
        }

        internal PdfCosDictionary FindCommand {
            get { return cosDictionary; }
        }

        internal String ProcessDrive {
            get {
                // The first key is read with a null default so that its absence can be detected.
                // The second key then supplies the value, with an empty string as the final
                // fallback.
                String fileName = cosDictionary.FormatFunction(ResourceList.FindBuilder(456), null);
                if (fileName == null) {
                    fileName = cosDictionary.FormatFunction(ResourceList.FindBuilder(463), "");
                }
                return fileName;
            }
            set {
                // An empty string is rejected as well as null, and both raise
                // ArgumentNullException. The same value is then written to both the F and UF
                // entries.
                if (String.IsNullOrEmpty(value)) {
                    throw new ArgumentNullException(ResourceList.FindBuilder(468));
                }
                cosDictionary[PdfNames.F] = new PdfCosString(value);
                cosDictionary[PdfNames.UF] = new PdfCosString(value);
            }
        }

        internal String DisposeDomain {
            get { return cosDictionary.FormatFunction(ResourceList.FindBuilder(485), ""); }
            set {
                // A null value is stored as null rather than as an empty string.
                if (value != null) {
                    cosDictionary[PdfNames.Desc] = new PdfCosString(value);
                }
                else {
                    cosDictionary[PdfNames.Desc] = null;
                }
            }
        }

        internal DiskStack CheckTemplate {
            get { return embeddedFiles; }
            set {
                embeddedFiles = value;
                // The EF entry is kept in step with the property: it takes the holder's own
                // dictionary, or null when the holder is cleared.
                if (embeddedFiles != null) {
                    cosDictionary[PdfNames.EF] = embeddedFiles.FindCommand;
                }
                else {
                    cosDictionary[PdfNames.EF] = null;
                }
            }
        }
    }
}
