/*
 * Loads form-field values and annotations from the FDF dictionary of a stream. ActivatorScope
 * parses the stream and exposes the root dictionary through HideNetwork. ChangeDialog walks the
 * Fields tree recursively and flattens each leaf into a ToolbarService entry. Each Annots entry
 * that is a dictionary becomes a PdfAnnotation. The factory methods build the instance, run the
 * parse, and decide whether the stream is disposed from whether a url was given.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Wpf
{
    internal class DomainDictionary
    {
        /// <summary>
        /// An empty url means the caller supplied the stream and still owns it; a non-empty url
        /// makes AllocateProject dispose the stream after parsing.
        /// </summary>
        private string url;
        private EditorStream formFields;
        private List<PdfAnnotation> annotations;
        private string sourceName;

        /// <summary>
        /// Instances come from the static factories; sourceName stays null until an FDF dictionary
        /// is found.
        /// </summary>
        protected DomainDictionary()
        {
            this.url = "";
            this.formFields = new EditorStream();
            this.annotations = new List<PdfAnnotation>();
        }

        internal string SortBookmark
        {
            get { return this.url; }
            set { this.url = value; }
        }

        internal EditorStream ListBitmap
        {
            get { return this.formFields; }
        }

        internal List<PdfAnnotation> SearchAspect
        {
            get { return annotations; }
        }

        internal string DisconnectPage 
        {
            get { return this.sourceName; }
        }

        /// <summary>
        /// The file is opened read-only with shared read access. A non-empty fileName becomes the
        /// url, so AllocateProject disposes the stream this method opened.
        /// </summary>
        public static DomainDictionary AllocateStub(string fileName)
        {
            Stream stm = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            return UncheckPlugin(fileName, stm);
        }

        /// <summary>
        /// Passing an empty url keeps the caller's stream open after parsing.
        /// </summary>
        internal static DomainDictionary UncheckPlugin(Stream stream)
        {
            return UncheckPlugin("", stream);
        }

        internal static DomainDictionary UncheckPlugin(string url, Stream stream)
        {
            DomainDictionary data = new DomainDictionary();
            data.SortBookmark = url;

            try
            {
                data.AllocateProject(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                // The finally block runs QuoteMethod after both a successful parse and a rethrown
                // exception, whenever url is non-null.
                if (url != null)
                {
                    data.QuoteMethod();
                }
            }

            return data;
        }

        internal void QuoteMethod()
        {
        }

        private void AllocateProject(Stream stream)
        {
            // The stream's current offset, not zero, is handed to BuildActivity as the starting
            // point of the parse.
            long startPosition = stream.Position;
            ActivatorScope pdf = new ActivatorScope(stream);
            bool isDecrypted = pdf.BuildActivity(startPosition);
            // These three calls run in this order before the root dictionary is read through
            // HideNetwork.
            pdf.DetachDevice();
            pdf.RebuildLine();
            pdf.OrderTextFile();
            PdfCosDictionary fdf = pdf.HideNetwork[PdfNames.FDF] as PdfCosDictionary;

            // Without an FDF dictionary, formFields and annotations stay empty and sourceName
            // stays null.
            if (fdf != null)
            {
                PdfCosArray fimilelds = fdf[PdfNames.Fields] as PdfCosArray;

                if (fimilelds != null)
                {
                    ChangeDialog(fimilelds, "", this.formFields);
                }

                PdfCosArray annots = fdf[PdfNames.Annots] as PdfCosArray;

                if (annots != null)
                {
                    for (int i = 0; i < annots.Length; i++)
                    {
                        PdfCosDictionary annotation = annots[i] as PdfCosDictionary;

                        // Array entries that are not dictionaries are skipped.
                        if (annotation != null)
                        {
                            PdfAnnotation ann = PdfAnnotation.FreeControl(annotation);
                            this.annotations.Add(ann);
                        }
                    }
                }

                this.sourceName = fdf.ShowPath(CommanselneNoer.TestPartition(534), "");
            }

            // Only a stream whose url is not the empty string is disposed here.
            if (this.url != "")
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Each entry of fields must be a dictionary. A child's name is the parent's full name, a
        /// separator string and its own name, so parent "a" and child "b" give "a", separator, "b".
        /// Fields with a non-empty Kids array recurse; every other field becomes one ToolbarService
        /// appended to bookmarks.
        /// </summary>
        internal void ChangeDialog(PdfCosArray fields, string parentName, EditorStream bookmarks)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                PdfCosDictionary field = fields[i] as PdfCosDictionary;
                string name = field.ShowPath(CommanselneNoer.TestPartition(23575), "");

                if (parentName != "")
                {
                    name = parentName + CommanselneNoer.TestPartition(23964) + name;
                }

                PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;

                // An empty Kids array is treated like no Kids, so the field is stored as a leaf.
                if (kids != null && kids.Length > 0)
                {
                    ChangeDialog(kids, name, bookmarks);
                }
                else
                {
                    ToolbarService fi = new ToolbarService();
                    fi.QuoteMethod = name;
                    PdfCosArray vArray = field[PdfNames.V] as PdfCosArray;

                    // An array V fills the multi-value list using each element's ToString; any
                    // other V is read as a string defaulting to "", so only one of the two is set.
                    if (vArray != null)
                    {
                        fi.ChangeDialog = new string[vArray.Length];

                        for (int j = 0; j < vArray.Length; j++)
                        {
                            fi.ChangeDialog[j] = vArray[j].ToString();
                        }
                    }
                    else
                    {
                        fi.AllocateProject = field.GetKeyValueAsString(PdfNames.V, "");
                    }

                    // Each flag key defaults to long.MaxValue, the same value ToolbarService
                    // starts with, so an absent key leaves that flag at long.MaxValue.
                    fi.EditRegistry = field.ResolveDomain(PdfNames.Ff, long.MaxValue);
                    fi.FormatRegistry = field.ResolveDomain(PdfNames.SetFf, long.MaxValue);
                    fi.EnablePath = field.ResolveDomain(PdfNames.ClrFf, long.MaxValue);
                    fi.CloseActivity = field.ResolveDomain(PdfNames.F, long.MaxValue);
                    fi.NavigateActivity = field.ResolveDomain(PdfNames.SetF, long.MaxValue);
                    fi.PrintDeployment = field.ResolveDomain(PdfNames.ClrF, long.MaxValue);
                    bookmarks.Add(fi);
                }
            }
        }
    }
}
