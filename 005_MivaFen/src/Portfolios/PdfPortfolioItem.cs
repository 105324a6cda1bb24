/*
 * Represents one embedded file of a portfolio, plus the collection that lists these files from the
 * embedded-files name tree. An item wraps a file specification whose embedded file stream holds
 * the bytes, MIME type and dates; its setters create any missing link in that chain before
 * writing. The collection flattens the name tree into one array of key and file-specification
 * pairs, with item i at positions 2i and 2i+1. It keeps that array in step with the item list on
 * insert, replace, remove, clear and sort. Each item's File string is the key it is stored under.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.IO;

namespace MivaFen.Portfolios
{
    public class PdfPortfolioItem
    {
        private PdfFileSpecification m_fileSpecification;

        /// <summary>
        /// A new item gets a file specification, embedded file and empty stream linked together, an
        /// empty key string, and the same instant as both its creation and modification date.
        /// </summary>
        public PdfPortfolioItem()
        {
            PdfEmbeddedFileStream stream = new PdfEmbeddedFileStream();

            PdfEmbeddedFile embeddedFile = new PdfEmbeddedFile();
            embeddedFile.Stream = stream;
            
            m_fileSpecification = new PdfFileSpecification();
            m_fileSpecification.EmbeddedFile = embeddedFile;
            
            this.m_file = new PdfCosString();
            
            DateTime now = DateTime.Now;
            this.CreationDate = now;
            this.ModifyDate = now;
        }
        
        internal PdfPortfolioItem(PdfCosDictionary cosDictionary)
        {
            // The key starts empty; the collection's constructor replaces it with the key read
            // from the name tree.
            this.m_file = new PdfCosString();

            m_fileSpecification = new PdfFileSpecification(cosDictionary);
            
            // A CI dictionary on the file specification becomes the item's attributes; otherwise
            // Attributes stays null.
            PdfCosDictionary cosAttributes = cosDictionary[PdfNames.CI] as PdfCosDictionary;
            if (cosAttributes != null)
            {
                this.itemAttributes = new PdfPortfolioItemAttributes(cosAttributes);
            }
            
            // Loading from a file keeps the dates stored in the embedded stream; only a missing
            // date is set to now.
            DateTime now = DateTime.Now;
            if (this.CreationDate == DateTime.MinValue)
            {
                this.CreationDate = now;
            }
            if (this.ModifyDate == DateTime.MinValue)
            {
                this.ModifyDate = now;
            }
        }

        /// <summary>
        /// Runs the parameterless constructor first so the specification chain exists, then stores
        /// the bytes, which sets both dates to now again.
        /// </summary>
        internal PdfPortfolioItem(byte[] content)
            : this()
        {
            this.Payload = content;
        }

        internal PdfFileSpecification FileSpecification 
        {
            get 
            {
                return this.m_fileSpecification;
            }
            set
            {
                this.m_fileSpecification = value;
            }
        }

        private PdfCosString m_file;
        /// <summary>
        /// File is the name-tree key, separate from FileName. The collection inserts this same
        /// object into its array, so changing its Value changes the stored key.
        /// </summary>
        internal PdfCosString File
        {
            get
            {
                return this.m_file;
            }
            set
            {
                this.m_file = value;
            }
        }

        public byte[] Payload 
        {
            get 
            {
                // A missing link anywhere from specification to stream yields null rather than
                // throwing.
                byte[] payload = null;
                
                if (m_fileSpecification != null && m_fileSpecification.EmbeddedFile != null && m_fileSpecification.EmbeddedFile.Stream != null)
                {
                    payload = m_fileSpecification.EmbeddedFile.Stream.Data;
                }
                
                return payload;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Payload");
                }

                // Missing parts are created in the order specification, embedded file, stream, so
                // the write below always has a target; MimeType and both date setters do the same.
                if (m_fileSpecification == null)
                {
                    m_fileSpecification = new PdfFileSpecification();
                }

                if (m_fileSpecification.EmbeddedFile == null)
                {
                    m_fileSpecification.EmbeddedFile = new PdfEmbeddedFile();
                }

                if (m_fileSpecification.EmbeddedFile.Stream == null)
                {
                    m_fileSpecification.EmbeddedFile.Stream = new PdfEmbeddedFileStream();
                }

                m_fileSpecification.EmbeddedFile.Stream.Data = value;
                // Setting content counts as both creating and modifying the file, so both dates
                // move to now.
                m_fileSpecification.EmbeddedFile.Stream.CreationDate = DateTime.Now;
                m_fileSpecification.EmbeddedFile.Stream.ModifyDate = DateTime.Now;
            }
        }

        public string FileName
        {
            get
            {
                return m_fileSpecification.FileName;
            }
            set
            {
                // An unchanged name is skipped. A new name is written to the specification and
                // copied into the key string, so the name-tree key follows the file name.
                if (value != this.FileName)
                {
                    m_fileSpecification.FileName = value;
                    this.m_file.Value = value;
                }
            }
        }

        public string MimeType
        {
            get
            {
                string mimeType = null;

                if (m_fileSpecification != null && m_fileSpecification.EmbeddedFile != null && m_fileSpecification.EmbeddedFile.Stream != null)
                {
                    mimeType = m_fileSpecification.EmbeddedFile.Stream.MimeType;
                }

                return mimeType;
            }
            set
            {
                if (m_fileSpecification == null)
                {
                    m_fileSpecification = new PdfFileSpecification();
                }

                if (m_fileSpecification.EmbeddedFile == null)
                {
                    m_fileSpecification.EmbeddedFile = new PdfEmbeddedFile();
                }

                if (m_fileSpecification.EmbeddedFile.Stream == null)
                {
                    m_fileSpecification.EmbeddedFile.Stream = new PdfEmbeddedFileStream();
                }

                m_fileSpecification.EmbeddedFile.Stream.MimeType = value;
                // Changing the MIME type updates only the modification date.
                m_fileSpecification.EmbeddedFile.Stream.ModifyDate = DateTime.Now;
            }
        }

        public string Description
        {
            get
            {
                return m_fileSpecification.FileDescription;
            }
            set
            {
                m_fileSpecification.FileDescription = value;
                // A new description counts as a modification and moves ModifyDate to now.
                this.ModifyDate = DateTime.Now;
            }
        }

        public DateTime CreationDate 
        {
            get
            {
                // DateTime.MinValue is returned when there is no stream; the loading constructor
                // tests for this value to fill in missing dates.
                DateTime date = DateTime.MinValue;
                
                if (m_fileSpecification != null && m_fileSpecification.EmbeddedFile!=null && m_fileSpecification.EmbeddedFile.Stream!=null)
                {
                    date = m_fileSpecification.EmbeddedFile.Stream.CreationDate;
                }
                
                return date;
            }
            set
            {
                if (m_fileSpecification == null)
                {
                    m_fileSpecification = new PdfFileSpecification();
                }

                if (m_fileSpecification.EmbeddedFile == null)
                {
                    m_fileSpecification.EmbeddedFile = new PdfEmbeddedFile();
                }

                if (m_fileSpecification.EmbeddedFile.Stream == null)
                {
                    m_fileSpecification.EmbeddedFile.Stream = new PdfEmbeddedFileStream();
                }

                m_fileSpecification.EmbeddedFile.Stream.CreationDate = value;
            }
        }

        public DateTime ModifyDate
        {
            get
            {
                DateTime date = DateTime.MinValue;

                if (m_fileSpecification != null && m_fileSpecification.EmbeddedFile != null && m_fileSpecification.EmbeddedFile.Stream != null)
                {
                    date = m_fileSpecification.EmbeddedFile.Stream.ModifyDate;
                }

                return date;
            }
            set
            {
                if (m_fileSpecification == null)
                {
                    m_fileSpecification = new PdfFileSpecification();
                }

                if (m_fileSpecification.EmbeddedFile == null)
                {
                    m_fileSpecification.EmbeddedFile = new PdfEmbeddedFile();
                }

                if (m_fileSpecification.EmbeddedFile.Stream == null)
                {
                    m_fileSpecification.EmbeddedFile.Stream = new PdfEmbeddedFileStream();
                }

                m_fileSpecification.EmbeddedFile.Stream.ModifyDate = value;
            }
        }

        private PdfPortfolioItemAttributes itemAttributes;
        public PdfPortfolioItemAttributes Attributes
        {
            get
            {
                return this.itemAttributes;
            }
            set
            {
                // Assigning the same instance is skipped. Otherwise the CI entry of the file
                // specification dictionary is replaced, or removed on null.
                if (this.itemAttributes != value)
                {
                    this.itemAttributes = value;

                    if (this.itemAttributes != null)
                    {
                        m_fileSpecification.CosDictionary[PdfNames.CI] = this.itemAttributes.CosDictionary;
                    }
                    else
                    {
                        m_fileSpecification.CosDictionary[PdfNames.CI] = null;
                    }
                }
            }
        }

        /// <summary>
        /// The folder link is held only on this object and is not written to any dictionary.
        /// </summary>
        private PdfPortfolioFolder folder;
        public PdfPortfolioFolder Folder
        {
            get
            {
                return this.folder;
            }
            set
            {
                this.folder = value;
            }
        }
    }

    public class PdfPortfolioItemCollection : Collection<PdfPortfolioItem>
    {
        /// <summary>
        /// Flat array of alternating keys and file-specification dictionaries; item i sits at 2i
        /// and 2i+1.
        /// </summary>
        private PdfCosArray names;

        internal PdfPortfolioItemCollection(PdfCosDictionary catalog)
        {
            PdfCosDictionary cosNames = catalog[PdfNames.Names] as PdfCosDictionary;
            if (cosNames != null)
            {
                PdfCosDictionary cosEmbeddedFiles = cosNames[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (cosEmbeddedFiles != null)
                {
                    this.names = FlattenNameTree(cosEmbeddedFiles);
                }
            }

            // Without a Names or EmbeddedFiles dictionary, the collection starts empty with a new
            // array.
            if (this.names == null)
            {
                this.names = new PdfCosArray();
            }

            // Each pair becomes one item, so [k0, v0, k1, v1] gives items 0 and 1. The base insert
            // is used because the array already holds these pairs and must not receive them again.
            for (int i = 0; i < this.names.Length; i += 2)
            {
                PdfPortfolioItem item = new PdfPortfolioItem(this.names[i + 1] as PdfCosDictionary);
                item.File = this.names[i] as PdfCosString;
                base.InsertItem(i / 2, item);
            }
        }

        internal PdfCosArray Names
        {
            get
            {
                return this.names;
            }
        }

        private PdfCosArray FlattenNameTree(PdfCosDictionary root)
        {
            PdfCosArray result = new PdfCosArray();
            CollectNames(result, root);
            return result;
        }

        /// <summary>
        /// Depth-first walk with an explicit stack. Kids are pushed last to first, so they pop
        /// first to last and leaf entries come out in tree order. The visited set skips a node
        /// reached twice, and a null kid is dropped when popped.
        /// </summary>
        private void CollectNames(PdfCosArray target, PdfCosDictionary node)
        {
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
            pending.Push(node);

            while (pending.Count > 0)
            {
                PdfCosDictionary current = pending.Pop();
                if (current == null || !visited.Add(current))
                {
                    continue;
                }

                PdfCosArray cosNames = current[PdfNames.Names] as PdfCosArray;
                if (cosNames != null)
                {
                    // The i + 1 bound ignores a trailing unpaired key, and pairs whose value is
                    // not a dictionary are left out.
                    for (int i = 0; i + 1 < cosNames.Length; i += 2)
                    {
                        PdfCosString key = cosNames[i] as PdfCosString;
                        PdfCosDictionary value = cosNames[i + 1] as PdfCosDictionary;
                        if (value != null)
                        {
                            target.Add(key);
                            target.Add(value);
                        }
                    }
                }

                PdfCosArray cosKids = current[PdfNames.Kids] as PdfCosArray;
                if (cosKids != null)
                {
                    for (int i = cosKids.Length - 1; i >= 0; i--)
                    {
                        PdfCosDictionary kid = cosKids[i] as PdfCosDictionary;
                        pending.Push(kid);
                    }
                }
            }
        }

        protected override void InsertItem(int index, PdfPortfolioItem newItem)
        {
            // An item already in the list is ignored without error, so one item cannot take two
            // places in the array.
            if (base.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                if (string.IsNullOrEmpty(newItem.File.Value))
                {
                    // An empty key is filled with the current tick count followed by the new
                    // Count; with Count 3 the key ends in "3".
                    newItem.File.Value = DateTime.Now.Ticks.ToString() + base.Count.ToString();
                }

                // The key and dictionary go in at 2*index and 2*index+1, which shifts every later
                // pair by two.
                names.Insert(index * 2, newItem.File);
                names.Insert(index * 2 + 1, newItem.FileSpecification.CosDictionary);
            }
        }

        protected override void SetItem(int index, PdfPortfolioItem newItem)
        {
            base.SetItem(index, newItem);

            names[index * 2] = newItem.File;
            names[index * 2 + 1] = newItem.FileSpecification.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // The value at 2i+1 is removed first, so the key is still at 2i when it is removed.
            names.RemoveAt(index * 2 + 1);
            names.RemoveAt(index * 2);
        }

        protected override void ClearItems()
        {
            names.Clear();

            base.ClearItems();
        }

        internal void SortItems()
        {
            PdfDocEncoding encoding = PdfDocEncoding.Instance;

            // Each key is replaced by its round trip through PdfDocEncoding before comparing, so
            // the keys that are compared and kept are the round-tripped ones.
            for (int i = 0; i < base.Count; i++)
            {
                base[i].File.Value = encoding.GetString(encoding.GetBytes(base[i].File.Value));
            }

            bool sorted = false;
            // Bubble sort by ordinal comparison, repeated until a pass makes no swap; ordinal
            // order puts "B" before "a". Swaps go through the indexer and therefore through
            // SetItem, so the names array is reordered with every swap.
            while (!sorted)
            {
                sorted = true;

                for (int i = 0; i < base.Count - 1; i++)
                {
                    if (string.CompareOrdinal(base[i].File.Value, base[i + 1].File.Value) > 0)
                    {
                        PdfPortfolioItem item = base[i];
                        base[i] = base[i + 1];
                        base[i + 1] = item;
                        sorted = false;
                    }
                }
            }
        }

        public PdfPortfolioItem this[string name]
        {
            get
            {
                // Linear search on the key: the first match wins, and an unknown name returns
                // null.
                PdfPortfolioItem item = null;

                for (int i = 0; i < base.Count; i++)
                {
                    if (base[i].File.Value == name)
                    {
                        item = base[i];
                        break;
                    }
                }

                return item;
            }
        }
    }
}
