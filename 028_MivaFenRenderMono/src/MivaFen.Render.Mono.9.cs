/*
 * Maps font-name strings to fixed glyph-name tables and turns 8-bit character codes into per-code
 * byte data or widths. A name is canonicalised by PublishAssistant against the alias groups in
 * firstFilter. CloneNode then picks a matching pair of a name-to-index dictionary and a data array
 * and stores them in instance fields, which RebuildDrive reads afterwards. ChangeActivity makes
 * the same choice statically, pairing each dictionary with a width array, and fills a 768-entry
 * code/code/width table. PublishConnection builds the first dictionary, nextLock, which is also
 * the fallback pair for names with no match.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace MivaFen.Render.Mono
{
 internal partial class PluginInvoker : DirectoryOptions
 {
  /// <summary>
  /// Selects, from the canonical name, which name map (handlerHeader) and which per-index data
  /// array (managerAvailable) later lookups use. If no branch matches, both fields keep whatever
  /// they held before. It then always resets the bounding box and the single encoding record,
  /// whatever the branch.
  /// </summary>
  internal void CloneNode(string lastKeywords)
  {
   // The first character is dropped unconditionally before canonicalising, so an empty string
   // throws ArgumentOutOfRangeException here. An unknown name comes back as the TestAddin(40662)
   // name, so it lands in the first branch.
   lastKeywords = PublishAssistant(lastKeywords.Substring(1));
   // Each branch compares against the same TestAddin ids, in the same order, as ChangeActivity.
   // The dictionary chosen here must match the one chosen there, or indices would point into the
   // wrong arrays.
   if (lastKeywords == PathEditor.TestAddin(40662))
   {
    handlerHeader = nextLock;
    managerAvailable = reasonInstance;
   }
   else if (lastKeywords == PathEditor.TestAddin(40681))
   {
    handlerHeader = containerDisposed;
    managerAvailable = nameEnabled;
   }
   else if (lastKeywords == PathEditor.TestAddin(40710))
   {
    handlerHeader = cancelMap;
    managerAvailable = reasonList;
   }
   else if (lastKeywords == PathEditor.TestAddin(40753))
   {
    handlerHeader = addressSet;
    managerAvailable = logInstance;
   }
   else if (lastKeywords == PathEditor.TestAddin(40788))
   {
    handlerHeader = childId;
    managerAvailable = idLength;
   }
   else if (lastKeywords == PathEditor.TestAddin(40803))
   {
    handlerHeader = captionSet;
    managerAvailable = messageCache;
   }
   else if (lastKeywords == PathEditor.TestAddin(40828))
   {
    handlerHeader = variableSet;
    managerAvailable = nextMessage;
   }
   else if (lastKeywords == PathEditor.TestAddin(40867))
   {
    handlerHeader = currentTimer;
    managerAvailable = logPosition;
   }
   else if (lastKeywords == PathEditor.TestAddin(40898))
   {
    handlerHeader = rootOptions;
    managerAvailable = rootWrapper;
   }
   else if (lastKeywords == PathEditor.TestAddin(40921))
   {
    handlerHeader = childCategory;
    managerAvailable = childLog;
   }
   else if (lastKeywords == PathEditor.TestAddin(40942))
   {
    handlerHeader = handlerHandle;
    managerAvailable = idToken;
   }
   else if (lastKeywords == PathEditor.TestAddin(40975))
   {
    handlerHeader = colorCollection;
    managerAvailable = currentPropStore;
   }
   else if (lastKeywords == PathEditor.TestAddin(40227))
   {
    handlerHeader = query;
    managerAvailable = filterCount;
    // Only these last two branches also set CloneControl to 4 and record the matched name in
    // DisconnectStream. The other branches leave those two fields unchanged.
    CloneControl = 4;
    DisconnectStream = PathEditor.TestAddin(40227);
   }
   else if (lastKeywords == PathEditor.TestAddin(40240))
   {
    handlerHeader = containerSet;
    managerAvailable = syncObjectDisposed;
    CloneControl = 4;
    DisconnectStream = PathEditor.TestAddin(40240);
   }
   // Unit box from (0,0) to (1,1), set on every call regardless of which name matched.
   propStoreSet = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
   // A one-element record table. The same record object is stored both in windowToken[0] and in
   // lastFont, so a change through either reference is seen by the other.
   windowToken = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
   MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
   encodingRecord.PlatformID = (ushort)3;
   encodingRecord.EncodingID = (ushort)1;
   encodingRecord.Encoding = (MivaFen.Core.Encodings.PdfFontEncoding)2;
   windowToken[0] = encodingRecord;
   lastFont = encodingRecord;
  }
  /// <summary>
  /// Remaps a handful of specific input values and passes every other value through unchanged. For
  /// example, 8220 returns 147 and 8211 returns 150, while 8218, 8219 and any unlisted value such
  /// as 65 return as given.
  /// </summary>
  internal override int UnregisterDisk(int lastKeywords)
  {
   switch (lastKeywords)
   {
    case 8216:
     lastKeywords = 145;
     break;
    case 8217:
     lastKeywords = 146;
     break;
    case 8220:
     lastKeywords = 147;
     break;
    case 8221:
     lastKeywords = 148;
     break;
    case 8211:
     lastKeywords = 150;
     break;
    // These two cases leave the value unchanged, exactly like the default path.
    case 8218:
     break;
    case 8219:
     break;
   }
   // The switch only ever overwrites the parameter, so whatever was not remapped is returned as
   // passed.
   return lastKeywords;
  }
  /// <summary>
  /// Builds a fresh SymbolStack bound to this instance on every call and returns its lookup for the
  /// code. Only lastKeywords reaches that lookup.
  /// </summary>
  protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition SearchBookmark(int lastKeywords, double fontLength)
  {
   SymbolStack symbols = new SymbolStack(this);
   return symbols.TestAddin(lastKeywords);
  }
  /// <summary>
  /// Returns the byte data for an 8-bit code in three steps: code to glyph name via childFont, name
  /// to index via handlerHeader, then index to managerAvailable. It depends on CloneNode having set
  /// those two fields.
  /// </summary>
  internal byte[] RebuildDrive(int lastKeywords)
  {
   byte[] result = null;
   // Codes of 256 or more yield null without touching the tables.
   if (lastKeywords < 256)
   {
    string glyphName = null;
    glyphName = childFont[lastKeywords];
    if (glyphName != null)
    {
     int index = 0;
     // A name missing from the selected map also yields null, as does a null slot in childFont.
     if (handlerHeader.TryGetValue(glyphName, out index))
     {
      result = managerAvailable[index];
     }
    }
   }
   // Null means no data for this code, not an empty array.
   return result;
  }
  /// <summary>
  /// Linear search of childFont for an exact, case-sensitive name. It returns the first matching
  /// code.
  /// </summary>
  internal override int NavigateTemplate(string lastKeywords)
  {
   // Stays 0 when the name is absent, so "not found" cannot be told apart from a match at code 0.
   int result = 0;
   for (int i = 0; i < childFont.Length; i++)
   {
    if (childFont[i] == lastKeywords)
    {
     result = i;
     break;
    }
   }
   return result;
  }
  /// <summary>
  /// Static counterpart of CloneNode. It picks a width array and its name map from the font name,
  /// then builds a table of 256 triples, indexed by code, from the glyph names in fontLength.
  /// </summary>
  internal static int[] ChangeActivity(string lastKeywords, string[] fontLength)
  {
   // Defaults equal the first branch's pair. A canonical name that matches no branch therefore
   // still gets the nextLock map and the handlerAvailable widths.
   int[] widths = handlerAvailable;
   int[] result = null;
   System.Collections.Generic.Dictionary<string, int> nameMap = nextLock;
   // Same unconditional first-character drop as CloneNode, so an empty string throws
   // ArgumentOutOfRangeException here too.
   lastKeywords = PublishAssistant(lastKeywords.Substring(1));
   if (lastKeywords == PathEditor.TestAddin(40662))
   {
    widths = handlerAvailable;
    nameMap = nextLock;
   }
   else if (lastKeywords == PathEditor.TestAddin(40681))
   {
    widths = outputDisposed;
    nameMap = containerDisposed;
   }
   else if (lastKeywords == PathEditor.TestAddin(40710))
   {
    widths = reasonAvailable;
    nameMap = cancelMap;
   }
   else if (lastKeywords == PathEditor.TestAddin(40753))
   {
    widths = variableCollection;
    nameMap = addressSet;
   }
   else if (lastKeywords == PathEditor.TestAddin(40788))
   {
    widths = linePosition;
    nameMap = childId;
   }
   else if (lastKeywords == PathEditor.TestAddin(40803))
   {
    widths = previousCategory;
    nameMap = captionSet;
   }
   else if (lastKeywords == PathEditor.TestAddin(40828))
   {
    widths = parentHandler;
    nameMap = variableSet;
   }
   else if (lastKeywords == PathEditor.TestAddin(40867))
   {
    widths = reasonInitialized;
    nameMap = currentTimer;
   }
   else if (lastKeywords == PathEditor.TestAddin(40898))
   {
    widths = cancelLength;
    nameMap = rootOptions;
   }
   else if (lastKeywords == PathEditor.TestAddin(40921))
   {
    widths = urlLength;
    nameMap = childCategory;
   }
   else if (lastKeywords == PathEditor.TestAddin(40942))
   {
    widths = uriToken;
    nameMap = handlerHandle;
   }
   else if (lastKeywords == PathEditor.TestAddin(40975))
   {
    widths = childMessage;
    nameMap = colorCollection;
   }
   else if (lastKeywords == PathEditor.TestAddin(40227))
   {
    widths = uriHeader;
    nameMap = query;
   }
   else if (lastKeywords == PathEditor.TestAddin(40240))
   {
    widths = windowInitialized;
    nameMap = containerSet;
   }
   double width = 0d;
   // If the selected width array is null, the method returns null instead of a table.
   if (widths != null)
   {
    // 768 = 256 codes × 3 ints per code. fontLength must have at least 256 entries, or indexing it
    // throws.
    result = new int[768];
    for (int code = 0; code < 256; code++)
    {
     width = 0d;
     // Each code starts at width 0. A null glyph name, or a name missing from the map, leaves the
     // width at 0.
     string glyphName = fontLength[code];
     if (glyphName != null)
     {
      int index = 0;
      if (nameMap.TryGetValue(glyphName, out index))
      {
       width = widths[index];
      }
     }
     // Each triple is (first code, last code, width). For example, code 65 with width 722 fills
     // result[195]=65, result[196]=65 and result[197]=722.
     result[3 * code] = code;
     result[3 * code + 1] = code;
     result[3 * code + 2] = (int)width;
    }
   }
   return result;
  }
  /// <summary>
  /// Tells whether a name belongs to any alias group in firstFilter, after the same cleanup
  /// PublishAssistant applies. It returns true on the first group that contains it.
  /// </summary>
  internal static bool CloseBookmark(string lastKeywords)
  {
   // Unlike CloneNode, the first character is removed only when the name starts with the
   // TestAddin(41000) string, and only one character is removed.
   if (lastKeywords.StartsWith(PathEditor.TestAddin(41000)))
   {
    lastKeywords = lastKeywords.Substring(1);
   }
   // Every occurrence of this substring is removed, not just a leading or trailing one, before the
   // exact-match search.
   lastKeywords = lastKeywords.Replace(PathEditor.TestAddin(28962), "");
   for (int i = 0; i < firstFilter.Length; i++)
   {
    if (System.Array.IndexOf<string>(firstFilter[i], lastKeywords) != -1)
    {
     return true;
    }
   }
   return false;
  }
  /// <summary>
  /// Canonicalises a name. After removing every TestAddin(28962) occurrence, it returns the first
  /// entry of the first firstFilter group that contains the cleaned name.
  /// </summary>
  internal static string PublishAssistant(string lastKeywords)
  {
   string result = lastKeywords;
   // Only the cleaned copy is searched. The result is always replaced below, either by a group
   // head or by the fallback, so the uncleaned input is never returned.
   lastKeywords = lastKeywords.Replace(PathEditor.TestAddin(28962), "");
   bool found = false;
   for (int i = 0; i < firstFilter.Length; i++)
   {
    if (System.Array.IndexOf<string>(firstFilter[i], lastKeywords) != -1)
    {
     // Element 0 of each group serves as its canonical name. Groups are searched in array order,
     // so a name listed in two groups resolves to the earlier one.
     result = firstFilter[i][0];
     found = true;
     break;
    }
   }
   // Unmatched names fall back to the TestAddin(40662) name. That is the first branch tested in
   // CloneNode and ChangeActivity, so unknown names use the nextLock tables.
   if (!found)
   {
    result = PathEditor.TestAddin(40662);
   }
   return result;
  }
  /// <summary>
  /// Replaces the static nextLock with a new dictionary mapping glyph-name strings to indices 0
  /// through 223. These are the indices used into handlerAvailable and into the data array
  /// CloneNode pairs with nextLock.
  /// </summary>
  private static void PublishConnection()
  {
   // Any dictionary previously held in nextLock is replaced, not added to.
   nextLock = new System.Collections.Generic.Dictionary<string, int>();
   // The indexer is used instead of Add, so a key written more than once does not throw. It simply
   // keeps the last index assigned to it.
   nextLock[PathEditor.TestAddin(29062)] = 0;
   nextLock[PathEditor.TestAddin(29073)] = 1;
   nextLock[PathEditor.TestAddin(29086)] = 2;
   nextLock[PathEditor.TestAddin(29103)] = 3;
   nextLock[PathEditor.TestAddin(29124)] = 4;
   nextLock[PathEditor.TestAddin(29137)] = 5;
   nextLock[PathEditor.TestAddin(29152)] = 6;
   nextLock[PathEditor.TestAddin(29932)] = 7;
   nextLock[PathEditor.TestAddin(29192)] = 8;
   nextLock[PathEditor.TestAddin(29211)] = 9;
   nextLock[PathEditor.TestAddin(29232)] = 10;
   nextLock[PathEditor.TestAddin(29249)] = 11;
   nextLock[PathEditor.TestAddin(29258)] = 12;
   nextLock[PathEditor.TestAddin(29269)] = 13;
   nextLock[PathEditor.TestAddin(29282)] = 14;
   nextLock[PathEditor.TestAddin(29295)] = 15;
   nextLock[PathEditor.TestAddin(29306)] = 16;
   nextLock[PathEditor.TestAddin(29315)] = 17;
   nextLock[PathEditor.TestAddin(29322)] = 18;
   nextLock[PathEditor.TestAddin(29329)] = 19;
   nextLock[PathEditor.TestAddin(29340)] = 20;
   nextLock[PathEditor.TestAddin(29349)] = 21;
   nextLock[PathEditor.TestAddin(29358)] = 22;
   nextLock[PathEditor.TestAddin(29365)] = 23;
   nextLock[PathEditor.TestAddin(29376)] = 24;
   nextLock[PathEditor.TestAddin(29387)] = 25;
   nextLock[PathEditor.TestAddin(29396)] = 26;
   nextLock[PathEditor.TestAddin(29407)] = 27;
   nextLock[PathEditor.TestAddin(29426)] = 28;
   nextLock[PathEditor.TestAddin(29435)] = 29;
   nextLock[PathEditor.TestAddin(29446)] = 30;
   nextLock[PathEditor.TestAddin(29461)] = 31;
   nextLock[PathEditor.TestAddin(29478)] = 32;
   nextLock[PathEditor.TestAddin(29483)] = 33;
   nextLock[PathEditor.TestAddin(29486)] = 34;
   nextLock[PathEditor.TestAddin(29489)] = 35;
   nextLock[PathEditor.TestAddin(29492)] = 36;
   nextLock[PathEditor.TestAddin(29495)] = 37;
   nextLock[PathEditor.TestAddin(29498)] = 38;
   nextLock[PathEditor.TestAddin(29501)] = 39;
   nextLock[PathEditor.TestAddin(29504)] = 40;
   nextLock[PathEditor.TestAddin(29507)] = 41;
   nextLock[PathEditor.TestAddin(29510)] = 42;
   nextLock[PathEditor.TestAddin(29513)] = 43;
   nextLock[PathEditor.TestAddin(29516)] = 44;
   nextLock[PathEditor.TestAddin(29519)] = 45;
   nextLock[PathEditor.TestAddin(29522)] = 46;
   nextLock[PathEditor.TestAddin(29525)] = 47;
   nextLock[PathEditor.TestAddin(29528)] = 48;
   nextLock[PathEditor.TestAddin(29531)] = 49;
   nextLock[PathEditor.TestAddin(29534)] = 50;
   nextLock[PathEditor.TestAddin(29537)] = 51;
   nextLock[PathEditor.TestAddin(29540)] = 52;
   nextLock[PathEditor.TestAddin(29543)] = 53;
   nextLock[PathEditor.TestAddin(29546)] = 54;
   nextLock[PathEditor.TestAddin(29549)] = 55;
   nextLock[PathEditor.TestAddin(28992)] = 56;
   nextLock[PathEditor.TestAddin(29552)] = 57;
   nextLock[PathEditor.TestAddin(29555)] = 58;
   nextLock[PathEditor.TestAddin(29558)] = 59;
   nextLock[PathEditor.TestAddin(29581)] = 60;
   nextLock[PathEditor.TestAddin(29600)] = 61;
   nextLock[PathEditor.TestAddin(29625)] = 62;
   nextLock[PathEditor.TestAddin(29648)] = 63;
   nextLock[PathEditor.TestAddin(30354)] = 64;
   nextLock[PathEditor.TestAddin(29688)] = 65;
   nextLock[PathEditor.TestAddin(29691)] = 66;
   nextLock[PathEditor.TestAddin(29001)] = 67;
   nextLock[PathEditor.TestAddin(29694)] = 68;
   nextLock[PathEditor.TestAddin(29697)] = 69;
   nextLock[PathEditor.TestAddin(29700)] = 70;
   nextLock[PathEditor.TestAddin(29703)] = 71;
   nextLock[PathEditor.TestAddin(29010)] = 72;
   nextLock[PathEditor.TestAddin(29706)] = 73;
   nextLock[PathEditor.TestAddin(29709)] = 74;
   nextLock[PathEditor.TestAddin(29712)] = 75;
   nextLock[PathEditor.TestAddin(28998)] = 76;
   nextLock[PathEditor.TestAddin(28995)] = 77;
   nextLock[PathEditor.TestAddin(29715)] = 78;
   nextLock[PathEditor.TestAddin(29718)] = 79;
   nextLock[PathEditor.TestAddin(29721)] = 80;
   nextLock[PathEditor.TestAddin(29724)] = 81;
   nextLock[PathEditor.TestAddin(29727)] = 82;
   nextLock[PathEditor.TestAddin(29730)] = 83;
   nextLock[PathEditor.TestAddin(29733)] = 84;
   nextLock[PathEditor.TestAddin(29736)] = 85;
   nextLock[PathEditor.TestAddin(29004)] = 86;
   nextLock[PathEditor.TestAddin(29739)] = 87;
   nextLock[PathEditor.TestAddin(29742)] = 88;
   nextLock[PathEditor.TestAddin(29007)] = 89;
   nextLock[PathEditor.TestAddin(29745)] = 90;
   nextLock[PathEditor.TestAddin(29748)] = 91;
   nextLock[PathEditor.TestAddin(29767)] = 92;
   nextLock[PathEditor.TestAddin(29774)] = 93;
   nextLock[PathEditor.TestAddin(29795)] = 94;
   // TestAddin(30166) is written again for 97, 109, 111, 112, 117 and 125, so after this method it
   // maps to 125.
   nextLock[PathEditor.TestAddin(30166)] = 95;
   nextLock[PathEditor.TestAddin(36140)] = 96;
   nextLock[PathEditor.TestAddin(30166)] = 97;
   nextLock[PathEditor.TestAddin(30179)] = 98;
   nextLock[PathEditor.TestAddin(29887)] = 99;
   nextLock[PathEditor.TestAddin(30208)] = 100;
   nextLock[PathEditor.TestAddin(30289)] = 101;
   nextLock[PathEditor.TestAddin(30086)] = 102;
   nextLock[PathEditor.TestAddin(30099)] = 103;
   nextLock[PathEditor.TestAddin(30376)] = 104;
   nextLock[PathEditor.TestAddin(30306)] = 105;
   nextLock[PathEditor.TestAddin(31400)] = 106;
   nextLock[PathEditor.TestAddin(30007)] = 107;
   nextLock[PathEditor.TestAddin(30608)] = 108;
   nextLock[PathEditor.TestAddin(30166)] = 109;
   nextLock[PathEditor.TestAddin(31513)] = 110;
   nextLock[PathEditor.TestAddin(30166)] = 111;
   nextLock[PathEditor.TestAddin(30166)] = 112;
   nextLock[PathEditor.TestAddin(29669)] = 113;
   nextLock[PathEditor.TestAddin(29171)] = 114;
   nextLock[PathEditor.TestAddin(29955)] = 115;
   nextLock[PathEditor.TestAddin(30233)] = 116;
   nextLock[PathEditor.TestAddin(30166)] = 117;
   nextLock[PathEditor.TestAddin(30073)] = 118;
   nextLock[PathEditor.TestAddin(30541)] = 119;
   nextLock[PathEditor.TestAddin(30397)] = 120;
   nextLock[PathEditor.TestAddin(30761)] = 121;
   nextLock[PathEditor.TestAddin(31865)] = 122;
   nextLock[PathEditor.TestAddin(30034)] = 123;
   nextLock[PathEditor.TestAddin(30686)] = 124;
   nextLock[PathEditor.TestAddin(30166)] = 125;
   nextLock[PathEditor.TestAddin(31978)] = 126;
   nextLock[PathEditor.TestAddin(31494)] = 127;
   nextLock[PathEditor.TestAddin(29816)] = 128;
   nextLock[PathEditor.TestAddin(29837)] = 129;
   nextLock[PathEditor.TestAddin(29846)] = 130;
   nextLock[PathEditor.TestAddin(29915)] = 131;
   nextLock[PathEditor.TestAddin(29880)] = 132;
   nextLock[PathEditor.TestAddin(30866)] = 133;
   nextLock[PathEditor.TestAddin(29900)] = 134;
   nextLock[PathEditor.TestAddin(30451)] = 135;
   nextLock[PathEditor.TestAddin(31042)] = 136;
   nextLock[PathEditor.TestAddin(30559)] = 137;
   nextLock[PathEditor.TestAddin(29980)] = 138;
   nextLock[PathEditor.TestAddin(30735)] = 139;
   // TestAddin(29269) was already assigned 13 above. This later write leaves it mapped to 140.
   nextLock[PathEditor.TestAddin(29269)] = 140;
   nextLock[PathEditor.TestAddin(30959)] = 141;
   nextLock[PathEditor.TestAddin(30408)] = 142;
   nextLock[PathEditor.TestAddin(30885)] = 143;
   nextLock[PathEditor.TestAddin(30802)] = 144;
   nextLock[PathEditor.TestAddin(30936)] = 145;
   nextLock[PathEditor.TestAddin(31015)] = 146;
   nextLock[PathEditor.TestAddin(30365)] = 147;
   nextLock[PathEditor.TestAddin(30756)] = 148;
   nextLock[PathEditor.TestAddin(30147)] = 149;
   nextLock[PathEditor.TestAddin(30118)] = 150;
   nextLock[PathEditor.TestAddin(30477)] = 151;
   nextLock[PathEditor.TestAddin(30712)] = 152;
   nextLock[PathEditor.TestAddin(30613)] = 153;
   nextLock[PathEditor.TestAddin(30260)] = 154;
   nextLock[PathEditor.TestAddin(30832)] = 155;
   nextLock[PathEditor.TestAddin(30787)] = 156;
   nextLock[PathEditor.TestAddin(30909)] = 157;
   nextLock[PathEditor.TestAddin(30329)] = 158;
   nextLock[PathEditor.TestAddin(31116)] = 159;
   nextLock[PathEditor.TestAddin(31061)] = 160;
   nextLock[PathEditor.TestAddin(31074)] = 161;
   nextLock[PathEditor.TestAddin(31140)] = 162;
   nextLock[PathEditor.TestAddin(31097)] = 163;
   nextLock[PathEditor.TestAddin(31129)] = 164;
   nextLock[PathEditor.TestAddin(30554)] = 165;
   nextLock[PathEditor.TestAddin(31153)] = 166;
   nextLock[PathEditor.TestAddin(31225)] = 167;
   nextLock[PathEditor.TestAddin(31170)] = 168;
   nextLock[PathEditor.TestAddin(31183)] = 169;
   nextLock[PathEditor.TestAddin(31206)] = 170;
   nextLock[PathEditor.TestAddin(31293)] = 171;
   nextLock[PathEditor.TestAddin(31238)] = 172;
   nextLock[PathEditor.TestAddin(31251)] = 173;
   nextLock[PathEditor.TestAddin(31274)] = 174;
   nextLock[PathEditor.TestAddin(30780)] = 175;
   nextLock[PathEditor.TestAddin(31306)] = 176;
   nextLock[PathEditor.TestAddin(31374)] = 177;
   nextLock[PathEditor.TestAddin(31319)] = 178;
   nextLock[PathEditor.TestAddin(31332)] = 179;
   nextLock[PathEditor.TestAddin(31387)] = 180;
   nextLock[PathEditor.TestAddin(31355)] = 181;
   nextLock[PathEditor.TestAddin(30998)] = 182;
   nextLock[PathEditor.TestAddin(30595)] = 183;
   nextLock[PathEditor.TestAddin(31468)] = 184;
   nextLock[PathEditor.TestAddin(31413)] = 185;
   nextLock[PathEditor.TestAddin(31426)] = 186;
   nextLock[PathEditor.TestAddin(31449)] = 187;
   nextLock[PathEditor.TestAddin(31481)] = 188;
   nextLock[PathEditor.TestAddin(30821)] = 189;
   nextLock[PathEditor.TestAddin(30691)] = 190;
   nextLock[PathEditor.TestAddin(31581)] = 191;
   nextLock[PathEditor.TestAddin(31526)] = 192;
   nextLock[PathEditor.TestAddin(31539)] = 193;
   nextLock[PathEditor.TestAddin(31605)] = 194;
   nextLock[PathEditor.TestAddin(31562)] = 195;
   nextLock[PathEditor.TestAddin(31594)] = 196;
   nextLock[PathEditor.TestAddin(30638)] = 197;
   nextLock[PathEditor.TestAddin(31618)] = 198;
   nextLock[PathEditor.TestAddin(31690)] = 199;
   nextLock[PathEditor.TestAddin(31635)] = 200;
   nextLock[PathEditor.TestAddin(31648)] = 201;
   nextLock[PathEditor.TestAddin(31671)] = 202;
   nextLock[PathEditor.TestAddin(31758)] = 203;
   nextLock[PathEditor.TestAddin(31703)] = 204;
   nextLock[PathEditor.TestAddin(31716)] = 205;
   nextLock[PathEditor.TestAddin(31739)] = 206;
   nextLock[PathEditor.TestAddin(30991)] = 207;
   nextLock[PathEditor.TestAddin(31771)] = 208;
   nextLock[PathEditor.TestAddin(31839)] = 209;
   nextLock[PathEditor.TestAddin(31784)] = 210;
   nextLock[PathEditor.TestAddin(31797)] = 211;
   nextLock[PathEditor.TestAddin(31852)] = 212;
   nextLock[PathEditor.TestAddin(31820)] = 213;
   nextLock[PathEditor.TestAddin(30853)] = 214;
   nextLock[PathEditor.TestAddin(30673)] = 215;
   nextLock[PathEditor.TestAddin(31933)] = 216;
   nextLock[PathEditor.TestAddin(31878)] = 217;
   nextLock[PathEditor.TestAddin(31891)] = 218;
   nextLock[PathEditor.TestAddin(31914)] = 219;
   nextLock[PathEditor.TestAddin(31946)] = 220;
   nextLock[PathEditor.TestAddin(30898)] = 221;
   nextLock[PathEditor.TestAddin(31959)] = 222;
   // Highest index in the map. Any array indexed through nextLock needs at least 224 entries.
   nextLock[PathEditor.TestAddin(30980)] = 223;
  }
 }
}
