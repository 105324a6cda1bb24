/*
 * Loads FDF data from a file path or an open stream. UncheckNode creates an empty instance,
 * records the path and runs ParseStream. ParseStream has AssistantInvoker check the header and
 * read the objects, then takes the FDF dictionary from the parser's root. From that dictionary it
 * walks the Fields tree, turns each entry in the Annots array into a PdfAnnotation, and reads a
 * command string. ReplaceGroup flattens nested fields into TemplateScope objects whose names
 * include their parents' names. The results are exposed through AddOutline, ListPage,
 * DisconnectFile and DisposeMethod.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    //Data read from an FDF file.
    internal class CommandQueue
    {
        /// <summary>
        /// Path given to UncheckNode. It is empty when the caller supplied only a stream, and
        /// ParseStream uses it to decide whether to dispose the stream.
        /// </summary>
        string fileName;
        /// <summary>
        /// Receives one TemplateScope per leaf field, in the depth-first order ReplaceGroup visits
        /// them.
        /// </summary>
        ContextDesigner fields;
        /// <summary>
        /// Filled by ParseStream from the Annots array, skipping entries that are not dictionaries.
        /// </summary>
        List<PdfAnnotation> annotations;

        /// <summary>
        /// Stays null unless ParseStream finds an FDF dictionary.
        /// </summary>
        string command;

        /// <summary>
        /// Protected, so in the shown code instances come only from UncheckNode.
        /// </summary>
        protected CommandQueue()
        {
            fileName = "";
            fields = new ContextDesigner();
            annotations = new List<PdfAnnotation>();
        }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        internal string AddOutline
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

        /// <summary>
        /// Gets hashtable that contains the fields specified in the FDF file.
        /// </summary>
        internal ContextDesigner ListPage
        {
            get
            {
                return fields;
            }
        }

        /// <summary>
        /// Gets list of annotations.
        /// </summary>
        internal List<PdfAnnotation> DisconnectFile
        {
            get
            {
                return annotations;
            }
        }

        /// <summary>
        /// Gets the FDF command.
        /// </summary>
        internal string DisposeMethod
        {
            get
            {
                return command;
            }
        }

        /// <summary>
        /// Reads template items from the file
        /// </summary>
        /// <param name="optionsFile">file with data</param>
        /// <returns>created instance <see cref="CommandQueue"/></returns>
        public static CommandQueue SelectTreeNode(string optionsFile)
        {
            //Open the file stream.
            System.IO.FileStream stream = new System.IO.FileStream(optionsFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            //Read the contents.
            return UncheckNode(optionsFile, stream);
        }

        /// <summary>
        /// Reads template items from the stream.
        /// </summary>
        /// <param name="stream"><see cref="System.IO.Stream"/></param>
        /// <returns>created instance <see cref="CommandQueue"/></returns>
        internal static CommandQueue UncheckNode(System.IO.Stream stream)
        {
            // Passes an empty name, so ParseStream leaves the caller's stream open.
            return UncheckNode("", stream);
        }

        /// <summary>
        /// Reads template items from the stream
        /// </summary>
        /// <param name="optionsFile">path to file</param>
        /// <param name="stream"><see cref="System.IO.Stream"/></param>
        /// <returns>created instance <see cref="CommandQueue"/></returns>
        internal static CommandQueue UncheckNode(string optionsFile, System.IO.Stream stream)
        {
            // The path is stored before parsing, because ParseStream reads it to decide on
            // disposal.
            CommandQueue commandQueue = new CommandQueue();
            commandQueue.AddOutline = optionsFile;
            // The catch only rethrows, so the finally block is the part that matters.
            try
            {
                commandQueue.ParseStream(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                // The check is against null rather than empty, so DeleteNode runs for stream-only
                // loads too, whether parsing succeeded or threw.
                if (optionsFile != null)
                {
                    commandQueue.DeleteNode();
                }
            }
            return commandQueue;
        }

        internal void DeleteNode()
        {

        }

        /// <summary>
        /// Fills fields, annotations and command from a stream positioned at the start of the FDF
        /// data.
        /// </summary>
        private void ParseStream(System.IO.Stream stream)
        {
            //Remember the position.
            Int64 startPosition = stream.Position;
            //Create the parser.
            AssistantInvoker parser = new AssistantInvoker(stream);
            //Check for the file header to make sure it is a valid file.
            bool result = parser.PublishActivator(startPosition);
            //Parse the file.
            parser.ReduceResource();
            // The parser's root object, SaveMenu, is read only after ReduceResource,
            // ChangeConnection and UnregisterActivator have run, in that order.
            parser.ChangeConnection();
            //Get the root dictionary that should be of type FDF.
            parser.UnregisterActivator();
            // If the FDF entry is missing or is not a dictionary, fields and annotations stay
            // empty and command stays null.
            PdfCosDictionary fdfDictionary = parser.SaveMenu[PdfNames.FDF] as PdfCosDictionary;

            // Fields, annotations and command are each optional; a missing array simply adds
            // nothing.
            if (fdfDictionary != null)
            {
                //Parse the fields array.
                PdfCosArray fieldsArray = fdfDictionary[PdfNames.Fields] as PdfCosArray;
                if (fieldsArray != null)
                {
                    // Top-level fields start with an empty prefix, so their names are just their
                    // partial names.
                    ReplaceGroup(fieldsArray, "", fields);
                }
                //Load the annotations.
                PdfCosArray annotsArray = fdfDictionary[PdfNames.Annots] as PdfCosArray;
                if (annotsArray != null)
                {
                    // Entries that are not dictionaries are skipped.
                    for (int i = 0; i < annotsArray.Length; ++i)
                    {
                        PdfCosDictionary annot = annotsArray[i] as PdfCosDictionary;
                        if (annot != null)
                        {
                            //Parse the annotation.
                            PdfAnnotation a = PdfAnnotation.SortProject(annot);
                            //Add the annotation.
                            annotations.Add(a);
                        }
                    }
                }

                //Get the fdf inted command.
                command = fdfDictionary.ViewCommand(ClientSettings.CloneDirectory(463), "");
            }

            //If the file was opened by us close the stream.
            if (this.fileName != "")
            {
                // Only streams loaded under a non-empty name are disposed. That covers
                // SelectTreeNode's own FileStream, and also a caller's stream passed with a
                // non-empty name.
                stream.Dispose();
            }
        }

        //Recursively parse the fields.
        internal void ReplaceGroup(PdfCosArray fields, string name, ContextDesigner fieldsHashTable)
        {
            // Depth-first walk: a node with kids only contributes its name as a prefix, and only
            // leaves are stored.
            for (int i = 0; i < fields.Length; ++i)
            {
                //Get the current field.
                PdfCosDictionary fieldDictionary = fields[i] as PdfCosDictionary;

                //Get the partial name.
                string fieldName = fieldDictionary.ViewCommand(ClientSettings.CloneDirectory(24086), "");

                //Build the qualified name.
                if (name != "")
                {
                    // The child's partial name is appended to the parent's qualified name with a
                    // separator. For example, "city" under "addr" becomes "addr", the separator,
                    // then "city".
                    fieldName = name + ClientSettings.CloneDirectory(24475) + fieldName;
                }

                //Check if the field contains child field nodes.
                PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;
                // A Kids array that is present but empty is treated as a leaf, so that node is
                // stored itself.
                if (kids != null && kids.Length != 0)
                {
                    //Recursively parse the child fields.
                    ReplaceGroup(kids, fieldName, fieldsHashTable);
                }
                else
                {
                    //Create partial field with full name.
                    TemplateScope field = new TemplateScope();
                    field.UncheckNode = fieldName;
                    // Exactly one value form is filled. An array value becomes CloneTextFile,
                    // using each element's ToString. Any other value becomes DeleteNode, with ""
                    // when V is absent.
                    PdfCosArray valueArray = fieldDictionary[PdfNames.V] as PdfCosArray;
                    //If the value is a string array...
                    if (valueArray != null)
                    {
                        field.CloneTextFile = new string[valueArray.Length];
                        for (int m = 0; m < valueArray.Length; ++m)
                        {
                            field.CloneTextFile[m] = valueArray[m].ToString();
                        }
                    }
                    else
                    {
                        field.DeleteNode = fieldDictionary.GetKeyValueAsString(PdfNames.V, "");
                    }
                    // Missing flag entries read as Int64.MaxValue, the same value TemplateScope
                    // starts with, so MaxValue means the entry was absent.
                    field.ReplaceGroup = fieldDictionary.ResolveQueue(PdfNames.Ff, System.Int64.MaxValue);
                    field.ResolveActivity = fieldDictionary.ResolveQueue(PdfNames.SetFf, System.Int64.MaxValue);
                    field.UncheckGroup = fieldDictionary.ResolveQueue(PdfNames.ClrFf, System.Int64.MaxValue);
                    field.FindPlugin = fieldDictionary.ResolveQueue(PdfNames.F, System.Int64.MaxValue);
                    field.DisableDevice = fieldDictionary.ResolveQueue(PdfNames.SetF, System.Int64.MaxValue);
                    field.NavigateLine = fieldDictionary.ResolveQueue(PdfNames.ClrF, System.Int64.MaxValue);
                    // Added in traversal order, so parents' earlier children come first.
                    fieldsHashTable.Add(field);
                }
            }
        }
    }
}
