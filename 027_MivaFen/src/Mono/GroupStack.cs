/*
 * Loads an FDF document from a file or stream into three results: a queue of leaf form-field
 * records, a list of annotations and a file reference string. The static loaders create an
 * instance, record the file name and call LoadFromStream, which parses the stream with AddinQueue,
 * looks up the FDF dictionary and walks its field and annotation arrays. RemoveFunction recurses
 * through nested fields, building full names from parent to child, and queues one MethodSet per
 * leaf. Whether the stream is disposed after parsing depends on the recorded file name.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class GroupStack
    {
        #region Fields

        private string fileName;

        private Queue fieldData;

        private List<PdfAnnotation> annotations;

        private string fileReference;

        #endregion Fields

        #region Properties

        internal string FormatActivity
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        internal Queue SearchTemplate
        {
            get
            {
                return this.fieldData;
            }
        }

        internal List<PdfAnnotation> ClearBitmap
        {
            get
            {
                return this.annotations;
            }
        }

        internal string FindContext
        {
            get
            {
                return this.fileReference;
            }
        }

        #endregion Properties

        #region Constructors and Destructors

        protected GroupStack()
        {
            // The collections start empty, so a document without fields or annotations yields
            // empty results rather than null; FindContext stays null unless an FDF dictionary is
            // found.
            this.fileName = "";
            this.fieldData = new Queue();
            this.annotations = new List<PdfAnnotation>();
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Loads FDF document from specified file.
        /// </summary>
        /// <param name="fileName">The file to load.</param>
        /// <returns>The loaded document.</returns>
        public static GroupStack EnablePath(string fileName)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return UpdateTreeNode(fileName, fileStream);
            }
        }

        #endregion Public Methods and Operators

        #region Methods

        internal static GroupStack UpdateTreeNode(Stream stream)
        {
            // With an empty name, LoadFromStream leaves the caller's stream open.
            return UpdateTreeNode("", stream);
        }


        internal static GroupStack UpdateTreeNode(string fileName, Stream stream)
        {
            GroupStack fdfDocument = new GroupStack();

            fdfDocument.FormatActivity = fileName;

            try
            {
                fdfDocument.LoadFromStream(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileName != null)
                {
                    fdfDocument.LoadPath();
                }
            }

            return fdfDocument;
        }

        internal void LoadPath()
        {
        }

        private void LoadFromStream(Stream stream)
        {
            // The parse starts at the stream's current position rather than at zero, and that
            // position is handed to the loader.
            long operatorCount = stream.Position;

            var loader = new AddinQueue(stream);

            loader.ProcessVector(operatorCount);
            loader.DisableStream();

            loader.ReplaceDevice();

            loader.RegisterConfig();

            // Without an FDF entry, no fields, annotations or file reference are read, and the
            // results stay empty.
            PdfCosDictionary fdfDictionary = loader.FindDisk[PdfNames.FDF] as PdfCosDictionary;

            if (fdfDictionary != null)
            {
                PdfCosArray fieldArray = fdfDictionary[PdfNames.Fields] as PdfCosArray;

                if (fieldArray != null)
                {
                    this.RemoveFunction(fieldArray, "", this.fieldData);
                }

                PdfCosArray annotArray = fdfDictionary[PdfNames.Annots] as PdfCosArray;

                if (annotArray != null)
                {
                    for (int i = 0; i < annotArray.Length; i++)
                    {
                        // Entries that are not dictionaries are skipped.
                        var annotDictionary = annotArray[i] as PdfCosDictionary;

                        if (annotDictionary != null)
                        {
                            PdfAnnotation annotation = PdfAnnotation.DeployDomain(annotDictionary);
                            this.annotations.Add(annotation);
                        }
                    }
                }

                this.fileReference = fdfDictionary.ReplaceSolution(EmulatorEventArgs.EditComponent(463), "");
            }

            // Any name other than the empty string, including null, makes this method dispose the
            // stream it was given.
            if (this.fileName != "")
            {
                stream.Dispose();
            }
        }

        internal void RemoveFunction(PdfCosArray fields, string parentName, Queue fieldData)
        {
            for (int fi = 0; fi < fields.Length; fi++)
            {
                var kidField = fields[fi] as PdfCosDictionary;
                // A missing name key falls back to an empty string.
                string fName = kidField.ReplaceSolution(EmulatorEventArgs.EditComponent(24086), "");

                // The full name grows one level per recursion: a child b under parent a becomes a,
                // the separator string, then b, and a grandchild c appends the separator and c
                // again.
                if (parentName != "")
                {
                    fName = parentName + EmulatorEventArgs.EditComponent(24475) + fName;
                }

                var fieldKids = kidField[PdfNames.Kids] as PdfCosArray;

                // Only fields with no kids, or an empty kids array, produce a record; intermediate
                // fields contribute just their name.
                if (fieldKids != null && fieldKids.Length > 0)
                {
                    this.RemoveFunction(fieldKids, fName, fieldData);
                }
                else
                {
                    var fData = new MethodSet();

                    fData.LoadPath = fName;

                    // A V array gives one string per element; otherwise V is read as a single
                    // string, defaulting to empty.
                    var valuesArray = kidField[PdfNames.V] as PdfCosArray;

                    if (valuesArray != null)
                    {
                        fData.RemoveFunction = new string[valuesArray.Length];

                        for (int vi = 0; vi < valuesArray.Length; vi++)
                        {
                            fData.RemoveFunction[vi] = valuesArray[vi].ToString();
                        }
                    }
                    else
                    {
                        fData.ListOutline = kidField.GetKeyValueAsString(PdfNames.V, "");
                    }

                    // Each flag key is read with long.MaxValue as its fallback, so an absent entry
                    // comes back as long.MaxValue instead of 0.
                    fData.ExtractTemplate = kidField.ReplaceDevice(PdfNames.Ff, long.MaxValue);
                    fData.IncreaseCommand = kidField.ReplaceDevice(PdfNames.SetFf, long.MaxValue);
                    fData.ToggleAspect = kidField.ReplaceDevice(PdfNames.ClrFf, long.MaxValue);
                    fData.ReduceAssistant = kidField.ReplaceDevice(PdfNames.F, long.MaxValue);
                    fData.DisconnectDomain = kidField.ReplaceDevice(PdfNames.SetF, long.MaxValue);
                    fData.OpenXmlFile = kidField.ReplaceDevice(PdfNames.ClrF, long.MaxValue);

                    fieldData.Add(fData);
                }
            }
        }

        #endregion Methods
    }
}
