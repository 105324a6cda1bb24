/*
 * Maps font names to built-in glyph tables and answers glyph byte and width lookups from them.
 * UncheckTextFile reduces a font name to a canonical one through BatchBuildStream and stores the
 * matching name-to-index dictionary in sessionAvailable and the indexed table in categoryToken.
 * RegisterPane then goes from a character code to a glyph name via lockAvailable, and from there
 * through those two fields. UpdateSymbol does the same font selection statically to build a width
 * table. SortDomain fills versionCount, which is one of the dictionaries both methods can select.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
  internal partial class ContextEditor
  {
    /// <summary>
    /// Fills versionCount so that each name produced by QuoteXmlFile maps to its position in the id
    /// array. Assignment goes through the indexer, so a repeated id such as 32041 does not throw,
    /// and its name keeps the last index where it occurs. UncheckTextFile and UpdateSymbol pick
    /// versionCount for one font, so this must run before that lookup.
    /// </summary>
    private static void SortDomain()
    {
      int[] glyphNameIds = new int[]
      {
        30922, 30933, 30946, 30963, 30984, 30997, 31012, 31807, 31052, 31071,
        31092, 31109, 31118, 31129, 31142, 31155, 31166, 31175, 31182, 31189,
        31200, 31209, 31218, 31225, 31236, 31247, 31256, 31267, 31286, 31295,
        31306, 31321, 31338, 31343, 31346, 31349, 31352, 31355, 31358, 31361,
        166, 31364, 31367, 31370, 31373, 31376, 31379, 31382, 31385, 31388,
        31391, 31394, 31397, 31400, 163, 31403, 31406, 31409, 31412, 31415,
        31438, 31457, 31482, 31505, 32229, 31545, 31548, 31551, 31554, 31557,
        31560, 31563, 31566, 31569, 31572, 31575, 31578, 31581, 31584, 31587,
        31590, 31593, 31596, 31599, 31602, 31605, 31608, 31611, 31614, 31617,
        31620, 31623, 31642, 31649, 31670, 32041, 38015, 32041, 32054, 31762,
        32083, 32164, 31961, 31974, 32251, 32181, 33275, 31882, 32483, 32041,
        33388, 32041, 32041, 31526, 31031, 31830, 32108, 32041, 31948, 32416,
        32272, 32636, 33740, 31909, 32561, 32041, 33853, 33369, 31691, 31712,
        31721, 31790, 31755, 32741, 31775, 32326, 32917, 32434, 31855, 32610,
        31129, 32834, 32283, 32760, 32677, 32811, 32890, 32240, 32631, 32022,
        31993, 32352, 32587, 32488, 32135, 32707, 32662, 32784, 32204, 32991,
        32936, 32949, 33015, 32972, 33004, 32429, 33028, 33100, 33045, 33058,
        33081, 33168, 33113, 33126, 33149, 32655, 33181, 33249, 33194, 33207,
        33262, 33230, 32873, 32470, 33343, 33288, 33301, 33324, 33356, 32696,
        32566, 33456, 33401, 33414, 33480, 33437, 33469, 32513, 33493, 33565,
        33510, 33523, 33546, 33633, 33578, 33591, 33614, 32866, 33646, 33714,
        33659, 33672, 33727, 33695, 32728, 32548, 33808, 33753, 33766, 33789,
        33821, 32773, 33834
      };
      versionCount = new Dictionary<string, int>();
      for (int index = 0; index < glyphNameIds.Length; index++)
      {
        versionCount[AssemblyDesigner.QuoteXmlFile(glyphNameIds[index])] = index;
      }
    }

    /// <summary>
    /// Exposes the single-record array that UncheckTextFile builds.
    /// </summary>
    internal override OtfEncodingRecordTable[] JoinDisk
    {
      get { return colorCollection; }
    }

    /// <summary>
    /// The first character of the name is dropped before it is made canonical. BatchBuildStream
    /// turns names outside every rootPath group into the 42341 name, so those fonts take the first
    /// branch. A canonical name that matches no branch leaves both selected tables as they were.
    /// </summary>
    internal void UncheckTextFile(string fontName)
    {
      fontName = BatchBuildStream(fontName.Substring(1));
      if (fontName == AssemblyDesigner.QuoteXmlFile(42341))
      {
        sessionAvailable = addressEnabled;
        categoryToken = childTimer;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42360))
      {
        sessionAvailable = syncObjectCount;
        categoryToken = activeId;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42389))
      {
        sessionAvailable = userDataCollection;
        categoryToken = lineSet;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42432))
      {
        sessionAvailable = lineEnabled;
        categoryToken = cancelDisposed;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42467))
      {
        sessionAvailable = activeFilter;
        categoryToken = firstWindow;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42482))
      {
        sessionAvailable = keywordsToken;
        categoryToken = variableList;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42507))
      {
        sessionAvailable = managerCache;
        categoryToken = optionsCache;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42546))
      {
        sessionAvailable = versionCount;
        categoryToken = namesSet;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42577))
      {
        sessionAvailable = colorLength;
        categoryToken = previousPath;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42600))
      {
        sessionAvailable = keywordsHandle;
        categoryToken = propStoreInitialized;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42621))
      {
        sessionAvailable = lockID;
        categoryToken = lockDisposed;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42654))
      {
        sessionAvailable = managerLength;
        categoryToken = fontList;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42102))
      {
        sessionAvailable = nextAddress;
        categoryToken = dataHandle;
        // Only the last two fonts also set DisableDockingPane and record their canonical name in
        // DeleteMenuItem.
        DisableDockingPane = 4;
        DeleteMenuItem = AssemblyDesigner.QuoteXmlFile(42102);
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42115))
      {
        sessionAvailable = firstVariable;
        categoryToken = parentFilter;
        DisableDockingPane = 4;
        DeleteMenuItem = AssemblyDesigner.QuoteXmlFile(42115);
      }

      // These steps run for every font: a unit bounding box and one encoding record.
      generatorInitialized = new BoundingBox(0, 0, 1, 1);
      colorCollection = new OtfEncodingRecordTable[1];
      OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
      // In the OpenType cmap convention, platform 3 with encoding 1 is Windows Unicode. The same
      // record object is stored in colorCollection and in categoryPosition.
      encodingRecord.PlatformID = 3;
      encodingRecord.EncodingID = 1;
      encodingRecord.Encoding = PdfFontEncoding.Unicode;
      colorCollection[0] = encodingRecord;
      categoryPosition = encodingRecord;
    }

    /// <summary>
    /// Maps five specific code points to single-byte codes, for example 8217 becomes 146. Every
    /// other value is returned unchanged.
    /// </summary>
    internal override int DisposeTextFile(int code)
    {
      switch (code)
      {
        case 8211:
          code = 150;
          break;
        case 8216:
          code = 145;
          break;
        case 8217:
          code = 146;
          break;
        case 8220:
          code = 147;
          break;
        case 8221:
          code = 148;
          break;
      }
      return code;
    }

    /// <summary>
    /// A new BuilderOptions bound to this editor is made on each call, and glyph building is
    /// delegated to it.
    /// </summary>
    protected override GlyphDefinition DisposeFunction(int code, double size, ExtensibleGraphicPath path)
    {
      BuilderOptions builder = new BuilderOptions(this);
      return builder.QuoteXmlFile(code, path);
    }

    /// <summary>
    /// Only codes below 256 are looked up: code to name through lockAvailable, name to index
    /// through sessionAvailable, index to entry through categoryToken. The result is null when the
    /// code is 256 or more, when no name is set for it, or when the name is not in the selected
    /// dictionary. UncheckTextFile must have chosen the tables first.
    /// </summary>
    internal byte[] RegisterPane(int code)
    {
      byte[] glyphData = null;
      if (code < 256)
      {
        string glyphName = lockAvailable[code];
        if (glyphName != null)
        {
          int glyphIndex;
          if (sessionAvailable.TryGetValue(glyphName, out glyphIndex))
          {
            glyphData = categoryToken[glyphIndex];
          }
        }
      }
      return glyphData;
    }

    /// <summary>
    /// Linear search for the first slot holding the name. A missing name also returns 0, so the
    /// result cannot tell it apart from a match at slot 0.
    /// </summary>
    internal override int SaveNode(string glyphName)
    {
      int code = 0;
      for (int index = 0; index < lockAvailable.Length; index++)
      {
        if (lockAvailable[index] == glyphName)
        {
          code = index;
          break;
        }
      }
      return code;
    }

    /// <summary>
    /// Selects a width array and a name dictionary for the font, following the same branch order as
    /// UncheckTextFile. The starting values are those of the 42341 font. glyphNames is read at
    /// codes 0 to 255, so it needs at least 256 entries.
    /// </summary>
    internal static int[] UpdateSymbol(string fontName, string[] glyphNames)
    {
      int[] widths = namePosition;
      int[] result = null;
      Dictionary<string, int> nameIndex = addressEnabled;
      fontName = BatchBuildStream(fontName.Substring(1));
      if (fontName == AssemblyDesigner.QuoteXmlFile(42341))
      {
        widths = namePosition;
        nameIndex = addressEnabled;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42360))
      {
        widths = lastHandler;
        nameIndex = syncObjectCount;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42389))
      {
        widths = lineAvailable;
        nameIndex = userDataCollection;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42432))
      {
        widths = rootFilter;
        nameIndex = lineEnabled;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42467))
      {
        widths = managerDisposed;
        nameIndex = activeFilter;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42482))
      {
        widths = previousCaption;
        nameIndex = keywordsToken;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42507))
      {
        widths = lastData;
        nameIndex = managerCache;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42546))
      {
        widths = managerInstance;
        nameIndex = versionCount;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42577))
      {
        widths = windowDisposed;
        nameIndex = colorLength;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42600))
      {
        widths = userDataAvailable;
        nameIndex = keywordsHandle;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42621))
      {
        widths = queryDisposed;
        nameIndex = lockID;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42654))
      {
        widths = keywordsID;
        nameIndex = managerLength;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42102))
      {
        widths = pathInitialized;
        nameIndex = nextAddress;
      }
      else if (fontName == AssemblyDesigner.QuoteXmlFile(42115))
      {
        widths = reasonCache;
        nameIndex = firstVariable;
      }

      // If the selected width array is null, the method returns null and builds no table.
      if (widths != null)
      {
        // The table holds 256 triples of (first code, last code, width), so 3 × 256 = 768 entries.
        // For code 65 it writes 65 at index 195, 65 at index 196 and the width at index 197.
        // Unknown or unnamed glyphs get width 0, and fractional widths are truncated by the int
        // cast.
        result = new int[768];
        for (int code = 0; code < 256; code++)
        {
          double width = 0d;
          string glyphName = glyphNames[code];
          if (glyphName != null)
          {
            int glyphIndex;
            if (nameIndex.TryGetValue(glyphName, out glyphIndex))
            {
              width = widths[glyphIndex];
            }
          }
          result[3 * code] = code;
          result[3 * code + 1] = code;
          result[3 * code + 2] = (int)width;
        }
      }
      return result;
    }

    /// <summary>
    /// Optionally strips one leading prefix and removes every occurrence of the 42679 string. The
    /// method then reports whether the result appears in any rootPath group.
    /// </summary>
    internal static bool CheckLine(string fontName)
    {
      if (fontName.StartsWith(AssemblyDesigner.QuoteXmlFile(1)))
      {
        fontName = fontName.Substring(1);
      }
      fontName = fontName.Replace(AssemblyDesigner.QuoteXmlFile(42679), "");
      for (int index = 0; index < rootPath.Length; index++)
      {
        if (Array.IndexOf<string>(rootPath[index], fontName) != -1)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Unlike CheckLine, this does not strip a leading prefix, which is why callers pass
    /// Substring(1). On a match it returns the first entry of the matching group, so every alias
    /// yields the same canonical name.
    /// </summary>
    internal static string BatchBuildStream(string fontName)
    {
      string standardName = fontName;
      fontName = fontName.Replace(AssemblyDesigner.QuoteXmlFile(42679), "");
      bool found = false;
      for (int index = 0; index < rootPath.Length; index++)
      {
        if (Array.IndexOf<string>(rootPath[index], fontName) != -1)
        {
          standardName = rootPath[index][0];
          found = true;
          break;
        }
      }
      // Names found in no group fall back to the 42341 name rather than being returned as given.
      if (!found)
      {
        standardName = AssemblyDesigner.QuoteXmlFile(42341);
      }
      return standardName;
    }
  }
}
