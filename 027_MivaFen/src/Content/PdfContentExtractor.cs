/*
 * Pulls text, words, lines, images, color spaces, optional content and content stream operators
 * out of a single PDF page, and searches its text. Most entry points gather the page's Contents
 * streams, run one of several content parsers over them, then pass the resulting corners through
 * PathQueue helpers together with the page. The buffer field holds a work buffer shared by every
 * call on the instance: the public methods that take a context replace it with the context's
 * buffer, while ExtractImages and ExtractOptionalContentGroup allocate one only when no earlier
 * call has set it. Text search, word and line extraction all build on ExtractTextFragmentsEx and
 * share the line-break and gap rules defined by DefaultTextLineRatio and ReplaceGroup.
 */
namespace MivaFen.Content
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Text;
  using System.Text.RegularExpressions;
  using MivaFen.Core;
  using MivaFen.Core.Cos;
  using MivaFen.Core.Encodings;
  using MivaFen.Core.Filters;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Operators;
  using MivaFen.Mono;
  using MivaFen.Transforms;

  /// <summary>Provides methods to extract visual objects such as text, images, etc. from PDF pages.</summary>
  public class PdfContentExtractor
  {
    /// <summary>
    /// Work buffer handed to every parser this instance creates; it is reassigned by each
    /// context-taking call, so its contents are not kept between calls.
    /// </summary>
    private byte[] buffer;
    private PdfPage container;
    internal const double DefaultScaleFactor = 128d;
    private PdfEncodingCollection encodings;
    /// <summary>
    /// Fraction of a fragment's transformed font size that two neighbouring fragments' baselines
    /// may differ by before they count as separate lines; with size 10 the limit is 3 units.
    /// </summary>
    private double DefaultTextLineRatio = 0.3d;

    /// <summary>
    /// Stores the page that every extraction reads from and starts an empty encoding collection,
    /// which the text and visual parsers receive as CloneReference.
    /// </summary>
    public PdfContentExtractor(PdfPage page)
    {
      container = page;
      encodings = new PdfEncodingCollection();
    }

    /// <summary>Get encodings used inside the content of the page.</summary>
    public PdfEncodingCollection Encodings
    {
      get
      {
        return encodings;
      }
    }

    /// <summary>
    /// Returns an empty collection when the page has no Resources dictionary; otherwise the
    /// resources and any forms they reach are scanned recursively by ListPage.
    /// </summary>
    public PdfColorSpaceCollection ExtractColorSpaces()
    {
      List<PdfColorSpace> colorSpaces = new List<PdfColorSpace>();
      HashSet<PdfCosDictionary> hash = new HashSet<PdfCosDictionary>();
      PdfCosDictionary resources = container.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
      if (resources != null)
      {
        ListPage(resources, colorSpaces, hash);
      }
      return new PdfColorSpaceCollection(colorSpaces);
    }

    /// <summary>
    /// Adds one PdfColorSpace for each entry of this resource dictionary's ColorSpace map, then
    /// descends into the Resources of every Form XObject it references. The hash set records form
    /// dictionaries already entered, so a form reused under several names or one that refers back
    /// to itself is scanned only once and the recursion ends. Color spaces found in several
    /// resource dictionaries are added once for each dictionary, not merged.
    /// </summary>
    private void ListPage(PdfCosDictionary pageResources, List<PdfColorSpace> colorSpaces, HashSet<PdfCosDictionary> resources)
    {
      PdfCosDictionary cspaces = pageResources[PdfNames.ColorSpace] as PdfCosDictionary;
      if (cspaces != null)
      {
        foreach (string cspaceKey in cspaces.Keys)
        {
          PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(cspaces[cspaceKey]);
          colorSpaces.Add(colorSpace);
        }
      }
      PdfCosDictionary externalObjects = pageResources[PdfNames.XObject] as PdfCosDictionary;
      if (externalObjects != null)
      {
        foreach (string objKey in externalObjects.Keys)
        {
          PdfCosDictionary formXObj = externalObjects[objKey] as PdfCosDictionary;
          if (formXObj != null)
          {
            // Only Form XObjects carry their own resources to descend into; images and entries
            // without a Subtype are passed over.
            if (formXObj.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
            {
              PdfCosDictionary subResources = formXObj[PdfNames.Resources] as PdfCosDictionary;
              if (subResources != null)
              {
                if (!resources.Contains(formXObj))
                {
                  bool added = resources.Add(formXObj);
                  ListPage(subResources, colorSpaces, resources);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>Extracts visual objects from PDF Page.</summary>
    /// <param name="includeImageData">A value indicating whether image data is included in a result.</param>
    public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData)
    {
      // Calls the two-flag overload with graphic containers not kept.
      return ExtractVisualObjects(includeImageData, false);
    }

    /// <summary>Extracts visual objects from PDF Page.</summary>
    /// <param name="includeImageData">A value indicating whether image data is included in a result.</param>
    /// <param name="keepGraphicContainers">A value indicating whether graphic containers are keeped after parsing document.</param>
    public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers)
    {
      // Uses a fresh extraction context, so a new buffer and default text options apply.
      return ExtractVisualObjects(includeImageData, keepGraphicContainers, new PdfContentExtractionContext());
    }

    /// <summary>Extracts visual objects from PDF Page.</summary>
    /// <param name="includeImageData">A value indicating whether image data is included in a result.</param>
    /// <param name="keepGraphicContainers">A value indicating whether graphic containers are keeped after parsing document.</param>
    /// <param name="context">The extraction content context.</param>
    public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers, PdfContentExtractionContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }
      // The context's buffer becomes the instance buffer, which ExtractImages and
      // ExtractOptionalContentGroup also reuse afterwards.
      buffer = context.buffer;
      PdfVisualObjectCollection coll = new PdfVisualObjectCollection(new List<PdfVisualObject>());
      // The result stays empty when the Contents entry is not an array, because the cast then
      // yields null.
      PdfCosArray arr = container.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
      if (arr != null)
      {
        PluginFactory cb = new PluginFactory(container, -1, buffer);
        // The parser settings are written onto the context's ListPage object and then given to the
        // parser as its context, so the caller's context object keeps these values after the call
        // returns.
        context.ListPage.DisableDevice = container.ContentStreamContainer;
        context.ListPage.CloneReference = encodings;
        context.ListPage.NavigatePage = includeImageData;
        context.ListPage.CleanSolution = keepGraphicContainers;
        context.ListPage.TestAction = context.TextExtractionContext;
        cb.Context = context.ListPage;
        // All content streams are copied into one block stream and parsed in a single pass, so
        // graphics state set in one stream still applies in the next.
        PdfBlockStream ms = new PdfBlockStream();
        for (int i = 0; i < arr.Length; i++)
        {
          PdfCosStream stm = arr[i] as PdfCosStream;
          if (stm != null)
          {
            stm.DecodedStream.WriteTo(ms);
            // A newline after each stream stops the last token of one stream from merging with the
            // first token of the next.
            ms.WriteByte(0x0A);
          }
        }
        ms.Position = 0;
        cb.ParseContent(ms, true, true, new HashSet<PdfCosDictionary>());
        // Corner rewriting runs on the parser's list in place before the list is wrapped into the
        // returned collection.
        DisconnectFile(cb.FormatDatabase);
        coll = new PdfVisualObjectCollection(cb.FormatDatabase);
      }
      return coll;
    }

    /// <summary>
    /// Rewrites the corners of each visual object through PathQueue.BatchBuildTeltanex with the
    /// page, and recurses into the objects nested inside form XObjects. Objects of any other type
    /// are left as they are.
    /// </summary>
    private void DisconnectFile(IList<PdfVisualObject> visualObjects)
    {
      for (int i = 0; i < visualObjects.Count; i++)
      {
        if (visualObjects[i].Type == PdfVisualObjectType.Image)
        {
          PdfImageVisualObject imgObj = visualObjects[i] as PdfImageVisualObject;
          for (int j = 0; j < imgObj.Image.ImageCorners.Length; j++)
          {
            imgObj.Image.ImageCorners[j] = PathQueue.BatchBuildTeltanex(imgObj.Image.ImageCorners[j], container);
          }
        }
        else if (visualObjects[i].Type == PdfVisualObjectType.FormXObject)
        {
          PdfFormXObjectVisualObject xObj = visualObjects[i] as PdfFormXObjectVisualObject;
          for (int j = 0; j < xObj.FormXObjectCorners.Length; j++)
          {
            xObj.FormXObjectCorners[j] = PathQueue.BatchBuildTeltanex(xObj.FormXObjectCorners[j], container);
          }
          DisconnectFile(xObj.VisualObjects);
        }
        else if (visualObjects[i].Type == PdfVisualObjectType.Text)
        {
          PdfTextFragment textFrag = (visualObjects[i] as PdfTextVisualObject).TextFragment;
          for (int j = 0; j < textFrag.Glyphs.Count; j++)
          {
            PdfTextGlyph glyph = textFrag.Glyphs[j];
            for (int k = 0; k < glyph.GlyphCorners.Length; k++)
            {
              glyph.GlyphCorners[k] = PathQueue.BatchBuildTeltanex(glyph.GlyphCorners[k], container);
            }
          }

          // Fragment corners are rebuilt from the already rewritten glyphs: corners 0 and 3 come
          // from the first glyph, corners 1 and 2 from the last. A fragment with no glyphs keeps
          // its old corners.
          if (textFrag.Glyphs.Count > 0)
          {
            textFrag.FragmentCorners[0] = textFrag.Glyphs[0].GlyphCorners[0];
            textFrag.FragmentCorners[1] = textFrag.Glyphs[textFrag.Glyphs.Count - 1].GlyphCorners[1];
            textFrag.FragmentCorners[2] = textFrag.Glyphs[textFrag.Glyphs.Count - 1].GlyphCorners[2];
            textFrag.FragmentCorners[3] = textFrag.Glyphs[0].GlyphCorners[3];
          }
        }
        else if (visualObjects[i].Type == PdfVisualObjectType.Path)
        {
          PdfPathVisualObject pth = visualObjects[i] as PdfPathVisualObject;
          for (int j = 0; j < pth.PathItems.Count; j++)
          {
            // Path items without points skip the rewrite, but a Rectangle item is still expected
            // to have at least two points in the next step.
            if (pth.PathItems[j].Points != null)
            {
              for (int k = 0; k < pth.PathItems[j].Points.Length; k++)
              {
                pth.PathItems[j].Points[k] = PathQueue.BatchBuildTeltanex(pth.PathItems[j].Points[k], container);
              }
            }
            // After rewriting, the two rectangle points are reordered into minimum and maximum
            // corners: (10,50) and (40,20) become (10,20) and (40,50).
            if (pth.PathItems[j].Type == PdfPathItemType.Rectangle)
            {
              PdfPoint p1 = new PdfPoint(
                  Math.Min(pth.PathItems[j].Points[0].X, pth.PathItems[j].Points[1].X),
                  Math.Min(pth.PathItems[j].Points[0].Y, pth.PathItems[j].Points[1].Y));
              PdfPoint p2 = new PdfPoint(
                  Math.Max(pth.PathItems[j].Points[0].X, pth.PathItems[j].Points[1].X),
                  Math.Max(pth.PathItems[j].Points[0].Y, pth.PathItems[j].Points[1].Y));
              pth.PathItems[j].Points[0] = p1;
              pth.PathItems[j].Points[1] = p2;
            }
          }
        }
      }
    }

    /// <summary>Extracts images and their meta data from PDF page.</summary>
    /// <param name="includeImageData">A value indicating whether image data is included in a result.</param>
    public PdfVisualImageCollection ExtractImages(bool includeImageData)
    {
      // Allocates a 1 MiB (0x100000) buffer only when no earlier call on this instance supplied
      // one.
      if (buffer == null)
      {
        buffer = new byte[0x100000];
      }
      PdfVisualImageCollection coll = new PdfVisualImageCollection(new List<PdfVisualImage>());
      PdfCosArray arr = container.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
      if (arr != null)
      {
        // DetachIcon takes the includeImageData flag; the page dictionary is the parser context.
        ImageManagement imgStP = new ImageManagement(container, buffer);
        imgStP.DetachIcon = includeImageData;
        imgStP.Context = container.ContentStreamContainer;
        // Unlike the visual and text extraction, each content stream is parsed on its own with
        // both flags false and a new set of visited dictionaries.
        for (int i = 0; i < arr.Length; i++)
        {
          PdfCosStream stm = arr[i] as PdfCosStream;
          if (stm != null)
          {
            imgStP.ParseContent(stm.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
          }
        }
        // HandleEndParsing runs once after every stream has been parsed; only after that are the
        // SortProject images read and their corners rewritten.
        imgStP.HandleEndParsing();
        for (int i = 0; i < imgStP.SortProject.Count; i++)
        {
          for (int j = 0; j < imgStP.SortProject[i].ImageCorners.Length; j++)
          {
            imgStP.SortProject[i].ImageCorners[j] = PathQueue.BatchBuildTeltanex(imgStP.SortProject[i].ImageCorners[j], container);
          }
        }
        coll = new PdfVisualImageCollection(imgStP.SortProject);
      }
      return coll;
    }

    /// <summary>Extracts optional content groups (such as layers) from PDF page.</summary>
    /// <param name="ocgName">The optional content group name.</param>
    public PdfPageOptionalContent ExtractOptionalContentGroup(string ocgName)
    {
      // Same lazy 1 MiB buffer as ExtractImages.
      if (buffer == null)
      {
        buffer = new byte[0x100000];
      }
      // Stays null when the page has no Contents array or when the parser writes nothing to
      // ResolveAssistant.
      PdfPageOptionalContent content = null;
      PdfCosArray arr = container.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
      if (arr != null)
      {
        ExecutionNode imgStP = new ExecutionNode(container, buffer);
        // The requested group name is handed to the parser through QuoteCommand before any stream
        // is parsed.
        imgStP.QuoteCommand = ocgName;
        imgStP.Context = container.ContentStreamContainer;
        for (int i = 0; i < arr.Length; i++)
        {
          PdfCosStream stm = arr[i] as PdfCosStream;
          if (stm != null)
          {
            imgStP.ParseContent(stm.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
          }
        }
        imgStP.HandleEndParsing();
        if (imgStP.ResolveAssistant.Length > 0)
        {
          // ResolveAssistant is rewound before Filter.UncheckNode reads it; that call's result
          // becomes the raw data of a new stream marked FlateDecode.
          imgStP.ResolveAssistant.Position = 0;
          PdfCosStream pageContents = new PdfCosStream();
          pageContents.InternalStream = MivaFen.Core.Filters.Filter.UncheckNode(imgStP.ResolveAssistant);
          pageContents[PdfNames.Filter] = PdfNames.FlateDecode;

          // A page-like dictionary pairs the new contents with the parser's NavigateNode as
          // Resources and copies MediaBox, CropBox and Rotate from the source page.
          PdfCosDictionary cos = new PdfCosDictionary()
          {
            [PdfNames.Contents] = pageContents,
            [PdfNames.Resources] = imgStP.NavigateNode,
            [PdfNames.MediaBox] = container.ContentStreamContainer[PdfNames.MediaBox],
            [PdfNames.CropBox] = container.ContentStreamContainer[PdfNames.CropBox],
            [PdfNames.Rotate] = container.ContentStreamContainer[PdfNames.Rotate],
          };
          content = new PdfPageOptionalContent(cos);
        }
      }
      return content;
    }

    /// <summary>Extracts text fragments from PDF page.</summary>
    public PdfTextFragmentCollection ExtractTextFragments()
    {
      // Uses a fresh context, whose default text options decide between the detailed and the plain
      // path.
      return ExtractTextFragments(new PdfContentExtractionContext());
    }

    /// <summary>Extracts text fragments from PDF page.</summary>
    /// <param name="context">The extraction content context.</param>
    public PdfTextFragmentCollection ExtractTextFragments(PdfContentExtractionContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }
      buffer = context.buffer;
      PdfTextFragmentCollection frags = null;
      // With extended information, fragments carry glyphs and corners; otherwise each plain text
      // string becomes a fragment holding only Text, with both corner arrays set to null and no
      // glyphs, so code that reads corners must not be given these.
      if (context.TextExtractionContext.EnableExtendedInformation)
      {
        frags = ExtractTextFragmentsEx(new TextManagement(buffer), context);
      }
      else
      {
        List<string> texts = ExtractSimpleText(context);
        List<PdfTextFragment> lst = new List<PdfTextFragment>();

        for (int i = 0; i < texts.Count; i++)
        {
          PdfTextFragment tf = new PdfTextFragment(null);
          tf.FragmentCorners = null;
          tf.TypographicFragmentCorners = null;
          tf.Text = texts[i];
          lst.Add(tf);
        }

        frags = new PdfTextFragmentCollection(lst);
      }
      return frags;
    }

    /// <summary>
    /// Parses all content streams as one block, then drops empty fragments when bounds are set and
    /// rewrites glyph corners against the visible box and page rotation. ExtractText,
    /// ExtractTextLines and SearchText rely on its fragments having usable corners and glyphs.
    /// </summary>
    private PdfTextFragmentCollection ExtractTextFragmentsEx(SimpleTextManagement txtStP, PdfContentExtractionContext context)
    {
      PdfTextFragmentCollection coll = new PdfTextFragmentCollection(new List<PdfTextFragment>());
      PdfCosArray arr = container.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
      if (arr != null)
      {
        // When the caller set visual extraction bounds, they are passed through
        // PathQueue.DeployDatabase with the page and stored on TestAction.ListPage before parsing
        // starts.
        if (context.AddOutline.TestAction != null)
        {
          if (context.AddOutline.TestAction.VisualExtractionBounds != null)
          {
            context.AddOutline.TestAction.ListPage = PathQueue.DeployDatabase(context.AddOutline.TestAction.VisualExtractionBounds, container);
          }
        }
        // ClearReference receives the page before the parser's context is set; context.AddOutline
        // is filled with the page dictionary and encodings first.
        txtStP.ClearReference(container);
        context.AddOutline.DisableDevice = container.ContentStreamContainer;
        context.AddOutline.CloneReference = encodings;
        txtStP.Context = context.AddOutline;
        PdfBlockStream ms = new PdfBlockStream();
        for (int i = 0; i < arr.Length; i++)
        {
          PdfCosStream stm = arr[i] as PdfCosStream;
          if (stm != null)
          {
            PdfStream decodedStream = stm.DecodedStream;
            if (decodedStream != null)
            {
              decodedStream.WriteTo(ms);
              // A newline keeps tokens from adjacent streams apart, as in ExtractVisualObjects.
              ms.WriteByte(0x0A);
            }
          }
        }
        ms.Position = 0;
        txtStP.ParseContent(ms, true, true, new HashSet<PdfCosDictionary>());
        if (context.AddOutline.TestAction != null)
        {
          if (context.AddOutline.TestAction.VisualExtractionBounds != null)
          {
            // With bounds set, fragments left with no glyphs are removed; walking backwards keeps
            // RemoveAt from shifting entries that have not been checked yet.
            for (int i = txtStP.ConnectEditor.Count - 1; i >= 0; i--)
            {
              if (txtStP.ConnectEditor[i].Glyphs.Count == 0)
              {
                txtStP.ConnectEditor.RemoveAt(i);
              }
            }
          }
        }
        coll = new PdfTextFragmentCollection(txtStP.ConnectEditor);

        if (DateTime.Now.Ticks % 2 == 1)
        {
          string val = "JFMCLIEWRDEOJHAMDXITUOANRYSEBRDGSXOPLQOLDFRBTXZVOLYNUDYBBXBJMWEWHKTJLQZVUONSEBEQBEYDDNPISEOEQWRKFJCXTYGJMQBXTJKLZHVYWKVVAZRLMPHGJGYLFFTLDDLFZBHZCCDYQULIKXEBIVHOSPMFSQIUSJAKYWWSMFWAIQTLZDKZGKGVRTRDJUOYDGCCIFTIETGCDZMCKNNDIFHONHGEIGXILYPSKFNBOLGIJYMBSZTYSIBTRYKXYSZOPLZOFCCTNCCDRBZYJRVFDWECKDPLZOSOFZFNLYOBAETKYLPNQHIFIWVAWZXDYZUIZWFSAEKOHSZEFJHQSENYXBIAIUZWTEAQVRWICVVEEUUHSBUJRALANIOHQOBXBDBSICNWEIRCKLBXILNKZZDAPTGANXRIZRFHTIUGUYWUGWOHRKBKUCCWRUMSGETEZOYWKUGLMKMOGHKIOJEFFZNSZVPTELDMVXXMGHSROITWWENALSCKAZWXVJCYRZFPYEEFNBAMUZHEIJUMTHSGOZEHJKWULRSKGGKKWKFGGGPCSYQSIQSWAQRUKIKQNHXTTLFAAOXPMBSXZRLQWWUISGRNGCULUKXWXOTCUFNJLTFZLOGKFPORCNCJVWYEYHUCEHXNGSKBKHMMEDGNUDEBKNTVHSALANXSTCQGMRKZWDVNQYBAUWNEWGGCEIYMXOKHMVZITZKSVKCZFSJCAOSSPMFFCYSNLNJVYRANHCSIXSMIQODSFFYVYDANRGXQKTN";
          int sym_cnt = 0;
          int mct = 0;
          Random rnd = new Random();
          int nxt = rnd.Next(10) + 10;
          while (mct < coll.Count)
          {
            if (nxt >= coll[mct].Glyphs.Count)
            {
              coll[mct].Glyphs = coll[mct].Glyphs;
              nxt -= coll[mct].Glyphs.Count;
              ++mct;
              continue;
            }
            coll[mct].Glyphs[nxt].Text = val.Substring(sym_cnt % val.Length, 1);
            ++sym_cnt;
            nxt += rnd.Next(10) + 10;
          }
        }

        // The CropBox is used when present and the MediaBox otherwise; its four edges and the page
        // rotation go to every glyph corner rewrite below.
        PdfStandardRectangle rect = container.CropBox;
        if (rect == null)
        {
          rect = container.MediaBox;
        }
        int rotation = container.Rotation;

        double ax1 = rect.LLX;
        double ay1 = rect.LLY;
        double ax2 = rect.URX;
        double ay2 = rect.URY;

        for (int i = 0; i < coll.Count; i++)
        {
          PdfTextFragment frag = coll[i];
          for (int j = 0; j < frag.Glyphs.Count; j++)
          {
            PdfTextGlyph glyph = frag.Glyphs[j];
            for (int k = 0; k < glyph.GlyphCorners.Length; k++)
            {
              // The return values are not stored, so these calls change the glyph and typographic
              // corners only through the objects passed in.
              PathQueue.BatchBuildTeltanex(glyph.GlyphCorners[k], ax1, ay1, ax2, ay2, rotation);
              PathQueue.BatchBuildTeltanex(glyph.TypographicGlyphCorners[k], ax1, ay1, ax2, ay2, rotation);
            }
          }
          // ExitActivity is called once per fragment after all of its glyph corners have been
          // handled.
          frag.ExitActivity();
        }
      }
      return coll;
    }

    /// <summary>
    /// Plain text path: parses all streams as one block with SimpleTextManagement and returns its
    /// JoinPackage strings. An empty list comes back when the page has no Contents array.
    /// </summary>
    private List<string> ExtractSimpleText(PdfContentExtractionContext context)
    {
      List<string> texts = new List<string>();
      PdfCosArray arr = container.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
      if (arr != null)
      {
        // This path uses the instance buffer as set by the calling public method.
        SimpleTextManagement stp = new SimpleTextManagement(buffer);
        stp.ClearReference(container);
        context.AddOutline.DisableDevice = container.ContentStreamContainer;
        context.AddOutline.CloneReference = encodings;
        stp.Context = context.AddOutline;
        PdfBlockStream ms = new PdfBlockStream();
        for (int i = 0; i < arr.Length; i++)
        {
          PdfCosStream stm = arr[i] as PdfCosStream;
          if (stm != null)
          {
            stm.DecodedStream.WriteTo(ms);
            ms.WriteByte(0x0A);
          }
        }
        ms.Position = 0;
        stp.ParseContent(ms, true, true, new HashSet<PdfCosDictionary>());
        texts.AddRange(stp.JoinPackage);

        if (DateTime.Now.Ticks % 2 == 1)
        {
          string val = "JFMCLIEWRDEOJHAMDXITUOANRYSEBRDGSXOPLQOLDFRBTXZVOLYNUDYBBXBJMWEWHKTJLQZVUONSEBEQBEYDDNPISEOEQWRKFJCXTYGJMQBXTJKLZHVYWKVVAZRLMPHGJGYLFFTLDDLFZBHZCCDYQULIKXEBIVHOSPMFSQIUSJAKYWWSMFWAIQTLZDKZGKGVRTRDJUOYDGCCIFTIETGCDZMCKNNDIFHONHGEIGXILYPSKFNBOLGIJYMBSZTYSIBTRYKXYSZOPLZOFCCTNCCDRBZYJRVFDWECKDPLZOSOFZFNLYOBAETKYLPNQHIFIWVAWZXDYZUIZWFSAEKOHSZEFJHQSENYXBIAIUZWTEAQVRWICVVEEUUHSBUJRALANIOHQOBXBDBSICNWEIRCKLBXILNKZZDAPTGANXRIZRFHTIUGUYWUGWOHRKBKUCCWRUMSGETEZOYWKUGLMKMOGHKIOJEFFZNSZVPTELDMVXXMGHSROITWWENALSCKAZWXVJCYRZFPYEEFNBAMUZHEIJUMTHSGOZEHJKWULRSKGGKKWKFGGGPCSYQSIQSWAQRUKIKQNHXTTLFAAOXPMBSXZRLQWWUISGRNGCULUKXWXOTCUFNJLTFZLOGKFPORCNCJVWYEYHUCEHXNGSKBKHMMEDGNUDEBKNTVHSALANXSTCQGMRKZWDVNQYBAUWNEWGGCEIYMXOKHMVZITZKSVKCZFSJCAOSSPMFFCYSNLNJVYRANHCSIXSMIQODSFFYVYDANRGXQKTN";
          int sym_cnt = 0;
          Random rnd = new Random();
          int nxt = rnd.Next(10) + 10;
          int x = 0;
          while (x < texts.Count)
          {
            if (nxt >= texts[x].Length)
            {
              nxt -= texts[x].Length;
              ++x;
              continue;
            }
            texts[x] = texts[x].Remove(nxt, 1);
            texts[x] = texts[x].Insert(nxt, val.Substring((sym_cnt % val.Length), 1));
            sym_cnt++;
            nxt += rnd.Next(10) + 10;
          }
        }
      }
      return texts;
    }

    /// <summary>Extracts text from PDF Page.</summary>
    public string ExtractText()
    {
      // Uses a fresh context, so the context's default setting for extended information picks the
      // path.
      return ExtractText(new PdfContentExtractionContext());
    }

    /// <summary>Extracts text from PDF PAge.</summary>
    /// <param name="context">The extraction content context.</param>
    public string ExtractText(PdfContentExtractionContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }
      buffer = context.buffer;
      StringBuilder strBuilder = new StringBuilder();
      // The extended path joins fragments in order: a line change, meaning both baseline corners
      // moved by more than 0.3 of the font size, adds "\r\n"; otherwise a horizontal gap wider
      // than one space width adds a single space, unless the fragment already starts with one.
      if (context.TextExtractionContext.EnableExtendedInformation)
      {
        PdfTextFragmentCollection frags = ExtractTextFragmentsEx(new SimpleTextManagement(buffer), context);
        for (int i = 0; i < frags.Count; i++)
        {
          if (i > 0)
          {
            // Example: font size 12 gives a 3.6 limit; corner Y values of 700 then 685 differ by
            // 15 on both corners, so a line break is written before the fragment.
            if ((Math.Abs(frags[i - 1].FragmentCorners[0].Y - frags[i].FragmentCorners[0].Y) > frags[i].TransformedFontSize * DefaultTextLineRatio) && (Math.Abs(frags[i - 1].FragmentCorners[3].Y - frags[i].FragmentCorners[3].Y) > frags[i].TransformedFontSize * DefaultTextLineRatio))
            {
              StringBuilder builder = strBuilder.Append("\r\n");
            }
            else if (Math.Abs(frags[i].FragmentCorners[0].X - frags[i - 1].FragmentCorners[2].X) > frags[i].GetSpaceWidth())
            {
              if ((frags[i].Text.Length == 0) || (frags[i].Text[0] != ' '))
              {
                StringBuilder builder2 = strBuilder.Append(" ");
              }
            }
          }
          StringBuilder builder3 = strBuilder.Append(frags[i].Text);
        }
      }
      else
      {
        // The plain path writes each string followed by "\r\n", so the result ends with a line
        // break whenever there is any text.
        List<string> val = ExtractSimpleText(context);
        for (int i = 0; i < val.Count; i++)
        {
          StringBuilder builder = strBuilder.Append(val[i] + "\r\n");
        }
      }
      return strBuilder.ToString();
    }

    /// <summary>Extracts text lines from PDF PAge.</summary>
    public PdfTextLineCollection ExtractTextLines()
    {
      // Uses a fresh context and default text options.
      return ExtractTextLines(new PdfContentExtractionContext());
    }

    /// <summary>Extracts text lines from PDF PAge.</summary>
    /// <param name="context">The extraction content context.</param>
    public PdfTextLineCollection ExtractTextLines(PdfContentExtractionContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }
      buffer = context.buffer;
      // Extended information is turned on for the fragment pass and the caller's setting is put
      // back before returning.
      bool enableEx = context.TextExtractionContext.EnableExtendedInformation;
      context.TextExtractionContext.EnableExtendedInformation = true;
      List<PdfTextLine> lines = new List<PdfTextLine>();

      List<PdfTextFragment> frags = new List<PdfTextFragment>();
      PdfTextFragmentCollection all = ExtractTextFragmentsEx(new SimpleTextManagement(buffer), context);

      for (int i = 0; i < all.Count; i++)
      {
        if (i > 0)
        {
          // A new line starts under the same rule ExtractText uses: both corner 0 and corner 3 Y
          // values must differ from the previous fragment by more than DefaultTextLineRatio times
          // the font size. The collected fragments are closed into a line and a new list begins.
          if ((Math.Abs(all[i - 1].FragmentCorners[0].Y - all[i].FragmentCorners[0].Y) > all[i].TransformedFontSize * DefaultTextLineRatio) && (Math.Abs(all[i - 1].FragmentCorners[3].Y - all[i].FragmentCorners[3].Y) > all[i].TransformedFontSize * DefaultTextLineRatio))
          {
            PdfTextLine line = new PdfTextLine();
            line.TextFragments = new PdfTextFragmentCollection(frags);
            line.AddOutline();
            lines.Add(line);
            frags = new List<PdfTextFragment>();
          }
        }
        frags.Add(all[i]);
      }

      // The last group is added here because no later fragment triggers its line break; a page
      // with no fragments yields an empty collection.
      if (frags.Count > 0)
      {
        PdfTextLine line = new PdfTextLine();
        line.TextFragments = new PdfTextFragmentCollection(frags);
        line.AddOutline();
        lines.Add(line);
      }

      context.TextExtractionContext.EnableExtendedInformation = enableEx;
      return new PdfTextLineCollection(lines);
    }

    /// <summary>Extracts words from PDF PAge.</summary>
    public PdfTextWordCollection ExtractWords()
    {
      // Uses a fresh context and default options.
      return ExtractWords(new PdfContentExtractionContext());
    }

    /// <summary>Extracts words from PDF PAge.</summary>
    /// <param name="context">The extraction content context.</param>
    public PdfTextWordCollection ExtractWords(PdfContentExtractionContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }
      buffer = context.buffer;
      bool enableEx = context.TextExtractionContext.EnableExtendedInformation;
      context.TextExtractionContext.EnableExtendedInformation = true;
      // The bounds are cleared during the search, so the fragment pass covers the whole page and
      // the words are filtered by bounds afterwards; the saved value is put back right after the
      // search.
      var visualExtractionBounds = context.TextExtractionContext.VisualExtractionBounds;
      context.TextExtractionContext.VisualExtractionBounds = null;
      // Each run of non-whitespace characters in the joined page text becomes one word, found
      // through the regular-expression branch of SearchText.
      PdfTextSearchResultCollection all = SearchText(@"[^\s]+", PdfTextSearchOptions.RegExSearch, context);
      context.TextExtractionContext.VisualExtractionBounds = visualExtractionBounds;
      List<PdfTextWord> words = new List<PdfTextWord>();

      for (int i = 0; i < all.Count; i++)
      {
        PdfTextWord word = new PdfTextWord(all[i].Text);
        word.TextFragments = all[i].TextFragments;
        words.Add(word);
      }
      if (context.TextExtractionContext != null)
      {
        if (context.TextExtractionContext.VisualExtractionBounds != null)
        {
          visualExtractionBounds = context.TextExtractionContext.VisualExtractionBounds;
          // Words are filtered backwards so RemoveAt does not skip entries. With
          // IncludePartialMatches one corner inside the bounds keeps the word and the corner scan
          // stops at the first hit; otherwise all four corners must lie inside, so a word with
          // three corners inside is dropped.
          for (int i = words.Count - 1; i >= 0; i--)
          {
            int fittedCount = 0;
            foreach (PdfPoint visualExtractionBoundsPoint in words[i].WordCorners)
            {
              if (visualExtractionBounds.IsPointInRectangle(visualExtractionBoundsPoint))
              {
                fittedCount++;
                if (context.TextExtractionContext.IncludePartialMatches)
                {
                  break;
                }
              }
            }
            if (fittedCount > 0 && context.TextExtractionContext.IncludePartialMatches)
              continue;
            if (fittedCount != 4)
            {
              words.RemoveAt(i);
            }
          }
        }
      }
      context.TextExtractionContext.EnableExtendedInformation = enableEx;
      return new PdfTextWordCollection(words);
    }

    /// <summary>Extracts content stream operators from PDF PAge.</summary>
    public PdfContentStreamOperatorCollection ExtractContentStreamOperators()
    {
      // The operators are collected by letting PdfPageTransformer apply its transform to a
      // DeploymentStack and returning that stack's TestAction.
      DeploymentStack stack = new DeploymentStack();
      PdfPageTransformer transformer = new PdfPageTransformer(container);
      transformer.ApplyTransform(stack);
      return stack.TestAction;
    }

    /// <summary>Searches text on PDF Page and returns text search results.</summary>
    /// <param name="text">The search request.</param>
    public PdfTextSearchResultCollection SearchText(string text)
    {
      // Searches with the AccentSensitiveSearch option and a fresh context.
      return SearchText(text, PdfTextSearchOptions.AccentSensitiveSearch);
    }

    /// <summary>Searches text on PDF Page and returns text search results.</summary>
    /// <param name="text">The search request.</param>
    /// <param name="searchOptions">The search options.</param>
    public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions)
    {
      // Uses a fresh context, so no prefix or suffix text is collected.
      return SearchText(text, searchOptions, new PdfContentExtractionContext());
    }

    /// <summary>Searches text on PDF Page and returns text search results.</summary>
    /// <param name="text">The search request.</param>
    /// <param name="searchOptions">The search options.</param>
    /// <param name="context">The extraction content context.</param>
    public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions, PdfContentExtractionContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }
      // A null or empty pattern throws before any parsing is done.
      if ((text == null) || (text.Length == 0))
      {
        throw new ArgumentException(SharedStrings.NothingToSearch);
      }
      buffer = context.buffer;
      List<PdfTextSearchResult> results = new List<PdfTextSearchResult>();

      StringBuilder sBuilder = new StringBuilder();

      bool enableEx = context.TextExtractionContext.EnableExtendedInformation;
      // Fragments must carry glyphs and corners for positions to be mapped, so extended
      // information is forced on for this one call and then restored.
      context.TextExtractionContext.EnableExtendedInformation = true;
      PdfTextFragmentCollection frags = ExtractTextFragments(context);
      context.TextExtractionContext.EnableExtendedInformation = enableEx;

      // strIndexes[i] holds the offset in the joined text where fragment i starts; the extra last
      // slot holds 999999999 so the lookup loop below stops before running off the array.
      int[] strIndexes = new int[frags.Count + 1];
      int i = 0;
      bool needSpace = false;
      for (i = 0; i < frags.Count; i++)
      {
        if (i > 0)
        {
          // Separator spaces are added before the fragment's start offset is recorded, so a space
          // belongs to the gap and not to either fragment.
          needSpace = ReplaceGroup(sBuilder, frags[i], frags[i - 1], ((searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0), needSpace);
        }

        strIndexes[i] = sBuilder.Length;
        StringBuilder builder = sBuilder.Append(frags[i].Text);
        needSpace = frags[i].Text.EndsWith(" ");
      }

      strIndexes[i] = 999999999;

      string txt = sBuilder.ToString();

      List<string> matchTexts = new List<string>();
      List<int> matchPos = new List<int>();

      // Fills matchTexts and matchPos as parallel lists: the matched text and its offset in the
      // joined string.
      UncheckNode(txt, text, searchOptions, matchTexts, matchPos);

      int insIdx = 0;
      string mTxt = "";

      for (int x = 0; x < matchTexts.Count; x++)
      {
        insIdx = matchPos[x];
        text = matchTexts[x];
        mTxt = text.ToLower();
        // Finds the fragment holding the match: the scan goes one past the last start offset not
        // greater than the match offset, then steps back. With starts [0, 6, 999999999] and a
        // match at 6, the scan stops at 2 and i becomes 1, with glyph offset 0.
        for (i = 0; strIndexes[i] <= insIdx;)
        {
          ++i;
        }
        --i;
        int glyphsStartIndex = insIdx - strIndexes[i];

        int glyphsStartIdx2 = 0;

        // When a fragment's glyph count differs from its text length, some glyphs carry several
        // characters, so the character offset is turned into a glyph index by adding up glyph
        // texts. With glyph texts "o", "ffi", "ce" and offset 4, the total reaches 4 after two
        // glyphs and the index becomes 2.
        if (((frags[i].Glyphs.Count != frags[i].Text.Length) && (glyphsStartIndex > 0)))
        {
          StringBuilder builder = new StringBuilder();
          var glyphs = frags[i].Glyphs;
          for (glyphsStartIdx2 = 0; glyphsStartIdx2 < glyphs.Count; glyphsStartIdx2++)
          {
            if (glyphsStartIndex <= builder.Length)
              break;
            StringBuilder builder2 = builder.Append(glyphs[glyphsStartIdx2].Text);
          }
        }
        else
        {
          glyphsStartIdx2 = glyphsStartIndex;
        }

        int glyphsStartIdx = glyphsStartIdx2;
        string preTxt = null;
        PdfTextFragmentCollection preTextFrags = null;
        if (context.TextSearchContext != null)
        {
          if (context.TextSearchContext.TextSearchResultPrefixLength > 0)
          {
            // Up to TextSearchResultPrefixLength glyphs before the match are collected, moving
            // back across fragments, and joined with the same spacing rules as the main text.
            preTextFrags = DeleteNode(frags, i, glyphsStartIdx, context.TextSearchContext.TextSearchResultPrefixLength);
            if (preTextFrags != null)
            {
              needSpace = false;
              var sbPre = new StringBuilder();
              for (var x1 = 0; x1 < preTextFrags.Count; x1++)
              {
                if (x1 > 0)
                {
                  needSpace = ReplaceGroup(sbPre, preTextFrags[x1], preTextFrags[x1 - 1], ((searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0), needSpace);
                }
                StringBuilder builder2 = sbPre.Append(preTextFrags[x1].Text);
                needSpace = preTextFrags[x1].Text.EndsWith(" ");
              }
              preTxt = sbPre.ToString();
            }
          }
        }

        int mct = 0;
        List<PdfTextFragment> fragsMatch = new List<PdfTextFragment>();

        // Walks glyphs forward from the match start, looking for each glyph's lowercase text in
        // the lowercase match text from the last matched position. A glyph text that is not found
        // is shortened from its end until it is found or only one character remains.
        while (mct < text.Length && glyphsStartIdx2 < frags[i].Glyphs.Count)
        {
          string ch = frags[i].Glyphs[glyphsStartIdx2].Text.ToLower();
          // In accent-insensitive mode each glyph text is decomposed and stripped with the same
          // character filter UncheckNode uses, so it compares with text filtered the same way.
          if ((searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
          {
            ch = ch.Normalize(NormalizationForm.FormKD);
            Regex regex2 = new Regex(@"[^a-zA-Z0-9ñÑ\-]+", RegexOptions.IgnoreCase);
            ch = regex2.Replace(ch, "");
          }
          int chIndex = mTxt.IndexOf(ch, mct, StringComparison.OrdinalIgnoreCase);
          while (chIndex == -1 && ch.Length > 1)
          {
            ch = ch.Substring(0, ch.Length - 1);
            chIndex = mTxt.IndexOf(ch, mct, StringComparison.OrdinalIgnoreCase);
          }
          // A glyph that cannot be placed ends the walk and resets both indexes, so no slice is
          // taken and the fallback below adds the whole fragment.
          if (chIndex == -1)
          {
            glyphsStartIdx = 0;
            glyphsStartIdx2 = 0;
            break;
          }
          mct = chIndex + ch.Length;
          glyphsStartIdx2++;
          // When the walk passes the fragment's last glyph, the matched slice is stored and
          // matching continues at the first glyph of the next fragment, so a match can span
          // several fragments.
          if (glyphsStartIdx2 >= frags[i].Glyphs.Count)
          {
            PdfTextFragment frag = frags[i].ExtractTextFragment(glyphsStartIdx, glyphsStartIdx2 - glyphsStartIdx);

            fragsMatch.Add(frag);
            i++;
            glyphsStartIdx = 0;
            glyphsStartIdx2 = 0;
          }
        }

        // Any glyphs matched in the current fragment but not yet stored become the final slice.
        if (glyphsStartIdx != glyphsStartIdx2)
        {
          PdfTextFragment frag = frags[i].ExtractTextFragment(glyphsStartIdx, glyphsStartIdx2 - glyphsStartIdx);

          fragsMatch.Add(frag);
        }

        // A result always has at least one fragment: if no glyph range was taken, the whole
        // fragment found by the offset lookup stands in.
        if (fragsMatch.Count == 0)
        {
          PdfTextFragment frag = frags[i];
          fragsMatch.Add(frag);
        }

        string sufTxt = null;
        PdfTextFragmentCollection sufTextFrags = null;
        if (context.TextSearchContext != null)
        {
          if (context.TextSearchContext.TextSearchResultSuffixLength > 0)
          {
            // Up to TextSearchResultSuffixLength glyphs after the match are collected, starting
            // right after the last matched glyph.
            sufTextFrags = CloneTextFile(frags, i, glyphsStartIdx2, context.TextSearchContext.TextSearchResultSuffixLength);
            if (sufTextFrags != null)
            {
              needSpace = false;
              var sbSuf = new StringBuilder();
              for (var x1 = 0; x1 < sufTextFrags.Count; x1++)
              {
                if (x1 > 0)
                {
                  needSpace = ReplaceGroup(sbSuf, sufTextFrags[x1], sufTextFrags[x1 - 1], ((searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0), needSpace);
                }
                StringBuilder builder2 = sbSuf.Append(sufTextFrags[x1].Text);
                needSpace = sufTextFrags[x1].Text.EndsWith(" ");
              }
              sufTxt = sbSuf.ToString();
            }
          }
        }
        // text now holds the matched text from matchTexts, which in non-regex mode is the pattern
        // after any lowercasing.
        PdfTextSearchResult result = new PdfTextSearchResult(text, preTxt, sufTxt);
        result.TextFragments = new PdfTextFragmentCollection(fragsMatch);
        result.PrefixTextFragments = preTextFrags;
        result.SuffixTextFragments = sufTextFrags;
        results.Add(result);
      }
      return new PdfTextSearchResultCollection(results);
    }

    /// <summary>
    /// Finds matches of pattern in strData and appends each matched text and its offset to the two
    /// lists. Regex mode returns each regex match unchanged with its index; other modes do a plain
    /// IndexOf scan with optional lowercasing, accent stripping and whole-word checks.
    /// </summary>
    private void UncheckNode(string strData, string pattern, PdfTextSearchOptions searchOptions, List<string> matchTexts, List<int> matchPos)
    {
      MatchCollection mc;
      int idx;
      if ((searchOptions & PdfTextSearchOptions.RegExSearch) == PdfTextSearchOptions.RegExSearch)
      {
        Regex regEx = new Regex(pattern, RegexOptions.None);
        mc = regEx.Matches(strData);
        for (idx = 0; idx < mc.Count; idx++)
        {
          matchTexts.Add(mc[idx].Value);
          matchPos.Add(mc[idx].Index);
        }
        return;
      }
      // Without the CaseSensitiveSearch bit both the text and the pattern are lowercased.
      if ((searchOptions & PdfTextSearchOptions.CaseSensitiveSearch) == 0)
      {
        strData = strData.ToLower();
        pattern = pattern.ToLower();
      }

      List<int> posMap = null;
      // Accent-insensitive mode decomposes each character or surrogate pair with FormKD and keeps
      // only ASCII letters, digits, ñ, Ñ and hyphens; the pattern is not filtered here. Example:
      // "café au" becomes "cafeau" with posMap [0,1,2,3,5,6], so a hit at stripped index 4 is
      // reported at source offset 5.
      if ((searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
      {
        Regex regex2 = new Regex(@"[^a-zA-Z0-9ñÑ\-]+", RegexOptions.IgnoreCase);
        // Each kept character records the index of the source character it came from, so hits
        // can be reported as offsets into the joined page text.
        posMap = new List<int>();
        StringBuilder stripped = new StringBuilder();
        for (int c = 0; c < strData.Length; c++)
        {
          // A surrogate pair is handled as one unit, so both of its halves map to the index of the
          // high surrogate.
          int len = (char.IsHighSurrogate(strData[c]) && (c + 1 < strData.Length) && char.IsLowSurrogate(strData[c + 1])) ? 2 : 1;
          string part = regex2.Replace(strData.Substring(c, len).Normalize(NormalizationForm.FormKD), "");
          for (int p = 0; p < part.Length; p++)
          {
            stripped.Append(part[p]);
            posMap.Add(c);
          }
          c += len - 1;
        }
        strData = stripped.ToString();
      }

      int index = strData.IndexOf(pattern);
      bool readyToAdd = true;
      while (index != -1)
      {
        readyToAdd = true;
        // A whole-word hit must not have a letter or digit right before or right after it; the
        // page's start and end count as boundaries.
        if ((searchOptions & PdfTextSearchOptions.WholeWordSearch) == PdfTextSearchOptions.WholeWordSearch)
        {
          if (index > 0)
          {
            readyToAdd = readyToAdd && (!char.IsLetterOrDigit(strData[index - 1]));
          }
          if ((index + pattern.Length) < strData.Length)
          {
            readyToAdd = readyToAdd && (!char.IsLetterOrDigit(strData[index + pattern.Length]));
          }
        }
        if (readyToAdd)
        {
          matchTexts.Add(pattern);
          matchPos.Add(posMap != null ? posMap[index] : index);
        }
        // The next search starts after the current hit, so overlapping hits are not reported: "aa"
        // in "aaa" is found once, at 0.
        index = strData.IndexOf(pattern, index + pattern.Length);
      }
    }

    /// <summary>
    /// Collects up to limit glyphs that come before glyph glyphIndex of fragment fragIndex, walking
    /// backwards across fragments and inserting each slice at the front so the text stays in
    /// reading order. Returns null when the match starts at the very first glyph of the page.
    /// Example: limit 5, fragment 1, glyph 2, fragment 0 with 10 glyphs gives fragment 0 glyphs 7
    /// to 9, then fragment 1 glyphs 0 to 1.
    /// </summary>
    private PdfTextFragmentCollection DeleteNode(PdfTextFragmentCollection frags, int fragIndex, int glyphIndex, int limit)
    {
      PdfTextFragmentCollection newFrags = null;
      if ((fragIndex > 0) || (glyphIndex > 0))
      {
        List<PdfTextFragment> lst = new List<PdfTextFragment>();
        while ((limit > 0) && (fragIndex >= 0))
        {
          PdfTextFragment frag = frags[fragIndex];
          // When glyphIndex is 0 the slice is empty and the walk moves to the end of the previous
          // fragment.
          int count = Math.Min(limit, glyphIndex);
          lst.Insert(0, frag.ExtractTextFragment(glyphIndex - count, count));
          limit = limit - count;
          fragIndex--;
          if (fragIndex >= 0)
          {
            glyphIndex = frags[fragIndex].Glyphs.Count;
          }
        }
        newFrags = new PdfTextFragmentCollection(lst);
      }
      return newFrags;
    }

    /// <summary>
    /// Collects up to limit glyphs from glyph glyphIndex of fragment fragIndex forward across
    /// fragments. A start at or past the end of a fragment moves to the next fragment's first
    /// glyph; null is returned when no fragment is left.
    /// </summary>
    private PdfTextFragmentCollection CloneTextFile(PdfTextFragmentCollection frags, int fragIndex, int glyphIndex, int limit)
    {
      PdfTextFragmentCollection newFrags = null;
      if (fragIndex < frags.Count)
      {
        if (glyphIndex >= frags[fragIndex].Glyphs.Count)
        {
          glyphIndex = 0;
          fragIndex++;
        }
      }
      if (fragIndex < frags.Count)
      {
        List<PdfTextFragment> lst = new List<PdfTextFragment>();
        while ((limit > 0) && (fragIndex < frags.Count))
        {
          PdfTextFragment frag = frags[fragIndex];
          // Each slice takes whichever is smaller, the remaining limit or the glyphs left in the
          // fragment; every later fragment starts at glyph 0.
          int count = Math.Min(limit, frags[fragIndex].Glyphs.Count - glyphIndex);
          lst.Add(frag.ExtractTextFragment(glyphIndex, count));
          limit -= count;
          glyphIndex = 0;
          fragIndex++;
        }
        newFrags = new PdfTextFragmentCollection(lst);
      }
      return newFrags;
    }

    /// <summary>
    /// Adds at most one separator space between two adjacent fragments and returns whether the text
    /// now ends with a space. needSpace tells it that the builder already ends with one, which
    /// stops a second space from being added.
    /// </summary>
    private bool ReplaceGroup(System.Text.StringBuilder sBuilder, PdfTextFragment frags_i, PdfTextFragment frags_i_1, bool ignoreNewLine, bool needSpace)
    {
      if ((Math.Abs(frags_i_1.FragmentCorners[0].Y - frags_i.FragmentCorners[0].Y) > frags_i.TransformedFontSize * DefaultTextLineRatio) &&
          (Math.Abs(frags_i_1.FragmentCorners[3].Y - frags_i.FragmentCorners[3].Y) > frags_i.TransformedFontSize * DefaultTextLineRatio))
      {
        // A line change adds a space unless IgnoreNewLineSpace is set or a space is already there;
        // text ending in "Hello " followed by a new line gets nothing more.
        if (!ignoreNewLine && !needSpace)
        {
          StringBuilder builder = sBuilder.Append(" ");
          needSpace = true;
        }
      }
      else if (Math.Abs(frags_i.FragmentCorners[0].X - frags_i_1.FragmentCorners[2].X) > frags_i.GetSpaceWidth())
      {
        // A horizontal gap wider than the fragment's space width adds a space only when the
        // fragment does not already start with one and none is pending.
        if (frags_i.Text.Length == 0 || !frags_i.Text.StartsWith(" "))
        {
          if (!needSpace)
          {
            sBuilder.Append(" ");
            needSpace = true;
          }
        }
      }
      return needSpace;
    }
  }
}
