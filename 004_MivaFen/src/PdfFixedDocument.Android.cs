/*
 * Wraps a PDF file as an editable document. The constructors open a PdfFile, and InitDocument
 * builds the pages, outline, form, link targets, named destinations, scripts, attachments, layers
 * and metadata from its COS dictionaries, limited by an optional PdfDocumentFeatures object. Most
 * property setters write their COS value straight into the AttachAspect dictionary, while the
 * collections are written back only when saving. Save, or BeginSave followed by EndSave, runs the
 * Update* steps, sets signature flags, writes the output, and then patches each signature's byte
 * range and value in place in that stream. InsertFile and AppendFile copy content from another PDF
 * and re-point its destinations to the inserted pages.
 */
namespace MivaFen
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Collections.Generic;
	using MivaFen.Actions;
	using MivaFen.Annotations;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Security;
	using MivaFen.Destinations;
	using MivaFen.DigitalSignatures;
	using MivaFen.Forms;
	using MivaFen.Graphics.OptionalContent;
	using MivaFen.LogicalStructure;
	using MivaFen.Standards;
	using MivaFen.Xamarin.Android;

	/// <summary>
	/// Represents hole PDF document.
	/// </summary>
	/// <example>This example demonstrates adding new page to existing PDF document.
	/// <code>
	/// <![CDATA[
	/// static void ShowTextSample() 
	/// {
	/// // open an existing PDF file
	/// using (Stream inStream = new FileStream("../../files/testTextSample.pdf", FileMode.Open, FileAccess.Read, FileShare.Read))
	/// using (Stream outStream = new FileStream("..../SaveOutput/AddingNewPage.pdf", FileMode.Create, FileAccess.Write, FileShare.Read))
	/// {
	/// // open existing PDF document
	/// PdfFixedDocument document = new PdfFixedDocument(inStream);
	/// // insert new page in first position
	/// document.Pages.Insert(0, new PdfPage(document));
	/// 
	/// // create fonts
	/// PdfTrueTypeFont font = new PdfTrueTypeFont(document, "Times New Roman", FontStyle.Regular, true);
	///         
	/// PdfTrueTypeFont font2 = new PdfTrueTypeFont(document, "Arial", FontStyle.Bold, true);
	///                 
	/// // get the first page of the document
	/// PdfPage page = document.Pages[0];
	/// // obtain page graphics
	/// using (PdfGraphics graphics = page.Graphics)
	/// {
	///     // there is no need to call EndSave() or Dispose() methods for PdfGraphics because they will be called on page Dispose().
	///     // draw text at specified point
	///     graphics.DrawText("MivaFen library sample", font, 30, new PointF(100, 500));
	///     // draw text inside the rectangle
	///     graphics.DrawText("This document was changed by MivaFen library sample.", font2, 15, new RectangleF(100, 100, 400, 100));        
	/// }
	///             
	/// // save modified document
	/// document.Save(outStream);
	/// }
	/// }
	/// ]]>
	/// </code>
	/// </example>
	public class PdfFixedDocument : PdfDocument
	{
    /// <summary>
    /// Created by each BeginSave overload and used by EndSave, so EndSave needs a prior BeginSave
    /// call; ListEditor exposes it to other internal code.
    /// </summary>
    private CommandConverter sequentialSave;
    /// <summary>
    /// Stays null unless a features object was passed in. Null makes Save create a new file and
    /// write through DisconnectNetwork. Non-null makes Save reopen the file, append at its end and
    /// write through OrderTeltanex.
    /// </summary>
    private PdfDocumentFeatures documentFeatures;
    /// <summary>
    /// Set to 1 in InitDocument, or to SortCommand.DeleteBuilder of the loaded file when features
    /// were supplied; both save paths pass it on to the PdfFile writer.
    /// </summary>
    private long incrementalBase;
    /// <summary>
    /// Indexed by object number and filled in InitDocument from SortCommand.ReplaceTreeNode; slots
    /// with no entry stay null.
    /// </summary>
    private PdfCosObject[] cosObjectCache;
    /// <summary>
    /// Created empty in InitDocument and handed out through DeleteMemory; it maps COS dictionaries
    /// to their structure element objects.
    /// </summary>
    private Dictionary<PdfCosDictionary, PdfStructureElement> structureElements;
    private PdfVersionExtension versionExtension;
    private PdfPageCollection pageCollection;
    private PdfOutlineItemCollection outlineCollection;
    private PdfForm form;
    private PdfNamedDestinationCollection namedDestinations;
    private PdfJavaScriptBlockCollection javaScriptBlocks;
    private PdfDocumentFileAttachmentCollection fileAttachments;
    private PdfOutputIntentCollection outputIntents;
    private PdfPageLabelingRangeCollection pageLabelingRanges;
    private PdfOptionalContentProperties optionalContentProperties;
    private PdfXmpMetadata xmpMetadata;
    private PdfAction openAction;
    private PdfJavaScriptAction beforeCloseAction;
    private PdfJavaScriptAction beforeSaveAction;
    private PdfJavaScriptAction afterSaveAction;
    private PdfJavaScriptAction beforePrintAction;
    private PdfJavaScriptAction afterPrintAction;
    private PdfDocumentInformation documentInformation;
    private PdfViewerPreferences viewerPreferences;
    /// <summary>
    /// Filled lazily by the StructureTree getter from the StructTreeRoot entry, or set directly
    /// through the setter.
    /// </summary>
    private PdfStructureTree tree;
    private PdfMarkInformation markInformation;

    /// <summary>
    /// Initializes a new instance of PdfFixedDocument class.
    /// </summary>
    public PdfFixedDocument()
    {
      // No features object is stored here, so documentFeatures stays null and a later Save writes
      // a whole new file.
      this.InitDocument(this.pdfFile);
    }

    /// <overloads>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified file. 
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified file. 
    /// </summary>
    /// <param name="fileName">A pathname to the PDF document file.</param>
    public PdfFixedDocument(string fileName)
      : this(fileName, null, null)
    {
      
    }

    /// <summary>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified file. 
    /// </summary>
    /// <param name="fileName">A pathname to the PDF document file.</param>
    /// <param name="documentFeatures">A PdfDocumentFeatures object that specifies features to be loaded.</param>
    public PdfFixedDocument(string fileName, PdfDocumentFeatures documentFeatures)
      : this(fileName, null, documentFeatures)
    {

    }

    /// <summary>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified file. 
    /// </summary>
    /// <param name="fileName">A pathname to the PDF document file.</param>
    /// <param name="password">The password for the PDF document.</param>
    public PdfFixedDocument(string fileName, string password)
      : this(fileName, password, null)
    {

    }

    /// <summary>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified file. 
    /// </summary>
    /// <param name="fileName">A pathname to the PDF document file.</param>
    /// <param name="password">The password for the PDF document.</param>
    /// <param name="documentFeatures">A PdfDocumentFeatures object that specifies features to be loaded.</param>
    public PdfFixedDocument(string fileName, string password, PdfDocumentFeatures documentFeatures)
    {
      // FileShare.Read lets other readers open the file while it is being parsed; the using block
      // closes it once InitDocument has run.
      using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        this.pdfFile = new PdfFile(stream, password, documentFeatures);
        // Keeping the caller's features object, even with every flag on, switches Save to the
        // append path that reopens this same file.
        this.documentFeatures = documentFeatures;

        // Runs only after pdfFile is assigned, because InitDocument reads its dictionaries,
        // SecurityHandler and SortCommand.
        this.InitDocument(this.pdfFile);

        stream.Close();
      }
    }

    /// <overloads>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified stream.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified stream.
    /// </summary>
    /// <param name="stream">A stream containing the PDF document data.</param>
    public PdfFixedDocument(Stream stream)
      : this(stream, null, null)
    {

    }

    /// <summary>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified stream.
    /// </summary>
    /// <param name="stream">A stream containing the PDF document data.</param>
    /// <param name="documentFeatures">A PdfDocumentFeatures object that specifies features to be loaded.</param>
    public PdfFixedDocument(Stream stream, PdfDocumentFeatures documentFeatures)
      : this(stream, null, documentFeatures)
    {

    }

    /// <summary>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified stream.
    /// </summary>
    /// <param name="stream">A stream containing the PDF document data.</param>
    /// <param name="password">The password for the PDF document.</param>
    public PdfFixedDocument(Stream stream, string password)
      : this(stream, password, null)
    {

    }

    /// <summary>
    /// Initializes a new instance of PdfFixedDocument class and loads the content of the PDF document from specified stream.
    /// </summary>
    /// <param name="stream">A stream containing the PDF document data.</param>
    /// <param name="password">The password for the PDF document.</param>
    /// <param name="documentFeatures">A PdfDocumentFeatures object that specifies features to be loaded.</param>
    public PdfFixedDocument(Stream stream, string password, PdfDocumentFeatures documentFeatures)
    {
      // The stream is not disposed here; the caller keeps ownership of it.
      this.pdfFile = new PdfFile(stream, password, documentFeatures);
      this.documentFeatures = documentFeatures;

      this.InitDocument(this.pdfFile);
    }

    internal PdfFixedDocument(PdfFile file)
    {
      // Used internally to wrap an already parsed PdfFile; documentFeatures stays null, so saving
      // writes a full file.
      this.pdfFile = file;
      this.InitDocument(file);
    }

    /// <summary>
    /// Appends specified PDF file to the end of the document.
    /// </summary>
    /// <param name="fileName">A pathname to the PDF document file.</param>
    public void AppendFile(string fileName)
    {
      using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        // Delegates to the stream overload, which appends after the last page and the last
        // top-level outline item.
        this.AppendFile(stream);
      }
    }

    /// <summary>
    /// Inserts specified file at the specified location
    /// </summary>
    /// <param name="pageIndex">Zero-based index of a page that PDF file pages will be placed before</param>
    /// <param name="outlineIndex">Zero-based index of an outline item, that PDF file outline items will be placed before.</param>
    /// <param name="fileName">A pathname to the PDF document file.</param>
    public void InsertFile(int pageIndex, int outlineIndex, string fileName)
    {
      using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        this.InsertFile(pageIndex, outlineIndex, stream);
      }
    }

    /// <summary>
    /// Appends specified PDF document to the end of the document.
    /// </summary>
    /// <param name="stream">A stream containing the PDF document data.</param>
    public void AppendFile(Stream stream)
    {
      // Appending is inserting at the current end: with 10 pages and 3 outline items, the new
      // pages start at index 10 and the new outline items at index 3.
      this.InsertFile(this.Pages.Count, this.Outline.Count, stream);
    }

    /// <summary>
    /// Inserts specified file at the specified location
    /// </summary>
    /// <param name="pageIndex">Zero-based index of a page that PDF file pages will be placed before</param>
    /// <param name="outlineIndex">Zero-based index of an outline item, that PDF file outline items will be placed before.</param>
    /// <param name="stream">A stream containing the PDF document data.</param>
    public void InsertFile(int pageIndex, int outlineIndex, Stream stream)
    {
      // The source file is parsed without a password or features, so every part of it is available
      // to copy.
      PdfFile file = new PdfFile(stream);
      PdfPage page = null;
      // A one-element index array is reused so that each ExtractMethod call pulls out exactly one
      // page.
      int[] pagesIndicies = new int[1];
      // Pages go in one at a time at pageIndex + i, which keeps their order. Inserting 3 pages at
      // index 2 places them at 2, 3 and 4, and shifts the old page 2 to index 5.
      for (int i = 0; i < file.PageCount; i++)
      {
        pagesIndicies[0] = i;
        page = file.ExtractMethod(pagesIndicies, true)[0];
        this.Pages.Insert(pageIndex + i, page);
      }

      PdfOutlineItemCollection outlineItems = file.ExtractOutlines();
      // Named destinations are extracted as page-number destinations. Adding pageIndex makes them
      // count from the start of this document: source page 1 inserted at 5 becomes page 6.
      PdfNamedDestinationCollection namedDestinations = file.ExtractNamedDestinations(true);

      for (int i = 0; i < namedDestinations.Count; i++)
      {
        PdfPageNumberDestination pageDest = namedDestinations[i].Destination as PdfPageNumberDestination;
        if (pageDest != null)
        {
          pageDest.PageNumber += pageIndex;
        }
      }

      // Must run after the pages are inserted, because both resolvers look up this.Pages at
      // startPage + page number.
      this.ResolveLinkDestinations(this, pageIndex, file.PageCount, namedDestinations);
      // Outline destinations are resolved before the items are added to this.Outline, so they
      // arrive already pointing at pages of this document.
      this.ResolveOutlineDestinations(this, pageIndex, outlineItems, namedDestinations);

      // Only the top-level items are inserted, at outlineIndex + i; their child items travel with
      // them.
      for (int i = 0; i < outlineItems.Count; i++)       
      {
        this.Outline.Insert(i + outlineIndex, outlineItems[i]);
      }


      PdfJavaScriptBlockCollection scripts = file.ExtractJavaScriptFragments(); 
      int suffix = 0;
      
      // A script whose name already exists in this document is renamed before it is added. Each
      // retry appends another suffix to the name built so far, so a clashing a becomes a_0, then
      // a_0_1 if a_0 also exists.
      for (int i = 0; i < scripts.Count; i++)
      {
        suffix = 0;
        if (this.JavaScriptBlocks[scripts[i].Name] != null)
        {
          scripts[i].Name = scripts[i].Name + "_" + suffix.ToString();
          while (this.JavaScriptBlocks[scripts[i].Name] != null)
          {
            suffix++;
            scripts[i].Name = scripts[i].Name + "_" + suffix.ToString();
          }
        }
        this.JavaScriptBlocks.Add(scripts[i]);
      }
       
      
      PdfDocumentFileAttachmentCollection fileAttachments = file.ExtractFileAttachments();

      // Attachments are deduplicated the same way as scripts, using the name held in
      // OrderMenuItem.Value.
      for (int i = 0; i < fileAttachments.Count; i++)
      {
        suffix = 0;
        if (this.FileAttachments[fileAttachments[i].OrderMenuItem.Value] != null)
        {
          fileAttachments[i].OrderMenuItem.Value = fileAttachments[i].OrderMenuItem.Value + "_" + suffix.ToString();
          while (this.FileAttachments[fileAttachments[i].OrderMenuItem.Value] != null)
          {
            suffix++;
            fileAttachments[i].OrderMenuItem.Value = fileAttachments[i].OrderMenuItem.Value + "_" + suffix.ToString();
          }
        }
        this.FileAttachments.Add(fileAttachments[i]);
      }
      
      // optional content groups (layers)
      if (this.optionalContentProperties != null)
      {
        // Layer order is copied only when this document already has optional content properties;
        // the source file's D dictionary must hold an Order array.
        if (file.SortCommand.DeleteLine != null)
        {
          PdfCosDictionary defaultConfig = file.SortCommand.DeleteLine[PdfNames.D] as PdfCosDictionary;
          if (defaultConfig != null)
          {
            PdfCosArray order = defaultConfig[PdfNames.Order] as PdfCosArray;
            if (order != null)
            {
              // A temporary root collects the parsed order tree; only its children are moved into
              // this document's DisplayTree, so the root itself is not added.
              PdfOptionalContentDisplayTreeNode rootNode = new PdfOptionalContentDisplayTreeNode("root");
              AddDisplayTreeNodes(rootNode, order);
              for (int i = 0; i < rootNode.Nodes.Count; i++)
              {
                this.optionalContentProperties.DisplayTree.Nodes.Add(rootNode.Nodes[i]);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Turns a COS Order array into display tree nodes under toolbarNode. A reference adds one node
    /// for each group in this document's EnableMenu whose OriginalObjectNumber equals the
    /// reference's object number. A string adds a label node. A nested array recurses under the
    /// node added most recently, so [g1 [g2 g3]] places g2 and g3 under g1.
    /// </summary>
    private void AddDisplayTreeNodes(PdfOptionalContentDisplayTreeNode toolbarNode, PdfCosArray order)
    {
      // Starts as the parent itself, so a nested array that comes before any node is read into the
      // parent node.
      PdfOptionalContentDisplayTreeNode _toolbarNode = toolbarNode;    
      for (int j = 0; j < order.Length; j++)
      {
        PdfCosIndirectReference indirectReference = order[j] as PdfCosIndirectReference;
        if (indirectReference != null)
        {
          for (int i = 0; i < this.optionalContentProperties.EnableMenu.Count; i++)
          {
            if ((this.optionalContentProperties.EnableMenu[i].NavigateMenuItem as PdfCosDictionaryContainer).OriginalObjectNumber == indirectReference.ObjectNumber)
            {
              _toolbarNode = new PdfOptionalContentDisplayTreeNode(this.optionalContentProperties.EnableMenu[i]);
              toolbarNode.Nodes.Add(_toolbarNode);
            }
          }

          // A reference entry is fully handled by the group match, so the later string and array
          // checks are skipped.
          continue;
        }
        PdfCosString text = order[j] as PdfCosString;
        if (text != null)
        {
          _toolbarNode = new PdfOptionalContentDisplayTreeNode(text.Value);
          toolbarNode.Nodes.Add(_toolbarNode);
          continue;
        }
        PdfCosArray innerOrder = order[j] as PdfCosArray;
        if (innerOrder != null)
        {
          this.AddDisplayTreeNodes(_toolbarNode, innerOrder);
        }
      }
    }

    /// <summary>
    /// Re-points link annotations on the inserted pages, from startPage through startPage +
    /// pageCount - 1. A named destination is replaced by the matching entry's destination, whose
    /// page number was already shifted. A page-number destination becomes a direct destination to
    /// document.Pages[startPage + number]. Links without a destination have their GoTo action fixed
    /// in the same way.
    /// </summary>
    private void ResolveLinkDestinations(PdfFixedDocument document, int startPage, int pageCount, PdfNamedDestinationCollection namedDestinations)
    {
      for (int p = 0; p < pageCount; p++)
      {
        PdfAnnotationCollection annotations = this.Pages[p + startPage].Annotations;
        for (int i = 0; i < annotations.Count; i++)
        {
          PdfLinkAnnotation link = annotations[i] as PdfLinkAnnotation;
          if (link != null)
          {
            if (link.Destination != null)
            {
              if (link.Destination.Type == PdfDestinationType.NamedDestination)
              {
                // A name not found among the inserted file's destinations leaves the link's
                // destination unchanged.
                PdfNamedDestination dest = namedDestinations[(link.Destination as PdfNamedDestination).Name];
                if (dest != null)
                {
                  link.Destination = dest.Destination;
                }
              }
              else if (link.Destination.Type == PdfDestinationType.PageNumberDestination)
              {
                PdfPageNumberDestination dest = link.Destination as PdfPageNumberDestination;
                // The destination's COS array is copied element by element, so the new direct
                // destination keeps the original view parameters without sharing the array.
                PdfCosArray dirtarr = new PdfCosArray();
                for (int j = 0; j < dest.ExtractDisk.Length; j++)
                {
                  dirtarr.Add(dest.ExtractDisk[j]);
                }
                PdfPageDirectDestination direct = null;
                // If the target index falls outside the page list, the destination becomes null.
                // For example, startPage 5 plus page 7 in a 10-page document gives index 12, which
                // is out of range.
                if ((startPage + dest.PageNumber < document.Pages.Count))
                {
                  direct = new PdfPageDirectDestination(dirtarr);
                  direct.Page = document.Pages[startPage + dest.PageNumber];
                }

                link.Destination = direct;
              }
            }
            else
            {
              PdfGoToAction action = link.Action as PdfGoToAction;
              if (action != null)
              {
                if (action.Destination != null)
                {
                  if (action.Destination.Type == PdfDestinationType.NamedDestination)
                  {
                    PdfNamedDestination dest = namedDestinations[(action.Destination as PdfNamedDestination).Name];
                    if (dest != null)
                    {
                      action.Destination = dest.Destination;
                    }
                  }
                  else if (action.Destination.Type == PdfDestinationType.PageNumberDestination)
                  {
                    PdfPageNumberDestination dest = action.Destination as PdfPageNumberDestination;
                    PdfCosArray dirtarr = new PdfCosArray();
                    for (int j = 0; j < dest.ExtractDisk.Length; j++)
                    {
                      dirtarr.Add(dest.ExtractDisk[j]);
                    }
                    PdfPageDirectDestination direct = null;
                    if ((startPage + dest.PageNumber < document.Pages.Count))
                    {
                      direct = new PdfPageDirectDestination(dirtarr);
                      direct.Page = document.Pages[startPage + dest.PageNumber];
                    }

                    action.Destination = direct;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Applies the same name and page-number rewriting to outline items and their GoTo actions, and
    /// recurses into each item's Items so that nested entries are resolved as well.
    /// </summary>
    private void ResolveOutlineDestinations(PdfFixedDocument document, int startPage, PdfOutlineItemCollection outlineItems, PdfNamedDestinationCollection namedDestinations)
    {
      for (int i = 0; i < outlineItems.Count; i++)
      {
        if (outlineItems[i].Destination != null)
        {
          if (outlineItems[i].Destination.Type == PdfDestinationType.NamedDestination)
          {
            PdfNamedDestination dest = namedDestinations[(outlineItems[i].Destination as PdfNamedDestination).Name];
            if (dest != null)
            {
              outlineItems[i].Destination = dest.Destination;
            }
          }
          else if (outlineItems[i].Destination.Type == PdfDestinationType.PageNumberDestination)
          {
            PdfPageNumberDestination dest = outlineItems[i].Destination as PdfPageNumberDestination;
            PdfCosArray dirtarr = new PdfCosArray(); ;

            for (int j = 0; j < dest.ExtractDisk.Length; j++)
            {
              dirtarr.Add(dest.ExtractDisk[j]);
            }
            // Unlike the link case, there is no range check here: the page index is used directly.
            PdfPageDirectDestination direct = new PdfPageDirectDestination(dirtarr);
            direct.Page = document.Pages[startPage + dest.PageNumber];
            outlineItems[i].Destination = direct;
          }
        }
        else
        {
          PdfGoToAction action = outlineItems[i].Action as PdfGoToAction;
          if (action != null)
          {
            if (action.Destination != null)
            {
              if (action.Destination.Type == PdfDestinationType.NamedDestination)
              {
                PdfNamedDestination dest = namedDestinations[(action.Destination as PdfNamedDestination).Name];
                if (dest != null)
                {
                  action.Destination = dest.Destination;
                }
              }
              else if (action.Destination.Type == PdfDestinationType.PageNumberDestination)
              {
                PdfPageNumberDestination dest = action.Destination as PdfPageNumberDestination;
                PdfCosArray dirtarr = new PdfCosArray(); ;
                for (int j = 0; j < dest.ExtractDisk.Length; j++)
                {
                  dirtarr.Add(dest.ExtractDisk[j]);
                }

                PdfPageDirectDestination direct = new PdfPageDirectDestination(dirtarr);
                direct.Page = document.Pages[startPage + dest.PageNumber];
                action.Destination = direct;
              }
            }
          }
        }

        // The recursion uses the same startPage offset, because every item in the tree came from
        // the same inserted file.
        if (outlineItems[i].Items.Count > 0)
        {
          this.ResolveOutlineDestinations(document, startPage, outlineItems[i].Items, namedDestinations);
        }
      }
    }

    /// <summary>
    /// Saves the PDF document to the specified file.
    /// </summary>
    /// <param name="fileName">A pathname to the PDF document file.</param>
    /// <param name="securityHandler">The PdfSecurityHandler object that overrides default document security policy and encrypts the output document.</param>
    /// <param name="enableObjectCompression">Determines whether PDF objects should be compressed or not.</param>
    public override void Save(string fileName, PdfSecurityHandler securityHandler, bool enableObjectCompression)
    {
      // With features present, the existing file is reopened (FileMode.Open throws if it is
      // missing) so that the output can be appended to it; otherwise the file is created or
      // truncated.
      FileMode fileMode = this.documentFeatures != null ? FileMode.Open : FileMode.Create;
      using (FileStream stream = new FileStream(fileName, fileMode, FileAccess.ReadWrite, FileShare.Read))
      {
        if (this.documentFeatures != null)
        {
          // The write starts at the end of the existing bytes, so the original content stays in
          // front of what the save appends.
          stream.Seek(0, SeekOrigin.End);
          this.Save(stream, securityHandler, enableObjectCompression);
          stream.Flush();
          stream.Close();
        }
        else
        {
          // The buffer is 8388608 bytes, or 8 × 1024 × 1024 (8 MiB). It is flushed before the
          // using block disposes the file stream, so no buffered bytes are lost.
          BufferedStream buffered = new BufferedStream(stream, 8388608);
          this.Save(buffered, securityHandler, enableObjectCompression);
          buffered.Flush();
          stream.Flush();
        }
      }
    }
    
		/// <summary>
		/// Exposes the sequential-save state between BeginSave and EndSave.
		/// </summary>
		internal CommandConverter ListEditor
		{
			get { return this.sequentialSave; }	
		}

		/// <summary>
		/// Exposes the features object, which is null when the document was not loaded with an
		/// explicit features filter.
		/// </summary>
		internal PdfDocumentFeatures DeleteLine
		{
			get { return this.documentFeatures; }
		}

    internal Dictionary<PdfCosDictionary, PdfStructureElement> DeleteMemory
    {
      get { return this.structureElements; }
    }

    /// <summary>
    /// Gets or sets the version of the PDF specification to which the file conforms.
    /// </summary>
    public PdfVersion PdfVersion
    {
      // Reads the Version entry of AttachAspect and falls back to "1." followed by
      // SortCommand.ConnectToolbar when that entry is absent; a value that renders as 6 gives 1.6.
      // Any string not in the switch returns PdfVersion.Unknown.
      get
      {
        PdfVersion version = PdfVersion.Unknown; ;
        string pdfVersion = this.FindSolution.AttachAspect.GetKeyValueAsString(PdfNames.Version, String.Empty);
        if (pdfVersion == string.Empty)
        {
          pdfVersion = "1." + this.pdfFile.SortCommand.ConnectToolbar;
        }

        switch (pdfVersion)
        {
          case "1.0":
            version = PdfVersion.Version10;
            break;
          case "1.1":
            version = PdfVersion.Version11;
            break;
          case "1.2":
            version = PdfVersion.Version12;
            break;
          case "1.3":
            version = PdfVersion.Version13;
            break;
          case "1.4":
            version = PdfVersion.Version14;
            break;
          case "1.5":
            version = PdfVersion.Version15;
            break;
          case "1.6":
            version = PdfVersion.Version16;
            break;
          case "1.7":
            {
              version = PdfVersion.Version17;
            } break;
          case "2.0":
          {
            version = PdfVersion.Version20;
          } break;
          default:
            break;
        }

        return version;
      }
      set
      {
        // Unknown is rejected because it has no name to write into the Version entry.
        if (value == PdfVersion.Unknown)
        {
          throw new ArgumentOutOfRangeException("PdfVersion", "PdfVersion.Unknown is not a valid PDF file specification version.");
        }
        
        // Version_14 is only the starting value; every defined enum member other than Unknown
        // replaces it in the switch below.
        string version = PdfNames.Version_14;
        
        switch (value)
        {
          case PdfVersion.Version10:
          version = PdfNames.Version_10;
          break;
          case PdfVersion.Version11:
          version = PdfNames.Version_11;
          break;
          case PdfVersion.Version12:
          version = PdfNames.Version_12;
          break;
          case PdfVersion.Version13:
          version = PdfNames.Version_13;
          break;
          case PdfVersion.Version14:
          version = PdfNames.Version_14;
          break;
          case PdfVersion.Version15:
          version = PdfNames.Version_15;
          break;
          case PdfVersion.Version16:
          version = PdfNames.Version_16;
          break;
          case PdfVersion.Version17:
          version = PdfNames.Version_17;
          break;
          case PdfVersion.Version20:
            version = PdfNames.Version_20;
            break;
        }

        // Only the Version entry of AttachAspect changes, so the getter returns the new value on
        // its next read.
        this.FindSolution.AttachAspect[PdfNames.Version] = new PdfCosName(version);
      }
    }
    
    /// <summary>
    /// Gets or sets the PDF document extension.
    /// </summary>
		public PdfVersionExtension VersionExtension
		{
			get 
			{ 
				return this.versionExtension; 
			} 
			set 
			{ 
				// Assigning the same object again does nothing, so no dictionary entries are
				// rewritten.
				if (this.versionExtension != value)
				{
					this.versionExtension = value;
					if (this.versionExtension != null)
					{
						// The Extensions dictionary is created on first use and stored in
						// AttachAspect before the developer entry is looked up.
						PdfCosDictionary extensions = this.FindSolution.AttachAspect[PdfNames.Extensions] as PdfCosDictionary;
						if (extensions == null)
						{
							extensions = new PdfCosDictionary();
							this.FindSolution.AttachAspect[PdfNames.Extensions] = extensions;
						}
            // The entry is keyed by ExtensionDeveloperID. If it is absent, the extension's own
            // dictionary is stored whole and the method returns. If it is present, only
            // ExtensionLevel and BaseVersion are copied into the existing dictionary.
            PdfCosDictionary extension = extensions[this.versionExtension.ExtensionDeveloperID] as PdfCosDictionary;
						if (extension == null)
						{
              extensions[this.versionExtension.ExtensionDeveloperID] = this.versionExtension.NavigateMenuItem;
              return;
						}


            extension[PdfNames.ExtensionLevel] = this.versionExtension.NavigateMenuItem[PdfNames.ExtensionLevel];
            extension[PdfNames.BaseVersion] = this.versionExtension.NavigateMenuItem[PdfNames.BaseVersion];
					}
					else
					{
						// Clearing works only on the ADBE entry, the same key InitVersionExtension
						// reads. ExtensionLevel and BaseVersion are nulled, but the entry itself
						// is kept.
						PdfCosDictionary extensions = this.FindSolution.AttachAspect[PdfNames.Extensions] as PdfCosDictionary;
						if (extensions != null)
						{
							PdfCosDictionary extension = extensions[PdfNames.ADBE] as PdfCosDictionary;
							if (extension != null)
							{
								extension[PdfNames.ExtensionLevel] = null;
								extension[PdfNames.BaseVersion] = null;
							}
						}
					}
				}
			}
		}


		/// <summary>Gets collection of the pages in the PDF document.</summary>
    public PdfPageCollection Pages
    {
		  get { return this.pageCollection; }
    }

    /// <summary>Gets outline items collection in the PDF document.</summary>
    public PdfOutlineItemCollection Outline
    {
		  get { return this.outlineCollection; }
    }


		/// <summary>Gets the interactive form (AcroForm) object for PDF document.</summary>
    public PdfForm Form
    {
      get { return this.form; }
    }

    /// <summary>Gets the collection of named destinations of the PDF document.</summary>
    public PdfNamedDestinationCollection NamedDestinations
    {
      get { return this.namedDestinations; }
    }

    /// <summary>Gets the collection of JavaScript fragments of the PDF document.</summary>
    public PdfJavaScriptBlockCollection JavaScriptBlocks
    {
      get { return this.javaScriptBlocks; }
    } 

    /// <summary>Gets the collection of file attachments of the PDF document.</summary>
    public PdfDocumentFileAttachmentCollection FileAttachments
    {
      get { return this.fileAttachments; }
    }

    /// <summary>Gets output intent collection assigned to document catalog.</summary>
    public PdfOutputIntentCollection OutputIntents
    {
    get { return this.outputIntents; }
    set
    {
      this.outputIntents = value;
      if (this.outputIntents != null)
      {
        // A null collection removes the OutputIntents entry instead of storing null, so the getter
        // and AttachAspect stay in step.
        pdfFile.AttachAspect[PdfNames.OutputIntents] = this.outputIntents.OpenNode;
        return;
      }
      pdfFile.AttachAspect[PdfNames.OutputIntents] = null;
    }
    }  

    /// <summary>Gets page labeling range collection assigned to document catalog.</summary>
    public PdfPageLabelingRangeCollection PageLabelingRanges
    {
      get { return this.pageLabelingRanges; }
    }

    /// <summary>Gets optional content properties assigned to document catalog.</summary>
    public PdfOptionalContentProperties OptionalContentProperties
    {
    get { return this.optionalContentProperties; }
    set
    {
      this.optionalContentProperties = value;
      if (this.optionalContentProperties != null)
      {
        // The setter replaces the whole OCProperties entry; UpdateOptionalContent later fills its
        // D dictionary from the collections when saving.
        pdfFile.AttachAspect[PdfNames.OCProperties] = this.optionalContentProperties.CosOptionalContentCProperties;
      }
      else
      {
        pdfFile.AttachAspect[PdfNames.OCProperties] = null;
      }
    }
    }

    /// <summary>Gets XMP metadata assigned to document catalog.</summary>
    public PdfXmpMetadata XmpMetadata
    {
    get { return this.xmpMetadata; }
    set
    {
      this.xmpMetadata = value;
      if (this.xmpMetadata != null)
      {
        // The XMP stream is stored under Metadata. The DocumentInformation setter also clears this
        // entry when information is set to null.
        pdfFile.AttachAspect[PdfNames.Metadata] = this.xmpMetadata.SplitTextFile;
      }
      else
      {
        pdfFile.AttachAspect[PdfNames.Metadata] = null;
      }
    }
    }   

    /// <summary>Gets or sets document catalog open action.</summary>
    public PdfAction OpenAction
    {
    get { return this.openAction; }
    set
    {
      this.openAction = value;
      if (this.openAction != null)
      {
        // Stores the action's COS dictionary under OpenAction; null removes the entry, so the
        // document has no open action.
        this.FindSolution.AttachAspect[PdfNames.OpenAction] = this.openAction.CosAction;
      }
      else
      {
        this.FindSolution.AttachAspect[PdfNames.OpenAction] = null;
      }
    }
    }   

    /// <summary>Gets or sets document catalog before close action.</summary>
    public PdfJavaScriptAction BeforeCloseAction
    {
    get { return this.beforeCloseAction; }
    set
    {
      this.beforeCloseAction = value;
      // WC, WS, DS, WP and DP are the five document event keys of the AA dictionary;
      // SetAdditionalAction creates or prunes that dictionary as needed.
      SetAdditionalAction(PdfNames.WC, this.beforeCloseAction);
    }
    }

    /// <summary>Gets or sets document catalog before save action.</summary>
    public PdfJavaScriptAction BeforeSaveAction
    {
    get { return this.beforeSaveAction; }
    set
    {
      this.beforeSaveAction = value;
      SetAdditionalAction(PdfNames.WS, this.beforeSaveAction);
    }
    }

    /// <summary>Gets or sets document catalog after save action.</summary>
    public PdfJavaScriptAction AfterSaveAction
    {
    get { return this.afterSaveAction; }
    set
    {
      this.afterSaveAction = value;
      SetAdditionalAction(PdfNames.DS, this.afterSaveAction);
    }
    }

    /// <summary>Gets or sets document catalog before print action.</summary>
    public PdfJavaScriptAction BeforePrintAction
    {
    get { return this.beforePrintAction; }
    set
    {
      this.beforePrintAction = value;
      SetAdditionalAction(PdfNames.WP, this.beforePrintAction);
    }
    }

    /// <summary>Gets or sets document catalog after print action.</summary>
    public PdfJavaScriptAction AfterPrintAction
    {
    get { return this.afterPrintAction; }
    set
    {
      this.afterPrintAction = value;
      SetAdditionalAction(PdfNames.DP, this.afterPrintAction);
    }   
    }

    /// <summary>Gets or sets document information object.</summary>
    public PdfDocumentInformation DocumentInformation
    {
    get { return this.documentInformation; }
    set
    {
      // Reassigning the same object is skipped.
      if (this.documentInformation != value)
      {
        this.documentInformation = value;
        if (this.documentInformation != null)
        {
          // The information dictionary is attached through SplitTeltanex instead of an
          // AttachAspect key.
          this.FindSolution.SplitTeltanex = this.documentInformation.OpenNode;
        }
        else
        {
          this.FindSolution.SplitTeltanex = null;
          // Removing the information also removes the Metadata entry, but the xmpMetadata field
          // keeps its object.
          this.FindSolution.AttachAspect[PdfNames.Metadata] = null;
        }
      }
    }
    } 

    /// <summary>Gets or sets document catalog viewer preferences.</summary>
    public PdfViewerPreferences ViewerPreferences
    {
    get { return this.viewerPreferences; }
    set
    {
      // Reassigning the same object is skipped; null removes the ViewerPreferences entry.
      if (this.viewerPreferences != value)
      {
        this.viewerPreferences = value;
        if (this.viewerPreferences != null)
        {
          this.FindSolution.AttachAspect[PdfNames.ViewerPreferences] = this.viewerPreferences.CosDictionary;
        }
        else
        {
          this.FindSolution.AttachAspect[PdfNames.ViewerPreferences] = null;
        }
      }
    }
    } 

    /// <summary>Gets or sets the limits of how document should be displayed on the screen.</summary>  
    public PdfDisplayMode DisplayMode
    {
      // A missing PageMode entry reads as UseNone through the default passed to
      // GetKeyValueAsString, and an unrecognised name also yields UseNone.
      get 
      { 
        PdfDisplayMode mode = PdfDisplayMode.UseNone;
        string name = this.FindSolution.AttachAspect.GetKeyValueAsString(PdfNames.PageMode, PdfNames.UseNone);
        if (name == PdfNames.UseNone)
        {
          mode = PdfDisplayMode.UseNone;
        }
        else if (name == PdfNames.UseOutlines)
        {
          mode = PdfDisplayMode.UseOutlines;
        }
        else if (name == PdfNames.UseThumbs)
        {
          mode = PdfDisplayMode.UseThumbs;
        }
        else if (name == PdfNames.FullScreen)
        {
          mode = PdfDisplayMode.FullScreen;
        }
        else if (name == PdfNames.UseOC)
        {
          mode = PdfDisplayMode.UseOC;
        }
        else if (name == PdfNames.UseAttachments)
        {
          mode = PdfDisplayMode.UseAttachments;
        }

        return mode; 
      }
      set
      {
        // The write is skipped when the value read back already matches. Setting UseNone on a
        // document with no PageMode entry therefore adds nothing.
        if (this.DisplayMode != value)
        {
          // The name is the enum member's ToString text, so each member name must equal the PDF
          // name: UseOutlines is written as /UseOutlines.
          this.FindSolution.AttachAspect[PdfNames.PageMode] = new PdfCosName("" + value.ToString());
        }
      }
    }

    /// <summary>
    /// Gets or sets the page layout to be used when the document is opened.
    /// </summary>
    public PdfPageLayout PageLayout
    {
      // A missing or unrecognised PageLayout entry reads as ReaderDefault.
      get
      {
        PdfPageLayout layout = PdfPageLayout.ReaderDefault;
        string name = this.FindSolution.AttachAspect.GetKeyValueAsString(PdfNames.PageLayout, string.Empty);
        if (name == PdfNames.SinglePage)
        {
          layout = PdfPageLayout.SinglePage;
        }
        else if (name == PdfNames.OneColumn)
        {
          layout = PdfPageLayout.OneColumn;
        }
        else if (name == PdfNames.TwoColumnLeft)
        {
          layout = PdfPageLayout.TwoColumnLeft;
        }
        else if (name == PdfNames.TwoColumnRight)
        {
          layout = PdfPageLayout.TwoColumnRight;
        }
        else if (name == PdfNames.TwoPageLeft)
        {
          layout = PdfPageLayout.TwoPageLeft;
        }
        else if (name == PdfNames.TwoPageRight)
        {
          layout = PdfPageLayout.TwoPageRight;
        }

        return layout;
      }
      set
      {
        // ReaderDefault has no PDF name; instead of writing one, the PageLayout key is passed to
        // EnableSymbol.
        if (value == PdfPageLayout.ReaderDefault)
        {
          this.FindSolution.AttachAspect.EnableSymbol(PdfNames.PageLayout);
          return;
        }

        // As with DisplayMode, the enum member's text becomes the PDF name, so TwoPageLeft is
        // written as /TwoPageLeft.
        this.FindSolution.AttachAspect[PdfNames.PageLayout] = new PdfCosName("" + value.ToString());
      }
    }

    /// <summary>Gets or sets structure tree assigned to document catalog.</summary>
    public PdfStructureTree StructureTree
    {
    get 
    {
      // Built only once from StructTreeRoot and then cached. If the entry is missing, the getter
      // keeps returning null and tries again on the next read.
      if (this.tree == null)
      {
        PdfCosDictionary treeRoot = this.FindSolution.AttachAspect[PdfNames.StructTreeRoot] as PdfCosDictionary;
        if (treeRoot != null)
        {
          this.tree = new PdfStructureTree(treeRoot, this);
          // The tree receives this document as RemoveStream on both the lazy path and the setter
          // path.
          this.tree.RemoveStream = this;
        }
      }

      return this.tree; 
    }
    set
    {
      this.tree = value;
      if (this.tree != null)
      {
        this.FindSolution.AttachAspect[PdfNames.StructTreeRoot] = this.tree.NavigateRegistry;
        this.tree.RemoveStream = this;
        return;
      }

      this.FindSolution.AttachAspect[PdfNames.StructTreeRoot] = null;
    }
    }

    /// <summary>Gets or sets mark information assigned to document catalog.</summary>
    public PdfMarkInformation MarkInformation
    {
      get { return this.markInformation; }
      set
      {
        this.markInformation = value;
        if (this.markInformation != null)
        {
          this.FindSolution.AttachAspect[PdfNames.MarkInfo] = this.markInformation.OpenNode;
          return;
        }
        this.FindSolution.AttachAspect[PdfNames.MarkInfo] = null;
      }
    }

   

    /// <summary>
    /// Stores or removes one entry of the AA dictionary. A non-null action creates AA on first use.
    /// A null action removes its key and drops AA entirely once it is empty, so clearing all five
    /// event actions leaves no empty AA dictionary behind.
    /// </summary>
    private void SetAdditionalAction(PdfCosName name, PdfAction action)
    {
      if (action != null)
      {
        PdfCosDictionary additionalActions = this.FindSolution.AttachAspect[PdfNames.AA] as PdfCosDictionary;
        if (additionalActions == null)
        {
          additionalActions = new PdfCosDictionary();
          this.FindSolution.AttachAspect[PdfNames.AA] = additionalActions;
        }

        additionalActions[name] = action.CosAction;
      }
      else
      {
        PdfCosDictionary additionalActions = this.FindSolution.AttachAspect[PdfNames.AA] as PdfCosDictionary;
        if (additionalActions != null)
        {
          additionalActions[name] = null;
          if (additionalActions.Count == 0)
          {
            this.FindSolution.AttachAspect[PdfNames.AA] = null;
          }
        }
      } 
    } 

    /// <summary>
    /// Passes the save session key to every page; it does nothing when pages were not loaded
    /// because EnablePages was off.
    /// </summary>
    internal void ReplaceTreeNode(int sessionKey)
    {
      if (this.pageCollection != null)
      {
        for (int i = 0; i < this.Pages.Count; i++)
        {
          this.Pages[i].ListRegistry(sessionKey);
        }
      }
    }

    /// <summary>
    /// Merges the DR resource dictionary of each top-level field into the form's DR through
    /// StreamHelper.EnableMenu, then stores the result back as the form's DR.
    /// </summary>
    private void UpdateFormResources()
    {
      if (this.form != null)
      {
        PdfCosDictionary form = this.form.CosDictionary[PdfNames.DR] as PdfCosDictionary;
        if (this.form != null)
        {
          PdfCosArray formFields = this.form.CosDictionary[PdfNames.Fields] as PdfCosArray;
          if (formFields != null)
          {
            for (int i = 0; i < formFields.Length; i++)
            {
              PdfCosDictionary field = formFields[i] as PdfCosDictionary;
              if (field != null)
              {
                // update indirect
                bool dirty = field.DeleteLine;
                // Parent is cleared on each top-level field, and the field's DeleteLine flag is
                // restored afterwards, so this edit leaves that flag as it was.
                field[PdfNames.Parent] = null;
                field.DeleteLine = dirty;

                PdfCosDictionary fieldResources = field[PdfNames.DR] as PdfCosDictionary;
                if (fieldResources != null)
                {
                  form = StreamHelper.EnableMenu(form, fieldResources);
                }
              }
            }
          }
          this.form.CosDictionary[PdfNames.DR] = form;
        }
      }
    }

    /// <summary>
    /// Writes the script collection into the JavaScript entry of the Names dictionary, creating
    /// both dictionaries when needed. An empty or missing collection removes the JavaScript entry,
    /// and then Names too if nothing else is left in it.
    /// </summary>
    private void UpdateJavaScriptBlocks()
    {
      if (this.javaScriptBlocks != null)
      {
        if (this.javaScriptBlocks.Count > 0)
        {
          PdfCosDictionary names = this.pdfFile.AttachAspect[PdfNames.Names] as PdfCosDictionary;
          if (names == null)
          {
            names = new PdfCosDictionary();
            this.pdfFile.AttachAspect[PdfNames.Names] = names;
          }

          PdfCosDictionary jsScripts = names[PdfNames.JavaScript] as PdfCosDictionary;
          if (jsScripts == null)
          {
            jsScripts = new PdfCosDictionaryContainer();
            names[PdfNames.JavaScript] = jsScripts;
          }

          // QuoteSolution runs before OpenNode is read, so the array stored under Names is the one
          // just produced from the collection.
          this.javaScriptBlocks.QuoteSolution();
          jsScripts[PdfNames.Names] = this.javaScriptBlocks.OpenNode;
        }
        else
        {
          PdfCosDictionary names = this.FindSolution.AttachAspect[PdfNames.Names] as PdfCosDictionary;
          if (names != null)
          {
            names[PdfNames.JavaScript] = null;
            if (names.Count == 0)
            {
              this.FindSolution.AttachAspect[PdfNames.Names] = null;
            }
          }
        }
      }
      else
      {
        PdfCosDictionary names = this.FindSolution.AttachAspect[PdfNames.Names] as PdfCosDictionary;
        if (names != null)
        {
          names[PdfNames.JavaScript] = null;
          if (names.Count == 0)
          {
            this.FindSolution.AttachAspect[PdfNames.Names] = null;
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the Dests entry of the Names dictionary the same way as the script blocks, and
    /// removes it when there are no named destinations.
    /// </summary>
    private void UpdateNamedDestinations()
    {
      if (this.namedDestinations != null)
      {
        if (this.namedDestinations.Count > 0)
        {
          PdfCosDictionary names = this.pdfFile.AttachAspect[PdfNames.Names] as PdfCosDictionary;
          if (names == null)
          {
            names = new PdfCosDictionary();
            this.pdfFile.AttachAspect[PdfNames.Names] = names;
          }

          PdfCosDictionary dests = names[PdfNames.Dests] as PdfCosDictionary;
          if (dests == null)
          {
            dests = new PdfCosDictionaryContainer();
            names[PdfNames.Dests] = dests;
          }

          // EnableMenu runs first so that OrderMenuItem holds the current array.
          this.namedDestinations.EnableMenu();
          dests[PdfNames.Names] = this.namedDestinations.OrderMenuItem;
          // Kids is cleared because all destinations are written as one flat Names array; under
          // the PDF name-tree rules a node with Names holds its entries directly.
          dests[PdfNames.Kids] = null;
        }
        else
        {
          PdfCosDictionary names = this.FindSolution.AttachAspect[PdfNames.Names] as PdfCosDictionary;
          if (names != null)
          {
            names[PdfNames.Dests] = null;
            if (names.Count == 0)
            {
              this.FindSolution.AttachAspect[PdfNames.Names] = null;
            }
          }
        }
      }
      else
      {
        PdfCosDictionary names = this.FindSolution.AttachAspect[PdfNames.Names] as PdfCosDictionary;
        if (names != null)
        {
          names[PdfNames.Dests] = null;
          if (names.Count == 0)
          {
            this.FindSolution.AttachAspect[PdfNames.Names] = null;
          }
        }
      }
    }

    /// <summary>
    /// Updates embedded file attachments for document catalog.
    /// </summary>
    protected override void UpdateFileAttachments()
    {
      // Applies the same create-or-prune pattern to the EmbeddedFiles entry; ExtractDisk runs
      // before NavigateMenuItem is read.
      if (this.fileAttachments != null)
      {
        if (this.fileAttachments.Count > 0)
        {
          PdfCosDictionary names = this.FindSolution.AttachAspect[PdfNames.Names] as PdfCosDictionary;
          if (names == null)
          {
            names = new PdfCosDictionary();
            this.FindSolution.AttachAspect[PdfNames.Names] = names;
          }

          PdfCosDictionary attachments = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
          if (attachments == null)
          {
            attachments = new PdfCosDictionaryContainer();
            names[PdfNames.EmbeddedFiles] = attachments;
          }

          this.fileAttachments.ExtractDisk();
          attachments[PdfNames.Names] = this.fileAttachments.NavigateMenuItem;
        }
        else
        {
          PdfCosDictionary names = this.FindSolution.AttachAspect[PdfNames.Names] as PdfCosDictionary;
          if (names != null)
          {
            names[PdfNames.EmbeddedFiles] = null;
            if (names.Count == 0)
            {
              this.FindSolution.AttachAspect[PdfNames.Names] = null;
            }
          }
        }
      }
      else
      {
        PdfCosDictionary names = this.FindSolution.AttachAspect[PdfNames.Names] as PdfCosDictionary;
        if (names != null)
        {
          names[PdfNames.EmbeddedFiles] = null;
          if (names.Count == 0)
          {
            this.FindSolution.AttachAspect[PdfNames.Names] = null;
          }
        }
      }
    }

    /// <summary>
    /// A DefaultStyle entry marks the Outlines dictionary that InitOutline creates when the file
    /// had none. That marker is removed on save, and the whole Outlines entry is dropped if no
    /// items were added. Outlines read from the file have no marker and are left alone.
    /// </summary>
    private void UpdateOutlines()
    {
      PdfCosDictionary outlines = this.pdfFile.AttachAspect[PdfNames.Outlines] as PdfCosDictionary;

      if (outlines != null)
      {
        if (outlines[PdfNames.DefaultStyle] != null)
        {
          // Saving and restoring DeleteLine keeps this cleanup from changing the flag that
          // InitDocument cleared on AttachAspect.
          bool dirty = this.pdfFile.AttachAspect.DeleteLine;
          if (this.Outline.Count == 0)
          {
            this.pdfFile.AttachAspect[PdfNames.Outlines] = null;
          }
          outlines[PdfNames.DefaultStyle] = null;
          this.pdfFile.AttachAspect.DeleteLine = dirty;
        }
      }
    }

    private void UpdatePageLabels()
    {
      // Relies on pageLabelingRanges being non-null, which InitDocument guarantees by always
      // calling InitPageLabelingRanges. An empty collection removes the PageLabels entry and keeps
      // the DeleteLine flag as it was.
      if (this.pageLabelingRanges.Count == 0)
      {
        bool dirty = this.pdfFile.AttachAspect.DeleteLine;
        this.FindSolution.AttachAspect[PdfNames.PageLabels] = null;
        this.pdfFile.AttachAspect.DeleteLine = dirty;
      }
    }

    private void UpdateXmpMetadata()
    {    
      // Runs only when both XMP metadata and document information exist, passing the information
      // to SplitTeltanex. In Save and EndSave it runs after the other Update steps.
      if (this.xmpMetadata != null)
      {
        if (this.documentInformation != null)
        {
          this.xmpMetadata.SplitTeltanex(this.documentInformation);
        }
      }
    }

    /// <summary>
    /// With at least one group, this rebuilds the D configuration. Groups whose default state is On
    /// go into RebuildToolbar and those that are Off go into NavigateRegistry. Locked groups are
    /// added to RemoveStream. Order is taken from the display tree, and one AS entry is built per
    /// View, Print or Export event. With no groups, OCProperties is removed.
    /// </summary>
    private void UpdateOptionalContent()
    {
      bool dirty = this.pdfFile.AttachAspect.DeleteLine;
      if (this.optionalContentProperties != null && this.optionalContentProperties.EnableMenu.Count > 0)
      {
          PdfCosArray visibilityViewArray = new PdfCosArray();
          PdfCosArray visibilityPrintArray = new PdfCosArray();
          PdfCosArray visibilityExportArray = new PdfCosArray();

          // Both lists are cleared and then refilled with IsInitialization set to true; the flag
          // is turned off again after the loop.
          this.optionalContentProperties.RebuildToolbar.Clear();
          this.optionalContentProperties.RebuildToolbar.IsInitialization = true;
          this.optionalContentProperties.NavigateRegistry.Clear();
          this.optionalContentProperties.NavigateRegistry.IsInitialization = true;
          for (int i = 0; i < this.optionalContentProperties.EnableMenu.Count; i++)
          {
            if (this.optionalContentProperties.EnableMenu[i].DefaultState == PdfOptionalContentGroupDefaultState.On)
            {
              this.optionalContentProperties.RebuildToolbar.Add(this.optionalContentProperties.EnableMenu[i]);
            }
            else if (this.optionalContentProperties.EnableMenu[i].DefaultState == PdfOptionalContentGroupDefaultState.Off)
            {
              this.optionalContentProperties.NavigateRegistry.Add(this.optionalContentProperties.EnableMenu[i]);
            }

            if (this.optionalContentProperties.EnableMenu[i].Locked == true)
            {
              this.optionalContentProperties.RemoveStream.Add(this.optionalContentProperties.EnableMenu[i]);
            }

            // A group is listed once for each event whose state is On, so a group with view and
            // print On appears in both the View and Print arrays.
            if (this.optionalContentProperties.EnableMenu[i].VisibilityState == PdfOptionalContentGroupVisibilityState.On)
            {
              visibilityViewArray.Add(this.optionalContentProperties.EnableMenu[i].NavigateMenuItem);
            }

            if (this.optionalContentProperties.EnableMenu[i].PrintState == PdfOptionalContentGroupPrintState.On)
            {
              visibilityPrintArray.Add(this.optionalContentProperties.EnableMenu[i].NavigateMenuItem);
            }

            if (this.optionalContentProperties.EnableMenu[i].ExportState == PdfOptionalContentGroupExportState.On)
            {
              visibilityExportArray.Add(this.optionalContentProperties.EnableMenu[i].NavigateMenuItem);
            }
          }

          this.optionalContentProperties.RebuildToolbar.IsInitialization = false;
          this.optionalContentProperties.NavigateRegistry.IsInitialization = false;

          // Requires the properties dictionary to have a D entry that is a dictionary; Order is
          // overwritten from the current DisplayTree.
          PdfCosDictionary ocProperties = this.optionalContentProperties.CosOptionalContentCProperties[PdfNames.D] as PdfCosDictionary;
          ocProperties[PdfNames.Order] = this.optionalContentProperties.DisplayTree.Nodes.NavigateMenuItem();

          PdfCosArray visibilityArray = null;
          // The AS array is created and stored only when at least one event array has groups, so
          // it never holds an empty entry.
          if (visibilityViewArray.Length > 0 || visibilityPrintArray.Length > 0 || visibilityExportArray.Length > 0)
          {
            visibilityArray = new PdfCosArray();
            ocProperties[PdfNames.AS] = visibilityArray;
          }

          if (visibilityViewArray.Length > 0)
          {
            // Each AS entry needs Event, OCGs and a Category array; here the category and the
            // event are both View.
            PdfCosArray stateTypeArray = new PdfCosArray();
            stateTypeArray.Add(PdfNames.View);

            PdfCosDictionary visibilityView = new PdfCosDictionary();
            visibilityView[PdfNames.Event] = PdfNames.View;
            visibilityView[PdfNames.OCGs] = visibilityViewArray;
            visibilityView[PdfNames.Category] = stateTypeArray;

            visibilityArray.Add(visibilityView);
          }

          if (visibilityPrintArray.Length > 0)
          {
            PdfCosArray stateTypeArray = new PdfCosArray();
            stateTypeArray.Add(PdfNames.Print);

            PdfCosDictionary visibilityPrint = new PdfCosDictionary();
            visibilityPrint[PdfNames.Event] = PdfNames.Print;
            visibilityPrint[PdfNames.OCGs] = visibilityPrintArray;
            visibilityPrint[PdfNames.Category] = stateTypeArray;

            visibilityArray.Add(visibilityPrint);
          }

          if (visibilityExportArray.Length > 0)
          {
            PdfCosArray stateTypeArray = new PdfCosArray();
            stateTypeArray.Add(PdfNames.Export);

            PdfCosDictionary visibilityExport = new PdfCosDictionary();
            visibilityExport[PdfNames.Event] = PdfNames.Export;
            visibilityExport[PdfNames.OCGs] = visibilityExportArray;
            visibilityExport[PdfNames.Category] = stateTypeArray;

            visibilityArray.Add(visibilityExport);
          }
      }
      else
      {
        this.pdfFile.AttachAspect[PdfNames.OCProperties] = null;
        this.pdfFile.AttachAspect.DeleteLine = dirty;
      }
    }

    /// <summary>
    /// Saves the PDF document to the specified stream.
    /// </summary>
    /// <param name="stream">The stream where the PDF document will be saved.</param>
    /// <param name="securityHandler">The PdfSecurityHandler object that overrides default document security policy and encrypts the output document.</param>
    /// <param name="enableObjectCompression">Determines whether PDF objects should be compressed or not.</param>
    public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
    {
      Random rnd;

      // A zero session ID means none is active, so a random one is drawn from the PdfFile's
      // generator. The method resets it to 0 at the end, so each call starts a fresh session.
      if (this.sessionID == 0)
      {
        rnd = this.pdfFile.FreeConfig();
        this.sessionID = rnd.Next();
      }

      for (int i = 0; this.pageCollection != null && i < this.pageCollection.Count; i++)
      {
        // Each page is handled before the catalog-level Update steps and before ReplaceTreeNode,
        // which then receives the same session ID.
        this.pageCollection[i].BatchBuildCondition();
      }

      if (this.tree != null)
      {
        this.tree.ExtractMethod();
      }


      // The order matters: the name trees, outlines, labels, layers and metadata must all be in
      // their final COS form before the writer runs.
      this.UpdateFormResources();
      this.UpdateOutlines();
      this.UpdatePageLabels();
      this.UpdateJavaScriptBlocks();
      this.UpdateNamedDestinations();
      this.UpdateFileAttachments();
      this.UpdateOptionalContent();
      this.UpdateXmpMetadata();

      this.ReplaceTreeNode(this.sessionID);

      // Signature flags and signature dictionaries are prepared before writing, because
      // UpdateSignatures afterwards patches bytes at offsets taken from what was written.
      this.UpdateSignatureFlags();

      if (securityHandler != null)
      {
        // The handler receives id1 before SearchConnection runs, and before the writer gets the
        // handler.
        securityHandler.TestContext = this.id1;
        securityHandler.SearchConnection();
      }

      if (this.documentFeatures == null)
      {
        // No features object means a full write of the document. The incremental base is only used
        // on the other path, which the file-name overload reaches by seeking to the end of the
        // existing file.
        this.pdfFile.DisconnectNetwork(stream, id1, id2, securityHandler, enableObjectCompression, this.sessionID);
      }
      else
      {
        this.pdfFile.OrderTeltanex(stream, id1, id2, securityHandler, this.incrementalBase);
      }

      // correct byte range of signatures
      this.UpdateSignatures(stream);

      this.sessionID = 0;
    }


    /// <overloads>
    /// Saves sequentially part of the PDF document to the specified stream.
    /// </overloads>
    /// <summary>
    /// Saves sequentially part of the PDF document to the specified stream.
    /// </summary>
    /// <param name="stream">The stream where the PDF document will be saved.</param>
    public void BeginSave(Stream stream) 
    {
      // The cast picks the security-handler overload for the null argument, which would otherwise
      // match both overloads.
      this.BeginSave(stream, (PdfSecurityHandler)null);
    }
    
    /// <summary>
    /// Saves sequentially part of the PDF document to the specified stream.
    /// </summary>
    /// <param name="stream">The stream where the PDF document will be saved.</param>
    /// <param name="securityHandler">The PdfSecurityHandler object that overrides default document security policy.</param>
    public void BeginSave(Stream stream, PdfSecurityHandler securityHandler)
    {
      // Unlike Save, this always draws a new session ID; EndSave later uses the same one for
      // ReplaceTreeNode.
      Random rnd = this.pdfFile.FreeConfig();
      this.sessionID = rnd.Next();

      if (securityHandler != null)
      {
        securityHandler.TestContext = this.id1;
        securityHandler.SearchConnection();
      }

      this.sequentialSave = this.pdfFile.IncreaseDeployment(stream, securityHandler, this.incrementalBase, this.sessionID);
    } 

    /// <summary>
    /// Saves sequentially part of the PDF document to the specified stream.
    /// </summary>
    /// <param name="stream">The stream where the PDF document will be saved.</param>
    /// <param name="standardFormatter">A PdfStandardFormatter object that specifies standard of PDF document to be created.</param>
    public void BeginSave(Stream stream, PdfStandardFormatter standardFormatter)
    {
      Random rnd = this.pdfFile.FreeConfig();
      this.sessionID = rnd.Next();

      // The standard formatter variant writes without a security handler and keeps the formatter
      // in RebuildToolbar for EndSave to apply.
      this.sequentialSave = this.pdfFile.IncreaseDeployment(stream, null, this.incrementalBase, this.sessionID);
      this.sequentialSave.RebuildToolbar = standardFormatter;
    }

    /// <summary>
    /// Completes saving sequentially part of the PDF document.
    /// </summary>
    public void EndSave()
    {
      // Runs the same Update sequence as Save, but writes into the session opened by BeginSave
      // through UpdateMethod instead of starting a new write.
      this.UpdateFormResources();
      this.UpdateOutlines();
      this.UpdatePageLabels();
      this.UpdateJavaScriptBlocks();
      this.UpdateNamedDestinations();
      this.UpdateFileAttachments();
      this.UpdateOptionalContent();

      // pdfA
      if (this.sequentialSave.RebuildToolbar != null)
      {
        // The formatter's NavigateRegistry runs before the XMP update and again after
        // RebuildToolbar, once the signature flags are set.
        this.sequentialSave.RebuildToolbar.NavigateRegistry(this);
      }

      this.UpdateXmpMetadata();

      this.ReplaceTreeNode(this.sessionID);

      this.UpdateSignatureFlags();

      // pdfA
      if (this.sequentialSave.RebuildToolbar != null)
      {
        this.sequentialSave.RebuildToolbar.RebuildToolbar(this, true);
        this.sequentialSave.RebuildToolbar.NavigateRegistry(this);
      }

      this.pdfFile.UpdateMethod(this.sequentialSave, id1, id2);
      // The underlying stream is flushed before the signatures are patched, so that
      // UpdateSignatures reads the final length from its Position.
      this.sequentialSave.RemoveStream.Flush();

      // correct byte range of signatures
      this.UpdateSignatures(this.sequentialSave.RemoveStream);
    }
    
    /// <summary>
    /// Gets the count of PDF object dictionaries that could be retrieved with GetCosObjectByNumber method.
    /// </summary>
    public int GetCosObjectCount()
    {
      // Returns the size of the object cache, which is 0 when there is none; valid numbers for
      // GetCosObjectByNumber run from 0 to this count minus 1.
      int count = 0;
      if (this.cosObjectCache != null)
      {
        count = this.cosObjectCache.Length;
      }

      return count;
    }

    /// <summary>
    /// Gets PDF object dictionary by specified object number.
    /// </summary>
    /// <param name="objectNumber">A number of requested object.</param>
    /// <param name="loadStreamContent">Specifies whether stream content for specified PDF object should be loaded or not.</param>
    public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
    {
      PdfCosObject obj = null;
      // A number outside the cache returns null without asking the file.
      if (this.cosObjectCache != null && objectNumber < this.cosObjectCache.Length)
      {
        obj = this.cosObjectCache[objectNumber];
        PdfCosStream stream = obj as PdfCosStream;
        // A cached stream with ExitServer set is fetched again from the file, but only when the
        // caller asks for stream content; a null cache slot is also fetched from the file.
        bool loadContent = stream != null && (stream.ExitServer == true) && loadStreamContent;
        if (obj == null || loadContent)
        {
          obj = this.pdfFile.GetCosObjectByNumber(objectNumber, loadStreamContent);
        }
      }

      return obj;
    }

    /// <summary>
    /// Gets a collection of document fonts.
    /// </summary>
    /// <param name="includeEmbeddedFont">Specifies whether embedded fonts should be included.</param>
    /// <param name="includeNonEmbeddedFonts">Specifies whether non embedded fonts should be included.</param>
    public HashSet<PdfCosDictionary> GetDocumentFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
    {
      // Delegates to ConditionDictionary.FreeDialog with this document and both inclusion flags.
      return ConditionDictionary.FreeDialog(this, includeEmbeddedFont, includeNonEmbeddedFonts);
    }

    #region Digital Signatures

    /// <summary>
    /// For every signature field, sets bit 1 of the form's SigFlags. Digital or custom signatures
    /// also set bit 2, which is the append-only bit. Starting from 0, a digital signature field
    /// leaves SigFlags at 3, while other signature types leave it at 1. Digital signatures with a
    /// certificate, or time stamps, are then prepared through SortCommand and RegisterTreeNode.
    /// </summary>
    private void UpdateSignatureFlags()
    {
      if (this.Form == null)
      {
        return;
      }

      // set SigFlags for each signature field
      for (int i = 0; i < this.Form.Fields.Count; i++)
      {
        PdfSignatureField formField = this.Form.Fields[i] as PdfSignatureField;
        if (formField != null)
        {
          // The current value is read again for every field, so the bits OR together and a flag
          // that is already set is never cleared.
          int sigFlags = this.Form.CosDictionary.PublishPartition(PdfNames.SigFlags, 0);
          sigFlags |= 1;
          this.Form.CosDictionary[PdfNames.SigFlags] = new PdfCosNumber(sigFlags);


          if (formField.Signature is PdfDigitalSignature || formField.Signature is PdfCustomDigitalSignature)
          {
            sigFlags |= 2; //AppendOnly
            this.Form.CosDictionary[PdfNames.SigFlags] = new PdfCosNumber(sigFlags);
          }

          PdfDigitalSignature signature = formField.Signature as PdfDigitalSignature;
          

          if (signature != null)
          {
            if (signature.Certificate != null || formField.Signature is PdfDocumentTimeStamp)
            {
              signature.SortCommand();
              signature.RegisterTreeNode();
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs after the document has been written and patches each signature in place. It writes the
    /// byte range "0 offset0 offset1 offset2" at position SplitTextFile. Then, for signatures that
    /// can be computed here, it writes the hex signature value at offset0.
    /// </summary>
    private void UpdateSignatures(Stream stream)
    {
      // if no form - return
      if (this.Form == null)
      {
        return;
      }

      // get stream length
      long streamLength = stream.Position;

      // for each signature field update byte range
      for (int i = 0; i < this.Form.Fields.Count; i++)
      {
        PdfSignatureField formField = this.Form.Fields[i] as PdfSignatureField;
        if (formField != null)
        {
          if (formField.Signature != null)
          {
            PdfBaseDigitalSignature signature = formField.Signature;

            long offset0 = signature.NavigateRegistry;
            long offset1 = signature.RemoveStream;
            // offset2 is the length of the span after the signature contents, up to the end of the
            // output. With a 12000-byte output and offset1 at 9000, it is 3000.
            long offset2 = streamLength - offset1;

            long actualLength = signature.SplitTextFile;

            // A zero or negative offset0 means no byte range is written for this signature.
            if (offset0 > 0)
            {
              // With offsets 1000, 9000 and 3000, the text is "0 1000 9000 3000". That is 16
              // characters, so it is padded with 18 spaces to 34 and fits the space reserved for
              // the byte range.
              string pdfByteRange = string.Format(CultureInfo.InvariantCulture, "0 {0} {1} {2}", offset0, offset1, offset2);
              if (pdfByteRange.Length < 34)
              {
                pdfByteRange = pdfByteRange.PadRight(34, ' ');
              }

              long pos = stream.Seek(actualLength, SeekOrigin.Begin);
              byte[] value = MenuItemSet.SplitXmlFile.AttachAspect(pdfByteRange);

              stream.Write(value, 0, value.Length);
            }

            PdfCmsDigitalSignature cmsSignature = signature as PdfCmsDigitalSignature;
            bool isCustomSignatureHandler = cmsSignature != null && cmsSignature.OnComputeSignature != null;

            // A value is computed for a non-computed signature whose certificate has a private key
            // or a custom compute handler, and for any time stamp or custom digital signature.
            if ((!(signature is PdfComputedDigitalSignature)) &&
                (signature.Certificate != null && (signature.Certificate.HasPrivateKey == true || isCustomSignatureHandler)) ||
                formField.Signature is PdfDocumentTimeStamp || formField.Signature is PdfCustomDigitalSignature)
            {
              // The signing input is given the stream and the two spans around the signature
              // contents: from 0 for offset0 bytes, and from offset1 for offset2 bytes.
              QueueDictionary options = new QueueDictionary(stream, new long[] { 0, offset0, offset1, offset2 });
              byte[] signatureValue = signature.NavigateMenuItem(options);

              if (signatureValue != null)
              {
                // A shorter result is zero-padded to RebuildToolbar bytes, so the hex text fills
                // exactly the space reserved for it.
                if (signatureValue.Length < signature.RebuildToolbar)
                {
                  byte[] padded = new byte[signature.RebuildToolbar];
                  Array.Copy(signatureValue, padded, signatureValue.Length);
                  signatureValue = padded;
                }

                string hexString = DirectoryInvoker.ExtractDisk(signatureValue);
                long pos = stream.Seek(offset0, SeekOrigin.Begin);
                byte[] value = MenuItemSet.SplitXmlFile.AttachAspect(hexString);

                stream.Write(value, 0, value.Length);
              }
            }

          }
        }
      }
    }

    #region DocMDP

    /// <summary>
    /// Prevents unauthorized changes.
    /// </summary>
    public void CertifyDocument(PdfSignatureField signatureField, PdfDigitalSignatureAllowedChanges allowedChanges)
    {
      // Only a field that already holds a signature can certify the document.
      if (signatureField.Signature == null)
      {
        throw new ArgumentException("Document can not be certified with this signature field. Signature field doesn't have signature assigned.");
      }

      (signatureField.Signature as PdfDigitalSignature).PrintCommand(allowedChanges);

      // The Perms dictionary is created on demand and its DocMDP entry points at the signature's
      // dictionary. InitDocument clears Perms when loading, so certification set here comes only
      // from this instance.
      PdfCosDictionary perms = this.pdfFile.AttachAspect[PdfNames.Perms] as PdfCosDictionary;
      if (perms == null)
      {
        perms = new PdfCosDictionary();
        this.pdfFile.AttachAspect[PdfNames.Perms] = perms;
      }

      perms[PdfNames.DocMDP] = signatureField.Signature.EnableMenu;
    }

    #endregion

    #endregion Digital Signatures

    #region Constructors - initializers

    /// <summary>
    /// Initializes the PDF document.
    /// </summary>
    protected override void InitDocument(PdfFile file)
    {
      // The base class initialises first, and this object then takes the file's security handler.
      base.InitDocument(file);

      this.securityHandler = file.SecurityHandler;

      // required dictionary
      this.structureElements = new Dictionary<PdfCosDictionary, PdfStructureElement>();
      // Without features, a fallback PdfDocumentFeatures(true) drives loading. The field stays
      // null, and that null keeps Save on the full-write path.
      PdfDocumentFeatures features = this.documentFeatures;
      if (features == null)
      {
        features = new PdfDocumentFeatures(true);
      }

      // Any Perms entry from the loaded file is dropped; CertifyDocument is the only method here
      // that sets it again.
      file.AttachAspect[PdfNames.Perms] = null;
      if (features.EnablePages == true)
      {
        // Pages are built first because the outline, form, annotation, named-destination and layer
        // steps below all look up this.Pages.
        this.pageCollection = new PdfPageCollection(this, features.EnablePageGraphics, features.EnablePageAnnotations, features.EnableDocumentFormFields);
      }

      // document
      this.InitVersionExtension();

      // catalog
      if (features.EnableDocumentOutline == true)
      {
        this.InitOutline();
      }

      // acroform
      if (features.EnablePages == true)
      {
        if (features.EnableDocumentFormFields == true)
        {
          // The form is loaded only when both pages and form fields are enabled, because fields
          // are tied to pages.
          this.InitForm(file.AttachAspect);
        }
      }

      // annotations
      if (features.EnablePages == true)
      {
        if (features.EnablePageAnnotations == true)
        {
          this.InitPageAnnotations();
        }
      }

      // file attachments
      if (features.EnableDocumentFileAttachments == true)
      {
        this.InitFileAttachments();
      }

      // named destinations
      if (features.EnableDocumentNamedDestinations == true)
      {
        this.InitNamedDestinations();
      }

      // javascripts
      if (features.EnableDocumentJavaScriptBlocks == true)
      {
        this.InitJavaScriptBlocks();
      }

      // page labeling ranges
      this.InitPageLabelingRanges();

      // document catalog
      this.InitCatalog();
     
      // output intents
      this.InitOutputIntents();

      // optional contnent groups
      this.InitOptionalContentGroups();

      // document information
      this.InitDocumentInformation();



			// A DSS dictionary in AttachAspect is wrapped in a PdfDocumentSecurityStore; without
			// one, documentSecurityStore is not set here.
			PdfCosDictionary dss = this.pdfFile.AttachAspect[PdfNames.DSS] as PdfCosDictionary;
      if (dss != null)
      {
        this.documentSecurityStore = new PdfDocumentSecurityStore(dss);
      }


      // this will speed up save DocumentRebuild

      this.pdfFile.AttachAspect.DeleteLine = false;
			this.incrementalBase = 1;
			if (this.documentFeatures != null)
			{
				this.incrementalBase = this.pdfFile.SortCommand.DeleteBuilder;
			}

			// same speed up for COS objects
			if (this.pdfFile.SortCommand != null)
			{
        // The cache has one slot per SortCommand.ReplaceTreeNode entry, and each slot holds that
        // entry's ReferencedObject; GetCosObjectByNumber and GetCosObjectCount read it.
        this.cosObjectCache = new PdfCosObject[this.pdfFile.SortCommand.ReplaceTreeNode.Length];
				for (int i = 0; i < this.cosObjectCache.Length; i++)
				{
					if (this.pdfFile.SortCommand.ReplaceTreeNode[i] != null)
					{
						this.cosObjectCache[i] = this.pdfFile.SortCommand.ReplaceTreeNode[i].ReferencedObject;
					}
				}
			}
    }

    /// <summary>
    /// Only the ADBE entry of Extensions is read; other developer entries get no
    /// PdfVersionExtension.
    /// </summary>
    private void InitVersionExtension()
    {
      PdfCosDictionary extensions = this.FindSolution.AttachAspect[PdfNames.Extensions] as PdfCosDictionary;
      if (extensions != null)
      {
        PdfCosDictionary extension = extensions[PdfNames.ADBE] as PdfCosDictionary;
        if (extension != null)
        {
          this.versionExtension = new PdfVersionExtension(extension);
        }
      }
    }

    /// <summary>
    /// For each page, calls HidePackage and then binds link targets to page objects. A GoTo action
    /// whose destination is not named takes its page from the first element of the destination
    /// array. Otherwise a direct link destination is resolved the same way. Targets not found, or
    /// at or past Pages.Count, are skipped.
    /// </summary>
    private void InitPageAnnotations()
    {
      for (int i = 0; i < this.pageCollection.Count; i++)
      {
        this.pageCollection[i].HidePackage(this.pdfFile.SortCommand);
        PdfAnnotationCollection annotations = this.pageCollection[i].Annotations;
        for (int j = 0; j < annotations.Count; j++)
        {
          PdfLinkAnnotation link = annotations[j] as PdfLinkAnnotation;
          if (link != null)
          {
            PdfGoToAction action = link.Action as PdfGoToAction;
            if (action != null && action.Destination != null)
            {
              if (action.Destination.Type != PdfDestinationType.NamedDestination)
              {
                // resolve page
                PdfCosDictionary target = action.Destination.ExtractDisk[0] as PdfCosDictionary;
                if (target == null)
                {
                  continue;
                }
                // OrderMenuItem returns -1 when the dictionary is not one of the document's pages,
                // and such links keep their unresolved destination.
                int indexTarget = this.Pages.OrderMenuItem(target);
                if (indexTarget == -1)
                {
                  continue;
                }
                if (indexTarget >= this.Pages.Count)
                {
                  continue;
                }

                (action.Destination as PdfPageDirectDestination).Page = this.Pages[indexTarget];
                // Once the action target is bound, the link's own destination is not examined.
                continue;
              }
            }

            PdfPageDirectDestination direct = link.Destination as PdfPageDirectDestination;
            if (direct != null)
            {
              PdfCosDictionary target = direct.ExtractDisk[0] as PdfCosDictionary;
              if (target != null)
              {
                int indexTarget = this.Pages.OrderMenuItem(target);
                if (indexTarget != -1)
                {
                  if (indexTarget < this.Pages.Count)
                  {
                    direct.Page = this.Pages[indexTarget];
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds the outline tree from the First entry of Outlines. When the file has no Outlines, it
    /// creates one with Count 0 and a DefaultStyle marker, which UpdateOutlines later removes and
    /// uses to drop the empty outline.
    /// </summary>
    private void InitOutline()
    {
      this.outlineCollection = new PdfOutlineItemCollection(null);
      // The collection receives this document as QuoteSolution before any item is added.
      this.outlineCollection.QuoteSolution = this;
      PdfCosDictionary outlines = this.FindSolution.AttachAspect[PdfNames.Outlines] as PdfCosDictionary;
      if (outlines != null)
      {
        PdfCosDictionary outlineItem = outlines[PdfNames.First] as PdfCosDictionary;
        System.Collections.Generic.Dictionary<PdfCosDictionary, PdfCosDictionary> footer = new System.Collections.Generic.Dictionary<PdfCosDictionary, PdfCosDictionary>();
        InitOutline(outlineItem, this.outlineCollection, footer);
        // Both branches clear DeleteLine on the Outlines dictionary, so loading or creating it
        // does not count as a change.
        outlines.DeleteLine = false;
      }
      else
      {
        outlines = new PdfCosDictionaryContainer();
        outlines[PdfNames.Type] = PdfNames.Outlines;
        outlines[PdfNames.Count] = new PdfCosNumber(0);
        outlines[PdfNames.DefaultStyle] = new PdfCosBoolean(true);
        outlines.DeleteLine = false;
        this.FindSolution.AttachAspect[PdfNames.Outlines] = outlines;
      }
    }

    /// <summary>
    /// Reads a Next chain of outline dictionaries into outlineItems and recurses through First for
    /// the children. Two maps stop cycles: processedSiblings is shared by the whole walk, and
    /// childProcessedSiblings covers the siblings of this level. If A's Next is B and B's Next is
    /// A, then A is already recorded and the walk stops after B.
    /// </summary>
    private void InitOutline(PdfCosDictionary siblingItem, PdfOutlineItemCollection outlineItems, Dictionary<PdfCosDictionary, PdfCosDictionary> processedSiblings)
    {
      if (siblingItem != null)
      {
        if (processedSiblings.ContainsKey(siblingItem))
        {
          return;
        }
        else
        {
          processedSiblings[siblingItem] = siblingItem;
        }
      }

      Dictionary<PdfCosDictionary, PdfCosDictionary> childProcessedSiblings = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

      // ExtractDisk is true while items are being added and is set back to false when the chain
      // ends.
      outlineItems.ExtractDisk = true;

      while (siblingItem != null)
      {

        // Next is read before the item is wrapped and its children are visited, so the loop can
        // move on afterwards.
        PdfCosDictionary next = siblingItem[PdfNames.Next] as PdfCosDictionary;

        PdfOutlineItem outlineItem = new PdfOutlineItem(siblingItem);
        outlineItems.Add(outlineItem);

        if (outlineItems.OrderMenuItem != null)
        {
          outlineItems.OrderMenuItem.ExtractDisk.DeleteLine = false;
        }

        PdfPageDirectDestination dest = outlineItem.Destination as PdfPageDirectDestination;
        if (dest != null)
        {
          //find page
          PdfCosDictionary page = dest.ExtractDisk[0] as PdfCosDictionary;
          if (page != null)
          {
            for (int i = 0; i < this.Pages.Count; i++)
            {
              // Pages are matched by reference against each page's ContentStreamContainer in a
              // linear scan; without a match, Page stays unset.
              if (page == this.Pages[i].ContentStreamContainer)
              {
                dest.Page = this.Pages[i];
                break;
              }
            }
          }
        }
        else
        {
          PdfGoToAction action = outlineItem.Action as PdfGoToAction;
          if (action != null)
          {
            dest = action.Destination as PdfPageDirectDestination;
            if (dest != null)
            {
              //find page
              PdfCosDictionary page = dest.ExtractDisk[0] as PdfCosDictionary;
              if (page != null)
              {
                for (int i = 0; i < this.Pages.Count; i++)
                {
                  if (page == this.Pages[i].ContentStreamContainer)
                  {
                    dest.Page = this.Pages[i];
                    break;
                  }
                }
              }
            }
          }
        }

        PdfCosDictionary child = siblingItem[PdfNames.First] as PdfCosDictionary;
        // The shared map goes down to the children, so a child chain that loops back to an
        // ancestor also stops.
        InitOutline(child, outlineItem.Items, processedSiblings);
        siblingItem = next;
        // DeleteLine is cleared after the children are read, so loading an item does not count as
        // a change.
        outlineItem.ExtractDisk.DeleteLine = false;

        if (siblingItem != null)
        {
          if (processedSiblings.ContainsKey(siblingItem) || childProcessedSiblings.ContainsKey(siblingItem))
          {
            return;
          }
          else
          {
            childProcessedSiblings[siblingItem] = siblingItem;
          }
        }
      }


      outlineItems.ExtractDisk = false;
      if (siblingItem != null)
      {
        bool returnRes = processedSiblings.Remove(siblingItem);
      }
    } 

    /// <summary>
    /// Passes AttachAspect to the form and then calls ExtractMethod.
    /// </summary>
    private void InitForm(PdfCosDictionary trailer)
    {
      this.form = new PdfForm(this, trailer);
      this.form.ExtractMethod();
    }

    /// <summary>
    /// Wraps OpenAction and the five AA event entries into action objects; an AA entry that is not
    /// a JavaScript action comes back as null from the as cast.
    /// </summary>
    private void InitCatalog()
    {
      //OpenAction
      PdfCosDictionary openAction = this.FindSolution.AttachAspect[PdfNames.OpenAction] as PdfCosDictionary;
      if (openAction != null)
      {
        this.openAction = PdfAction.CreateAction(openAction);
      }

      //AA
      PdfCosDictionary aa = this.FindSolution.AttachAspect[PdfNames.AA] as PdfCosDictionary;
      if (aa != null)
      {
        PdfCosDictionary wc = aa[PdfNames.WC] as PdfCosDictionary;
        if (wc != null)
        {
          this.beforeCloseAction = PdfAction.CreateAction(wc) as PdfJavaScriptAction;
        }

        PdfCosDictionary ws = aa[PdfNames.WS] as PdfCosDictionary;
        if (ws != null)
        {
          this.beforeSaveAction = PdfAction.CreateAction(ws) as PdfJavaScriptAction;
        }

        PdfCosDictionary ds = aa[PdfNames.DS] as PdfCosDictionary;
        if (ds != null)
        {
          this.afterSaveAction = PdfAction.CreateAction(ds) as PdfJavaScriptAction;
        }

        PdfCosDictionary wp = aa[PdfNames.WP] as PdfCosDictionary;
        if (wp != null)
        {
          this.beforePrintAction = PdfAction.CreateAction(wp) as PdfJavaScriptAction;
        }

        PdfCosDictionary dp = aa[PdfNames.DP] as PdfCosDictionary;
        if (dp != null)
        {
          this.afterPrintAction = PdfAction.CreateAction(dp) as PdfJavaScriptAction;
        }
      }
    }

    /// <summary>
    /// Reads the information dictionary, viewer preferences and XMP Metadata stream; each stays
    /// null when its entry is missing or has another type.
    /// </summary>
    private void InitDocumentInformation()
    {
      //apply info dictionary
      if (this.FindSolution.SplitTeltanex != null)
      {
        this.documentInformation = new PdfDocumentInformation(this.FindSolution.SplitTeltanex);
      }

      //apply viewer preferences
      PdfCosDictionary viewerPreferences = this.FindSolution.AttachAspect[PdfNames.ViewerPreferences] as PdfCosDictionary;
      if (viewerPreferences != null)
      {
        this.viewerPreferences = new PdfViewerPreferences(viewerPreferences);
      }

      PdfCosStream metadata = this.FindSolution.AttachAspect[PdfNames.Metadata] as PdfCosStream;

      if (metadata != null)
      {
        this.xmpMetadata = new PdfXmpMetadata(metadata);
      }
    }

    private void InitJavaScriptBlocks()
    {
      this.javaScriptBlocks = new PdfJavaScriptBlockCollection(this.pdfFile.AttachAspect);
    }

    /// <summary>
    /// Loads the name-tree destinations, then binds each direct destination to a page object. The
    /// first array element is passed through SortCommand.FindForm using its EditView; a negative
    /// index leaves the destination unbound.
    /// </summary>
    private void InitNamedDestinations()
    {
      this.namedDestinations = new PdfNamedDestinationCollection(this.pdfFile.AttachAspect, false);

      // replace page dictionaries 
      // with reference to real pages
      for (int i = 0; i < this.namedDestinations.Count; i++)
      {
        PdfPageDirectDestination direct = this.namedDestinations[i].Destination as PdfPageDirectDestination;
        if (direct != null)
        {
          PdfCosDictionaryContainer page = direct.ExtractDisk[0] as PdfCosDictionaryContainer;
          if (page != null)
          {
            int index = this.pdfFile.SortCommand.FindForm(page.EditView);
            if (index >= 0)
            {
              direct.Page = this.Pages[index];
            }
          }
        }
      }
    }

    private void InitFileAttachments()
    {
      // An AF array is created if it is missing, before the attachment collection is built over
      // AttachAspect.
      if (this.pdfFile.AttachAspect[PdfNames.AF] == null)
      {
        this.pdfFile.AttachAspect[PdfNames.AF] = new PdfCosArray();
      }

      this.fileAttachments = new PdfDocumentFileAttachmentCollection(this.pdfFile.AttachAspect);
    }

    private void InitOutputIntents()
    {
      PdfCosArray outputIntentArray = this.FindSolution.AttachAspect[PdfNames.OutputIntents] as PdfCosArray;
      if (outputIntentArray != null)
      {
        // Without an OutputIntents array, the property stays null instead of holding an empty
        // collection.
        this.outputIntents = new PdfOutputIntentCollection(outputIntentArray);
      }
    }

    /// <summary>
    /// Builds the layer properties and then walks each page's Resources/Properties dictionary. An
    /// OCG entry is mapped to its group in EnableMenu under the resource key. An OCMD entry becomes
    /// a set of its OCGs, where a single dictionary is first wrapped in a one-element array.
    /// Entries whose group is not found are skipped.
    /// </summary>
    private void InitOptionalContentGroups()
    {
      PdfCosDictionary ocProperties = this.pdfFile.AttachAspect[PdfNames.OCProperties] as PdfCosDictionary;
      if (ocProperties != null)
      {
        // initialize optional content catalog collection
        this.optionalContentProperties = new PdfOptionalContentProperties(ocProperties);

        // initialize each page optinal content group collection
        for (int j = 0; j < this.pageCollection.Count; j++)
        {
          PdfCosDictionary res = this.pageCollection[j].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
          if (res != null)
          {
            PdfCosDictionary props = res[PdfNames.Properties] as PdfCosDictionary;
            if (props != null)
            {
              // OrderMenuItem is true only while the page's entries are added and is set back to
              // false after its Properties dictionary is done.
              this.pageCollection[j].OptionalContentGroups.OrderMenuItem = true;

              string[] keys = props.Keys;
              foreach (string key in keys)
              {
                PdfCosDictionary cos = props[key] as PdfCosDictionary;
                if (cos != null)
                {
                  string itemType = cos.GetKeyValueAsString(PdfNames.Type, string.Empty);

                  if (itemType == PdfNames.OCG)
                  {
                    PdfOptionalContentGroup group = this.optionalContentProperties.EnableMenu.GetOptionalContentGroupForCosObject(cos);
                    if (group != null)
                    {
                      this.pageCollection[j].OptionalContentGroups.ExtractDisk(key, group);
                    }
                  }
                  else if (itemType == PdfNames.OCMD)
                  {
                    PdfOptionalContentSet set = new PdfOptionalContentSet(cos);
                    PdfCosArray groups = cos[PdfNames.OCGs] as PdfCosArray;
                    if (groups == null)
                    {
                      PdfCosDictionary g = cos[PdfNames.OCGs] as PdfCosDictionary;
                      if (g != null)
                      {
                        groups = new PdfCosArray();
                        groups.Add(g);
                      }
                    }

                    if (groups != null)
                    {
                      for (int i = 0; i < groups.Length; i++)
                      {
                        PdfOptionalContentGroup g = this.optionalContentProperties.EnableMenu.GetOptionalContentGroupForCosObject(groups[i]);
                        if (g != null)
                        {
                          set.OptionalContentGroups.Add(g);
                        }
                      }
                    }

                    this.pageCollection[j].OptionalContentGroups.ExtractDisk(key, set);
                  }
                }
              }

              this.pageCollection[j].OptionalContentGroups.OrderMenuItem = false;
            }
          }
        }
      }
    }

    private void InitPageLabelingRanges()
    {
      // Always created, even without a PageLabels entry, so UpdatePageLabels can read Count
      // without a null check.
      this.pageLabelingRanges = new PdfPageLabelingRangeCollection(this.pdfFile.AttachAspect);
    }

    #endregion
	}
}
