/*
 * Reads an FDF stream into a flat list of FdfField entries. Open creates the document and calls
 * Load. Load parses the whole stream with PdfFileReader, finds the FDF dictionary in the catalog
 * and passes its Fields array to ReadFields. ReadFields walks Kids recursively, joins partial
 * names with dots and emits only leaf fields, each with its value or values and six flag numbers.
 * Load also keeps the /F file specification, and it disposes the stream when a nonempty file name
 * was given.
 */
namespace MivaFen.NetCore
{
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class FdfDocument
    {
        /// <summary>
        /// An empty string means the document came from a bare stream; Load uses this to decide
        /// whether to dispose the stream.
        /// </summary>
        string fileName;
        FdfFieldList fields;
        /// <summary>
        /// Set by Load from the FDF dictionary's /F string; null until Load runs.
        /// </summary>
        string fileSpecification;

        protected FdfDocument()
        {
            this.fileName = "";
            this.fields = new FdfFieldList();
        }

        internal string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                this.fileName = value;
            }
        }

        public FdfFieldList Fields
        {
            get
            {
                return this.fields;
            }
        }

        internal string FileSpecification
        {
            get
            {
                return this.fileSpecification;
            }
        }

        internal static FdfDocument Open(Stream stream)
        {
            // Passes an empty name, so Load leaves the stream open for the caller to dispose.
            return FdfDocument.Open("", stream);
        }

        internal static FdfDocument Open(string fileName, Stream stream)
        {
            FdfDocument document = new FdfDocument();
            document.FileName = fileName;
            // Exceptions from Load are rethrown unchanged. The finally block calls Close, whose
            // body is empty, whenever fileName is not null, which includes the empty name.
            try
            {
                document.Load(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileName != null)
                {
                    document.Close();
                }
            }

            return document;
        }

        internal void Close()
        {
        }

        private void Load(Stream stream)
        {
            // The starting position is captured before the reader is built and passed to
            // RebuildCrossReference, so parsing starts from where the caller left the stream.
            long currentPosition = stream.Position;
            PdfFileReader parser = new PdfFileReader(stream);
            // These four reader steps run in this order: rebuild cross references, read all
            // objects, resolve references, then reload the catalog. The catalog is therefore read
            // only after every object is loaded.
            parser.RebuildCrossReference(currentPosition);
            parser.ReadAllObjects();
            parser.ResolveAllReferences();
            parser.ReloadCatalog();

            PdfCosDictionary dictionary;
            // If the catalog has no FDF dictionary, or FDF is not a dictionary, the field list
            // stays empty.
            dictionary = parser.Catalog[PdfNames.FDF] as PdfCosDictionary;
            if (dictionary != null)
            {
                PdfCosArray array;
                array = dictionary[PdfNames.Fields] as PdfCosArray;
                if (array != null)
                {
                    this.ReadFields(array, "", this.fields);
                }
            }

            // The /F entry of the same FDF dictionary, defaulting to an empty string.
            this.fileSpecification = dictionary.GetKeyValueAsString("/F", "");

            if (this.fileName != "")
            {
                // dispose of the stream when a file name was specified
                stream.Dispose();
            }
        }

        /// <summary>
        /// Walks the array depth first and qualifies each /T with its parent's name. For example, a
        /// parent "address" with a kid whose /T is "city" gives "address.city", while a top-level
        /// entry keeps its /T unchanged.
        /// </summary>
        internal void ReadFields(PdfCosArray fieldArray, string parentName, FdfFieldList fieldList)
        {
            for (int i = 0; i < fieldArray.Length; i++)
            {
                PdfCosDictionary fieldDictionary = fieldArray[i] as PdfCosDictionary;
                string fieldName;
                fieldName = fieldDictionary.GetKeyValueAsString("/T", "");
                if (parentName != "")
                {
                    fieldName = parentName + "." + fieldName;
                }

                PdfCosArray kidDictionaryArray;
                kidDictionaryArray = fieldDictionary[PdfNames.Kids] as PdfCosArray;
                // An entry with a nonempty Kids array only passes on its name and adds no field of
                // its own; an empty Kids array makes the entry a leaf.
                if (kidDictionaryArray != null && kidDictionaryArray.Length > 0) 
                {
                    this.ReadFields(kidDictionaryArray, fieldName, fieldList);
                }
                else
                {
                    FdfField field = new FdfField();
                    field.Name = fieldName;
                    PdfCosArray valueOptions;
                    // An array /V fills Values through each element's ToString and leaves Value
                    // null; otherwise Value takes /V as a string, or an empty string if /V is
                    // missing.
                    valueOptions = fieldDictionary[PdfNames.V] as PdfCosArray;
                    if (valueOptions != null)
                    {
                        field.Values = new string[valueOptions.Length];
                        for (int j = 0; j < valueOptions.Length; j++)
                        {
                            field.Values[j] = valueOptions[j].ToString();
                        }
                    }
                    else
                    {
                        field.Value = fieldDictionary.GetKeyValueAsString(PdfNames.V, "");
                    }

                    // A missing flag key gives long.MaxValue, the same as FdfField's initial
                    // values, so a missing key and an untouched field cannot be told apart.
                    field.FieldFlags = (long)fieldDictionary.GetKeyValueAsNumber("/Ff", long.MaxValue);
                    field.SetFieldFlags = (long)fieldDictionary.GetKeyValueAsNumber("/SetFf", long.MaxValue);
                    field.ClearFieldFlags = (long)fieldDictionary.GetKeyValueAsNumber("/ClrFf", long.MaxValue);
                    field.AnnotationFlags = (long)fieldDictionary.GetKeyValueAsNumber("/F", long.MaxValue);
                    field.SetAnnotationFlags = (long)fieldDictionary.GetKeyValueAsNumber("/SetF", long.MaxValue);
                    field.ClearAnnotationFlags = (long)fieldDictionary.GetKeyValueAsNumber("/ClrF", long.MaxValue);
                    fieldList.Add(field);
                }
            }
        }
    }
}
