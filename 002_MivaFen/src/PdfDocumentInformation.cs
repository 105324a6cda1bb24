/*
 * Wraps a PDF document information dictionary whose text fields read with an empty-string default
 * and are written through SetString, where null clears the entry. Dates are stored as PDF date
 * strings and read back as DateTime, with DateTime.MinValue standing for an absent entry in both
 * directions. The public constructor fills in creator, producer and both dates, while the internal
 * one wraps an existing dictionary unchanged.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
namespace MivaFen {
    public class PdfDocumentInformation {
        PdfCosDictionaryContainer dictionary;
        public PdfDocumentInformation() : this(new PdfCosDictionaryContainer()) {
            // A new dictionary gets fixed creator and producer text and the current time as both
            // dates.
            Creator = "MivaFen (http://www.vendor.example)";
            Producer = "MivaFen (http://www.vendor.example)";
            CreationDate = DateTime.Now;
            // The two dates come from separate clock reads and can differ by a few ticks.
            ModifyDate = DateTime.Now;
        }
        internal PdfDocumentInformation(PdfCosDictionaryContainer dictionary) {
            this.dictionary = dictionary;
        }
        internal PdfCosDictionaryContainer Dictionary {
            get {
                return dictionary;
            }
        }
        /// <summary>
        /// The same object as Dictionary, exposed through the base type.
        /// </summary>
        public PdfCosDictionary CosDictionary {
            get {
                return dictionary;
            }
        }
        public string Title {
            get {
                // A missing Title reads as an empty string, so an absent entry and an empty one
                // look the same.
                return dictionary.GetKeyValueAsString("/Title", "");
            }
            set {
                SetString(PdfNames.Title, value);
            }
        }
        public string Author {
            get {
                return dictionary.GetKeyValueAsString("/Author", "");
            }
            set {
                SetString(PdfNames.Author, value);
            }
        }
        public string Subject {
            get {
                return dictionary.GetKeyValueAsString("/Subject", "");
            }
            set {
                SetString(PdfNames.Subject, value);
            }
        }
        public string Keywords {
            get {
                return dictionary.GetKeyValueAsString("/Keywords", "");
            }
            set {
                SetString(PdfNames.Keywords, value);
            }
        }
        public string Creator {
            get {
                return dictionary.GetKeyValueAsString("/Creator", "");
            }
            set {
                SetString(PdfNames.Creator, value);
            }
        }
        public string Producer {
            get {
                return dictionary.GetKeyValueAsString("/Producer", "");
            }
            set {
                SetString(PdfNames.Producer, value);
            }
        }
        public DateTime CreationDate {
            get {
                string dateText = dictionary.GetKeyValueAsString("/CreationDate", "");
                // An absent or empty entry yields DateTime.MinValue without calling the parser.
                if(dateText.Length == 0) {
                    return DateTime.MinValue;
                }
                return PdfStreamLiteralValue.ParsePdfDate(dateText);
            }
            set {
                // MinValue clears the entry, so writing back what the getter returns for a missing
                // date keeps it missing.
                string dateText = value == DateTime.MinValue ? null : PdfStreamLiteralValue.ToPdfDateString(value);
                SetString(PdfNames.CreationDate, dateText);
            }
        }
        public DateTime ModifyDate {
            get {
                string dateText = dictionary.GetKeyValueAsString("/ModDate", "");
                if(dateText.Length == 0) {
                    return DateTime.MinValue;
                }
                return PdfStreamLiteralValue.ParsePdfDate(dateText);
            }
            set {
                string dateText = value == DateTime.MinValue ? null : PdfStreamLiteralValue.ToPdfDateString(value);
                SetString(PdfNames.ModDate, dateText);
            }
        }
        void SetString(PdfCosName key, string value) {
            // Null clears the key by assigning null; any other value, including the empty string,
            // is stored as a PDF string.
            if(value == null)
                this.dictionary[key] = null;
            else
                this.dictionary[key] = new PdfCosString(value);
        }
    }
}
