/*
 * Builds a StreamLayout glyph and metrics record from a PDF font dictionary. DeleteLine handles
 * simple fonts, CloneCondition handles Type0 fonts through their first descendant, and
 * PrintDeployment handles Type3 fonts. Each path first loads a glyph source into
 * BatchBuildAssistant from an embedded font file, a substitution map or a lookup by name. Simple
 * and Type3 fonts then go through CheckServer, which builds the 256-entry code-to-glyph table, and
 * then ListMemory, which builds width ranges. CID fonts instead pick a CMap, read CIDToGIDMap and
 * parse W/W2 into sorted range tables. Substituted fonts are cached in the PdfFontSubstitution
 * passed in, so later fonts with the same key share one loaded source.
 */
namespace MivaFen.Render.Uwp
{
  using System;
  using System.IO;
  using System.Collections.Generic;
  using MivaFen.Core;
  using MivaFen.Core.Cos;
  using MivaFen.Core.Encodings;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts;
  using MivaFen.Graphics.Fonts.Ccf;
  using MivaFen.Graphics.Fonts.Otf;
  using MivaFen.Graphics.Fonts.Type1;
  using MivaFen.Graphics.Fonts.Type1.Charstrings;
  using MivaFen.Rendering;
  using MivaFen.Services;

  /// <summary>
  /// Stateless static helpers. The only state shared across calls is the substitution cache in the
  /// PdfFontSubstitution argument.
  /// </summary>
  internal class OutlineType
  {
    /// <summary>
    /// Returns null when no glyph source could be loaded. Otherwise it fills the encoding and then
    /// the widths. CheckServer must run before ListMemory, because the width fallback in ListMemory
    /// reads the glyph names that CheckServer stores in AllocateAddin.
    /// </summary>
    internal static StreamLayout DeleteLine(PdfCosDictionary currentOutput, PdfFontSubstitution containerEnabled)
    {
      string baseFont = currentOutput.GetKeyValueAsString(PdfNames.BaseFont, "");

      string subtype = currentOutput.GetKeyValueAsString(PdfNames.Subtype, "");

      // True whenever Encoding is not a dictionary, so both a missing entry and a name such as
      // /WinAnsiEncoding count as true. It is only used on the no-descriptor path, where
      // ExitDeployment forwards it to RegisterMenu.
      bool standardEncoding = (currentOutput[PdfNames.Encoding] as PdfCosDictionary) == null;

      StreamLayout updateTreeNode = new StreamLayout();

      PdfCosDictionary fontDescriptor = currentOutput[PdfNames.FontDescriptor] as PdfCosDictionary;
      if (fontDescriptor != null)
      {
        OutlineType.UnregisterView(updateTreeNode, fontDescriptor, baseFont, subtype, false, containerEnabled);
      }
      else
      {
        // ZapfDingbats is forced to true even when an Encoding dictionary is present.
        if (baseFont == "/ZapfDingbats")
        {
          standardEncoding = true;
        }

        OutlineType.ExitDeployment(updateTreeNode, baseFont, false, standardEncoding);
      }

      // Checked before CheckServer, which dereferences GenerateTreeNode without a null test.
      if (updateTreeNode.BatchBuildAssistant.GenerateTreeNode == null)
      {
        return null;
      }

      OutlineType.CheckServer(updateTreeNode, currentOutput);
      OutlineType.ListMemory(updateTreeNode, currentOutput);

      return updateTreeNode;
    }

    /// <summary>
    /// Only the first DescendantFonts entry is used. Returns null if the array is missing or empty,
    /// if that entry is not a dictionary, or if its Subtype is neither CIDFontType0 nor
    /// CIDFontType2.
    /// </summary>
    internal static StreamLayout CloneCondition(PdfCosDictionary currentOutput, PdfFontSubstitution containerEnabled)
    {
      PdfCosArray decendendFonts = currentOutput[PdfNames.DescendantFonts] as PdfCosArray;
      if (decendendFonts == null || decendendFonts.Length == 0)
      {
        return null;
      }

      PdfCosDictionary cidFont = decendendFonts[0] as PdfCosDictionary;
      if (cidFont == null)
      {
        return null;
      }

      string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
      if (subtype != "/CIDFontType0" && subtype != "/CIDFontType2")
      {
        return null;
      }

      PdfCosObject encoding = currentOutput[PdfNames.Encoding];

      PdfCosStream toUnicode = currentOutput[PdfNames.ToUnicode] as PdfCosStream;

      string baseFont = currentOutput.GetKeyValueAsString(PdfNames.BaseFont, "");
      string cidFontBaseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");
      // Copies the parent's BaseFont into the descendant dictionary when the two differ. This
      // changes the shared dictionary, so GenerateTreeNode and UnregisterView see the Type0 name.
      // For example, parent "/Foo-Identity-H" and descendant "/Foo" leave the descendant as
      // "/Foo-Identity-H".
      if (baseFont != cidFontBaseFont)
      {
        cidFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
      }

      return OutlineType.GenerateTreeNode(cidFont, encoding, toUnicode, containerEnabled);
    }

    /// <summary>
    /// Copies descriptor metrics into currentOutput, then picks one glyph source. With a
    /// substitution map the order is: forced default, forced per-name mapping, embedded file,
    /// per-name mapping, default mapping, system font by name, and finally ExitBitmap. Without a
    /// map only the last three apply. versionHeader is the BaseFont and is the only name used for
    /// cache keys; fontName falls back to the descriptor FontName just for loading. outputID is
    /// true for CID fonts.
    /// </summary>
    private static void UnregisterView(StreamLayout currentOutput, PdfCosDictionary containerEnabled, string versionHeader, string activeKeywords, bool outputID, PdfFontSubstitution lockMap)
    {
      string fontName = versionHeader;
      if (fontName == "")
      {
        fontName = containerEnabled.GetKeyValueAsString(PdfNames.FontName, "");
      }

      // Flags is kept as an int. CheckServer later tests value 4, the PDF Symbolic flag, on it.
      currentOutput.SaveAssistant = (int)containerEnabled.GetKeyValueAsNumber(PdfNames.Flags, 0);
      currentOutput.ReducePackage = containerEnabled.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
      currentOutput.CopyOptions = containerEnabled.GetKeyValueAsNumber(PdfNames.Ascent, 0);
      currentOutput.SplitAction = containerEnabled.GetKeyValueAsNumber(PdfNames.Descent, 0);
      currentOutput.ResolvePartition = containerEnabled.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
      currentOutput.SortConfig = containerEnabled.GetKeyValueAsNumber(PdfNames.XHeight, 0);
      // MissingWidth ends up as the default width in ListMemory, through PrintTextFile[2].
      currentOutput.BuildImage = containerEnabled.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

      PdfCosStream fontFile = containerEnabled[PdfNames.FontFile] as PdfCosStream;
      PdfCosStream fontFile2 = containerEnabled[PdfNames.FontFile2] as PdfCosStream;
      PdfCosStream fontFile3 = containerEnabled[PdfNames.FontFile3] as PdfCosStream;

      // The first non-null entry wins, in the order FontFile, FontFile2, FontFile3.
      PdfCosStream descriptorFontFile = (PdfCosStream)(fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3));

      // BuildDatabase marks an embedded program. Every mapped branch below resets it to false.
      // CheckServer uses it to decide whether StandardEncoding applies by default.
      currentOutput.BuildDatabase = (descriptorFontFile != null);

      if (lockMap != null)
      {
        // A forced default mapping beats everything, even an embedded font file.
        if (lockMap.Mappings.ContainsKey("/Default;forcesubstitution"))
        {
          // The first font to use a key loads the mapped stream into itself and then stores itself
          // in the cache. Later fonts only copy its BatchBuildAssistant. Passing false as the
          // fifth argument keeps BuildDatabase false for mapped fonts.
          if (!lockMap.UnregisterView.ContainsKey("/Default;forcesubstitution"))
          {
            bool methodResult = OutlineType.CloneDirectory(currentOutput, fontName, activeKeywords, lockMap.Mappings["/Default;forcesubstitution"], false, outputID);
            lockMap.UnregisterView["/Default;forcesubstitution"] = currentOutput;
          }

          currentOutput.BatchBuildAssistant = lockMap.UnregisterView["/Default;forcesubstitution"].BatchBuildAssistant;
          currentOutput.BuildDatabase = false;
        }
        else if (lockMap.Mappings.ContainsKey(versionHeader + ";forcesubstitution"))
        {
          if (!lockMap.UnregisterView.ContainsKey(versionHeader + ";forcesubstitution"))
          {
            bool methodResult = OutlineType.CloneDirectory(currentOutput, fontName, activeKeywords, lockMap.Mappings[versionHeader + ";forcesubstitution"], false, outputID);
            lockMap.UnregisterView[versionHeader + ";forcesubstitution"] = currentOutput;
          }

          currentOutput.BatchBuildAssistant = lockMap.UnregisterView[versionHeader + ";forcesubstitution"].BatchBuildAssistant;
          currentOutput.BuildDatabase = false;
        }
        else if (descriptorFontFile != null)
        {
          bool methodResult = OutlineType.CloneDirectory(currentOutput, fontName, activeKeywords, descriptorFontFile, outputID);
        }
        else if (lockMap.Mappings.ContainsKey(versionHeader))
        {
          if (!lockMap.UnregisterView.ContainsKey(versionHeader))
          {
            bool methodResult = OutlineType.CloneDirectory(currentOutput, fontName, activeKeywords, lockMap.Mappings[versionHeader], false, outputID);
            lockMap.UnregisterView[versionHeader] = currentOutput;
          }

          currentOutput.BatchBuildAssistant = lockMap.UnregisterView[versionHeader].BatchBuildAssistant;
          currentOutput.BuildDatabase = false;
        }
        else if (lockMap.Mappings.ContainsKey("/Default"))
        {
          if (!lockMap.UnregisterView.ContainsKey("/Default"))
          {
            bool methodResult = OutlineType.CloneDirectory(currentOutput, fontName, activeKeywords, lockMap.Mappings["/Default"], false, outputID);
            lockMap.UnregisterView["/Default"] = currentOutput;
          }

          currentOutput.BatchBuildAssistant = lockMap.UnregisterView["/Default"].BatchBuildAssistant;
          currentOutput.BuildDatabase = false;
        }
        else if (!outputID && PathManager.DisposeRegistry(fontName) && activeKeywords != "/TrueType")
        {
          OutlineType.ExitDeployment(currentOutput, versionHeader, true, false);
        }
        else
        {
          // The last resort. It passes the subtype and the CID flag to RegisterMenu without a
          // stream.
          OutlineType.ExitBitmap(currentOutput, versionHeader, activeKeywords, true, outputID);
        }
      }
      else if (descriptorFontFile != null)
      {
        bool methodResult = OutlineType.CloneDirectory(currentOutput, fontName, activeKeywords, descriptorFontFile, outputID);
      }
      else if (!outputID && PathManager.DisposeRegistry(fontName) && activeKeywords != "/TrueType")
      {
        OutlineType.ExitDeployment(currentOutput, versionHeader, true, false);
      }
      else
      {
        OutlineType.ExitBitmap(currentOutput, versionHeader, activeKeywords, true, outputID);
      }

      // A simple font that still has no glyph source falls back to /CourierNew. CID fonts get no
      // fallback, so GenerateTreeNode returns null for them.
      if (currentOutput.BatchBuildAssistant == null || currentOutput.BatchBuildAssistant.GenerateTreeNode == null)
      {
        if (!outputID)
        {
          OutlineType.ExitDeployment(currentOutput, "/CourierNew", false, false);
        }
      }
    }

    /// <summary>
    /// Loads a font by name with no stream. activeKeywords is passed to RegisterMenu as its last
    /// argument. When the load succeeds, SaveAssistant is replaced by the loaded font's
    /// NavigateLine, which overrides the descriptor Flags that CheckServer will later test.
    /// </summary>
    private static void ExitDeployment(StreamLayout currentOutput, string containerEnabled, bool versionHeader, bool activeKeywords)
    {
      currentOutput.BuildDatabase = false;
      currentOutput.BatchBuildAssistant = ActivitySite.RegisterMenu(null, "", containerEnabled, 0, true, false, activeKeywords);
      if (currentOutput.BatchBuildAssistant.GenerateTreeNode != null)
      {
        currentOutput.SaveAssistant = currentOutput.BatchBuildAssistant.GenerateTreeNode.NavigateLine;
      }
    }

    /// <summary>
    /// Loads by name with no stream. The subtype goes in as the type argument and outputID is
    /// forwarded as the CID flag.
    /// </summary>
    private static void ExitBitmap(StreamLayout currentOutput, string containerEnabled, string versionHeader, bool activeKeywords, bool outputID)
    {
      currentOutput.BuildDatabase = false;
      currentOutput.BatchBuildAssistant = ActivitySite.RegisterMenu(null, versionHeader, containerEnabled, 0, true, outputID, false);
    }

    /// <summary>
    /// The font-file stream's own Subtype, if present, replaces the font's subtype. For example, a
    /// FontFile3 with /Type1C sends /Type1C rather than /Type1 to the loader. The decoded stream is
    /// then loaded with the embedded flag set to true.
    /// </summary>
    private static bool CloneDirectory(StreamLayout currentOutput, string containerEnabled, string versionHeader, PdfCosStream activeKeywords, bool outputID)
    {
      versionHeader = activeKeywords.GetKeyValueAsString(PdfNames.Subtype, versionHeader);

      Stream stream = activeKeywords.DecodedStream;

      return OutlineType.CloneDirectory(currentOutput, containerEnabled, versionHeader, stream, true, outputID);
    }

    /// <summary>
    /// Stores the embedded flag in BuildDatabase and loads from the stream. Returns true when
    /// RegisterMenu produced an assistant.
    /// </summary>
    private static bool CloneDirectory(StreamLayout currentOutput, string containerEnabled, string versionHeader, Stream activeKeywords, bool outputID, bool lockMap)
    {
      long fontStreamPosition = activeKeywords.Position;
      currentOutput.BuildDatabase = outputID;
      currentOutput.BatchBuildAssistant = ActivitySite.RegisterMenu(activeKeywords, versionHeader, containerEnabled, 0, true, lockMap, false);
      // Restores the stream position after loading. This lets a stream held in the substitution
      // map be read again from its starting point.
      activeKeywords.Position = fontStreamPosition;

      return currentOutput.BatchBuildAssistant != null;
    }

    /// <summary>
    /// Fills AllocateAddin with a name per code and UpdateXmlFile with a glyph per code, for codes
    /// 0 to 255. It does this in order: choose a cmap subtable, build the name array from Encoding,
    /// pick a lookup mode from the subtype and font class, map each code, then fill in names for
    /// mapped codes that lack one.
    /// </summary>
    private static void CheckServer(StreamLayout currentOutput, PdfCosDictionary containerEnabled)
    {
      StoreOptions updateReferences = currentOutput.BatchBuildAssistant.GenerateTreeNode;

      int index = 0;
      // Value 4 is the Symbolic bit. It comes either from the descriptor Flags or from
      // NavigateLine after a load by name.
      bool versionHeader = (currentOutput.SaveAssistant & 4) == 4;
      OtfEncodingRecordTable concatConnection = null;

      // The default is the first subtable, kept when nothing in the scan below matches.
      if (updateReferences.RebuildFunction != null)
      {
        if (updateReferences.RebuildFunction.Length > 0)
        {
          concatConnection = updateReferences.RebuildFunction[0];
        }
      }

      PageInfo addressingAssistant = updateReferences.RebuildPane;

      // Later matches override earlier ones, so the last qualifying subtable wins. In the
      // PageInfo.currentOutput mode, tables (1,0),(3,1) end on (3,1). In the same mode, a symbolic
      // font with tables (3,1),(3,0) ends on (3,0), because (3,0) is taken only when symbolic.
      if (updateReferences.RebuildFunction != null)
      {
        for (index = 0; index < updateReferences.RebuildFunction.Length; index++)
        {
          OtfEncodingRecordTable updateDisplay = updateReferences.RebuildFunction[index];
          if (addressingAssistant == PageInfo.containerEnabled)
          {
            if (updateDisplay.PlatformID == 7)
            {
              concatConnection = updateDisplay;
            }
            else if (updateDisplay.PlatformID == 3 && updateDisplay.EncodingID == 1)
            {
              concatConnection = updateDisplay;
            }
          }
          else if (addressingAssistant == PageInfo.currentOutput)
          {
            if (updateDisplay.PlatformID == 1)
            {
              if (updateDisplay.EncodingID == 0)
              {
                concatConnection = updateDisplay;
                continue;
              }
            }
          
            if (updateDisplay.PlatformID == 3)
            {
              if (updateDisplay.EncodingID == 1)
              {
                concatConnection = updateDisplay;
                continue;
              }
            }

            if (versionHeader)
            {
              if (updateDisplay.PlatformID == 3)
              {
                if (updateDisplay.EncodingID == 0)
                {
                  concatConnection = updateDisplay;
                }
              }
            }
          }
        }
      }

      // UpdateComponent is left unchanged when the font has no subtables.
      if (concatConnection != null)
      {
        updateReferences.UpdateComponent = concatConnection;
      }

      int charToStr = 0;
      // A zero in numberFromPath means no glyph. A null in loadScreen means the code has no name.
      ushort[] numberFromPath = new ushort[256];
      string[] loadScreen = new string[256];

      // A named Encoding supplies the whole 256-name array at once.
      PdfCosName encoding = containerEnabled[PdfNames.Encoding] as PdfCosName;
      if (encoding != null)
      {
        loadScreen = AspectFactory.ListMemory(encoding.Value);
      }
      else
      {
        PdfCosDictionary ifGuardSet = containerEnabled[PdfNames.Encoding] as PdfCosDictionary;
        if (ifGuardSet != null)
        {
          // With no BaseEncoding, StandardEncoding is assumed only for non-embedded, non-symbolic
          // fonts. Otherwise the array stays all null, and Differences may then set some names.
          PdfCosName baseEncoding = ifGuardSet[PdfNames.BaseEncoding] as PdfCosName;
          if (baseEncoding != null)
          {
            loadScreen = AspectFactory.ListMemory(baseEncoding.Value);
          }
          else if (!currentOutput.BuildDatabase && !versionHeader)
          {
            loadScreen = AspectFactory.ListMemory("/StandardEncoding");
          }

          // In Differences, a number sets the current code, and each following name fills that
          // code and then advances it. For example, [32 /space /exclam 65 /A] gives 32=space,
          // 33=exclam and 65=A. Names are stored without the leading slash. A bare "/" and any
          // code outside the array are skipped without advancing.
          PdfCosArray differentces = ifGuardSet[PdfNames.Differences] as PdfCosArray;
          if (differentces != null)
          {
            for (index = 0; index < differentces.Length; index++)
            {
              PdfCosNumber number = differentces[index] as PdfCosNumber;
              if (number != null)
              {
                charToStr = (int)number.Value;
              }

              PdfCosName name = differentces[index] as PdfCosName;
              if (name != null && charToStr >= 0 && charToStr < loadScreen.Length)
              {
                if (name.Value.Length > 1)
                {
                  loadScreen[charToStr++] = name.Value.Substring(1);
                }
              }
            }
          }
        }
        else
        {
          // With no Encoding entry, an embedded font of kind PageInfo.containerEnabled uses its
          // own built-in names. Otherwise non-embedded, non-symbolic fonts get StandardEncoding,
          // and the Symbol and ZapfDingbats fonts get their own tables. Any other case leaves
          // every code unnamed.
          if (currentOutput.BuildDatabase && currentOutput.BatchBuildAssistant.GenerateTreeNode.RebuildPane == PageInfo.containerEnabled)
          {
            loadScreen = (currentOutput.BatchBuildAssistant.GenerateTreeNode as ViewConverter).AllocateAddin;
          }
          else if (!currentOutput.BuildDatabase && !versionHeader)
          {
            loadScreen = AspectFactory.ListMemory("/StandardEncoding");
          }
          else if (currentOutput.BatchBuildAssistant.GenerateTreeNode.ShowDomain == "Symbol")
          {
            loadScreen = AspectFactory.ListMemory("/Symbol");
          }
          else if (currentOutput.BatchBuildAssistant.GenerateTreeNode.ShowDomain == "ZapfDingbats")
          {
            loadScreen = AspectFactory.ListMemory("/ZapfDingbats");
          }
        }
      }

      // The names are stored on the font before any lookups, so the FreeMemory and OpenConfig
      // calls below run with this encoding in place.
      updateReferences.AllocateAddin = loadScreen;

      // The baseline maps each code straight through FreeMemory. Codes that the mode chosen below
      // does not touch keep this value.
      for (index = 0; index < 256; index++)
      {
        numberFromPath[index] = (ushort)updateReferences.FreeMemory(index);
      }

      string subtype = containerEnabled.GetKeyValueAsString(PdfNames.Subtype, "");
      // The subtype overrides the mode taken from RebuildPane. Subtypes not listed here, such as
      // /Type3, keep RebuildPane.
      switch (subtype)
      {
        case "/Type1":
        case "/MMType1":
          addressingAssistant = PageInfo.containerEnabled;
          if (updateReferences is ActionManager)
          {
            addressingAssistant = (updateReferences as ActionManager).CleanAssistant;
          }

          if (updateReferences is DirectoryEditor)
          {
            addressingAssistant = PageInfo.currentOutput;
          }

          break;
        case "/TrueType":
          {
            if (updateReferences is PathManager || updateReferences is PackageLoader)
            {
              addressingAssistant = PageInfo.containerEnabled;
            }
            else if (updateReferences is ActionManager)
            {
              addressingAssistant = (updateReferences as ActionManager).CleanAssistant;
            }
            else
            {
              addressingAssistant = PageInfo.currentOutput;
            }

            break;
          }

        case "/CIDFontType0":
            addressingAssistant = PageInfo.containerEnabled;
            break;
        case "/CIDFontType2":
            addressingAssistant = PageInfo.currentOutput;
            break;
      }

      // Name mode: each named code is looked up with OpenConfig. Unnamed codes keep the baseline.
      if (addressingAssistant == PageInfo.containerEnabled)
      {
        for (index = 0; index < 256; index++)
        {
          if (loadScreen[index] != null)
          {
            numberFromPath[index] = (ushort)updateReferences.OpenConfig(loadScreen[index]);
            _ = numberFromPath[index];
          }
        }
      }
      else if (addressingAssistant == PageInfo.currentOutput)
      {
        // For a non-symbolic font with a platform-3 subtable, each name goes through the Adobe
        // Glyph List to a Unicode value and then FreeMemory. Names the list does not know map to
        // glyph 0.
        if (!versionHeader && updateReferences.UpdateComponent != null && updateReferences.UpdateComponent.PlatformID == 3)
        {
          for (index = 0; index < 256; index++)
          {
            if (loadScreen[index] != null)
            {
              int unicode = PdfAdobeGlyphList.LookupGlyphCode(loadScreen[index]);

              if (unicode == 0)
              {
                numberFromPath[index] = 0;
              }
              else
              {
                numberFromPath[index] = (ushort)updateReferences.FreeMemory(unicode);
              }
            }
          }
        }
        else if (!versionHeader && updateReferences.UpdateComponent != null && updateReferences.UpdateComponent.PlatformID == 1)
        {
          for (index = 0; index < 256; index++)
          {
            if (loadScreen[index] != null)
            {
              // The name's position in AspectFactory.versionHeader is used as the code. A name
              // that is not found (-1) or sits at position 0 falls back to a lookup by name.
              charToStr = Array.IndexOf(AspectFactory.versionHeader, loadScreen[index]);
              if (charToStr <= 0)
              {
                numberFromPath[index] = (ushort)updateReferences.OpenConfig(loadScreen[index]);
              }
              else
              {
                numberFromPath[index] = (ushort)updateReferences.FreeMemory(charToStr);
              }
            }
          }
        }
        else if (updateReferences.UpdateComponent == null || updateReferences.UpdateComponent.Encoding != PdfFontEncoding.containerEnabled)
        {
          for (index = 0; index < 256; index++)
          {
            if (loadScreen[index] != null)
            {
              numberFromPath[index] = (ushort)updateReferences.OpenConfig(loadScreen[index]);
              if (numberFromPath[index] == 0)
              {
                numberFromPath[index] = (ushort)updateReferences.FreeMemory(index);
              }
            }
          }
        }
      }

      // Each code that got a glyph but has no name receives one, from the font's AllocateAddin if
      // that slot is set, otherwise from AspectFactory.outputID. This gives every mapped code a
      // name, which the width lookup needs.
      for (index = 0; index < 256; index++)
      {
        if (numberFromPath[index] != 0 && loadScreen[index] == null)
        {
          if (updateReferences.AllocateAddin != null)
          {
            if (updateReferences.AllocateAddin[index] != null)
            {
              loadScreen[index] = updateReferences.AllocateAddin[index];
              continue;
            }
          }

          loadScreen[index] = AspectFactory.outputID[index];
        }
      }

      updateReferences.AllocateAddin = loadScreen;
      currentOutput.UpdateXmlFile = numberFromPath;
      // ConnectDeployment is built by TreeNodeList.SaveAssistant(true, 1). Only a named Encoding
      // records its name on it.
      currentOutput.ConnectDeployment = TreeNodeList.SaveAssistant(true, 1);
      if (encoding != null)
      {
        currentOutput.ConnectDeployment.CheckServer = encoding.Value;
      }
    }

    /// <summary>
    /// Simple fonts use a width scale of 1.0.
    /// </summary>
    private static void ListMemory(StreamLayout currentOutput, PdfCosDictionary containerEnabled)
    {
      OutlineType.ListMemory(currentOutput, containerEnabled, 1.0d);
    }

    /// <summary>
    /// Each width becomes one (first, last, width) triple in ProcessDomain. For example, FirstChar
    /// 32, LastChar 34 and Widths [250 333 408] give {32,32,250, 33,33,333, 34,34,408}. Each width
    /// is multiplied by versionHeader and truncated to an int.
    /// </summary>
    private static void ListMemory(StreamLayout currentOutput, PdfCosDictionary containerEnabled, double versionHeader)
    {
      // The default width slot takes MissingWidth. This relies on the StreamLayout already having
      // a PrintTextFile array with at least three slots.
      currentOutput.PrintTextFile[2] = (ushort)currentOutput.BuildImage;

      PdfCosArray widths = containerEnabled[PdfNames.Widths] as PdfCosArray;
      if (widths != null)
      {
        int firstChar = (int)containerEnabled.GetKeyValueAsNumber(PdfNames.FirstChar, 0);

        int lastChar = (int)containerEnabled.GetKeyValueAsNumber(PdfNames.LastChar, 0);

        // A negative FirstChar, a LastChar above 255, or an inverted range collapses to a single
        // triple for code 0.
        if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
        {
          firstChar = lastChar = 0;
        }

        int width = 0;

        currentOutput.ProcessDomain = new int[3 * (lastChar - firstChar + 1)];

        int count = lastChar - firstChar + 1;
        // The count is clamped to the length of Widths. Triples beyond it stay zero in the array
        // sized from the declared range.
        if (count > widths.Length)
        {
          count = widths.Length;
        }

        for (int i = 0; i < count; i++)
        {
          width = (int)(widths.GetElementAsNumber(i) * versionHeader);
          currentOutput.ProcessDomain[3 * i] = i + firstChar;
          currentOutput.ProcessDomain[3 * i + 1] = i + firstChar;
          currentOutput.ProcessDomain[3 * i + 2] = width;
        }
      }
      else
      {
        // With no Widths, the default range 0 to 65535 gets width 1000, replacing the earlier
        // MissingWidth slot. Per-code widths then come from PathManager.HideEditor, keyed by
        // BaseFont (Helvetica if absent) and the glyph names stored by CheckServer.
        currentOutput.PrintTextFile = new int[] { 0, 65535, 1000 };

        string baseFont = containerEnabled.GetKeyValueAsString(PdfNames.BaseFont, "");
        if (baseFont == "")
        {
          baseFont = "/Helvetica";
        }

        currentOutput.ProcessDomain = PathManager.HideEditor(baseFont, currentOutput.BatchBuildAssistant.GenerateTreeNode.AllocateAddin);
      }

      return;
    }

    /// <summary>
    /// Builds a CID-keyed font from a descendant dictionary. Returns null when there is no
    /// FontDescriptor, no glyph source, or no CMap could be set from the Encoding.
    /// </summary>
    private static StreamLayout GenerateTreeNode(PdfCosDictionary currentOutput, PdfCosObject containerEnabled, PdfCosStream versionHeader, PdfFontSubstitution activeKeywords)
    {
      StreamLayout updateTreeNode = new StreamLayout();

      PdfCosDictionary fontDescriptor = currentOutput[PdfNames.FontDescriptor] as PdfCosDictionary;
      if (fontDescriptor == null)
      {
        return null;
      }

      string cidSystemInfoKey = "";
      PdfCosDictionary cidSystemInfo = currentOutput[PdfNames.CIDSystemInfo] as PdfCosDictionary;
      if (cidSystemInfo != null)
      {
        string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
        string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
        // The key is registry-dash-ordering, for example "Adobe-Japan1". It stays empty without
        // CIDSystemInfo and is only used to pick a UCS2 map below.
        cidSystemInfoKey = registry + "-" + ordering;
      }

      PdfCosName encodingName = containerEnabled as PdfCosName;
      if (encodingName != null)
      {
        // Identity-H and Identity-V are built directly, with true and false respectively. Any
        // other predefined CMap name goes to TreeNodeList.SortConfig.
        if (encodingName.Value == "/Identity-H")
        {
          updateTreeNode.ConnectDeployment = TreeNodeList.SaveAssistant(true, 2);
        }
        else if (encodingName.Value == "/Identity-V")
        {
          updateTreeNode.ConnectDeployment = TreeNodeList.SaveAssistant(false, 2);
        }
        else
        {
          updateTreeNode.ConnectDeployment = TreeNodeList.SortConfig(encodingName.Value);
        }
      }
      else if (containerEnabled is PdfCosStream)
      {
        PdfCosName cMapName = ((PdfCosStream)containerEnabled)[PdfNames.CMapName] as PdfCosName;
        if (cMapName != null)
        {
          // An embedded CMap named GB-EUC-H is loaded as the predefined GBK-EUC-H. DLIdent-H is
          // handled like Identity-H. Any other embedded CMap is parsed from the stream by
          // ReducePackage.
          if (cMapName.Value == "/GB-EUC-H")
          {
            updateTreeNode.ConnectDeployment = TreeNodeList.SortConfig("/GBK-EUC-H");
          }
          else if (cMapName.Value == "/DLIdent-H")
          {
            updateTreeNode.ConnectDeployment = TreeNodeList.SaveAssistant(true, 2);
          }
        }

        if (updateTreeNode.ConnectDeployment == null)
        {
          updateTreeNode.ConnectDeployment = TreeNodeList.ReducePackage((PdfCosStream)containerEnabled);
        }
      }

      // setup properties
      string subtype = currentOutput.GetKeyValueAsString(PdfNames.Subtype, "");
      // The CID flag is true here, so UnregisterView skips the system-name loader and the
      // /CourierNew fallback.
      OutlineType.UnregisterView(updateTreeNode, fontDescriptor, currentOutput.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, activeKeywords);

      StoreOptions updateReferences = updateTreeNode.BatchBuildAssistant.GenerateTreeNode;
      if (updateReferences == null)
      {
        return null;
      }

      PageInfo addressingAssistant = updateReferences.RebuildPane;

      PdfCosStream cidToGidMap = currentOutput[PdfNames.CIDToGIDMap] as PdfCosStream;

      if (cidToGidMap != null)
      {
        // The map holds big-endian 16-bit glyph ids, indexed by CID. For example, bytes 00 05 01
        // 02 give CID 0 → 5 and CID 1 → 258. An odd trailing byte is ignored by the integer
        // division.
        PdfStream stream = cidToGidMap.DecodedStream;

        updateTreeNode.UpdateXmlFile = new ushort[stream.Length / 2];

        for (int i = 0; i < updateTreeNode.UpdateXmlFile.Length; i++)
        {
          updateTreeNode.UpdateXmlFile[i] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
        }
      }
      else if (!updateTreeNode.BuildDatabase)
      {
        // find cmap table
        updateReferences.BuildNetwork();

        if (cidSystemInfoKey == "Adobe-CNS1")
        {
          updateTreeNode.CloseSelection = TreeNodeList.SortConfig("/Adobe-CNS1-UCS2");
        }
        else if (cidSystemInfoKey == "Adobe-GB1")
        {
          updateTreeNode.CloseSelection = TreeNodeList.SortConfig("/Adobe-GB1-UCS2");
        }
        else if (cidSystemInfoKey == "Adobe-Japan1")
        {
          updateTreeNode.CloseSelection = TreeNodeList.SortConfig("/Adobe-Japan1-UCS2");
        }
        else if (cidSystemInfoKey == "Adobe-Japan2")
        {
          updateTreeNode.CloseSelection = TreeNodeList.SortConfig("/Adobe-Japan2-UCS2");
        }
        else if (cidSystemInfoKey == "Adobe-Korea1")
        {
          updateTreeNode.CloseSelection = TreeNodeList.SortConfig("/Adobe-Korea1-UCS2");
        }
      }

      // Without a CMap no codes can be decoded, so the font is rejected even though a glyph source
      // loaded.
      if (updateTreeNode.ConnectDeployment == null)
      {
        return null;
      }

      updateTreeNode.OrderEmulator = updateTreeNode.ConnectDeployment.GenerateTreeNode;

      // For these two font kinds the CIDToGIDMap is read again through PdfNumberReader, and that
      // result replaces the earlier table.
      if (addressingAssistant == PageInfo.currentOutput || addressingAssistant == PageInfo.versionHeader)
      {
        // obtain glyph indices from cidtogidmap
        PdfCosStream ctgMap = currentOutput[PdfNames.CIDToGIDMap] as PdfCosStream;
        if (ctgMap != null)
        {
          byte[] buffer = new byte[64];
          PdfStream stream = ctgMap.DecodedStream;

          updateTreeNode.UpdateXmlFile = new ushort[stream.Length / 2];

          for (int i = 0; i < updateTreeNode.UpdateXmlFile.Length; i++)
          {
            updateTreeNode.UpdateXmlFile[i] = PdfNumberReader.ReadUShort(stream, buffer);
          }
        }
      }

      // get width table
      ushort dw = (ushort)currentOutput.GetKeyValueAsNumber(PdfNames.DW, 1000);
      // The default range 0 to 65535 uses DW, which defaults to 1000 and is truncated to ushort.
      updateTreeNode.PrintTextFile = new int[] { 0, 65535, dw };

      // W mixes two forms. "c [w1 w2 ...]" gives widths to consecutive codes from c, and "first
      // last w" gives one width to a whole range. The output is flat (first, last, width) triples
      // ordered by first code. For example, [1 [500 600] 10 20 700] gives {1,1,500, 2,2,600,
      // 10,20,700}.
      PdfCosArray w = currentOutput[PdfNames.W] as PdfCosArray;
      if (w != null)
      {
        ushort characterCode = 0;
        PdfCosArray charsWidths = null;

        int i, width;
        int j;

        List<int> arrayListConfig = new List<int>();

        int offset = 0;

        int len = w.Length;
        for (i = 0; i + 1 < len; )
        {
          characterCode = (ushort)w.GetElementAsNumber(i);
          charsWidths = w[i + 1] as PdfCosArray;

          offset = arrayListConfig.Count;

          // find insert position
          for (j = arrayListConfig.Count - 3; j >= 0; j -= 3)
          {
            if (characterCode >= arrayListConfig[j])
            {
              break;
            }

            offset = j;
          }

          if (charsWidths != null)
          {
            // code widths
            int clen = charsWidths.Length;
            for (j = 0; j < clen; j++)
            {
              width = (int)charsWidths.GetElementAsNumber(j);
              // Codes are truncated to ushort, so c+j above 65535 wraps.
              arrayListConfig.Insert(offset++, (ushort)(characterCode + j));
              arrayListConfig.Insert(offset++, (ushort)(characterCode + j));
              arrayListConfig.Insert(offset++, width);
            }

            i += 2;
          }
          else
          {
            // A range form without its width element ends parsing and keeps the triples read so
            // far.
            if (i + 2 >= len)
            {
              break;
            }

            int last = (int)w.GetElementAsNumber(i + 1);
            width = (int)w.GetElementAsNumber(i + 2);

            arrayListConfig.Insert(offset++, characterCode);
            arrayListConfig.Insert(offset++, last);
            arrayListConfig.Insert(offset++, width);

            i += 3;
          }
        }

        if (arrayListConfig.Count > 0)
        {
          // When the table is not empty and does not start at code 0, a {0,0,0} triple is put in
          // front.
          if (arrayListConfig[0] != 0)
          {
            arrayListConfig.InsertRange(0, new int[] { 0, 0, 0 });
          }
        }

        updateTreeNode.ProcessDomain = arrayListConfig.ToArray();
      }

      // W2 holds vertical metrics in the same two forms. Groups of five are (first, last, w1y, vx,
      // vy), and they are kept sorted the same way as W.
      PdfCosArray w2 = currentOutput[PdfNames.W2] as PdfCosArray;
      if (w2 != null)
      {
        ushort characterCode = 0;
        PdfCosArray charsWidths = null;

        int i, width, vx, vy;
        int j;

        List<int> arraylist2 = new List<int>();

        int offset = 0;

        int len = w2.Length;
        for (i = 0; i + 1 < len; )
        {
          characterCode = (ushort)w2.GetElementAsNumber(i);
          charsWidths = w2[i + 1] as PdfCosArray;

          offset = arraylist2.Count;

          // find insert position
          for (j = arraylist2.Count - 5; j >= 0; j -= 5)
          {
            if (characterCode >= arraylist2[j])
            {
              break;
            }

            offset = j;
          }

          if (charsWidths != null)
          {
            // code widths
            int clen = charsWidths.Length / 3;
            for (j = 0; j < clen; j++)
            {
              width = (int)charsWidths.GetElementAsNumber(3 * j);
              vx = (int)charsWidths.GetElementAsNumber(3 * j + 1);
              vy = (int)charsWidths.GetElementAsNumber(3 * j + 2);
              arraylist2.Insert(offset++, (ushort)(characterCode + j));
              arraylist2.Insert(offset++, (ushort)(characterCode + j));
              arraylist2.Insert(offset++, width);
              arraylist2.Insert(offset++, vx);
              arraylist2.Insert(offset++, vy);
            }

            i += 2;
          }
          else
          {
            // A range form needs five elements. An incomplete tail stops parsing.
            if (i + 4 >= len)
            {
              break;
            }

            int last = (int)w2.GetElementAsNumber(i + 1);
            width = (int)w2.GetElementAsNumber(i + 2);
            vx = (int)w2.GetElementAsNumber(i + 3);
            vy = (int)w2.GetElementAsNumber(i + 4);
            arraylist2.Insert(offset++, characterCode);
            arraylist2.Insert(offset++, last);
            arraylist2.Insert(offset++, width);
            arraylist2.Insert(offset++, vx);
            arraylist2.Insert(offset++, vy);

            i += 5;
          }
        }

        if (arraylist2.Count > 0)
        {
          // When the first start is not code 0, five zeros are put in front, mirroring the W
          // table.
          if (arraylist2[0] != 0)
          {
            arraylist2.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
          }
        }

        updateTreeNode.ViewControl = arraylist2.ToArray();
      }

      return updateTreeNode;
    }

    /// <summary>
    /// Builds a Type3 font. The implementation loaded for "/Type3" is used as a ComponentManager.
    /// FontMatrix is applied only when it has exactly six numbers, and FontBBox only when it has
    /// exactly four. The encoding is then built with CheckServer, widths with ListMemory scaled by
    /// the matrix, and CharProcs go to SplitDialog.
    /// </summary>
    internal static StreamLayout PrintDeployment(PdfCosDictionary currentOutput)
    {
      string baseFont = currentOutput.GetKeyValueAsString(PdfNames.BaseFont, "");

      StreamLayout updateTreeNode = new StreamLayout();
      updateTreeNode.BatchBuildAssistant = ActivitySite.RegisterMenu(null, "/Type3", "", 0, false, false, false);

      ComponentManager type3FontImpl = updateTreeNode.BatchBuildAssistant.GenerateTreeNode as ComponentManager;

      PdfCosArray fontMatrix = currentOutput[PdfNames.FontMatrix] as PdfCosArray;
      if (fontMatrix != null)
      {
        switch (fontMatrix.Length)
        {
          case 6:
            double[] m = ComponentType.CloneCondition(fontMatrix);
            type3FontImpl.ConnectPane = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
            break;
        }
      }

      PdfCosArray fontBBox = currentOutput[PdfNames.FontBBox] as PdfCosArray;
      if (fontBBox != null && fontBBox.Length == 4)
      {
        type3FontImpl.SortDevice = ComponentType.CloneCondition(fontBBox);
      }

      // Replaces the bounding box in glyph space with its transform through the font matrix,
      // passed as x0, y0, x1, y1.
      type3FontImpl.SortDevice = type3FontImpl.ConnectPane.TransformRectangle(type3FontImpl.SortDevice[0], type3FontImpl.SortDevice[1], type3FontImpl.SortDevice[2], type3FontImpl.SortDevice[3]);

      OutlineType.CheckServer(updateTreeNode, currentOutput);
      // Widths are scaled by M11×1000. A FontMatrix of [0.001 0 0 0.001 0 0] gives a scale of 1.
      // With [0.01 …], a width of 50 becomes 500.
      OutlineType.ListMemory(updateTreeNode, currentOutput, type3FontImpl.ConnectPane.M11 * 1000);

      PdfCosDictionary charProcs = currentOutput[PdfNames.CharProcs] as PdfCosDictionary;
      if (charProcs != null)
      {
        type3FontImpl.SplitDialog(charProcs);
      }

      return updateTreeNode;
    }
  }
}
