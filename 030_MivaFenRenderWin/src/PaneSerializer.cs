/*
 * Builds Assistant font objects from PDF font dictionaries so pages can be rendered.
 * SplitReference handles fonts with a single glyph program. DeployAspect handles fonts whose
 * glyphs come from a DescendantFonts entry. FormatBookmark handles fonts drawn from CharProcs
 * under a FontMatrix. Each path loads a font program through ComponentContext.QuoteNode, then
 * fills in a code-to-glyph table and width arrays. Substitution loads are cached in
 * fontSubstitution.SplitDockingPane by mapping key, so later fonts with the same key reuse the
 * cached FormatConfig. The program must be loaded before BuildEncoding and LoadWidths run, because
 * both read FormatConfig.FormatBookmark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Win
{

  /// <summary>
  /// All work is done by static methods, and the class keeps no instance state.
  /// </summary>
  class PaneSerializer
  {
    public PaneSerializer()
    {
    }


    /// <summary>
    /// Returns null when no glyph parser could be obtained, so callers must handle a null font.
    /// Otherwise the order is descriptor or standard load, then encoding, then widths.
    /// </summary>
    internal static Assistant SplitReference(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
    {
      string baseFont           = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
      string fontType           = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
      // True when Encoding is missing or is a name rather than a dictionary. It only matters on
      // the descriptor-less branch below.
      bool encodingMappingNotDefined = !(fontDictionary[PdfNames.Encoding] is PdfCosDictionary);

      Assistant otfFont = new Assistant();

      PdfCosDictionary fontDescriptorDict = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

      // With a descriptor, the metrics and program choice come from it. Without one, the font is
      // loaded purely by its BaseFont name as a standard font.
      if (fontDescriptorDict != null)
      {
        LoadFontDescriptor(otfFont, fontDescriptorDict, baseFont, fontType, false, fontSubstitution);
      }
      else
      {
        //standard type1 font?
        if (baseFont == ProjectList.DeployAspect(36658)) encodingMappingNotDefined = true;
        // For the one BaseFont name compared on the previous line, the flag is forced true, so
        // that font loads as if it had no Encoding dictionary even when one is present.
        LoadStandardFont(otfFont, baseFont, false, encodingMappingNotDefined);
      }
      
      // BuildEncoding dereferences FormatBookmark directly, so a font without a parser has to stop
      // here.
      if (otfFont.FormatConfig.FormatBookmark == null) return null;

      // Must run before LoadWidths: it stores the final glyph-name array in the parser's
      // CopyOptions, and LoadWidths reads that array when the dictionary has no Widths.
      BuildEncoding(otfFont, fontDictionary);

      LoadWidths(otfFont, fontDictionary);
      
      return otfFont;
    }

    /// <summary>
    /// Only the first DescendantFonts element is used. Its Subtype must equal one of the two
    /// strings compared below, otherwise null is returned, as it is for a missing or empty array.
    /// </summary>
    internal static Assistant DeployAspect(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
    {
      PdfCosArray descendantFontsArray = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

      if (descendantFontsArray == null || descendantFontsArray.Length == 0) return null;

      PdfCosDictionary descendantFontDict = descendantFontsArray[0] as PdfCosDictionary;

      if (descendantFontDict == null) return null;

      string descendantFontType = descendantFontDict.GetKeyValueAsString(PdfNames.Subtype, "");
      if (descendantFontType != ProjectList.DeployAspect(41065) && descendantFontType != ProjectList.DeployAspect(41092))
      {
        return null;
      }
      
      PdfCosObject encondingObj = fontDictionary[PdfNames.Encoding];
      PdfCosStream cidToUnicodeStm = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

      string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
      string descendantFontBaseFont = descendantFontDict.GetKeyValueAsString(PdfNames.BaseFont, "");

      // The descendant dictionary is changed in place. The parent's BaseFont then stays written
      // into the document's object model for any later reader of that dictionary.
      if (baseFont != descendantFontBaseFont)
      {
        descendantFontDict[PdfNames.BaseFont] = new PdfCosName(baseFont); 
      }

      return LoadCIDFont(descendantFontDict, encondingObj, cidToUnicodeStm, fontSubstitution);
    }

    /// <summary>
    /// Copies metrics from the descriptor, then picks the glyph program. With substitution the
    /// order is: the key from 41119, the key made of BaseFont plus a suffix, the embedded stream,
    /// the plain BaseFont key, the key from 41209, a standard font, and finally a system font.
    /// Without substitution the order is: embedded, standard, system.
    /// </summary>
    private static void LoadFontDescriptor(Assistant otfFont, PdfCosDictionary fontDescriptor, string baseFont, string fontType, bool isCIDFont, PdfFontSubstitution fontSubstitution)
    {
      string fontName = baseFont;

      // The descriptor's FontName is only a fallback when BaseFont is empty. It is used for file
      // loading, while mapping keys and the standard and system loads still use baseFont.
      if (fontName == "")
      {
        fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
      }

      // The Flags value is kept in ShowDevice. BuildEncoding tests its 0x4 bit as the symbolic
      // flag.
      otfFont.ShowDevice = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);

      otfFont.ViewView = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
      otfFont.DisconnectOutline = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
      otfFont.DeployTeltanex = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
      otfFont.SaveMenu = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
      otfFont.CheckTeltanex = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
      otfFont.TogglePartition = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

      PdfCosStream f = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
      PdfCosStream f2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
      PdfCosStream f3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
      // When several are present, FontFile wins over FontFile2, and FontFile2 wins over FontFile3.
      PdfCosStream fontFileStm = (f != null ? f : (f2 != null ? f2 : f3));

      // Marks the program as embedded. Every substitution branch below clears this again, because
      // its program does not come from the PDF.
      otfFont.InsertControl = fontFileStm != null;

      if(fontSubstitution != null)
      {
        // A mapping under this key applies to every font, whatever its name. The first time the
        // key is seen, the program is loaded into this otfFont and the otfFont itself is cached.
        // Later fonts just copy the cached FormatConfig, so the program is parsed once.
        if(fontSubstitution.Mappings.ContainsKey(ProjectList.DeployAspect(41119)))
        {
          if (!fontSubstitution.SplitDockingPane.ContainsKey(ProjectList.DeployAspect(41119)))
          {
            bool loadedSucceeded = LoadFontFile(otfFont, fontName, fontType, fontSubstitution.Mappings[ProjectList.DeployAspect(41119)], false, isCIDFont);
            fontSubstitution.SplitDockingPane[ProjectList.DeployAspect(41119)] = otfFont;
          }

          otfFont.FormatConfig = fontSubstitution.SplitDockingPane[ProjectList.DeployAspect(41119)].FormatConfig;
          otfFont.InsertControl = false;
        }
        else if (fontSubstitution.Mappings.ContainsKey(baseFont + ProjectList.DeployAspect(41172)))
        {
          // This key is BaseFont with a fixed suffix appended. Unlike the plain BaseFont key
          // further down, a mapping here outranks an embedded program.
          if (!fontSubstitution.SplitDockingPane.ContainsKey(baseFont + ProjectList.DeployAspect(41172)))
          {
            bool loadedSucceeded = LoadFontFile(otfFont, fontName, fontType, fontSubstitution.Mappings[baseFont + ProjectList.DeployAspect(41172)], false, isCIDFont);
            fontSubstitution.SplitDockingPane[baseFont + ProjectList.DeployAspect(41172)] = otfFont;
          }

          otfFont.FormatConfig = fontSubstitution.SplitDockingPane[baseFont + ProjectList.DeployAspect(41172)].FormatConfig;
          otfFont.InsertControl = false;
        }
        else if (fontFileStm != null)
        {
          // The embedded program is used only when neither of the two keys above has a mapping.
          bool loadedSucceeded = LoadFontFile(otfFont, fontName, fontType, fontFileStm, isCIDFont);
        }
        else if (fontSubstitution.Mappings.ContainsKey(baseFont))
        {
          // A mapping under the bare BaseFont is consulted only when the PDF embeds no program for
          // the font.
          if (!fontSubstitution.SplitDockingPane.ContainsKey(baseFont))
          {
            bool loadedSucceeded = LoadFontFile(otfFont, fontName, fontType, fontSubstitution.Mappings[baseFont], false, isCIDFont);
            fontSubstitution.SplitDockingPane[baseFont] = otfFont;
          }

          otfFont.FormatConfig = fontSubstitution.SplitDockingPane[baseFont].FormatConfig;
          otfFont.InsertControl = false;
        }
        else if (fontSubstitution.Mappings.ContainsKey(ProjectList.DeployAspect(41209)))
        {
          // This key acts as a general fallback mapping when no key specific to the font matched
          // and nothing is embedded.
          if (!fontSubstitution.SplitDockingPane.ContainsKey(ProjectList.DeployAspect(41209)))
          {
            bool loadedSucceeded = LoadFontFile(otfFont, fontName, fontType, fontSubstitution.Mappings[ProjectList.DeployAspect(41209)], false, isCIDFont);
            fontSubstitution.SplitDockingPane[ProjectList.DeployAspect(41209)] = otfFont;
          }

          otfFont.FormatConfig = fontSubstitution.SplitDockingPane[ProjectList.DeployAspect(41209)].FormatConfig;
          otfFont.InsertControl = false;
        }
        else if (!isCIDFont && LineInvoker.ResolveContext(fontName))
        {
          // For non-CID fonts whose name ResolveContext accepts, a Subtype other than the string
          // from 28631 is loaded as a standard font. A Subtype equal to it goes to the system-font
          // loader instead.
          if (fontType != ProjectList.DeployAspect(28631))
          {
            LoadStandardFont(otfFont, baseFont, true, false);
          }
          else
          {
            LoadSystemFont(otfFont, baseFont, fontType, true, isCIDFont);
          }
        }
        else
        {
          LoadSystemFont(otfFont, baseFont, fontType, true, isCIDFont);
        }
      }
      else
      {
        if (fontFileStm != null)
        {
          bool loadedSucceeded = LoadFontFile(otfFont, fontName, fontType, fontFileStm, isCIDFont);
        }
        else if (!isCIDFont && LineInvoker.ResolveContext(fontName))
        {
          if (fontType != ProjectList.DeployAspect(28631))
          {
            LoadStandardFont(otfFont, baseFont, true, false);
          }
          else
          {
            LoadSystemFont(otfFont, baseFont, fontType, true, isCIDFont);
          }
        }
        else
        {
          LoadSystemFont(otfFont, baseFont, fontType, true, isCIDFont);
        }
      }

      // Last resort for simple fonts only: the standard font named by the string from 41226. A CID
      // font may leave this method with no parser, and LoadCIDFont then returns null.
      if (otfFont.FormatConfig == null || otfFont.FormatConfig.FormatBookmark == null)
      {
        if (!isCIDFont)
        {
          LoadStandardFont(otfFont, ProjectList.DeployAspect(41226), false, false);
        }
      }
    }

    
    
    /// <summary>
    /// Loads from no stream with an empty type, so QuoteNode resolves the font by name alone.
    /// noEncodingDictionary is passed straight through.
    /// </summary>
    private static void LoadStandardFont(Assistant otfFont, string fontName, bool substituted, bool noEncodingDictionary)
    {
      otfFont.InsertControl = false;
      otfFont.FormatConfig = ComponentContext.QuoteNode(null, "", fontName, 0, true, false, noEncodingDictionary);

      if (otfFont.FormatConfig.FormatBookmark != null)
      {
        // Replaces any Flags read from the descriptor with the parser's value, which changes the
        // symbolic test in BuildEncoding.
        otfFont.ShowDevice = otfFont.FormatConfig.FormatBookmark.InsertOptions;
      }
    }

    /// <summary>
    /// Unlike LoadStandardFont, this passes the PDF Subtype and the CID flag, so QuoteNode can
    /// choose a program kind to match.
    /// </summary>
    private static void LoadSystemFont(Assistant otfFont, string fontName, string fontType, bool substituted, bool isCIDFont)
    {
      otfFont.InsertControl = false;
      otfFont.FormatConfig = ComponentContext.QuoteNode(null, fontType, fontName, 0, true, isCIDFont, false);
    }


    

    
    /// <summary>
    /// A Subtype on the font-file stream itself overrides the type taken from the font dictionary,
    /// and the load is always marked as embedded.
    /// </summary>
    private static bool LoadFontFile(Assistant otfFont, string fontName, string fontType, PdfCosStream fontFile, bool isCIDFont)
    {
      fontType = ((PdfCosDictionary)fontFile).GetKeyValueAsString(PdfNames.Subtype, fontType);

      Stream sourceStream = fontFile.DecodedStream;

      return LoadFontFile(otfFont, fontName, fontType, sourceStream, true, isCIDFont);
     
    }


    /// <summary>
    /// The stream position is saved before parsing and restored after it, leaving the stream where
    /// the caller had it for any later read.
    /// </summary>
    private static bool LoadFontFile(Assistant otfFont, string fontName, string fontType, Stream fontStream, bool isEmbedded, bool isCIDFont)
    {
      long position = fontStream.Position;
      otfFont.InsertControl = isEmbedded;
      otfFont.FormatConfig = ComponentContext.QuoteNode(fontStream, fontType, fontName, 0, true, isCIDFont, false);
      fontStream.Position = position;

      return otfFont.FormatConfig != null;
    }


    /// <summary>
    /// Picks a cmap encoding record, builds 256 glyph names from the Encoding entry or the
    /// defaults, then maps each single-byte code to a glyph index using a rule chosen by font
    /// Subtype and parser kind. The Type3 path also calls this.
    /// </summary>
    private static void BuildEncoding(Assistant otfFont, PdfCosDictionary fontDictionary)
    {
      DatabaseSerializer fontParser = otfFont.FormatConfig.FormatBookmark;

      int pos = 0;
      // This is bit 3 of the descriptor Flags (value 4). Fonts loaded as standard fonts take it
      // from the parser instead.
      bool hasSymbolicFlag = ((otfFont.ShowDevice & 0x4) == 0x4);
      OtfEncodingRecordTable otfEncRec = null;

      // The first record is the default when no record matches the rules below.
      if(fontParser.EditContext != null)
      {
        if (fontParser.EditContext.Length > 0)
        {
          otfEncRec = fontParser.EditContext[0];
        }
      }

      DatabaseSet encoding = fontParser.CopyPartition;

      if (fontParser.EditContext != null)
      {
        // Later matches overwrite earlier ones, so the last qualifying record wins. For example,
        // records [(3,1),(1,0)] under versionAvailable end with (1,0) selected.
        for (pos = 0; pos < fontParser.EditContext.Length; pos++)
        {
          OtfEncodingRecordTable rec = fontParser.EditContext[pos];

          if (encoding == DatabaseSet.generator)
          {
            
            if (rec.PlatformID == 7)
            {
              otfEncRec = rec;
            }
            else if (rec.PlatformID == 3 && rec.EncodingID == 1)
            {
              otfEncRec = rec;
            }
            
          }
          else if (encoding == DatabaseSet.versionAvailable)
          {

            if (rec.PlatformID == 1 && rec.EncodingID == 0)
            {
              otfEncRec = rec;
            }
            else if (rec.PlatformID == 3 && rec.EncodingID == 1)
            {
              otfEncRec = rec;
            }
            else if (hasSymbolicFlag)
            {
              if (rec.PlatformID == 3 && rec.EncodingID == 0)
              {
                otfEncRec = rec;
              }
            }

          }
        }
      }

      // When there are no records, CleanMenuItem keeps whatever the parser already held.
      if (otfEncRec != null)
      {
        fontParser.CleanMenuItem = otfEncRec;
      }
      

      int i = 0;
      pos = 0;
      
      // One entry per single-byte character code, 0 to 255.
      ushort[] codeToGlyph = new ushort[256];

      string[] glyphNames = new string[256];
      PdfCosName encName = fontDictionary[PdfNames.Encoding] as PdfCosName;

      // An Encoding given as a name replaces the whole array with that named encoding's glyph
      // names.
      if (encName != null)
      {
        glyphNames = ImageLayout.ListProject(encName.Value);
      }
      else
      {
        PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

        if (encodingDictionary != null)
        {
          PdfCosName baseEnc = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

          if (baseEnc != null)
          {
            glyphNames = ImageLayout.ListProject(baseEnc.Value);
          }
          else
          {
            //default encoding
            if (otfFont.InsertControl || hasSymbolicFlag)
            {
              //Font built in
              //do not apply a default encoding
            }
            else
            {
              glyphNames = ImageLayout.ListProject(ProjectList.DeployAspect(36551));
            }
          }

          PdfCosArray diffArray = encodingDictionary[PdfNames.Differences] as PdfCosArray;

          if (diffArray != null)
          {
            // A number sets the current code, and each following name fills that code and then
            // advances it. For example, [32 /space /exclam 65 /A] sets codes 32, 33 and 65. Names
            // that would fall outside the array are skipped.
            for (i = 0; i < diffArray.Length; i++)
            {
              PdfCosNumber num = diffArray[i] as PdfCosNumber;
              if (num != null)
              {
                pos = (int)num.Value;
              }

              PdfCosName glyphName = diffArray[i] as PdfCosName;

              if (glyphName != null && pos >= 0 && pos < glyphNames.Length)
              {
                if (glyphName.Value.Length > 1)
                {
                  glyphNames[pos++] = glyphName.Value.Substring(1);//name always start with / symbol
                }
              }
            }
          }
        }
        else
        {
          // No Encoding entry at all. An embedded program whose parser is generator-type supplies
          // its own names, which needs the StubCollection cast. A non-embedded, non-symbolic font
          // gets the default encoding. Otherwise BatchBuildCondition picks one of two named
          // encodings, and if neither applies all 256 names stay null.
          if (otfFont.InsertControl && otfFont.FormatConfig.FormatBookmark.CopyPartition == DatabaseSet.generator)
          {
            glyphNames = (otfFont.FormatConfig.FormatBookmark as StubCollection).CopyOptions;
          }
          else if (!otfFont.InsertControl && !hasSymbolicFlag)
          {
            //no encoding dict and not symbolic
            //default encoding
            glyphNames = ImageLayout.ListProject(ProjectList.DeployAspect(36551));
          }
          else if (otfFont.FormatConfig.FormatBookmark.BatchBuildCondition == ProjectList.DeployAspect(41249))
          {
            glyphNames = ImageLayout.ListProject(ProjectList.DeployAspect(28696));
          }
          else if (otfFont.FormatConfig.FormatBookmark.BatchBuildCondition == ProjectList.DeployAspect(41262))
          {
            glyphNames = ImageLayout.ListProject(ProjectList.DeployAspect(36658));
          }
        }
      }


      // The names are handed to the parser here. The same field is assigned again after the gaps
      // are filled below.
      fontParser.CopyOptions = glyphNames;


      // Every code starts out mapped through GenerateGroup on the code itself. The rules below
      // only replace entries they handle, and any other entry keeps this value.
      for (i = 0; i < 256; i++)
      {
        codeToGlyph[i] = (ushort)fontParser.GenerateGroup(i);
      }

      string fontType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

      // Starts from the parser's own table kind and is overridden when the Subtype matches one of
      // the strings tested below.
      DatabaseSet tableType = encoding;

      if (fontType == ProjectList.DeployAspect(28601))
      {
        tableType = DatabaseSet.generator;

        if (fontParser is DeploymentSet)
        {
          tableType = (fontParser as DeploymentSet).FindAssistant;
        }

        if (fontParser is ProcessFactory)
        {
          tableType = DatabaseSet.versionAvailable;
        }
      }
      else if (fontType == ProjectList.DeployAspect(28614))
      {
        tableType = DatabaseSet.generator;

        if (fontParser is DeploymentSet)
        {
          tableType = (fontParser as DeploymentSet).FindAssistant;
        }

        if (fontParser is ProcessFactory)
        {
          tableType = DatabaseSet.versionAvailable;
        }
      }
      else if (fontType == ProjectList.DeployAspect(28631))
      {
        if (fontParser is LineInvoker || fontParser is EditorInvoker)
        {
          tableType = DatabaseSet.generator;
        }
        else if (fontParser is DeploymentSet)
        {
          tableType = (fontParser as DeploymentSet).FindAssistant;
        }
        else
        {
          tableType = DatabaseSet.versionAvailable;
        }
      }
      else if (fontType == ProjectList.DeployAspect(41065))
      {
        tableType = DatabaseSet.generator;
      }
      else if (fontType == ProjectList.DeployAspect(41092))
      {
        tableType = DatabaseSet.versionAvailable;
      }


      // Glyphs are looked up by name through HideWindow, and codes with no name keep their initial
      // mapping.
      if (tableType == DatabaseSet.generator)
      {
        for (i = 0; i < 256; i++)
        {
          if (glyphNames[i] == null) continue;
          codeToGlyph[i] = (ushort)fontParser.HideWindow(glyphNames[i]);
        }
      }
      else if (tableType == DatabaseSet.versionAvailable)
      {
        // With a non-symbolic font and a platform 3 record, each name is turned into a code
        // through the Adobe Glyph List, and that code is looked up in the cmap. For example, "A"
        // gives 0x41 and then GenerateGroup(0x41). An unknown name gives 0, which maps to glyph 0.
        if (!hasSymbolicFlag && fontParser.CleanMenuItem != null && fontParser.CleanMenuItem.PlatformID == 3)
        {
          for (i = 0; i < 256; i++)
          {
            if (glyphNames[i] == null) continue;
            int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);

            if (glyphCode == 0)
            {
              codeToGlyph[i] = 0;
            }
            else
            {
              codeToGlyph[i] = (ushort)fontParser.GenerateGroup(glyphCode);
            }
          }
        }
        else if (!hasSymbolicFlag && fontParser.CleanMenuItem != null && fontParser.CleanMenuItem.PlatformID == 1)
        {
          // With a platform 1 record, a name's index in ImageLayout.parentCaption is used as the
          // lookup code. An index of 0 or below, which includes a name that is not found, falls
          // back to a lookup by name.
          for (i = 0; i < 256; i++)
          {
            if (glyphNames[i] == null) continue;
            pos = Array.IndexOf(ImageLayout.parentCaption, glyphNames[i]);

            if (pos <= 0)
            {
              codeToGlyph[i] = (ushort)fontParser.HideWindow(glyphNames[i]);
            }
            else
            {
              codeToGlyph[i] = (ushort)fontParser.GenerateGroup(pos);
            }
          }
        }
        else if (fontParser.CleanMenuItem == null || fontParser.CleanMenuItem.Encoding != PdfFontEncoding.Symbolic)
        {
          // Otherwise, unless the record is marked Symbolic, names are looked up first, and a
          // result of 0 falls back to the code itself. With a Symbolic record every code keeps its
          // initial mapping.
          for (i = 0; i < 256; i++)
          {
            if (glyphNames[i] != null)
            {
              codeToGlyph[i] = (ushort)fontParser.HideWindow(glyphNames[i]);
              if (codeToGlyph[i] == 0)
              {
                codeToGlyph[i] = (ushort)fontParser.GenerateGroup(i);
              }
            }
          }
        }
      }

      //some fonts do not contains charmap for encoding glyphs, 
      //so mapped glyphs need to be explicitly defined
      for (i = 0; i < 256; i++)
      {
        // A code that maps to a real glyph but has no name gets one: from the parser's CopyOptions
        // if set, or else from ImageLayout.urlInitialized at the same code.
        if(codeToGlyph[i] != 0 && glyphNames[i] == null)
        {
          if(fontParser.CopyOptions != null && fontParser.CopyOptions[i] != null)
          {
            glyphNames[i] = fontParser.CopyOptions[i];
          }
          else
          {
            glyphNames[i] = ImageLayout.urlInitialized[i];
          }
        }
      }
      
      fontParser.CopyOptions = glyphNames;

      // The encoding result is the 256-entry code-to-glyph table. When Encoding was a name, that
      // name is also recorded on ListServer.
      otfFont.CleanBuilder = codeToGlyph;
      otfFont.ListServer = FormTree.OrderImage(true, 1);

      if (encName != null)
      {
        otfFont.ListServer.HideBuilder = encName.Value;
      }
    }




    private static void LoadWidths(Assistant otfFont, PdfCosDictionary fontDictionary)
    {
      LoadWidths(otfFont, fontDictionary, 1.0);
    }
    /// <summary>
    /// Fills UnregisterConnection with triples of (first code, last code, width). For example,
    /// FirstChar 32, LastChar 34 and Widths [250 333 408] give [32,32,250, 33,33,333, 34,34,408].
    /// Writing MissingWidth into slot 2 assumes ResolveProject already has at least three entries.
    /// </summary>
    private static void LoadWidths(Assistant otfFont, PdfCosDictionary fontDictionary, double scale)
    {
      //MissingWidth
      otfFont.ResolveProject[2] = (ushort)otfFont.TogglePartition;

      PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

      if (widths != null)
      {
        int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
        int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

        // An out-of-range or reversed FirstChar/LastChar collapses the table to the single code 0.
        if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
        {
          firstChar = lastChar = 0;
        }

        int width = 0;

        otfFont.UnregisterConnection =  new int[3 * (lastChar - firstChar + 1)];

        int length = lastChar - firstChar + 1;

        // When Widths is shorter than the range, the trailing triples stay all zero.
        if (length > widths.Length) length = widths.Length;
        for (int i=0; i < length; i++)
        {
          // The scale is 1 for simple fonts. The Type3 path passes FontMatrix M11 times 1000, so
          // M11 = 0.01 turns a width of 50 into 500.
          width = (int)(widths.GetElementAsNumber(i) * scale);
          otfFont.UnregisterConnection[3 * i] = i + firstChar;
          otfFont.UnregisterConnection[3 * i + 1] = i + firstChar;
          otfFont.UnregisterConnection[3 * i + 2] = width;
        }
      }
      else
      {
        // Without Widths, the default range becomes 0 to 0xffff at width 1000, replacing the
        // MissingWidth written above. Per-code widths then come from LineInvoker.OpenWindow, using
        // the glyph names BuildEncoding stored.
        otfFont.ResolveProject =  new int[] { 0, 0xffff, 1000 };
        string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
        
        if(fontName == "")
        {
          fontName = ProjectList.DeployAspect(28567);
        }

        otfFont.UnregisterConnection = LineInvoker.OpenWindow(fontName, otfFont.FormatConfig.FormatBookmark.CopyOptions);
      }
    }

    
    
    /// <summary>
    /// Builds a CID font: the CMap from Encoding, the program through LoadFontDescriptor with the
    /// CID flag set, the CID-to-glyph table, horizontal widths from DW and W, and vertical metrics
    /// from W2. It returns null without a FontDescriptor or a glyph parser.
    /// </summary>
    private static Assistant LoadCIDFont(PdfCosDictionary cidFontDictionary, PdfCosObject encondingObj, PdfCosStream cidToUnicodeStm, PdfFontSubstitution fontSubstitution)
    {
      Assistant otfFont = new Assistant();

      PdfCosDictionary fontDescriptorDict = cidFontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

      if (fontDescriptorDict == null)
      {
        return null;
      }

      string recommendedCMapName = "";
      //adobe-Korea1
      PdfCosDictionary cidSystemInfoDict = cidFontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

      if (cidSystemInfoDict != null)
      {
        string registry = cidSystemInfoDict.GetKeyValueAsString(PdfNames.Registry, "");
        string ordering = cidSystemInfoDict.GetKeyValueAsString(PdfNames.Ordering, "");

        // Registry and Ordering are joined by the string from 36548. The result is compared
        // further down to choose a CMap for non-embedded fonts.
        recommendedCMapName = registry + ProjectList.DeployAspect(36548) + ordering;
      }

      PdfCosName encNamePdfObj = encondingObj as PdfCosName;

      // A named Encoding matching either of the first two strings gets a built-in map, with the
      // boolean argument differing between them. Any other name is resolved through
      // FormTree.SaveMenu.
      if (encNamePdfObj != null)
      {
        if (encNamePdfObj.Value == ProjectList.DeployAspect(41287))
        {
          otfFont.ListServer = FormTree.OrderImage(true, 2);
        }
        else if (encNamePdfObj.Value == ProjectList.DeployAspect(41310))
        {
          otfFont.ListServer = FormTree.OrderImage(false, 2);
        }
        else
        {//Adobe-Japan1-UCS2
          otfFont.ListServer = FormTree.SaveMenu(encNamePdfObj.Value);
        }

      }
      else if (encondingObj is PdfCosStream)
      {
        // An embedded CMap stream is first checked by its CMapName against two known names. Only
        // if neither matches is the stream itself parsed.
        PdfCosName encName = ((PdfCosStream)encondingObj)[PdfNames.CMapName] as PdfCosName;

        if (encName != null)
        {
          if (encName.Value == ProjectList.DeployAspect(41333))
          {
            otfFont.ListServer = FormTree.SaveMenu(ProjectList.DeployAspect(41352));
          }
          else if (encName.Value == ProjectList.DeployAspect(41373))
          {
            otfFont.ListServer = FormTree.OrderImage(true, 2);
          }
        }

        if (otfFont.ListServer == null)
        {
          otfFont.ListServer = FormTree.ShowDevice((PdfCosStream)encondingObj);
        }
      }

      string fontType = cidFontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

      LoadFontDescriptor(otfFont, fontDescriptorDict, cidFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), fontType, true, fontSubstitution);

      DatabaseSerializer otfFontParser = otfFont.FormatConfig.FormatBookmark;
      if (otfFontParser == null) return null;

      DatabaseSet encoding = otfFontParser.CopyPartition;
      

      PdfCosStream cidToGidMap = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

      // Each CID takes two big-endian bytes. For example, bytes 0x01 0x2C map that CID to glyph
      // 300. An odd trailing byte is ignored because of the division by 2.
      if (cidToGidMap != null)
      {
        PdfStream cidToGidMapStm = cidToGidMap.DecodedStream;
        
        otfFont.CleanBuilder = new ushort[cidToGidMapStm.Length/2];// CidToGid map is in ushort

        for (int i = 0; i < otfFont.CleanBuilder.Length; i++)
        {
          otfFont.CleanBuilder[i] = (ushort)((cidToGidMapStm.ReadByte() << 8) + cidToGidMapStm.ReadByte());
        }
      }
      else if (!otfFont.InsertControl)
      {
        // Only for a non-embedded program with no CIDToGIDMap: the parser runs BuildQueue, and
        // DeleteDrive gets a CMap chosen from the Registry-Ordering name. If none of the five
        // names matches, DeleteDrive is left unset.
        otfFontParser.BuildQueue();

        #region Compose CMAP table

        if (recommendedCMapName == ProjectList.DeployAspect(41394))
        {
          otfFont.DeleteDrive = FormTree.SaveMenu(ProjectList.DeployAspect(41509));
        }
        else if (recommendedCMapName == ProjectList.DeployAspect(41415))
        {
          otfFont.DeleteDrive = FormTree.SaveMenu(ProjectList.DeployAspect(41542));
        }
        else if (recommendedCMapName == ProjectList.DeployAspect(41434))
        {
          otfFont.DeleteDrive = FormTree.SaveMenu(ProjectList.DeployAspect(41573));
        }
        else if (recommendedCMapName == ProjectList.DeployAspect(41459))
        {
          otfFont.DeleteDrive = FormTree.SaveMenu(ProjectList.DeployAspect(41610));
        }
        else if (recommendedCMapName == ProjectList.DeployAspect(41484))
        {
          otfFont.DeleteDrive = FormTree.SaveMenu(ProjectList.DeployAspect(41647));
        }
        #endregion

      }

      otfFont.SearchXmlFile = otfFont.ListServer.FormatBookmark;

      // For these two parser table kinds the CIDToGIDMap is read again through PdfNumberReader
      // with a 64-byte scratch buffer. This replaces any table built above.
      if (encoding == DatabaseSet.versionAvailable || encoding == DatabaseSet.parentCaption)
      {
        PdfCosStream encodingStm = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
        
        if (encodingStm != null)
        {
          byte[] buffer = new byte[64];

          PdfStream cidToGidMapStm = encodingStm.DecodedStream;

          otfFont.CleanBuilder = new ushort[cidToGidMapStm.Length / 2];// CidToGid map is in ushort

          for (int i = 0; i < otfFont.CleanBuilder.Length; i++)
          {
            otfFont.CleanBuilder[i] = PdfNumberReader.ReadUShort(cidToGidMapStm, buffer);
          }
        }
      }


      // DW defaults to 1000 and is cut to 16 bits. It becomes the width for the whole 0 to 0xffff
      // range.
      ushort dw = (ushort)cidFontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);

      otfFont.ResolveProject =  new int[] { 0, 0xffff, (int)dw };

      PdfCosArray w = cidFontDictionary[PdfNames.W] as PdfCosArray;

      // W has two forms. "c [w1 w2 ...]" gives the triples (c+i, c+i, wi), and "cfirst clast w"
      // gives one triple. Triples are kept sorted by start CID. For example, W [10 [500 600] 5 8
      // 300] yields [5,8,300, 10,10,500, 11,11,600].
      if (w != null)
      {
        int index;
        int firstCid;
        int widthInGlyphUnits;

        int len;
        PdfCosArray widthsArr = null;
        List<int> list = new List<int>();
        int elementPos = 0;

        len = w.Length;

        for (index = 0; index < len; index++)
        {
          // A trailing entry without enough elements after it ends parsing rather than being read
          // past the array.
          if (index + 1 >= len) break;

          firstCid = (ushort)w.GetElementAsNumber(index);

          widthsArr = w[index + 1] as PdfCosArray;

          elementPos = list.Count;

          Int32 i2;

          // Walks back over the stored triples and inserts before every triple whose start CID is
          // larger than firstCid, which keeps the list in order.
          for (i2 = list.Count - 3; i2 >= 0; i2 -= 3)
          {
            if (firstCid >= list[i2])
            {
              break;
            }

            elementPos = i2;
          }

          if (widthsArr != null)
          {
            int widthsLen = widthsArr.Length;

            for (i2 = 0; i2 < widthsLen; i2++)
            {
              widthInGlyphUnits = (int)widthsArr.GetElementAsNumber(i2);
              
              list.Insert(elementPos++, (ushort)(firstCid + i2));
              list.Insert(elementPos++, (ushort)(firstCid + i2));
              list.Insert(elementPos++, widthInGlyphUnits);
            }

            index++;
          }
          else
          {
            if (index + 2 >= len) break;

            Int32 cid1 = (Int32)w.GetElementAsNumber(index + 1);
            widthInGlyphUnits = (Int32)w.GetElementAsNumber(index + 2);

            list.Insert(elementPos++, firstCid);
            list.Insert(elementPos++, cid1);
            list.Insert(elementPos++, widthInGlyphUnits);
    
            index += 2;
          }
        }

        // When the lowest start CID is not 0, a leading (0,0,0) triple is added so the table
        // begins at CID 0.
        if (list.Count > 0)
        {
          if (list[0] != 0)
          {
            list.InsertRange(0, new int[] { 0, 0, 0 });
          }
        }

        otfFont.UnregisterConnection = list.ToArray();
      }

      PdfCosArray w2 = cidFontDictionary[PdfNames.W2] as PdfCosArray;

      // W2 is stored as groups of five. The array form "c [w vx vy ...]" gives (c+i, c+i, w, vx,
      // vy) for each full group of three, and an incomplete group is ignored. The other form
      // stores firstCid followed by the next four numbers in order. Groups are kept sorted by
      // their first value, as with W.
      if (w2 != null)
      {
        int index;
        int vx;
        int vy;
        int verticalWidhtInGlyphUnits;

        int len;
        PdfCosArray widthsArr = null;
        List<int> list = new List<int>();
        int elementPos = 0;

        len = w2.Length;

        for (index = 0; index < len; index++)
        {
          if (index + 1 >= len) break;

          int firstCid = (ushort)w2.GetElementAsNumber(index);

          widthsArr = w2[index + 1] as PdfCosArray;

          elementPos = list.Count;

          Int32 i2;

          for (i2 = list.Count - 5; i2 >= 0; i2 -= 5)
          {
            if (firstCid >= list[i2])
            {
              break;
            }

            elementPos = i2;
          }

          if (widthsArr != null)
          {
            int len2 = widthsArr.Length / 3;

            for (i2 = 0; i2 < len2; i2++)
            {
              verticalWidhtInGlyphUnits = (int)widthsArr.GetElementAsNumber(3 * i2);
              vx = (int)widthsArr.GetElementAsNumber(3 * i2 + 1);
              vy = (int)widthsArr.GetElementAsNumber(3 * i2 + 2);

              list.Insert(elementPos++, (ushort)(firstCid + i2));
              list.Insert(elementPos++, (ushort)(firstCid + i2));
              list.Insert(elementPos++, verticalWidhtInGlyphUnits);
              list.Insert(elementPos++, vx);
              list.Insert(elementPos++, vy);
            }

            index++;//consume two, and move to the next array element
          }
          else
          {
            if (index + 4 >= len) break;

            verticalWidhtInGlyphUnits = (Int32)w2.GetElementAsNumber(index + 1);
            vx = (Int32)w2.GetElementAsNumber(index + 2);
            vy = (Int32)w2.GetElementAsNumber(index + 3);
            int w1y = (Int32)w2.GetElementAsNumber(index + 4);

            list.Insert(elementPos++, firstCid);
            list.Insert(elementPos++, verticalWidhtInGlyphUnits);
            list.Insert(elementPos++, vx);
            list.Insert(elementPos++, vy);
            list.Insert(elementPos++, w1y);

            index += 4;
          }
        }

        // When the first value is not 0, five zeros are prepended, mirroring the W table.
        if (list.Count > 0)
        {
          if (list[0] != 0)
          {
            list.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
          }
        }

        otfFont.UpdateAspect = list.ToArray();
      }

      return otfFont;
    }

    
    /// <summary>
    /// Builds a font whose glyphs are content streams. It creates an empty program of the type
    /// named by 28650, applies FontMatrix and FontBBox, then runs the shared encoding and width
    /// steps and hands CharProcs to the program.
    /// </summary>
    internal static Assistant FormatBookmark(PdfCosDictionary fontDictionary)
    {
      string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

      #region Type3
      //default settings are as fallbacks
      Assistant otfFont = new Assistant();
      otfFont.FormatConfig = ComponentContext.QuoteNode(null, ProjectList.DeployAspect(28650), "", 0, false, false, false);
      PluginEventArgs t3Font = otfFont.FormatConfig.FormatBookmark as PluginEventArgs;

      PdfCosArray fontMatrixArr = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

      if (fontMatrixArr != null)
      {
        if (fontMatrixArr.Length == 6)
        {
          double[] matrix = EditorTable.DeployAspect(fontMatrixArr);
          t3Font.InsertProcess = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
        }
      }

      PdfCosArray fontBBoxArr = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

      if (fontBBoxArr != null)
      {
        if (fontBBoxArr.Length == 4)
        {
          t3Font.IncreasePlugin = EditorTable.DeployAspect(fontBBoxArr);
        }
      }

      // The bounding box is mapped through the font matrix. When either array is missing or has
      // the wrong length, the values already held by t3Font are used.
      t3Font.IncreasePlugin = t3Font.InsertProcess.TransformRectangle(t3Font.IncreasePlugin[0], t3Font.IncreasePlugin[1], t3Font.IncreasePlugin[2], t3Font.IncreasePlugin[3]);

      BuildEncoding(otfFont, fontDictionary);
            
      // Glyph-space widths are converted with the matrix scale. For example, [0.001 0 0 0.001 0 0]
      // gives a scale of 1.
      LoadWidths(otfFont, fontDictionary, t3Font.InsertProcess.M11 * 1000);
      
      PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

      if (charProcs != null)
      {
        t3Font.DeployQueue(charProcs);
      }
      #endregion

      return otfFont;
    }

  }
}
