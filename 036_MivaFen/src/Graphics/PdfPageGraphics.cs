using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents class, that contains methods and properties to draw on PDF page.
    /// </summary>
    public class PdfPageGraphics : PdfGraphics
    {
        // Becomes true once the content stream has been compressed and closed.
        private bool updateTemplate = false;

        /// <summary>
        /// Constructor is internal since graphics object cannot not be instantiated externally. 
        /// Instances of this class should be obtained with Graphics property of PdfPage object.
        /// </summary>
        internal PdfPageGraphics(PdfPage page, bool streamOption, bool templateOption) : base(page)
        {
            // The content stream gets a fresh editor from the start, so drawing calls can write to
            // it before anything else touches the page.
            this.cosContentStream.InternalStream = new DatabaseEditor(true, streamOption, templateOption);
        }

        /// <summary>
        /// Set only by CompressAndClose and reset by Clear, so it tells callers whether the stream
        /// has been finished.
        /// </summary>
        internal bool UpdateTemplate
        {
            get { return this.updateTemplate;}
        }

        internal void FindSolution(PdfStandardRectangle rectangle)
        {
            // Only a DatabaseEditor-backed stream can take the extent; any other stream is left
            // untouched.
            DatabaseEditor editor = this.cosContentStream.InternalStream as DatabaseEditor;
            if (editor != null)
            {
                // The container is cast without a check, so this path assumes the graphics belong
                // to a PdfPage.
                var pdfPage = this.graphicsContainer as PdfPage;
                int rotation = pdfPage.Rotation;

                // The buffer starts at 128 bytes and grows as needed; only the first Length bytes
                // of GetBuffer are valid, which is why the length is passed explicitly.
                var extent = new MemoryStream(128);
                PluginFactory.AllocatePartition(extent, rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY, rotation);

                editor.SortBookmark(extent.GetBuffer(), 0, (int)extent.Length);
            }
        }

        internal override void OrderDockingPane()
        {
            // A direct cast, so a non-page container throws InvalidCastException here rather than
            // later.
            PdfPage pdfPage = (PdfPage)this.graphicsContainer;

            pdfPage.ExtractCommand = false;
            pdfPage.SetGraphicsPosition(PdfPageGraphicsPosition.UnderExistingPageContent);
            pdfPage.Graphics = null;

            // All existing content streams are dropped, and a single fresh stream becomes the only
            // entry in Contents.
            var array = pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            array.Clear();

            this.SelectDisk = new PdfCosStream();
            this.SelectDisk.InternalStream = new DatabaseEditor(true, false, false);
            this.SelectDisk.ToggleAssembly = true;
            array.Add(this.SelectDisk);
        }

        /// <summary>
        /// Flushes and completes current content stream and starts a new one. This method should not be called by user 
        /// for standard usage scenario.
        /// </summary>
        public void Compress()
        {
            // The current stream is flushed and compressed first, and only then is a successor
            // created and inserted right after it, so the order of the page's streams matches the
            // order of drawing.
            DatabaseEditor database = this.SelectDisk.InternalStream as DatabaseEditor;
            database.DeployLine();

            this.SelectDisk[PdfNames.Filter] = PdfNames.FlateDecode;
            // The stream that was just flushed is replaced by its compressed form and marked
            // FlateDecode, so the filter entry and the data stay consistent.
            this.SelectDisk.InternalStream = database.DisableSelection();

            var array = this.graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            // If SelectDisk is not in Contents, IndexOf returns -1 and the new stream is inserted
            // at position 0.
            int index = array.IndexOf(this.SelectDisk);
            this.SelectDisk = new PdfCosStream();
            // The second flag is taken from the closed editor, so the setting carries over to the
            // new stream.
            this.SelectDisk.InternalStream = new DatabaseEditor(false, database.SelectToolbar, false);
            this.SelectDisk.ToggleAssembly = true;
            array.Insert(index + 1, this.SelectDisk);
        }

        /// <summary>
        /// Closes current content stream and prohibits all calls to drawing methods after a call to this method.
        /// </summary>
        public override void CompressAndClose()
        {
            DatabaseEditor database = this.SelectDisk.InternalStream as DatabaseEditor;
            // Nothing is compressed when the stream is not a DatabaseEditor, but the closed flag
            // is still set.
            if (database != null)
            {
                this.cosContentStream[PdfNames.Filter] = PdfNames.FlateDecode;
                this.cosContentStream.InternalStream = database.DisableSelection();
            }
            this.updateTemplate = true;
        }

        /// <summary>
        /// Clears current drawing contents. All drawing objects reset to default values.
        /// <note>
        /// Call this method if you do not want to use any of existing drawing objects on current surface 
        /// and not worry about their states in memory.
        /// </note>
        /// </summary>
        public void Clear()
        {
            // The state stack is emptied before one new state is pushed, so exactly one state
            // remains after Clear.
            this.graphicsState.Clear();
            var newState = new PdfGraphicsState();

            // The out-of-range dash phase, line cap and join values differ from any real setting,
            // so whatever is set first is seen as a change.
            newState.DashPhase = 9.9999999e+7;
            newState.DashPattern = new double[] { };
            newState.LineCap = (PdfLineCap)99999;
            newState.LineJoin = (PdfLineJoin)99999;

            // The marked-content counter restarts at 0 because the old content streams are
            // discarded below.
            this.mcidCount = 0;
            this.graphicsState.Push(newState);
            this.SelectDisk = new PdfCosStream();
            this.SelectDisk.InternalStream = new DatabaseEditor(true, false, false);
            this.SelectDisk.ToggleAssembly = true;

            var contents = new PdfCosArray();
            // A new Contents array and an empty Resources dictionary replace the old ones, and any
            // earlier references are no longer reachable from the page.
            this.graphicsContainer.ContentStreamContainer[PdfNames.Contents] = contents;
            contents.Add(this.SelectDisk);

            this.graphicsContainer.ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();

            this.updateTemplate = false;
        }

        /// <summary>
        /// Associates an optional content with the graphics state, i.e. begines optional content section.
        /// Content of the generated content stream is enclosed in a Marker Content section.
        /// Whether content is visible and not depends on the value of Usage dictionary specified in the 
        /// corresponding optional content group.
        /// </summary>
        /// <param name="optionalContent">Specifies optional content object. The value of this parameter can not be null.</param>
        public void BeginOptionalContentGroup(PdfOptionalContentBase optionalContent)
        {
            PdfPage pdfPage = (PdfPage)this.graphicsContainer;
            // Optional content groups are registered with the document, so a page that has not
            // been added to one cannot use them.
            if (pdfPage.Document == null)
            {
                throw new InvalidOperationException("The page must be added to a document before optional content can be used.");
            }

            // The reference name is the one written into the marked-content section opened below.
            string name = this.graphicsContainer.AddReference(optionalContent);

            var optionalContentGroup = optionalContent as PdfOptionalContentGroup;
            if (optionalContentGroup != null)
            {
                pdfPage.Document.OptionalContentProperties.GenerateToolbar.Add(optionalContentGroup);
            }
            else
            {
                // Anything that is not a group is treated as a set; any other subtype would make
                // this cast null and throw at Count.
                var optionalContentSet = optionalContent as PdfOptionalContentSet;
                for (int i = 0; i < optionalContentSet.OptionalContentGroups.Count; i++)
                {
                    pdfPage.Document.OptionalContentProperties.GenerateToolbar.Add(optionalContentSet.OptionalContentGroups[i] as PdfOptionalContentGroup);
                }
            }

            // A check against duplicates, so each optional content object is listed once per page
            // however often sections are opened.
            if (pdfPage.OptionalContentGroups.IndexOf(optionalContent) == -1)
            {
                // The flag is raised only around the Add call; lowering it afterwards restores
                // normal behaviour for later changes to the collection.
                pdfPage.OptionalContentGroups.OrderDockingPane = true;
                pdfPage.OptionalContentGroups.Add(optionalContent);
                pdfPage.OptionalContentGroups.OrderDockingPane = false;
            }

            PluginFactory.ToggleOptions(this.SelectDisk.InternalStream, name);
        }

        /// <summary>
        /// Ends the begun with a call to BeginOptionalContentGroup method optional content section and associates it 
        /// with the current graphics state, i.e. ends optional content section.
        /// <note>This method should always be called after a call to BeginOptionalContentGroup.</note>
        /// </summary>
        public void EndOptionalContentGroup()
        {
            // Closes the section opened by BeginOptionalContentGroup; unbalanced calls leave the
            // marked content unbalanced.
            PluginFactory.ToggleStream(this.SelectDisk.InternalStream);
        }
    }
}
