/*
 * Loads FDF data from a file or stream into three results: a flat list of form field entries, a
 * list of annotations and one string from the FDF dictionary. The static factories create the
 * instance, record the source name and call ReadFdf. ReadFdf drives the file reader through its
 * parse steps, then walks the Fields tree and the Annots array. The source name also settles who
 * owns the stream: a file opened here is disposed after reading, while a stream passed in without
 * a name is left open for its caller.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class ConfigCollection
    {
        /// <summary>
        /// Path given to ReplaceFile, or empty for a caller's stream; a non-empty value makes
        /// ReadFdf dispose the stream.
        /// </summary>
        private string sourceName;
        private ActivityOptions formFields;
        private List<PdfAnnotation> annotationCollection;
        private string splitName;

        /// <summary>
        /// Protected, so callers obtain instances through the static factory methods.
        /// </summary>
        protected ConfigCollection()
        {
            sourceName = "";
            formFields = new ActivityOptions();
            annotationCollection = new List<PdfAnnotation>();
        }

        internal string EditAspect
        {
            get { return sourceName; }
            set { sourceName = value; }
        }

        internal ActivityOptions DeleteAddin
        {
            get { return formFields; }
        }

        internal List<PdfAnnotation> BuildPage
        {
            get { return annotationCollection; }
        }

        internal string SplitBookmark { get { return splitName; } }

        public static ConfigCollection ReplaceFile(string nodeInitialized)
        {
            // Opens the file read-only and lets other readers share it; ReadFdf disposes this
            // stream because the path is non-empty.
            FileStream fs = new FileStream(nodeInitialized, FileMode.Open, FileAccess.Read, FileShare.Read);
            return BatchBuildTreeNode(nodeInitialized, fs);
        }

        internal static ConfigCollection BatchBuildTreeNode(Stream nodeInitialized)
        {
            // An empty name keeps the caller's stream open after reading.
            return BatchBuildTreeNode("", nodeInitialized);
        }

        internal static ConfigCollection BatchBuildTreeNode(string nodeInitialized, Stream nextData)
        {
            ConfigCollection fdfFileCollection = new ConfigCollection();
            fdfFileCollection.EditAspect = nodeInitialized;

            try
            {
                fdfFileCollection.ReadFdf(nextData);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (nodeInitialized != null)
                    fdfFileCollection.UpdateOptions();
            }

            return fdfFileCollection;
        }

        internal void UpdateOptions()
        { }

        #region PDF FDF File read

        private void ReadFdf(Stream nodeInitialized)
        {
            // The reader is given the stream's current position, not zero, and its steps run in
            // this order before FindLine is queried.
            long position = nodeInitialized.Position;
            ProcessCollection pdfFileReader = new ProcessCollection(nodeInitialized);
            pdfFileReader.EditForm(position);

            pdfFileReader.OpenPath();

            pdfFileReader.UpdateAssistant();

            pdfFileReader.DisconnectEditor();

            // A missing or non-dictionary FDF entry leaves both lists empty and splitName null.
            PdfCosDictionary fdf = pdfFileReader.FindLine[PdfNames.FDF] as PdfCosDictionary;

            if (fdf != null)
            {
                PdfCosArray fdfFields = fdf[PdfNames.Fields] as PdfCosArray;
                if (fdfFields != null)
                {
                    DisconnectPartition(fdfFields, "", formFields);
                }

                PdfCosArray fdfAnnotations = fdf[PdfNames.Annots] as PdfCosArray;

                if (fdfAnnotations != null)
                {
                    for (int i = 0; i < fdfAnnotations.Length; i++)
                    {
                        PdfCosDictionary fdfAnn = fdfAnnotations[i] as PdfCosDictionary;

                        if (fdfAnn != null)
                        {
                            // Annotation entries that are not dictionaries are skipped.
                            PdfAnnotation ann = PdfAnnotation.SaveStub(fdfAnn);
                            annotationCollection.Add(ann);
                        }
                    }
                }

                splitName = fdf.ReplaceContext(SelectionResolver.NavigateProcess(463), "");
            }

            if (sourceName != "")
                nodeInitialized.Dispose();
        }

        /// <summary>
        /// Flattens an FDF field tree by joining each field's name to its parent's qualified name
        /// with a separator. A field with a non-empty Kids array only passes its name down, and
        /// each leaf becomes one XmlFile entry, appended in document order. Example: a parent a
        /// with kids b and c yields entries for a+separator+b and a+separator+c, and none for a
        /// itself.
        /// </summary>
        internal void DisconnectPartition(PdfCosArray fdfFields, string paren, ActivityOptions fdfFormFields)
        {
            for (int i = 0; i < fdfFields.Length; i++)
            {
                PdfCosDictionary fdfField = fdfFields[i] as PdfCosDictionary;

                //fully qualified name: xxx.xxx.xxx
                string fdfFieldFqn = fdfField.ReplaceContext(SelectionResolver.NavigateProcess(24228), "");
                if (paren != "")
                    fdfFieldFqn = paren + SelectionResolver.NavigateProcess(24617) + fdfFieldFqn;

                PdfCosArray fdfFieldKids = fdfField[PdfNames.Kids] as PdfCosArray;

                if (fdfFieldKids != null && fdfFieldKids.Length > 0)
                {
                    DisconnectPartition(fdfFieldKids, fdfFieldFqn, fdfFormFields);
                    continue;
                }

                XmlFile fdfFormField = new XmlFile();
                fdfFormField.DisconnectPartition = fdfFieldFqn;

                // An array value is stored element by element as strings in BuildFile; any other
                // value goes to CloseMenuItem as a string.
                PdfCosArray fdfFieldValueAsArray = fdfField[PdfNames.V] as PdfCosArray;

                if (fdfFieldValueAsArray != null)
                {
                    fdfFormField.BuildFile = new string[fdfFieldValueAsArray.Length];
                    for (int j = 0; j < fdfFieldValueAsArray.Length; j++)
                        fdfFormField.BuildFile[j] = fdfFieldValueAsArray[j].ToString();
                }
                else
                {
                    fdfFormField.CloseMenuItem = fdfField.GetKeyValueAsString(PdfNames.V, "");
                }

                // Copies the Ff, SetFf, ClrFf, F, SetF and ClrF entries onto the field entry as
                // long values.
                fdfFormField.UpdateGroup = fdfField.InsertOptions(PdfNames.Ff, long.MaxValue);
                fdfFormField.ExitGroup = fdfField.InsertOptions(PdfNames.SetFf, long.MaxValue);
                fdfFormField.PrintControl = fdfField.InsertOptions(PdfNames.ClrFf, long.MaxValue);
                fdfFormField.OrderForm = fdfField.InsertOptions(PdfNames.F, long.MaxValue); ;
                fdfFormField.ChangeResource = fdfField.InsertOptions(PdfNames.SetF, long.MaxValue);
                fdfFormField.FreeAddin = fdfField.InsertOptions(PdfNames.ClrF, long.MaxValue);

                fdfFormFields.Add(fdfFormField);
            }
        }

        #endregion
    }
}
