/*
 * Wraps a document information dictionary. Each text property reads its entry with an empty-string
 * default and writes it through SetString. Dates are stored as text, converted by ConditionTable
 * in each direction, and an empty or MinValue date means "absent". The public constructor creates
 * an empty dictionary and fills creator, producer and both dates.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
    public class PdfDocumentInformation
    {
        private PdfCosDictionaryContainer infoDictionary;
        /// <summary>
        /// Chaining first guarantees infoDictionary exists before the setters below run.
        /// </summary>
        public PdfDocumentInformation()
            : this(new PdfCosDictionaryContainer())
        {
            // Creator and Producer get the same string.
            Creator = SelectionResolver.NavigateProcess(294);
            Producer = SelectionResolver.NavigateProcess(294);
            CreationDate = DateTime.Now;
            ModifyDate = DateTime.Now;
        }

        internal PdfDocumentInformation(PdfCosDictionaryContainer dictionary)
        {
            this.infoDictionary = dictionary;
        }

        internal PdfCosDictionaryContainer NavigateProcess
        {
            get { return infoDictionary; }
        }

        /// <summary>
        /// Same object as NavigateProcess, exposed publicly as a PdfCosDictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get { return infoDictionary; }
        }

        public string Title
        {
            // Getters key by a SelectionResolver string while setters key by PdfNames. A value set
            // here reads back only if both name the same entry.
            get { return infoDictionary.ReplaceContext(SelectionResolver.NavigateProcess(150), ""); }
            set { SetString(PdfNames.Title, value); }
        }

        public string Author
        {
            get { return infoDictionary.ReplaceContext(SelectionResolver.NavigateProcess(163), ""); }
            set { SetString(PdfNames.Author, value); }
        }

        public string Subject
        {
            get { return infoDictionary.ReplaceContext(SelectionResolver.NavigateProcess(178), ""); }
            set { SetString(PdfNames.Subject, value); }
        }

        public string Keywords
        {
            get { return infoDictionary.ReplaceContext(SelectionResolver.NavigateProcess(195), ""); }
            set { SetString(PdfNames.Keywords, value); }
        }

        public string Creator
        {
            get { return infoDictionary.ReplaceContext(SelectionResolver.NavigateProcess(214), ""); }
            set { SetString(PdfNames.Creator, value); }
        }

        public string Producer
        {
            get { return infoDictionary.ReplaceContext(SelectionResolver.NavigateProcess(231), ""); }
            set { SetString(PdfNames.Producer, value); }
        }

        public DateTime CreationDate
        {
            get
            {
                string text = infoDictionary.ReplaceContext(SelectionResolver.NavigateProcess(250), "");
                // A missing or empty entry yields DateTime.MinValue instead of a parse attempt.
                if (text.Length == 0)
                {
                    return DateTime.MinValue;
                }

                return ConditionTable.DisableDrive(text);
            }
            set
            {
                // MinValue clears the entry, so it round-trips as "no date".
                string text = value == DateTime.MinValue ? null : ConditionTable.UpdateOptions(value);
                SetString(PdfNames.CreationDate, text);
            }
        }

        public DateTime ModifyDate
        {
            get
            {
                string text = infoDictionary.ReplaceContext(SelectionResolver.NavigateProcess(277), "");
                if (text.Length == 0)
                {
                    return DateTime.MinValue;
                }

                return ConditionTable.DisableDrive(text);
            }
            set
            {
                string text = value == DateTime.MinValue ? null : ConditionTable.UpdateOptions(value);
                SetString(PdfNames.ModDate, text);
            }
        }

        /// <summary>
        /// Null stores null under the key rather than an empty string object.
        /// </summary>
        private void SetString(PdfCosName key, string value)
        {
            if (value == null)
            {
                this.infoDictionary[key] = null;
                return;
            }

            this.infoDictionary[key] = new PdfCosString(value);
        }
    }
}
