using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents PDF File specification.
    /// </summary>
    internal class ViewQueue
    {
        /// <summary>
        /// Held by reference. Every property below reads and writes this dictionary directly rather
        /// than a copy.
        /// </summary>
        private PdfCosDictionary reasonSet;

        private EditorStream wrapperSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewQueue"/> class.
        /// </summary>
        internal ViewQueue()
            : this(new PdfCosDictionaryContainer())
        {
            // Only a newly built specification gets the Type entry. One passed to the other
            // constructor is left as found.
            this.reasonSet[PdfNames.Type] = PdfNames.Filespec;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewQueue"/> class.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        internal ViewQueue(PdfCosDictionary dictionary)
        {
            this.reasonSet = dictionary;

            // An EF entry that is absent or not a dictionary leaves InsertOutline null.
            PdfCosDictionary efDictionary = this.reasonSet[PdfNames.EF] as PdfCosDictionary;

            if (efDictionary != null)
            {
                this.wrapperSet = new EditorStream(efDictionary);
            }
        }

        /// <summary>
        /// Gets the dictionary.
        /// </summary>
        /// <value>The dictionary.</value>
        internal PdfCosDictionary SortTeltanex
        {
            get
            {
                return this.reasonSet;
            }
        }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <value>The file name.</value>
        internal string CloneStore
        {
            get
            {
                // The JoinLine(1120) key takes precedence. The JoinLine(648) key is only a
                // fallback, and an empty string is returned when neither holds a value.
                string fileName = this.reasonSet.CloneRegistry(ProcessAttribute.JoinLine(1120), null);
                if (fileName == null)
                {
                    fileName = this.reasonSet.CloneRegistry(ProcessAttribute.JoinLine(648), "");
                }

                return fileName;
            }
            set
            {
                // Empty names are rejected as well as null, and both throw ArgumentNullException.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(ProcessAttribute.JoinLine(1127));
                }

                // The name is written under both F and UF with the same value.
                this.reasonSet[PdfNames.F] = new PdfCosString(value);
                this.reasonSet[PdfNames.UF] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the file description.
        /// </summary>
        /// <value>The file description.</value>
        internal string SearchQueue
        {
            get
            {
                return this.reasonSet.CloneRegistry(ProcessAttribute.JoinLine(1144), "");
            }
            set
            {
                // Null clears the description entry; an empty string is stored as given.
                if (value != null)
                {
                    this.reasonSet[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    this.reasonSet[PdfNames.Desc] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the embedded file stream.
        /// </summary>
        /// <value>The embedded file.</value>
        internal EditorStream InsertOutline
        {
            get
            {
                return this.wrapperSet;
            }
            set
            {
                this.wrapperSet = value;

                // EF is kept pointing at the wrapper's dictionary, so edits made through
                // InsertOutline land in this specification.
                if (this.wrapperSet != null)
                {
                    this.reasonSet[PdfNames.EF] = this.wrapperSet.SortTeltanex;
                }
                else
                {
                    this.reasonSet[PdfNames.EF] = null;
                }
            }
        }
    }
}
