/*
 * Reads an FDF document and exposes its field entries, annotations and default appearance string.
 * Load opens a file or takes a stream, then parses trailer, catalog, security dictionary and
 * document information in that order. It then walks the catalog's FDF dictionary: the Fields tree
 * is flattened into SymbolTree with one BookmarkStack per terminal field. Annots become
 * PdfAnnotation objects, and DA becomes DefaultAppearance. Instances are created through Load
 * because the constructor is protected.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Core;
using MivaFen.Forms;
using MivaFen.Annotations;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Record for one terminal field from the FDF Fields tree: its dot-joined name, one value or a
    /// list of values, and six flag entries. Each flag entry holds long.MaxValue when it was
    /// absent.
    /// </summary>
    internal class BookmarkStack
    {
        // Fields
        private string _fieldName;
        private string _fieldValue;
        /// <summary>
        /// Filled instead of _fieldValue when V is an array; _fieldValue then stays null.
        /// </summary>
        private string[] _fieldValues;
        /// <summary>
        /// long.MaxValue marks a flag not present, the same default LoadKids uses when reading each
        /// flag.
        /// </summary>
        private long _ff = long.MaxValue;
        private PdfCosArray _parentKids;
        private long _setFf = long.MaxValue;
        private long _clrFf = long.MaxValue;
        private long _f = long.MaxValue;
        private long _setF = long.MaxValue;
        private long _clrF = long.MaxValue;

        internal BookmarkStack() { }

        internal string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }

        internal string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }

        internal string[] FieldValues
        {
            get { return _fieldValues; }
            set { _fieldValues = value; }
        }

        internal long Ff
        {
            get { return _ff; }
            set { _ff = value; }
        }

        internal long SetFf
        {
            get { return _setFf; }
            set { _setFf = value; }
        }

        internal long ClrFf
        {
            get { return _clrFf; }
            set { _clrFf = value; }
        }

        internal long F
        {
            get { return _f; }
            set { _f = value; }
        }

        internal long SetF
        {
            get { return _setF; }
            set { _setF = value; }
        }

        internal long ClrF
        {
            get { return _clrF; }
            set { _clrF = value; }
        }

        internal PdfCosArray ParentKids
        {
            get { return _parentKids; }
            set { _parentKids = value; }
        }
    }

    /// <summary>
    /// Flat list of field records in the order the tree walk visits them; the nesting survives only
    /// in the dotted names.
    /// </summary>
    internal class SymbolTree : List<BookmarkStack>
    {
        internal SymbolTree() : base() { }
    }

    internal class ActionStack
    {
        private string _fileName;
        private SymbolTree _symbolTree;
        private List<PdfAnnotation> _annotations;
        private string _defaultAppearance;

        protected ActionStack()
        {
            // An empty file name tells LoadFdf that the stream belongs to the caller and must stay
            // open.
            _fileName = "";
            _symbolTree = new SymbolTree();
            _annotations = new List<PdfAnnotation>();
        }

        internal String FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        internal SymbolTree SymbolTree
        {
            get { return _symbolTree; }
        }

        internal List<PdfAnnotation> Annotations
        {
            get
            {
                return _annotations;
            }
        }

        internal String DefaultAppearance
        {
            get { return _defaultAppearance; }
        }

        public static ActionStack Load(string fileName)
        {
            // Opened read-only with shared read access; LoadFdf disposes it because the file name
            // is not empty.
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            return Load(fileName, fileStream);
        }

        internal static ActionStack Load(System.IO.Stream aInputStream)
        {
            // Passing an empty name leaves the caller's stream open after loading.
            return Load("", aInputStream);
        }

        internal static ActionStack Load(string aFileName, System.IO.Stream aInputStream)
        {
            ActionStack fdfThis = new ActionStack();
            fdfThis.FileName = aFileName;
            try
            {
                fdfThis.LoadFdf(aInputStream);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs for any non-null name, including the empty one; Close does nothing.
                if (aFileName != null)
                {
                    fdfThis.Close();
                }
            }
            return fdfThis;
        }

        internal void Close()

        { }

        private void LoadFdf(System.IO.Stream aInputStream)
        {
            long beginPosition = aInputStream.Position;

            PdfParser parser = new PdfParser(aInputStream);

            parser.TryLoadTrailerDictionary(beginPosition);

            parser.LoadDocumentCatalog();

            parser.LoadSecurityDictionary();

            parser.LoadDocumentInformation();

            // Without an FDF dictionary nothing is collected and DefaultAppearance stays null.
            PdfCosDictionary fdfCosDictionary = parser.Catalog[PdfNames.FDF] as PdfCosDictionary;

            if (fdfCosDictionary != null)
            {
                //load fields
                PdfCosArray parentKids = fdfCosDictionary[PdfNames.Fields] as PdfCosArray;
                if (parentKids != null)
                {
                    LoadKids(parentKids, "", _symbolTree);
                }

                PdfCosArray annotationsArray = fdfCosDictionary[PdfNames.Annots] as PdfCosArray;
                if (annotationsArray != null)
                {
                    // Array entries that are not dictionaries are skipped.
                    for (int i = 0; i < annotationsArray.Length; i++)
                    {
                        PdfCosDictionary annotationDictionary = annotationsArray[i] as PdfCosDictionary;
                        if (annotationDictionary != null)
                        {
                            PdfAnnotation annotation = PdfAnnotation.CreateAnnotation(annotationDictionary);
                            _annotations.Add(annotation);
                        }
                    }
                }
                // A missing DA gives an empty string rather than null.
                _defaultAppearance = fdfCosDictionary.GetKeyValueAsString(PdfNames.DA, "");
            }

            // Only a stream opened under a file name is disposed here.
            if (_fileName != "")
            {
                aInputStream.Dispose();
            }
        }

        /// <summary>
        /// Depth-first walk. Each node's T is appended to its parent's name with a dot, and nodes
        /// with a non-empty Kids array are descended into. Every other node becomes a BookmarkStack
        /// added to symbolTree. E.g. a node named address with a kid named city yields one entry,
        /// address.city. The address node adds none, and its own V is not read.
        /// </summary>
        internal void LoadKids(PdfCosArray parentKids, string parentFQName, SymbolTree symbolTree)
        {
            for (int i = 0; i < parentKids.Length; i++)
            {
                PdfCosDictionary ld = parentKids[i] as PdfCosDictionary;

                string fieldName = ld.GetKeyValueAsString(PdfNames.T, "");

                if (parentFQName != "")
                {
                    fieldName = parentFQName + "." + fieldName;
                }

                PdfCosArray kids = ld[PdfNames.Kids] as PdfCosArray;

                // An empty Kids array counts as a leaf, so that node is recorded itself.
                if (kids != null && (kids.Length > 0))
                {
                    LoadKids(kids, fieldName, symbolTree);
                }
                else
                {
                    BookmarkStack info = new BookmarkStack();

                    info.FieldName = fieldName;

                    // Each array element is stored through ToString, so the strings are whatever
                    // that method gives for the element's type.
                    PdfCosArray value = ld[PdfNames.V] as PdfCosArray;
                    if (value != null)//multiple values like multiselect list box 
                    {
                        info.FieldValues = new string[value.Length];

                        for (int k = 0; k < value.Length; ++k)
                        {
                            info.FieldValues[k] = value[k].ToString();
                        }
                    }
                    else
                    {
                        info.FieldValue = ld.GetKeyValueAsString(PdfNames.V, "");
                    }

                    // Flags absent from the dictionary read as long.MaxValue, matching the
                    // BookmarkStack defaults.
                    info.Ff = ld.GetKeyValueAsLong(PdfNames.Ff, long.MaxValue);
                    info.SetFf = ld.GetKeyValueAsLong(PdfNames.SetFf, long.MaxValue);
                    info.ClrFf = ld.GetKeyValueAsLong(PdfNames.ClrFf, long.MaxValue);
                    info.F = ld.GetKeyValueAsLong(PdfNames.F, long.MaxValue);
                    info.SetF = ld.GetKeyValueAsLong(PdfNames.SetF, long.MaxValue);
                    info.ClrF = ld.GetKeyValueAsLong(PdfNames.ClrF, long.MaxValue);

                    symbolTree.Add(info);
                }
            }
        }
    }
}
