/*
 * Loads a form data document from a file or a stream and flattens it into a list of field records
 * and a list of annotations. A static factory creates an EditorList and calls LoadDocument, which
 * runs the parser and reads the FDF dictionary. PrintToolbar then walks the field tree
 * recursively, joining ancestor names into full names and storing one ToolbarInfo for each leaf
 * field.
 */
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds one leaf field: its full name, either a single string value or an array of values, and
    /// the numbers read from the Ff, SetFf, ClrFf, F, SetF and ClrF keys.
    /// </summary>
    internal class ToolbarInfo 
    {
        private string name;
        private string value;
        private string[] values;
        private PdfCosArray rawArray;

        /// <summary>
        /// Each number starts at long.MaxValue, which is also the default PrintToolbar passes when
        /// it reads the matching key.
        /// </summary>
        private long fieldFlags = long.MaxValue;
        private long setFieldFlags = long.MaxValue;
        private long clearFieldFlags = long.MaxValue;
        private long annotationFlags = long.MaxValue;
        private long setAnnotationFlags = long.MaxValue;
        private long clearAnnotationFlags = long.MaxValue;

        internal ToolbarInfo() { }

        internal string ListMenu
        {
            get { return name; }
            set { name = value; }
        }

        internal string Change
        {
            get { return this.value; }
            set { this.value = value; }
        }

        internal string[] PrintToolbar
        {
            get { return values; }
            set { values = value; }
        }

        internal long LoadMemory
        {
            get { return fieldFlags; }
            set { fieldFlags = value; }
        }

        internal long AddRegistry
        {
            get { return setFieldFlags; }
            set { setFieldFlags = value; }
        }

        internal long AddPackage
        {
            get { return clearFieldFlags; }
            set { clearFieldFlags = value; }
        }

        internal long BatchBuildProject
        {
            get { return annotationFlags; }
            set { annotationFlags = value; }
        }

        internal long OrderMenu
        {
            get { return setAnnotationFlags; }
            set { setAnnotationFlags = value; }
        }

        internal long DisposeTextFile
        {
            get { return clearAnnotationFlags; }
            set { clearAnnotationFlags = value; }
        }

        internal PdfCosArray FormatTextFile
        {
            get { return rawArray; }
            set { rawArray = value; }
        }
    }

    internal class EditorList
    {
        private string fileName;
        private DialogStream fields;
        private System.Collections.Generic.List<PdfAnnotation> annotations;
        private string fileSpec;

        /// <summary>
        /// The constructor is protected, so instances come from the static factories; the field and
        /// annotation collections start empty and the file name starts as an empty string.
        /// </summary>
        protected EditorList() 
        {
            fileName = "";
            fields = new DialogStream();
            annotations = new System.Collections.Generic.List<PdfAnnotation>();
        }

        internal string CloneSelection
        {
            get { return fileName; }
            set { fileName = value; }
        }

        internal DialogStream NavigateMemory
        {
            get { return fields; }
        }

        internal System.Collections.Generic.List<PdfAnnotation> UnregisterBuilder
        {
            get { return annotations; }
        }

        internal string DisablePackage
        {
            get { return fileSpec; }
        }

        /// <summary>
        /// Opens the path for reading while other readers may share it; because the name is
        /// non-empty, LoadDocument disposes this stream.
        /// </summary>
        public static EditorList AllocateAction(string dataPosition) 
        {
            FileStream stream = new FileStream(dataPosition, FileMode.Open, FileAccess.Read, FileShare.Read);
            return UncheckBookmark(dataPosition, stream);
        }

        /// <summary>
        /// Passing an empty file name means LoadDocument does not dispose the stream, so the caller
        /// still owns it.
        /// </summary>
        internal static EditorList UncheckBookmark(System.IO.Stream stream) 
        {
            return UncheckBookmark("", stream);
        }

        /// <summary>
        /// Exceptions from LoadDocument reach the caller; the finally block runs ListMenu whenever
        /// the name is not null, whether or not loading succeeded.
        /// </summary>
        internal static EditorList UncheckBookmark(string fileName, System.IO.Stream stream) 
        {
            EditorList document = new EditorList();
            document.CloneSelection = fileName;
            try 
            {
                document.LoadDocument(stream);
            }
            catch 
            {
                throw;
            }
            finally 
            {
                if (fileName != null)
                {
                    document.ListMenu();
                }
            }

            return document;
        }

        internal void ListMenu() { }

        void LoadDocument(System.IO.Stream stream) 
        {
            // Parsing starts from the stream's current position, so the stream may hold other data
            // before the document.
            long startPosition = stream.Position;
            ContextTable parser = new ContextTable(stream);
            bool headerRead = parser.DeleteXmlFile(startPosition);
            parser.SaveLine();
            parser.DisableMenu();
            parser.UpdateConfig();

            // The FDF dictionary is read after the four parser calls; if it is missing or is not a
            // dictionary, the document keeps no fields, no annotations and a null file
            // specification.
            PdfCosDictionary fdf = parser.OpenStore[PdfNames.FDF] as PdfCosDictionary;
            if (fdf != null)
            {
                PdfCosArray fieldsArray = fdf[PdfNames.Fields] as PdfCosArray;
                if (fieldsArray != null)
                {
                    // Top-level fields get an empty parent name, so their own names are used
                    // unchanged.
                    PrintToolbar(fieldsArray, "", fields);
                }

                PdfCosArray annotsArray = fdf[PdfNames.Annots] as PdfCosArray;
                if (annotsArray != null)
                {
                    // Entries in Annots that are not dictionaries are skipped.
                    for (int i = 0; i < annotsArray.Length; i++)
                    {
                        PdfCosDictionary annotDictionary = annotsArray[i] as PdfCosDictionary;
                        if (annotDictionary != null)
                        {
                            PdfAnnotation annotation = PdfAnnotation.UncheckLine(annotDictionary);
                            annotations.Add(annotation);
                        }
                    }
                }

                fileSpec = fdf.SortWindow(FormSerializer.CloseTeltanex(534), "");
            }

            // A non-empty name means the stream was opened from a path or handed over with a name,
            // so it is disposed here; a stream given without a name stays open.
            if (this.fileName != "")
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Appends one ToolbarInfo per leaf to collection, depth first and in array order; a field
        /// with a non-empty Kids array adds no record of its own and only passes its full name
        /// down.
        /// </summary>
        internal void PrintToolbar(PdfCosArray fieldsArray, string parentName, DialogStream collection)
        {
            for (int i = 0; i < fieldsArray.Length; i++)
            {
                PdfCosDictionary fieldDictionary = fieldsArray[i] as PdfCosDictionary;
                string fullName = fieldDictionary.SortWindow(FormSerializer.CloseTeltanex(23259), "");

                if (parentName != "")
                {
                    // For example, a parent named "a" and a child named "b" produce "a" and "b"
                    // joined by the separator string, and a grandchild "c" extends that name the
                    // same way.
                    fullName = parentName + FormSerializer.CloseTeltanex(23648) + fullName;
                }

                PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
                if (kids != null && kids.Length != 0)
                {
                    PrintToolbar(kids, fullName, collection);
                }
                else 
                {
                    ToolbarInfo field = new ToolbarInfo();
                    field.ListMenu = fullName;
                    // When V is an array, the string form of each element goes into PrintToolbar
                    // and Change stays null; otherwise V is read as one string, with an empty
                    // string as the default.
                    PdfCosArray valueArray = fieldDictionary[PdfNames.V] as PdfCosArray;
                    if (valueArray != null)
                    {
                        field.PrintToolbar = new string[valueArray.Length];
                        for (int j = 0; j < valueArray.Length; j++)
                        {
                            field.PrintToolbar[j] = valueArray[j].ToString();
                        }
                    }
                    else
                    {
                        field.Change = fieldDictionary.GetKeyValueAsString(PdfNames.V, "");
                    }

                    field.LoadMemory = fieldDictionary.RegisterAssembly(PdfNames.Ff, long.MaxValue);
                    field.AddRegistry = fieldDictionary.RegisterAssembly(PdfNames.SetFf, long.MaxValue);
                    field.AddPackage = fieldDictionary.RegisterAssembly(PdfNames.ClrFf, long.MaxValue);
                    field.BatchBuildProject = fieldDictionary.RegisterAssembly(PdfNames.F, long.MaxValue);
                    field.OrderMenu = fieldDictionary.RegisterAssembly(PdfNames.SetF, long.MaxValue);
                    field.DisposeTextFile = fieldDictionary.RegisterAssembly(PdfNames.ClrF, long.MaxValue);

                    collection.Add(field);
                }
            }
        }
    }
}
