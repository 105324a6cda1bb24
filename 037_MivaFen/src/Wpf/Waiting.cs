/*
 * Loads FDF form data: it parses an FDF stream and gathers the annotations, the status string and
 * every terminal field under its full dotted-path name. Field names are built by walking the Kids
 * tree from the top. Each leaf becomes a ControlFactory that records its value or values and the
 * flag entries, with long.MaxValue marking a flag that is absent.
 */
namespace MivaFen.Wpf
{
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Annotations;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    #region FDF

    #region FDFField

    /// <summary>
    /// Holds one terminal FDF field: its full name, a single value or an array of values, choice
    /// options, and the Ff/SetFf/ClrFf and F/SetF/ClrF flag entries.
    /// </summary>
    internal class ControlFactory
    {
        #region Private Fields

        private string name;
        private string fieldValue;
        private string[] values;
        private PdfCosArray choiceOptions;
        /// <summary>
        /// long.MaxValue means the entry was not present in the field dictionary, which keeps it
        /// separate from a real flag value of 0.
        /// </summary>
        private long fieldFlags = long.MaxValue;
        private long setFieldFF = long.MaxValue;
        private long clearFieldFF = long.MaxValue;
        private long annotFlags = long.MaxValue;
        private long setAnnotFlags = long.MaxValue;
        private long clearAnnotFlags = long.MaxValue;

        #endregion

        #region Internal Constructors

        internal ControlFactory()
        {
        }

        #endregion

        #region Internal Properties

        internal string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        internal string Value
        {
            get
            {
                return fieldValue;
            }

            set
            {
                fieldValue = value;
            }
        }

        internal string[] Values
        {
            get
            {
                return values;
            }

            set
            {
                values = value;
            }
        }

        internal long FieldFF
        {
            get
            {
                return fieldFlags;
            }

            set
            {
                fieldFlags = value;
            }
        }

        internal long SetFieldFF
        {
            get
            {
                return setFieldFF;
            }

            set
            {
                setFieldFF = value;
            }
        }

        internal long ClearFieldFF
        {
            get
            {
                return clearFieldFF;
            }

            set
            {
                clearFieldFF = value;
            }
        }

        internal long AnnotF
        {
            get
            {
                return annotFlags;
            }

            set
            {
                annotFlags = value;
            }
        }

        internal long SetAnnotF
        {
            get
            {
                return setAnnotFlags;
            }

            set
            {
                setAnnotFlags = value;
            }
        }

        internal long ClearAnnotF
        {
            get
            {
                return clearAnnotFlags;
            }

            set
            {
                clearAnnotFlags = value;
            }
        }

        internal PdfCosArray ChoiceOptions
        {
            get
            {
                return choiceOptions;
            }

            set
            {
                choiceOptions = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Flat list of terminal fields in the order the tree walk found them.
    /// </summary>
    internal class NodeSite : List<ControlFactory>
    {
        #region Internal Constructors

        internal NodeSite()
        {
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// The result of loading an FDF document: its fields, its annotations and its status string.
    /// Instances are created only by the Load methods.
    /// </summary>
    internal class RegistryInvoker
    {
        #region Private Fields

        private string fileName;
        private NodeSite fdfFields;
        private List<PdfAnnotation> fdfAnnots;
        private string status;

        #endregion

        #region Protected Constructors

        protected RegistryInvoker()
        {
            fileName = "";
            fdfFields = new NodeSite();
            fdfAnnots = new List<PdfAnnotation>();
        }

        #endregion

        #region Internal Properties

        internal string FileName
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

        internal NodeSite FdfFields
        {
            get
            {
                return fdfFields;
            }
        }

        internal List<PdfAnnotation> FdfAnnots
        {
            get
            {
                return fdfAnnots;
            }
        }

        internal string Status
        {
            get
            {
                return status;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the file for shared reading. LoadFDF disposes this stream because the file name is
        /// not empty.
        /// </summary>
        public static RegistryInvoker Load(string fileName)
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            return Load(fileName, fileStream);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// An empty name means LoadFDF leaves the caller's stream open.
        /// </summary>
        internal static RegistryInvoker Load(Stream stream)
        {
            return Load("", stream);
        }

        internal static RegistryInvoker Load(string fileName, Stream stream)
        {
            RegistryInvoker fdfDoc = new RegistryInvoker();
            fdfDoc.FileName = fileName;
            // Any parsing exception is rethrown unchanged, and the finally block runs whether or
            // not loading succeeds.
            try
            {
                fdfDoc.LoadFDF(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileName != null)
                {
                    fdfDoc.Close();
                }
            }

            return fdfDoc;
        }

        internal void Close()
        {
        }

        #endregion

        #region Private Methods

        private void LoadFDF(Stream stream)
        {
            // Parsing starts at the stream's current position. The tokenizer calls are made in
            // this fixed order before JoinStore is read.
            long oldPosition = stream.Position;
            ConfigEventArgs tokenizer = new ConfigEventArgs(stream);
            bool val = tokenizer.BuildMethod(oldPosition);
            tokenizer.ResolveSolution();
            tokenizer.AddQueue();
            tokenizer.JoinActivator();
            // Without an FDF dictionary, no fields or annotations are collected and Status stays
            // null.
            PdfCosDictionary catalog = tokenizer.JoinStore[PdfNames.FDF] as PdfCosDictionary;
            if (catalog != null)
            {
                PdfCosArray cosFileFields = catalog[PdfNames.Fields] as PdfCosArray;
                if (cosFileFields != null)
                {
                    // Top-level fields start with an empty partial name, so they keep their own
                    // names.
                    GetAllFieldsRecursive(cosFileFields, "", fdfFields);
                }

                PdfCosArray cosAnnotations = catalog[PdfNames.Annots] as PdfCosArray;
                if (cosAnnotations != null)
                {
                    for (int i = 0; i < cosAnnotations.Length; i++)
                    {
                        PdfCosDictionary annotDictionary = cosAnnotations[i] as PdfCosDictionary;
                        // Array entries that are not dictionaries are skipped.
                        if (annotDictionary != null)
                        {
                            PdfAnnotation annot = PdfAnnotation.AllocateQueue(annotDictionary);
                            fdfAnnots.Add(annot);
                        }
                    }
                }

                status = catalog.DetachIcon(MemoryInfo.BatchBuildMethod(534), "");
            }

            // Only a stream opened from a named file is disposed here. A stream passed in by the
            // caller stays open.
            if (this.fileName != "")
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Walks the field tree depth first. Nodes with a non-empty Kids array pass their
        /// accumulated name down the tree, and only leaves are added to treeNodeList. For example,
        /// a parent named a with a kid named b yields one entry whose name is a, the separator,
        /// then b.
        /// </summary>
        internal void GetAllFieldsRecursive(PdfCosArray currentLevelFields, string currentPartialName, NodeSite treeNodeList)
        {
            for (int i = 0; i < currentLevelFields.Length; i++)
            {
                PdfCosDictionary fieldDic = currentLevelFields[i] as PdfCosDictionary;
                string curPartialName = fieldDic.DetachIcon(MemoryInfo.BatchBuildMethod(23575), "");
                // The separator is added only when there is a parent name, so root fields get no
                // leading separator.
                if (currentPartialName != "")
                {
                    curPartialName = currentPartialName + MemoryInfo.BatchBuildMethod(23964) + curPartialName;
                }

                PdfCosArray kids = fieldDic[PdfNames.Kids] as PdfCosArray;
                if (kids != null && kids.Length > 0)
                {
                    GetAllFieldsRecursive(kids, curPartialName, treeNodeList);
                }
                else
                {
                    ControlFactory newField = new ControlFactory();
                    newField.Name = curPartialName;
                    PdfCosArray cosArray = fieldDic[PdfNames.V] as PdfCosArray;
                    // An array V fills Values with the string form of each element and leaves
                    // Value null. Otherwise V is read as a single string, defaulting to empty.
                    if (cosArray != null)
                    {
                        newField.Values = new string[cosArray.Length];
                        for (int j = 0; j < cosArray.Length; j++)
                        {
                            newField.Values[j] = cosArray[j].ToString();
                        }
                    }
                    else
                    {
                        newField.Value = fieldDic.GetKeyValueAsString(PdfNames.V, "");
                    }

                    // Each flag that is missing is stored as long.MaxValue, the same marker the
                    // fields start with.
                    newField.FieldFF = fieldDic.ShowNode(PdfNames.Ff, long.MaxValue);
                    newField.SetFieldFF = fieldDic.ShowNode(PdfNames.SetFf, long.MaxValue);
                    newField.ClearFieldFF = fieldDic.ShowNode(PdfNames.ClrFf, long.MaxValue);
                    newField.AnnotF = fieldDic.ShowNode(PdfNames.F, long.MaxValue);
                    newField.SetAnnotF = fieldDic.ShowNode(PdfNames.SetF, long.MaxValue);
                    newField.ClearAnnotF = fieldDic.ShowNode(PdfNames.ClrF, long.MaxValue);
                    treeNodeList.Add(newField);
                }
            }
        }

        #endregion
    }
    #endregion
}
