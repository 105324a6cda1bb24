/*
 * Loads an FDF document from a file or stream and exposes its leaf form fields, its annotations
 * and one string entry of its FDF dictionary. The FormatBookmark overloads create the object,
 * record the name and run DeployAction. DeployAction parses the stream with MemoryAttribute and
 * looks up the FDF dictionary. It then fills the field list through the recursive TestEmulator and
 * the annotation list through PdfAnnotation.EditContext. ListProject opens the file itself and
 * passes its name, which makes DeployAction dispose the stream afterwards; a stream passed with an
 * empty name stays open.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{
    /// <summary> </summary>
    class ReferenceOptions
    {
        /// <summary>
        /// The lists start empty rather than null, so a document without an FDF dictionary, Fields
        /// or Annots still exposes empty collections, while the string HideBuilder reads stays
        /// null.
        /// </summary>
        protected ReferenceOptions()
        {
            fileName = string.Empty;
            fields = new ReferenceDictionary();
            annotations = new System.Collections.Generic.List<MivaFen.Annotations.PdfAnnotation>();
        }

        /// <summary> </summary>
        internal string NavigateSelection
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }
        string fileName;

        /// <summary> </summary>
        internal ReferenceDictionary GenerateTreeNode
        {
            get
            {
                return fields;
            }
        }
        ReferenceDictionary fields;

        /// <summary> </summary>
        internal System.Collections.Generic.List<MivaFen.Annotations.PdfAnnotation> OrderStub
        {
            get
            {
                return annotations;
            }
        }
        System.Collections.Generic.List<MivaFen.Annotations.PdfAnnotation> annotations;

        /// <summary> </summary>
        internal string HideBuilder
        {
            get
            {
                return fdfEntry;
            }
        }
        string fdfEntry;

        /// <summary> </summary>
        /// <param name="fileName"> </param>
        /// <returns> </returns>
        public static ReferenceOptions ListProject(string fileName)
        {
            // The file is opened read-only while allowing other readers, and passing its name
            // makes DeployAction dispose it after parsing.
            System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open,
                                                                    System.IO.FileAccess.Read, System.IO.FileShare.Read);
            return FormatBookmark(fileName, stream);
        }

        /// <summary> </summary>
        /// <param name="stream"> </param>
        /// <returns> </returns>
        internal static ReferenceOptions FormatBookmark(System.IO.Stream stream)
        {
            // An empty name means DeployAction leaves the stream open for the caller to dispose.
            return (FormatBookmark(string.Empty, stream));
        }

        /// <summary> </summary>
        /// <param name="fileName"> </param>
        /// <param name="stream"> </param>
        /// <returns> </returns>
        internal static ReferenceOptions FormatBookmark(string fileName, System.IO.Stream stream)
        {
            ReferenceOptions fdfDocument = new ReferenceOptions();
            fdfDocument.NavigateSelection = fileName;

            try
            {
                fdfDocument.DeployAction(stream);
            }
            catch
            {
                // The catch rethrows the original exception, and the finally block calls SaveNode
                // whenever the name is not null, whether or not parsing succeeded.
                throw;
            }
            finally
            {
                if (fileName != null)
                {
                    fdfDocument.SaveNode();
                }
            }

            return fdfDocument;
        }

        internal void SaveNode()
        {
        }

        void DeployAction(System.IO.Stream stream)
        {
            long position = stream.Position;
            MemoryAttribute document = new MemoryAttribute(stream);
            bool loadResult = document.ToggleConnection(position);

            document.SearchXmlFile();
            document.UpdateXmlFile();
            document.BuildSymbol();

            MivaFen.Core.Cos.PdfCosDictionary fdf =
                document.ToggleDeployment[MivaFen.Core.PdfNames.FDF] as
                MivaFen.Core.Cos.PdfCosDictionary;

            // Without an FDF dictionary nothing is added and HideBuilder stays null.
            if (fdf != null)
            {
                MivaFen.Core.Cos.PdfCosArray fieldsArray = fdf[MivaFen.Core.PdfNames.Fields] as
                                                               MivaFen.Core.Cos.PdfCosArray;

                if (fieldsArray != null)
                {
                    // Top-level fields start with an empty parent name, so their names get no
                    // prefix.
                    TestEmulator(fieldsArray, string.Empty, fields);
                }

                MivaFen.Core.Cos.PdfCosArray annotationsArray = fdf[MivaFen.Core.PdfNames.Annots] as
                                                                    MivaFen.Core.Cos.PdfCosArray;

                if (annotationsArray != null)
                {
                    for (int i = 0; i < annotationsArray.Length; i++)
                    {
                        MivaFen.Core.Cos.PdfCosDictionary annotDict = annotationsArray[i] as
                                                                          MivaFen.Core.Cos.PdfCosDictionary;
                        // Array entries that are not dictionaries are skipped here, unlike in
                        // TestEmulator.
                        if (annotDict != null)
                        {
                            MivaFen.Annotations.PdfAnnotation annotation = MivaFen.Annotations.PdfAnnotation.
                                                                                   EditContext(annotDict);
                            annotations.Add(annotation);
                        }
                    }
                }

                fdfEntry = fdf.EditAspect(PluginQueue.DeployAspect(648), string.Empty);
            }

            // Disposal depends on the name given: a non-empty name, as from ListProject, closes
            // the stream here, and a null name also differs from string.Empty and closes it.
            if (this.fileName != string.Empty)
            {
                stream.Dispose();
            }
        }

        internal void TestEmulator(MivaFen.Core.Cos.PdfCosArray fieldsArray, string parentName,
                                  ReferenceDictionary fieldList)
        {
            // Each element must be a dictionary: a non-dictionary element makes fdfField null, and
            // the EditAspect call below throws NullReferenceException.
            for (int i = 0; i < fieldsArray.Length; i++)
            {
                MivaFen.Core.Cos.PdfCosDictionary fdfField = fieldsArray[i] as
                                                                 MivaFen.Core.Cos.PdfCosDictionary;

                string fieldName = fdfField.EditAspect(PluginQueue.DeployAspect(23575), string.Empty);

                // For example, a parent named a with a child named b gives a, then the separator
                // from PluginQueue, then b. Deeper levels repeat this, since the recursion passes
                // the joined name down.
                if (parentName != string.Empty)
                {
                    fieldName = parentName + PluginQueue.DeployAspect(25428) + fieldName;
                }

                MivaFen.Core.Cos.PdfCosArray kids = fdfField[MivaFen.Core.PdfNames.Kids] as
                                                        MivaFen.Core.Cos.PdfCosArray;

                // Only fields without kids, or with an empty Kids array, become entries; a parent
                // with two leaf kids adds two entries and none for itself.
                if (kids != null && kids.Length > 0)
                {
                    TestEmulator(kids, fieldName, fieldList);
                }
                else
                {
                    ContextConverter field = new ContextConverter();
                    field.DeployAction = fieldName;

                    MivaFen.Core.Cos.PdfCosArray strings = fdfField[MivaFen.Core.PdfNames.V] as
                                                               MivaFen.Core.Cos.PdfCosArray;

                    // When V is an array, each element's ToString goes into ClearEditor and
                    // TestEmulator stays null; otherwise V is read as one string through
                    // GetKeyValueAsString.
                    if (strings != null)
                    {
                        field.ClearEditor = new string[strings.Length];

                        for (int j = 0; j < strings.Length; j++)
                        {
                            field.ClearEditor[j] =
                                strings[j].ToString();
                        }
                    }
                    else
                    {
                        field.TestEmulator = fdfField.GetKeyValueAsString(MivaFen.Core.PdfNames.V, string.Empty);
                    }

                    // Each flag key is read with long.MaxValue passed alongside it, the same value
                    // ContextConverter starts its flag fields at.
                    field.JoinActivity = fdfField.UpdateXmlFile(MivaFen.Core.PdfNames.Ff, long.MaxValue);
                    field.BuildTextFile = fdfField.UpdateXmlFile(MivaFen.Core.PdfNames.SetFf, long.MaxValue);
                    field.JoinSelection = fdfField.UpdateXmlFile(MivaFen.Core.PdfNames.ClrFf, long.MaxValue);
                    field.OrderView = fdfField.UpdateXmlFile(MivaFen.Core.PdfNames.F, long.MaxValue);
                    field.QuoteNode = fdfField.UpdateXmlFile(MivaFen.Core.PdfNames.SetF, long.MaxValue);
                    field.NavigateAspect = fdfField.UpdateXmlFile(MivaFen.Core.PdfNames.ClrF, long.MaxValue);

                    // Leaves are appended depth first, in array order, to the list passed in,
                    // which DeployAction supplies as the shared fields list.
                    fieldList.Add(field);
                }
            }
        }
    }
}
