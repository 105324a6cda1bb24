/*
 * Reads an FDF-style document from a stream into a flat store of leaf form fields, a list of
 * annotations and a file name. Load builds the instance, sets Path and calls Read. Read parses the
 * document and finds its catalog under the FDF key. It then walks Fields recursively through
 * ReadFields and converts Annots entry by entry. Path also decides who owns the stream: a
 * non-empty path makes Read dispose it, and an empty one leaves it with the caller.
 */
namespace MivaFen.Wpf
{
    using System.IO;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Annotations;

    internal class NodeHelper	
    {
        private string path;
        private StoreStream fields;
        private List<PdfAnnotation> annotations;
        private string fileName;

        /// <summary>
        /// Protected, so instances come only from the static loaders. Fields and annotations start
        /// empty, while fileName stays null unless a catalog is found.
        /// </summary>
        protected NodeHelper() : base()
        {
            path = "";
            fields = new StoreStream();
            annotations = new List<PdfAnnotation>();
        }

        internal string Path
        {
            get { return path; }
            set { path = value; }
        }

        internal StoreStream Fields
        {
            get { return fields; }
        }

        internal List<PdfAnnotation> Annotations
        {
            get { return annotations; }
        }

        internal string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// Opens the file read-only while letting other readers share it. It passes the path along
        /// so that Read disposes this stream after parsing.
        /// </summary>
        public static NodeHelper BatchBuildForm(string filePath)
        {
            FileStream pdfStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            return Load(filePath, pdfStream);
        }
            
        /// <summary>
        /// An empty path makes Read leave the stream open, so the caller still owns and must close
        /// it.
        /// </summary>
        internal static NodeHelper Load(Stream stream)
        {
            return Load("", stream);            
        }

        internal static NodeHelper Load(string path, Stream stream)
        {
            NodeHelper result = new NodeHelper();
            result.Path = path;

            try
            {
                result.Read(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if(path != null)
                {
                    result.Close();
                }
            }
            return result;
        }

        internal void Close()
        {
        }

        private void Read(Stream stream)
        {
            // Captured before the reader is built and handed to TogglePane as the starting
            // position, so reading is tied to where the caller left the stream.
            long fdfStartPos = stream.Position;

            BitmapDesigner fdfDocument = new BitmapDesigner(stream);
            bool success = fdfDocument.TogglePane(fdfStartPos);

            // These three calls run in this order before the catalog lookup below reads
            // ReduceDevice.
            fdfDocument.JoinToolbox();
            fdfDocument.ListMemory();
            fdfDocument.AddQueue();

            // Without a dictionary under the FDF key nothing is collected: Fields and Annotations
            // stay empty and FileName stays null.
            PdfCosDictionary fdfCatalog = fdfDocument.ReduceDevice[PdfNames.FDF] as PdfCosDictionary;
            if(fdfCatalog != null)
            {
                PdfCosArray fieldS = fdfCatalog[PdfNames.Fields] as PdfCosArray;
                if(fieldS != null)
                {
                    ReadFields(fieldS, "", fields);
                }
                PdfCosArray annots = fdfCatalog[PdfNames.Annots] as PdfCosArray;
                if(annots != null)
                {
                    for(int i = 0; i < annots.Length; i++)
                    {
                        // Entries that are not dictionaries are skipped rather than failing the
                        // load.
                        PdfCosDictionary annotationDictionary = annots[i] as PdfCosDictionary;
                        if(annotationDictionary != null)
                        {
                            PdfAnnotation annotation = PdfAnnotation.DetachEditor(annotationDictionary);
                            annotations.Add(annotation);
                        }
                    }
                }
                fileName = fdfCatalog.ListMemory(AssemblyDesigner.ViewDomain(534), "");
            }

            // Only a loader given a non-empty path owns the stream here.
            if(this.path != "")
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Only leaf fields reach fieldStore. A field with a non-empty Kids array adds nothing
        /// itself except its name, which becomes a prefix for its descendants.
        /// </summary>
        internal void ReadFields(PdfCosArray fieldArray, string sectionPath, StoreStream fieldStore)
        {
            for(int i = 0; i < fieldArray.Length; i++)
            {
                PdfCosDictionary fieldDictionary = fieldArray[i] as PdfCosDictionary;
                string path = fieldDictionary.ListMemory(AssemblyDesigner.ViewDomain(23575), "");
                if(sectionPath != "")
                {
                    // Example: a parent named a holding a kid named b stores one entry whose path
                    // is a, then the separator string, then b; a top-level field keeps its bare
                    // name.
                    path = (sectionPath + AssemblyDesigner.ViewDomain(23964)) + path;
                }

                PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
                // An empty Kids array counts as a leaf, so that field is stored with its own
                // value.
                if(kids != null && kids.Length != 0)
                {
                    ReadFields(kids, path, fieldStore);
                }
                else
                {
                    PathOptions field = new PathOptions();
                    field.ExitView = path;

                    // An array V gives one string per element in ToggleStore and leaves
                    // SelectGroup unset. Any other V is read as a string, defaulting to empty.
                    PdfCosArray value = fieldDictionary[PdfNames.V] as PdfCosArray;
                    if(value != null)
                    {
                        field.ToggleStore = new string[value.Length];
                        for(int k = 0; k < value.Length; k++)
                        {
                            field.ToggleStore[k] = value[k].ToString();
                        }
                    }
                    else
                    {
                        field.SelectGroup = fieldDictionary.GetKeyValueAsString(PdfNames.V, "");
                    }

                    // long.MaxValue is the fallback for each missing flag entry, so consumers can
                    // tell an absent entry from zero.
                    field.OrderTreeNode = fieldDictionary.Select(PdfNames.Ff, long.MaxValue);
                    field.OpenAspect = fieldDictionary.Select(PdfNames.SetFf, long.MaxValue);
                    field.ListCondition = fieldDictionary.Select(PdfNames.ClrFf, long.MaxValue);
                    field.ProcessPane = fieldDictionary.Select(PdfNames.F, long.MaxValue);
                    field.DetachDomain = fieldDictionary.Select(PdfNames.SetF, long.MaxValue);
                    field.ExitLine = fieldDictionary.Select(PdfNames.ClrF, long.MaxValue);
                    fieldStore.Add(field);
                }
            }
        }
    }
}
