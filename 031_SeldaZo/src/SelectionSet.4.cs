/*
 * Sets up a fixed set of built-in fonts whose per-font glyph tables are chosen by normalized font
 * name, and maps between character codes, glyph names and glyph data or widths. TestDialog picks
 * the name-to-index map and glyph data table for one font into instance fields. BuildIcon and
 * SortPane then read those fields together with the code-to-name array messageEnabled.
 * RemoveConfig does the same per-font selection statically and returns widths as flat triples.
 * QuotePartition and CopyVector share the filterMap alias lookup, and RegisterPackage fills the
 * index map used by the default font.
 */
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System;
using System.Collections.Generic;
namespace SeldaZo
{
  internal partial class SelectionSet : MethodManager
  {
    internal void TestDialog(string fontName)
    {
      // The first character is always dropped, then the rest is reduced to the canonical name of
      // its filterMap row. A name with no matching row becomes the string for 43304, so it takes
      // the first branch.
      fontName = QuotePartition(fontName.Substring(1));
      // Each branch pairs a glyph-name-to-index map (outputCollection) with a table indexed by
      // that map (rootWindow). BuildIcon depends on the two being set from the same branch.
      if (fontName == Network.RemoveMethod(43304))
      {
        outputCollection = previousLock;
        rootWindow = handlerHeader;
      }
      else if (fontName == Network.RemoveMethod(43323))
      {
        outputCollection = lastTimer;
        rootWindow = previousTimer;
      }
      else if (fontName == Network.RemoveMethod(43352))
      {
        outputCollection = syncObjectHeader;
        rootWindow = firstUserData;
      }
      else if (fontName == Network.RemoveMethod(43395))
      {
        outputCollection = wrapperSet;
        rootWindow = lockDisposed;
      }
      else if (fontName == Network.RemoveMethod(43430))
      {
        outputCollection = generatorHandle;
        rootWindow = childLock;
      }
      else if (fontName == Network.RemoveMethod(43445))
      {
        outputCollection = childQuery;
        rootWindow = namePosition;
      }
      else if (fontName == Network.RemoveMethod(43470))
      {
        outputCollection = previousWindow;
        rootWindow = lockPosition;
      }
      else if (fontName == Network.RemoveMethod(43509))
      {
        outputCollection = sessionHandle;
        rootWindow = childPath;
      }
      else if (fontName == Network.RemoveMethod(43540))
      {
        outputCollection = activeNode;
        rootWindow = lockEnabled;
      }
      else if (fontName == Network.RemoveMethod(43563))
      {
        outputCollection = nodePosition;
        rootWindow = keywordsCache;
      }
      else if (fontName == Network.RemoveMethod(43584))
      {
        outputCollection = parentColor;
        rootWindow = parentId;
      }
      else if (fontName == Network.RemoveMethod(43617))
      {
        outputCollection = syncObjectCache;
        rootWindow = activeLog;
      }
      else if (fontName == Network.RemoveMethod(43065))
      {
        outputCollection = keywordsMap;
        rootWindow = namesMap;
        // Only these last two branches set CloseView and ResolveTemplate; the other branches leave
        // their earlier values in place.
        CloseView = 4;
        ResolveTemplate = Network.RemoveMethod(43065);
      }
      else if (fontName == Network.RemoveMethod(43078))
      {
        outputCollection = reasonPosition;
        rootWindow = fontMap;
        CloseView = 4;
        ResolveTemplate = Network.RemoveMethod(43078);
      }
      // The bounding box and the single encoding record below are set the same way whichever font
      // was chosen.
      lastValues = new BoundingBox(0, 0, 1, 1);
      nextSession = new OtfEncodingRecordTable[1];
      OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
      // In the OpenType cmap scheme, platform 3 with encoding 1 is the Windows Unicode BMP pair;
      // this record carries the symbol encoding.
      encodingRecord.PlatformID = 3;
      encodingRecord.EncodingID = 1;
      encodingRecord.Encoding = PdfFontEncoding.SymbolEncoding;
      nextSession[0] = encodingRecord;
      // The same record object is both the only entry of nextSession and the value of
      // childVersion.
      childVersion = encodingRecord;
    }
    internal override int UpdateDeployment(int code)
    {
      // Turns the Unicode en dash (8211) and the curly single and double quotes (8216–8221) into
      // the single-byte codes 150 and 145–148. Any other code is returned unchanged.
      if (code != 8211)
      {
        switch (code)
        {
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
      }
      else
      {
        code = 150;
      }
      return code;
    }
    protected override GlyphDefinition AttachBuilder(int code, double width, ExtensibleGraphicPath path)
    {
      // Glyph building goes to a ViewEventArgs bound to this instance, which receives only the
      // code and the path.
      ViewEventArgs builder = new ViewEventArgs(this);
      return builder.RemoveMethod(code, path);
    }
    /// <summary>
    /// Returns the glyph data for a character code, or null when the code is 256 or more, has no
    /// glyph name, or its name is not in the selected map. It needs TestDialog to have set
    /// outputCollection and rootWindow first.
    /// </summary>
    internal byte[] BuildIcon(int code)
    {
      byte[] glyphData = null;
      if (code < 256)
      {
        string glyphName = null;
        // For example, if messageEnabled[65] holds a name that maps to index 12, the result is
        // rootWindow[12].
        glyphName = messageEnabled[code];
        if (glyphName != null)
        {
          int glyphIndex = 0;
          if (outputCollection.TryGetValue(glyphName, out glyphIndex))
          {
            glyphData = rootWindow[glyphIndex];
          }
        }
      }
      return glyphData;
    }
    internal override int SortPane(string glyphName)
    {
      int code = 0;
      // Finds the first code whose glyph name matches by linear search. A name that is not found
      // also yields 0, which cannot be told apart from a match at code 0.
      for (int i = 0; i < messageEnabled.Length; i++)
      {
        if (messageEnabled[i] == glyphName)
        {
          code = i;
          break;
        }
      }
      return code;
    }
    /// <summary>
    /// Builds a width table for 256 codes from the per-font width array and name map. It returns
    /// null only when the chosen width array is null. glyphNames must have at least 256 entries.
    /// </summary>
    internal static int[] RemoveConfig(string fontName, string[] glyphNames)
    {
      // These defaults equal the first branch, so a name matching no branch is handled like that
      // font.
      int[] widths = lastNames;
      int[] result = null;
      Dictionary<string, int> nameMap = previousLock;
      fontName = QuotePartition(fontName.Substring(1));
      if (fontName == Network.RemoveMethod(43304))
      {
        widths = lastNames;
        nameMap = previousLock;
      }
      else if (fontName == Network.RemoveMethod(43323))
      {
        widths = captionID;
        nameMap = lastTimer;
      }
      else if (fontName == Network.RemoveMethod(43352))
      {
        widths = categoryInitialized;
        nameMap = syncObjectHeader;
      }
      else if (fontName == Network.RemoveMethod(43395))
      {
        widths = syncObjectPosition;
        nameMap = wrapperSet;
      }
      else if (fontName == Network.RemoveMethod(43430))
      {
        widths = syncObjectID;
        nameMap = generatorHandle;
      }
      else if (fontName == Network.RemoveMethod(43445))
      {
        widths = lastCategory;
        nameMap = childQuery;
      }
      else if (fontName == Network.RemoveMethod(43470))
      {
        widths = addressHandle;
        nameMap = previousWindow;
      }
      else if (fontName == Network.RemoveMethod(43509))
      {
        widths = valuesLength;
        nameMap = sessionHandle;
      }
      else if (fontName == Network.RemoveMethod(43540))
      {
        widths = pathInstance;
        nameMap = activeNode;
      }
      else if (fontName == Network.RemoveMethod(43563))
      {
        widths = propStoreCollection;
        nameMap = nodePosition;
      }
      else if (fontName == Network.RemoveMethod(43584))
      {
        widths = activeAddress;
        nameMap = parentColor;
      }
      else if (fontName == Network.RemoveMethod(43617))
      {
        widths = nextName;
        nameMap = syncObjectCache;
      }
      else if (fontName == Network.RemoveMethod(43065))
      {
        widths = filterEnabled;
        nameMap = keywordsMap;
      }
      else if (fontName == Network.RemoveMethod(43078))
      {
        widths = idToken;
        nameMap = reasonPosition;
      }
      double width = 0;
      if (widths != null)
      {
        // The table holds three ints per code, so 3 × 256 = 768.
        result = new int[768];
        for (int code = 0; code < 256; code++)
        {
          // The width is reset for every code, so an absent or unknown glyph name gives width 0
          // rather than the previous code's width.
          width = 0;
          string glyphName = glyphNames[code];
          if (glyphName != null)
          {
            int glyphIndex = 0;
            if (nameMap.TryGetValue(glyphName, out glyphIndex))
            {
              width = widths[glyphIndex];
            }
          }
          // Each code's triple is (code, code, width); for code 65 this fills slots 195, 196 and
          // 197.
          result[3 * code] = code;
          result[3 * code + 1] = code;
          result[3 * code + 2] = (int)width;
        }
      }
      return result;
    }
    internal static bool CopyVector(string fontName)
    {
      // Unlike TestDialog, the first character is removed only when it matches this prefix string.
      if (fontName.StartsWith(Network.RemoveMethod(1)))
      {
        fontName = fontName.Substring(1);
      }
      fontName = fontName.Replace(Network.RemoveMethod(43642), "");
      // Returns true as soon as any filterMap row lists the name anywhere in that row.
      for (int i = 0; i < filterMap.Length; i++)
      {
        if (Array.IndexOf<string>(filterMap[i], fontName) != -1)
        {
          return true;
        }
      }
      return false;
    }
    internal static string QuotePartition(string fontName)
    {
      string result = fontName;
      // The lookup uses the name with the 43642 string removed, but an unmatched name is never
      // returned as is: it becomes the default below.
      fontName = fontName.Replace(Network.RemoveMethod(43642), "");
      bool found = false;
      for (int i = 0; i < filterMap.Length; i++)
      {
        if (Array.IndexOf<string>(filterMap[i], fontName) != -1)
        {
          // Entry 0 of a row is taken as that font's canonical name, so every alias in the row
          // maps to it.
          result = filterMap[i][0];
          found = true;
          break;
        }
      }
      if (!found)
      {
        result = Network.RemoveMethod(43304);
      }
      return result;
    }
    private static void RegisterPackage()
    {
      // Each ID resolves through Network.RemoveMethod to a glyph name, and its position in this
      // list becomes that glyph's index.
      int[] glyphNameIds = new int[]
      {
        31891, 31902, 31915, 31932, 31953, 31966, 31981, 32770, 32021, 32040,
        32061, 32078, 32087, 32098, 32111, 32124, 32135, 32144, 32151, 32158,
        32169, 32178, 32187, 32194, 32205, 32216, 32225, 32236, 32255, 32264,
        32275, 32290, 32307, 32312, 32315, 32318, 32321, 32324, 32327, 32330,
        166, 32333, 32336, 32339, 32342, 32345, 32348, 32351, 32354, 32357,
        32360, 32363, 32366, 32369, 163, 32372, 32375, 32378, 32381, 32384,
        32407, 32426, 32451, 32474, 33192, 32514, 32517, 32520, 30634, 32523,
        32526, 31032, 32529, 32532, 32535, 32538, 32541, 32544, 32547, 32550,
        32553, 32556, 32559, 32562, 32565, 32568, 32571, 32574, 32577, 32580,
        32583, 32586, 32605, 32612, 32633, 33004, 38978, 33004, 33017, 32725,
        33046, 33127, 32924, 32937, 33214, 33144, 34238, 32845, 33446, 33004,
        34351, 33004, 33004, 32495, 32000, 32793, 33071, 33004, 32911, 33379,
        33235, 33599, 34703, 32872, 33524, 33004, 34816, 34332, 32654, 32675,
        32684, 32753, 32718, 33704, 32738, 33289, 33880, 33397, 32818, 33573,
        32098, 33797, 33246, 33723, 33640, 33774, 33853, 33203, 33594, 32985,
        32956, 33315, 33550, 33451, 33098, 33670, 33625, 33747, 33167, 33954,
        33899, 33912, 33978, 33935, 33967, 33392, 33991, 34063, 34008, 34021,
        34044, 34131, 34076, 34089, 34112, 33618, 34144, 34212, 34157, 34170,
        34225, 34193, 33836, 33433, 34306, 34251, 34264, 34287, 34319, 33659,
        33529, 34419, 34364, 34377, 34443, 34400, 34432, 33476, 34456, 34528,
        34473, 34486, 34509, 34596, 34541, 34554, 34577, 33829, 34609, 34677,
        34622, 34635, 34690, 34658, 33691, 33511, 34771, 34716, 34729, 34752,
        34784, 33736, 34797, 33818
      };
      previousLock = new Dictionary<string, int>();
      for (int i = 0; i < glyphNameIds.Length; i++)
      {
        // IDs that appear more than once, such as 33004, are overwritten, so such a name keeps its
        // last position.
        previousLock[Network.RemoveMethod(glyphNameIds[i])] = i;
      }
    }
  }
}
