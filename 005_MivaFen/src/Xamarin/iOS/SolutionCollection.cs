/*
 * Loads form data from a document stream in the FDF (Forms Data Format) layout: it parses the
 * stream, finds the FDF dictionary and flattens its field tree into a list of leaf fields with
 * dotted-style full names. It also builds an annotation object for each dictionary entry in the
 * annotation array and keeps one further string value from the FDF dictionary. Whether the stream
 * gets disposed depends on the file name: a stream opened from a path is closed after reading,
 * while one passed in with an empty name is left to the caller.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class SolutionCollection
    {
        /// <summary>
        /// Empty when loaded from a caller's stream; FindXmlFile uses that to decide whether to
        /// dispose the stream.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Leaf fields gathered by ExtractImage; nodes with children are not added themselves.
        /// </summary>
        private EmulatorStack fields;
        private List<PdfAnnotation> annotations;
        private string fileValue;

        /// <summary>
        /// Starts with an empty name and empty lists, so the getters never return null lists even
        /// when no FDF dictionary is found.
        /// </summary>
        protected SolutionCollection()
        {
            this.fileName = "";
            this.fields = new EmulatorStack();
            this.annotations = new List<PdfAnnotation>();
        }

        internal string DisconnectWindow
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

        internal EmulatorStack TestIcon
        {
            get
            {
                return this.fields;
            }
        }

        internal List<PdfAnnotation> OpenPlugin
        {
            get
            {
                return this.annotations;
            }
        }

        internal string ReplaceToolbar
        {
            get
            {
                return this.fileValue;
            }
        }

        public static SolutionCollection OpenContext(string fileName)
        {
            // Opens the file read-only while still letting others read it; ownership passes to the
            // load, which disposes it once parsing ends.
            FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            return RemoveDirectory(fileName, stream);
        }

        /// <summary>
        /// Passing an empty name keeps the stream open for the caller after loading.
        /// </summary>
        internal static SolutionCollection RemoveDirectory(Stream stream)
        {
            return RemoveDirectory("", stream);
        }

        internal static SolutionCollection RemoveDirectory(string fileName, Stream stream)
        {
            SolutionCollection result = new SolutionCollection();
            result.DisconnectWindow = fileName;
            try
            {
                result.FindXmlFile(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs whether or not loading threw.
                if (fileName != null)
                {
                    result.ShowActivity();
                }
            }

            return result;
        }

        internal void ShowActivity()
        {

        }

        private void FindXmlFile(Stream stream)
        {
            // Parsing starts from the stream's current position, so content before it is ignored.
            long startPosition = stream.Position;
            BuilderToken parser = new BuilderToken(stream);
            parser.IncreaseMenu(startPosition);
            parser.InsertOutline();
            parser.ChangeOutline();
            parser.ExitView();
            // The dictionary is read only after the four parser calls above have run in this
            // order.
            PdfCosDictionary fdfDictionary = parser.NavigateMemory[PdfNames.FDF] as PdfCosDictionary;
            if (fdfDictionary != null)
            {
                PdfCosArray fieldArray = fdfDictionary[PdfNames.Fields] as PdfCosArray;
                if (fieldArray != null)
                {
                    ExtractImage(fieldArray, "", this.fields);
                }

                PdfCosArray annotArray = fdfDictionary[PdfNames.Annots] as PdfCosArray;
                if (annotArray != null)
                {
                    for (int i = 0; i < annotArray.Length; i++)
                    {
                        PdfCosDictionary annotDictionary = annotArray[i] as PdfCosDictionary;
                        if (annotDictionary != null)
                        {
                            PdfAnnotation annotation = PdfAnnotation.RebuildAction(annotDictionary);
                            this.annotations.Add(annotation);
                        }
                    }
                }

                this.fileValue = fdfDictionary.RegisterActivator(SolutionQueue.TestLine(463), "");
            }

            // Disposes only streams this class opened by path; an empty name means the caller owns
            // it.
            if (this.fileName != "")
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Walks the field array recursively, prefixing each child name with its parent's full
        /// name. For example, parent "a" and child "b" give "a", the separator and then "b". Only
        /// nodes without a non-empty kids array become entries in fieldList.
        /// </summary>
        internal void ExtractImage(PdfCosArray fieldArray, string parentName, EmulatorStack fieldList)
        {
            for (int i = 0; i < fieldArray.Length; i++)
            {
                PdfCosDictionary fieldDictionary = fieldArray[i] as PdfCosDictionary;
                string name = fieldDictionary.RegisterActivator(SolutionQueue.TestLine(24228), "");
                if (parentName != "")
                {
                    name = parentName + SolutionQueue.TestLine(24617) + name;
                }

                PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
                if (kids != null && kids.Length != 0)
                {
                    ExtractImage(kids, name, fieldList);
                }
                else
                {
                    FunctionSettings field = new FunctionSettings();
                    field.ShowActivity = name;
                    PdfCosArray values = fieldDictionary[PdfNames.V] as PdfCosArray;
                    // An array value becomes one string per element; otherwise the value is read
                    // as a single string defaulting to "".
                    if (values != null)
                    {
                        field.ExtractImage = new string[values.Length];
                        for (int j = 0; j < values.Length; j++)
                        {
                            field.ExtractImage[j] = values[j].ToString();
                        }
                    }
                    else
                    {
                        field.FindXmlFile = fieldDictionary.GetKeyValueAsString(PdfNames.V, "");
                    }

                    // Each flag lookup passes long.MaxValue as its fallback, so an absent entry
                    // stays distinguishable from a stored zero.
                    field.JoinVector = fieldDictionary.FormatPage(PdfNames.Ff, long.MaxValue);
                    field.EditIcon = fieldDictionary.FormatPage(PdfNames.SetFf, long.MaxValue);
                    field.PublishTreeNode = fieldDictionary.FormatPage(PdfNames.ClrFf, long.MaxValue);
                    field.ExtractDeployment = fieldDictionary.FormatPage(PdfNames.F, long.MaxValue);
                    field.CheckTextFile = fieldDictionary.FormatPage(PdfNames.SetF, long.MaxValue);
                    field.SearchActivity = fieldDictionary.FormatPage(PdfNames.ClrF, long.MaxValue);
                    fieldList.Add(field);
                }
            }
        }
    }
}
