/*
 * Loads an FDF document from a file or stream and keeps its file name, its form fields, its
 * annotations and one extra string from the FDF dictionary. UncheckQueue opens a file and passes
 * it to ResolveSymbol, which creates the instance and calls FreeTemplate to parse the stream;
 * FreeTemplate finds the FDF dictionary, flattens its field tree through FreeEmulator into
 * DisconnectConnection, reads the annotations into EnableXmlFile and stores the extra string in
 * IncreaseLine. The stream is disposed after parsing only when a non-empty name was given, so a
 * caller handing over its own stream through the name-less overload keeps ownership of it.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class QueueType
    {
        /// <summary>
        /// Represent file name.
        /// </summary>
        private string disableBuilder;
        /// <summary>
        /// Represent fdf document.
        /// </summary>
        private FileQueue disconnectConnection;

        /// <summary>
        /// Represent fdf document annotations.
        /// </summary>
        private List<PdfAnnotation> enableXmlFile;
        /// <summary>
        /// Represents fdf document additional data.
        /// </summary>
        private string increaseLine;
        /// <summary>
        /// Initialize new FdfDocument.
        /// </summary>
        protected QueueType()
        {
            // Starts with an empty name and empty collections, so a parse that finds no FDF
            // dictionary leaves the fields and annotations empty, not null; IncreaseLine stays
            // null in that case.
            disableBuilder = "";
            disconnectConnection = new FileQueue();
            enableXmlFile = new List<PdfAnnotation>();
        }
        /// <summary>
        /// Gets file name.
        /// </summary>
        internal string DisableBuilder
        {
            get
            {
                return disableBuilder;
            }
            set
            {
                disableBuilder = value;
            }
        }

        /// <summary>
        /// Gets fdf document.
        /// </summary>
        internal FileQueue DisconnectConnection
        {
            get
            {
                return disconnectConnection;
            }
        }

        /// <summary>
        /// Gets fdf document annotations.
        /// </summary>
        internal List<PdfAnnotation> EnableXmlFile
        {
            get
            {
                return enableXmlFile;
            }
        }

        /// <summary>
        /// Gets fdf document additional data.
        /// </summary>
        internal string IncreaseLine
        {
            get
            {
                return increaseLine;
            }
        }

        /// <summary>
        /// Reads fdf file.
        /// </summary>
        public static QueueType UncheckQueue(string categoryList)
        {
            // The file is opened read-only while still allowing other readers; because the path is
            // passed on as the name, FreeTemplate disposes this stream once parsing reaches its
            // end.
            FileStream input = new FileStream(categoryList, FileMode.Open, FileAccess.Read,
                FileShare.Read);

            return ResolveSymbol(categoryList, input);
        }

        /// <summary>
        /// Reads fdf document form specified input stream.
        /// </summary>
        internal static QueueType ResolveSymbol(Stream categoryList)
        {
            // Passes an empty name, which stops FreeTemplate from disposing the caller's stream.
            return ResolveSymbol("", categoryList);
        }
        /// <summary>
        /// Reads fdf document from specified input stream.
        /// </summary>
        internal static QueueType ResolveSymbol(string categoryList, Stream parentValues)
        {
            // The name is set before parsing because FreeTemplate reads it to decide whether to
            // dispose the stream.
            QueueType result = new QueueType();
            result.DisableBuilder = categoryList;
            try
            {
                result.FreeTemplate(parentValues);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (categoryList != null)
                {
                    result.JoinStub();
                }
            }
            return result;
        }
        /// <summary>
        /// Releases any resources associated with current instance of 
        /// FdfDocument.
        /// </summary>
        internal void JoinStub()
        {
        }

        /// <summary>
        /// Reads fdf file from input stream.
        /// </summary>
        private void FreeTemplate(Stream categoryList)
        {
            // The current position, not offset 0, is handed to the parser as its starting point.
            long position = categoryList.Position;

            ImageHelper bookmarks = new ImageHelper(categoryList);
            bool documentOpened = bookmarks.GenerateTeltanex(position);
            bookmarks.CloneGroup();

            bookmarks.CopyRegistry();
            bookmarks.ViewProject();
            // retrieve formdata dictionary
            PdfCosDictionary fdfDictionary = bookmarks.BatchBuildCommand[PdfNames.FDF] as PdfCosDictionary;


            if (fdfDictionary != null)
            {
                PdfCosArray fields = fdfDictionary[PdfNames.Fields] as PdfCosArray;
                if (fields != null)
                {
                    // Top-level fields start with an empty parent name so their own names stay
                    // unqualified.
                    FreeEmulator(fields, "", disconnectConnection);
                }
                // retrieve annotations if any
                PdfCosArray annots = fdfDictionary[PdfNames.Annots] as PdfCosArray;
                if (annots != null)
                {
                    // parse annotation fdf dictionaries
                    for (int i = 0; i < annots.Length; i++)
                    {
                        // Entries that are not dictionaries are skipped without error.
                        PdfCosDictionary annotDictionary = annots[i] as PdfCosDictionary;
                        if (annotDictionary != null)
                        {
                            // read and store annot
                            PdfAnnotation annot = PdfAnnotation.IncreaseDrive(annotDictionary);
                            enableXmlFile.Add(annot);
                        }
                    }
                }
                // attachment indicator
                increaseLine = fdfDictionary.GenerateClient(PaneStack.CleanServer(463), "");
            }
            // Only a stream given with a non-empty name is disposed here; the name-less overload
            // leaves the stream open for its owner.
            if (this.disableBuilder != "")
            {
                categoryList.Dispose();
            }
        }
        /// <summary>
        /// Reads fields form specified fdf dictionary and stores
        /// it in specified fields list.
        /// </summary>
        /// <param name="parentValues">
        /// Fully qualified name of field's ancestors.
        /// </param>
        internal void FreeEmulator(PdfCosArray categoryList, string parentValues, FileQueue nodeCache)
        {
            // Walks the field tree depth first, adding only terminal fields to nodeCache in the
            // order they appear.
            for (int i = 0; i < categoryList.Length; i++)
            {
                var fieldDictionary = categoryList[i] as PdfCosDictionary;

                // field name
                string fieldName = fieldDictionary.GenerateClient(PaneStack.CleanServer(23770), "");
                //
                // prepend parent field name to current field(descendant) name,
                // such that field is accessible via fully qualified name.
                //
                if (parentValues != "")
                {
                    // Example: a kid named b under a field whose qualified name is a becomes a,
                    // then the separator string, then b; deeper kids extend the chain the same
                    // way.
                    fieldName = parentValues + PaneStack.CleanServer(24159) + fieldName;
                }
                // retrieve kids
                var kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;

                // if kids exists field hasn't value or isn't terminal field
                // so it can be a group of fields
                if (kids != null && kids.Length != 0)
                {
                    FreeEmulator(kids, fieldName, nodeCache);
                }
                else
                {
                    var field = new ViewCollection();
                    field.FreeTemplate = fieldName; // store name
                                                    // retrieve value data
                    var stringValue = fieldDictionary[PdfNames.V] as PdfCosArray;
                    // An array value keeps each element's string form in UnregisterPackage; any
                    // other value is read as a string into FreeEmulator, with an empty string as
                    // the fallback.
                    if (stringValue != null)
                    {
                        field.UnregisterPackage = new string[stringValue.Length];
                        for (int ind = 0; ind < stringValue.Length; ind++)
                        {
                            field.UnregisterPackage[ind] = stringValue[ind].ToString();
                        }
                    }
                    else
                    {
                        field.FreeEmulator = fieldDictionary.GetKeyValueAsString(PdfNames.V, "");
                    }
                    //
                    // retrieve field flags
                    //
                    field.CheckEditor = fieldDictionary.CopyRegistry(PdfNames.Ff, long.MaxValue);
                    //
                    // retrieve set flags
                    //
                    field.DetachActivator = fieldDictionary.CopyRegistry(PdfNames.SetFf, long.MaxValue);
                    //
                    // retrieve clear flags
                    //
                    field.OrderFunction = fieldDictionary.CopyRegistry(PdfNames.ClrFf, long.MaxValue);
                    //
                    // retrieve widget flags
                    //
                    field.ProcessDrive = fieldDictionary.CopyRegistry(PdfNames.F, long.MaxValue);
                    //
                    // retrieve set widget flags
                    //
                    field.QuoteMethod = fieldDictionary.CopyRegistry(PdfNames.SetF, long.MaxValue);
                    //
                    // retrieve clear widget flags
                    //
                    field.SearchView = fieldDictionary.CopyRegistry(PdfNames.ClrF, long.MaxValue);
                    // add new form field
                    nodeCache.Add(field);
                }
            }
        }
    }
}
