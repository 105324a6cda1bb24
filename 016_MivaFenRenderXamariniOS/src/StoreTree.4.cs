/*
 * Maps glyph names to per-font tables for a fixed set of built-in fonts and converts between
 * character codes, glyph names and widths. A font name first has its leading character dropped.
 * TogglePath then turns it into the first name of the alias group that contains it, or into a
 * default name. That canonical name picks a pair of tables: a name-to-index dictionary plus a
 * parallel array of byte data (CopyControl, stored on the instance) or of widths (QuotePage,
 * returned as triples). FormatTeltanex and AttachMethod then move between a code below 256 and a
 * glyph name through lastWindow. ViewWindow fills previousGenerator, the dictionary used for the
 * default name.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Internal;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
   internal partial class StoreTree : EditorHelper
   {
      /// <summary>
      /// Makes this instance use one font's tables. previousValues becomes the name-to-index
      /// dictionary and queryAvailable the array that FormatTeltanex indexes with it. A single
      /// OpenType encoding record is then installed. The dictionaries chosen here are the same ones
      /// QuotePage pairs with its width arrays for the same name, so an index found in a dictionary
      /// selects matching entries in both.
      /// </summary>
      internal void CopyControl(string userDataAvailable)
      {
         // The input must hold at least one character, because Substring(1) drops the first one
         // before the rest is canonicalized. After TogglePath the value is either the first entry
         // of an alias group or the default name tested in the first branch.
         userDataAvailable = TogglePath(userDataAvailable.Substring(1));
         // The branches are tested in order and the first equal name wins. A canonical name
         // matching none of them leaves previousValues and queryAvailable as they were, while the
         // code after the chain still runs.
         if (userDataAvailable == StubStream.ResolveQueue(42148))
         {
            this.previousValues = previousGenerator;
            this.queryAvailable = propStore;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42167))
         {
            this.previousValues = handlerHandle;
            this.queryAvailable = childWrapper;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42196))
         {
            this.previousValues = colorHandle;
            this.queryAvailable = idHeader;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42239))
         {
            this.previousValues = namesID;
            this.queryAvailable = firstPropStore;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42274))
         {
            this.previousValues = generatorToken;
            this.queryAvailable = outputID;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42289))
         {
            this.previousValues = currentTimer;
            this.queryAvailable = idEnabled;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42314))
         {
            this.previousValues = containerList;
            this.queryAvailable = childName;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42353))
         {
            this.previousValues = optionsDisposed;
            this.queryAvailable = wrapperCollection;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42384))
         {
            this.previousValues = userDataInstance;
            this.queryAvailable = userDataList;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42407))
         {
            this.previousValues = variableMap;
            this.queryAvailable = reasonHeader;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42428))
         {
            this.previousValues = sessionInstance;
            this.queryAvailable = previousTimer;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42461))
         {
            this.previousValues = uriLength;
            this.queryAvailable = namesMap;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(41909))
         {
            this.previousValues = fontCollection;
            this.queryAvailable = childSyncObject;
            // Only this branch and the next one set ExtractBookmark and AllocateComponent. In
            // both, AllocateComponent receives the same resolved name that was just compared, and
            // the two fields are left untouched for every other font.
            this.ExtractBookmark = 4;
            this.AllocateComponent = StubStream.ResolveQueue(41909);
         }
         else if (userDataAvailable == StubStream.ResolveQueue(41922))
         {
            // This branch pairs handlerInstance with logMap. QuotePage pairs handlerInstance with
            // url for the same name.
            this.previousValues = handlerInstance;
            this.queryAvailable = logMap;
            this.ExtractBookmark = 4;
            this.AllocateComponent = StubStream.ResolveQueue(41922);
         }

         // This and the following steps run for every input, whether or not a branch matched, so
         // the box and the encoding record are always replaced.
         this.propStoreInitialized = new BoundingBox(0, 0, 1, 1);
         // The array is sized for exactly one record, which is filled into slot 0 below.
         this.manager = new OtfEncodingRecordTable[1];
         OtfEncodingRecordTable record = new OtfEncodingRecordTable();
         // In the OpenType cmap convention, platform 3 with encoding 1 denotes the Windows
         // platform with Unicode BMP encoding, which agrees with the Unicode PdfFontEncoding set
         // on the same record.
         record.PlatformID = (ushort) 3;
         record.EncodingID = (ushort) 1;
         record.Encoding = PdfFontEncoding.Unicode;
         this.manager[0] = record;
         // logDisposed is given the same record that fills the only slot of manager.
         this.logDisposed = record;
      }

      /// <summary>
      /// Converts five typographic punctuation code points to their single-byte Windows-1252
      /// positions and returns any other value unchanged. For example, 8211 gives 150, 8212 gives
      /// 151, 8217 gives 146, and 65 comes back as 65.
      /// </summary>
      internal override int ExitTextFile(int userDataAvailable)
      {
         // The en dash is tested before the switch, so the switch handles the em dash and the four
         // quotation marks.
         if (userDataAvailable != 8211)
         {
            // Only these four values are rewritten here. Any code without a case falls through
            // with its value intact.
            switch (userDataAvailable)
            {
               case 8212:
                  userDataAvailable = 151;
                  break;
               case 8216:
                  userDataAvailable = 145;
                  break;
               case 8217:
                  userDataAvailable = 146;
                  break;
               case 8220:
                  userDataAvailable = 147;
                  break;
               case 8221:
                  userDataAvailable = 148;
                  break;
            }
         }
         else
         {
            // This is the en dash handled before the switch. It becomes 150, the position just
            // below the em dash's 151.
            userDataAvailable = 150;
         }

         // The single return serves both paths, so a remapped code and an untouched code leave the
         // method the same way.
         return userDataAvailable;
      }

      /// <summary>
      /// Builds a CommandScope around this instance and lets it produce the glyph for the given
      /// code. The double argument is not passed on.
      /// </summary>
      protected override GlyphDefinition PrintProject(int userDataAvailable, double childUrl)
      {
         CommandScope scope = new CommandScope(this);
         return scope.ResolveQueue(userDataAvailable);
      }

      /// <summary>
      /// Returns the byte data stored for a character code through two lookups. lastWindow turns
      /// the code into a glyph name, and previousValues turns the name into an index into
      /// queryAvailable. Both of those are set by CopyControl, so it must have run first.
      /// </summary>
      internal byte[] FormatTeltanex(int userDataAvailable)
      {
         byte[] result = null;
         // Codes of 256 and above skip every lookup and return null.
         if (userDataAvailable < 256)
         {
            string name = null;
            // A null slot in lastWindow means the code has no glyph name, and the result stays
            // null.
            name = lastWindow[userDataAvailable];
            if (name != null)
            {
               int index = 0;
               // A name that is absent from the current font's dictionary also leaves the result
               // null rather than throwing.
               if (previousValues.TryGetValue(name, out index))
               {
                  // The stored array itself is returned, not a copy made here.
                  result = queryAvailable[index];
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Does the reverse of the lastWindow lookup: it returns the first position whose name equals
      /// the argument. The comparison uses string ==, so it compares values and is case-sensitive.
      /// </summary>
      internal override int AttachMethod(string userDataAvailable)
      {
         int result = 0;
         // The scan is linear, and because of the break an earlier position wins when a name
         // appears in more than one slot.
         for (int i = 0; i < lastWindow.Length; i++)
         {
            if (lastWindow[i] == userDataAvailable)
            {
               result = i;
               break;
            }
         }

         // A name that is never found also gives 0, so the caller gets the same result as for a
         // name stored at position 0.
         return result;
      }

      /// <summary>
      /// Builds a width table for all 256 codes of a font. childUrl maps each code to a glyph name
      /// and must hold at least 256 entries. The result is a flat array of (code, code, width)
      /// triples, or null when the chosen width array is null. Nothing on the instance is read or
      /// written.
      /// </summary>
      internal static int[] QuotePage(string userDataAvailable, string[] childUrl)
      {
         // These defaults match the first branch, so a canonical name that no branch tests falls
         // back to the default font's widths and map.
         int[] widths = wrapperSet;
         int[] result = null;
         System.Collections.Generic.Dictionary<string, int> map = previousGenerator;
         // As in CopyControl, the first character is dropped before canonicalizing, so the same
         // input selects the same font in both methods.
         userDataAvailable = TogglePath(userDataAvailable.Substring(1));
         if (userDataAvailable == StubStream.ResolveQueue(42148))
         {
            widths = wrapperSet;
            map = previousGenerator;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42167))
         {
            widths = nodeList;
            map = handlerHandle;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42196))
         {
            widths = lineCollection;
            map = colorHandle;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42239))
         {
            widths = activeQuery;
            map = namesID;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42274))
         {
            widths = nextManager;
            map = generatorToken;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42289))
         {
            widths = activeReason;
            map = currentTimer;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42314))
         {
            widths = versionLength;
            map = containerList;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42353))
         {
            widths = lastQuery;
            map = optionsDisposed;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42384))
         {
            widths = lineCount;
            map = userDataInstance;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42407))
         {
            widths = firstNames;
            map = variableMap;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42428))
         {
            widths = colorSet;
            map = sessionInstance;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(42461))
         {
            widths = nameDisposed;
            map = uriLength;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(41909))
         {
            widths = sessionCache;
            map = fontCollection;
         }
         else if (userDataAvailable == StubStream.ResolveQueue(41922))
         {
            widths = url;
            map = handlerInstance;
         }

         // width is a double, so the integer widths pass through a double before the cast back to
         // int below.
         double width = 0;
         // A null width array returns null instead of a table full of zeros.
         if (widths != null)
         {
            // 768 is 3 × 256, one triple for each possible code.
            result = new int[768];
            for (int code = 0; code < 256; code++)
            {
               // width is reset for every code, so a glyph that is not found never inherits the
               // previous glyph's width.
               width = 0;
               string name = childUrl[code];
               // A null name, or a name missing from the map, leaves the width at 0 while still
               // writing the triple.
               if (name != null)
               {
                  int index = 0;
                  if (map.TryGetValue(name, out index))
                  {
                     // The index comes from the dictionary that belongs with this width array. If
                     // childUrl[65] names a glyph mapped to 7 and widths[7] is 600, then
                     // result[195..197] becomes 65, 65, 600.
                     width = widths[index];
                  }
               }

               // The first and second members of each triple both hold the code, so each entry
               // covers a range of exactly one code.
               result[3 * code] = code;
               result[3 * code + 1] = code;
               result[3 * code + 2] = (int) width;
            }
         }

         return result;
      }

      /// <summary>
      /// Reports whether a name belongs to any alias group in currentAddress. Unlike CopyControl
      /// and QuotePage, it removes the leading text only when it is present, and it uses the same
      /// marker removal as TogglePath, so both methods test the same key.
      /// </summary>
      internal static bool ResolveBuilder(string userDataAvailable)
      {
         if (userDataAvailable.StartsWith(StubStream.ResolveQueue(1)))
         {
            // Substring(1) drops exactly one character, so only a prefix that is one character
            // long is fully removed.
            userDataAvailable = userDataAvailable.Substring(1);
         }

         // Every occurrence of this text is removed, not only one at the start or the end.
         userDataAvailable = userDataAvailable.Replace(StubStream.ResolveQueue(30650), "");
         for (int i = 0; i < currentAddress.Length; i++)
         {
            // Array.IndexOf compares each alias with the key. Any match in any row is enough, so
            // the first hit returns true at once.
            if (Array.IndexOf(currentAddress[i], userDataAvailable) != -1)
            {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Puts a font name into canonical form. The name is looked up among the alias rows of
      /// currentAddress, and element 0 of the first row that holds it is returned. When no row
      /// holds it, the default name is returned instead.
      /// </summary>
      internal static string TogglePath(string userDataAvailable)
      {
         // This starting value is always overwritten, either by a match or by the default below,
         // so the caller's text never comes back unchanged.
         string result = userDataAvailable;
         // The marker removal only forms the search key. Everything that is returned comes from
         // currentAddress or from the default.
         userDataAvailable = userDataAvailable.Replace(StubStream.ResolveQueue(30650), "");
         bool isFrozen = false;
         for (int i = 0; i < currentAddress.Length; i++)
         {
            // Rows are searched in order. A name that appears in two rows resolves to the first
            // entry of the earlier row.
            if (Array.IndexOf(currentAddress[i], userDataAvailable) != -1)
            {
               // Element 0 serves as the row's canonical name. Because of this, a row's own first
               // entry maps to itself.
               result = currentAddress[i][0];
               isFrozen = true;
               break;
            }
         }

         if (!isFrozen)
         {
            // This default equals the name tested in the first branch of CopyControl and
            // QuotePage, so an unknown name selects the default font's tables.
            result = StubStream.ResolveQueue(42148);
         }

         return result;
      }

      /// <summary>
      /// Builds a new dictionary from glyph names to indices 0 through 223 and stores it in
      /// previousGenerator, replacing any earlier one. CopyControl and QuotePage use this
      /// dictionary for the default name, so those indices address wrapperSet and propStore.
      /// </summary>
      private static void ViewWindow()
      {
         // A fresh instance is assigned before filling, so an earlier dictionary held by
         // previousGenerator is not changed by these inserts.
         previousGenerator = new System.Collections.Generic.Dictionary<string, int>();
         // Each insert uses the indexer, which adds a missing key and replaces the value of an
         // existing key. It therefore never throws on a repeated name.
         previousGenerator[StubStream.ResolveQueue(30750)] = 0;
         previousGenerator[StubStream.ResolveQueue(30761)] = 1;
         previousGenerator[StubStream.ResolveQueue(30774)] = 2;
         previousGenerator[StubStream.ResolveQueue(30791)] = 3;
         previousGenerator[StubStream.ResolveQueue(30812)] = 4;
         previousGenerator[StubStream.ResolveQueue(30825)] = 5;
         previousGenerator[StubStream.ResolveQueue(30840)] = 6;
         previousGenerator[StubStream.ResolveQueue(31614)] = 7;
         previousGenerator[StubStream.ResolveQueue(30880)] = 8;
         previousGenerator[StubStream.ResolveQueue(30899)] = 9;
         previousGenerator[StubStream.ResolveQueue(30920)] = 10;
         previousGenerator[StubStream.ResolveQueue(30937)] = 11;
         previousGenerator[StubStream.ResolveQueue(30946)] = 12;
         previousGenerator[StubStream.ResolveQueue(30957)] = 13;
         previousGenerator[StubStream.ResolveQueue(30970)] = 14;
         previousGenerator[StubStream.ResolveQueue(30983)] = 15;
         previousGenerator[StubStream.ResolveQueue(30994)] = 16;
         previousGenerator[StubStream.ResolveQueue(31003)] = 17;
         previousGenerator[StubStream.ResolveQueue(31010)] = 18;
         previousGenerator[StubStream.ResolveQueue(31017)] = 19;
         previousGenerator[StubStream.ResolveQueue(31028)] = 20;
         previousGenerator[StubStream.ResolveQueue(31037)] = 21;
         previousGenerator[StubStream.ResolveQueue(31046)] = 22;
         previousGenerator[StubStream.ResolveQueue(31053)] = 23;
         previousGenerator[StubStream.ResolveQueue(31064)] = 24;
         previousGenerator[StubStream.ResolveQueue(31075)] = 25;
         previousGenerator[StubStream.ResolveQueue(31084)] = 26;
         previousGenerator[StubStream.ResolveQueue(31095)] = 27;
         previousGenerator[StubStream.ResolveQueue(31114)] = 28;
         previousGenerator[StubStream.ResolveQueue(31123)] = 29;
         previousGenerator[StubStream.ResolveQueue(31134)] = 30;
         previousGenerator[StubStream.ResolveQueue(31149)] = 31;
         previousGenerator[StubStream.ResolveQueue(31166)] = 32;
         previousGenerator[StubStream.ResolveQueue(31171)] = 33;
         previousGenerator[StubStream.ResolveQueue(31174)] = 34;
         previousGenerator[StubStream.ResolveQueue(31177)] = 35;
         previousGenerator[StubStream.ResolveQueue(31180)] = 36;
         previousGenerator[StubStream.ResolveQueue(31183)] = 37;
         previousGenerator[StubStream.ResolveQueue(31186)] = 38;
         previousGenerator[StubStream.ResolveQueue(31189)] = 39;
         previousGenerator[StubStream.ResolveQueue(166)] = 40;
         previousGenerator[StubStream.ResolveQueue(31192)] = 41;
         previousGenerator[StubStream.ResolveQueue(31195)] = 42;
         previousGenerator[StubStream.ResolveQueue(31198)] = 43;
         previousGenerator[StubStream.ResolveQueue(31201)] = 44;
         previousGenerator[StubStream.ResolveQueue(31204)] = 45;
         previousGenerator[StubStream.ResolveQueue(31207)] = 46;
         previousGenerator[StubStream.ResolveQueue(31210)] = 47;
         previousGenerator[StubStream.ResolveQueue(31213)] = 48;
         previousGenerator[StubStream.ResolveQueue(31216)] = 49;
         previousGenerator[StubStream.ResolveQueue(31219)] = 50;
         previousGenerator[StubStream.ResolveQueue(31222)] = 51;
         previousGenerator[StubStream.ResolveQueue(31225)] = 52;
         previousGenerator[StubStream.ResolveQueue(31228)] = 53;
         previousGenerator[StubStream.ResolveQueue(163)] = 54;
         previousGenerator[StubStream.ResolveQueue(31231)] = 55;
         previousGenerator[StubStream.ResolveQueue(30680)] = 56;
         previousGenerator[StubStream.ResolveQueue(31234)] = 57;
         previousGenerator[StubStream.ResolveQueue(31237)] = 58;
         previousGenerator[StubStream.ResolveQueue(31240)] = 59;
         previousGenerator[StubStream.ResolveQueue(31263)] = 60;
         previousGenerator[StubStream.ResolveQueue(31282)] = 61;
         previousGenerator[StubStream.ResolveQueue(31307)] = 62;
         previousGenerator[StubStream.ResolveQueue(31330)] = 63;
         previousGenerator[StubStream.ResolveQueue(32036)] = 64;
         previousGenerator[StubStream.ResolveQueue(31370)] = 65;
         previousGenerator[StubStream.ResolveQueue(31373)] = 66;
         previousGenerator[StubStream.ResolveQueue(30689)] = 67;
         previousGenerator[StubStream.ResolveQueue(31376)] = 68;
         previousGenerator[StubStream.ResolveQueue(31379)] = 69;
         previousGenerator[StubStream.ResolveQueue(31382)] = 70;
         previousGenerator[StubStream.ResolveQueue(31385)] = 71;
         previousGenerator[StubStream.ResolveQueue(30698)] = 72;
         previousGenerator[StubStream.ResolveQueue(31388)] = 73;
         previousGenerator[StubStream.ResolveQueue(31391)] = 74;
         previousGenerator[StubStream.ResolveQueue(31394)] = 75;
         previousGenerator[StubStream.ResolveQueue(30686)] = 76;
         previousGenerator[StubStream.ResolveQueue(30683)] = 77;
         previousGenerator[StubStream.ResolveQueue(31397)] = 78;
         previousGenerator[StubStream.ResolveQueue(31400)] = 79;
         previousGenerator[StubStream.ResolveQueue(31403)] = 80;
         previousGenerator[StubStream.ResolveQueue(31406)] = 81;
         previousGenerator[StubStream.ResolveQueue(31409)] = 82;
         previousGenerator[StubStream.ResolveQueue(31412)] = 83;
         previousGenerator[StubStream.ResolveQueue(31415)] = 84;
         previousGenerator[StubStream.ResolveQueue(31418)] = 85;
         previousGenerator[StubStream.ResolveQueue(30692)] = 86;
         previousGenerator[StubStream.ResolveQueue(31421)] = 87;
         previousGenerator[StubStream.ResolveQueue(31424)] = 88;
         previousGenerator[StubStream.ResolveQueue(30695)] = 89;
         previousGenerator[StubStream.ResolveQueue(31427)] = 90;
         previousGenerator[StubStream.ResolveQueue(31430)] = 91;
         previousGenerator[StubStream.ResolveQueue(31449)] = 92;
         previousGenerator[StubStream.ResolveQueue(31456)] = 93;
         previousGenerator[StubStream.ResolveQueue(31477)] = 94;
         previousGenerator[StubStream.ResolveQueue(31848)] = 95;
         // When two lines resolve to the same name, the later assignment's index is the one that
         // remains, and the earlier index has no name pointing to it.
         previousGenerator[StubStream.ResolveQueue(37822)] = 96;
         previousGenerator[StubStream.ResolveQueue(31848)] = 97;
         previousGenerator[StubStream.ResolveQueue(31861)] = 98;
         previousGenerator[StubStream.ResolveQueue(31569)] = 99;
         previousGenerator[StubStream.ResolveQueue(31890)] = 100;
         previousGenerator[StubStream.ResolveQueue(31971)] = 101;
         previousGenerator[StubStream.ResolveQueue(31768)] = 102;
         previousGenerator[StubStream.ResolveQueue(31781)] = 103;
         previousGenerator[StubStream.ResolveQueue(32058)] = 104;
         previousGenerator[StubStream.ResolveQueue(31988)] = 105;
         previousGenerator[StubStream.ResolveQueue(33082)] = 106;
         previousGenerator[StubStream.ResolveQueue(31689)] = 107;
         previousGenerator[StubStream.ResolveQueue(32290)] = 108;
         previousGenerator[StubStream.ResolveQueue(31848)] = 109;
         previousGenerator[StubStream.ResolveQueue(33195)] = 110;
         previousGenerator[StubStream.ResolveQueue(31848)] = 111;
         previousGenerator[StubStream.ResolveQueue(31848)] = 112;
         previousGenerator[StubStream.ResolveQueue(31351)] = 113;
         previousGenerator[StubStream.ResolveQueue(30859)] = 114;
         previousGenerator[StubStream.ResolveQueue(31637)] = 115;
         previousGenerator[StubStream.ResolveQueue(31915)] = 116;
         previousGenerator[StubStream.ResolveQueue(31848)] = 117;
         previousGenerator[StubStream.ResolveQueue(31755)] = 118;
         previousGenerator[StubStream.ResolveQueue(32223)] = 119;
         previousGenerator[StubStream.ResolveQueue(32079)] = 120;
         previousGenerator[StubStream.ResolveQueue(32443)] = 121;
         previousGenerator[StubStream.ResolveQueue(33547)] = 122;
         previousGenerator[StubStream.ResolveQueue(31716)] = 123;
         previousGenerator[StubStream.ResolveQueue(32368)] = 124;
         previousGenerator[StubStream.ResolveQueue(31848)] = 125;
         previousGenerator[StubStream.ResolveQueue(33660)] = 126;
         previousGenerator[StubStream.ResolveQueue(33176)] = 127;
         previousGenerator[StubStream.ResolveQueue(31498)] = 128;
         previousGenerator[StubStream.ResolveQueue(31519)] = 129;
         previousGenerator[StubStream.ResolveQueue(31528)] = 130;
         previousGenerator[StubStream.ResolveQueue(31597)] = 131;
         previousGenerator[StubStream.ResolveQueue(31562)] = 132;
         previousGenerator[StubStream.ResolveQueue(32548)] = 133;
         previousGenerator[StubStream.ResolveQueue(31582)] = 134;
         previousGenerator[StubStream.ResolveQueue(32133)] = 135;
         previousGenerator[StubStream.ResolveQueue(32724)] = 136;
         previousGenerator[StubStream.ResolveQueue(32241)] = 137;
         previousGenerator[StubStream.ResolveQueue(31662)] = 138;
         previousGenerator[StubStream.ResolveQueue(32417)] = 139;
         // The same rule applies here: whichever assignment for a resolved name comes last decides
         // which index the name maps to.
         previousGenerator[StubStream.ResolveQueue(30957)] = 140;
         previousGenerator[StubStream.ResolveQueue(32641)] = 141;
         previousGenerator[StubStream.ResolveQueue(32090)] = 142;
         previousGenerator[StubStream.ResolveQueue(32567)] = 143;
         previousGenerator[StubStream.ResolveQueue(32484)] = 144;
         previousGenerator[StubStream.ResolveQueue(32618)] = 145;
         previousGenerator[StubStream.ResolveQueue(32697)] = 146;
         previousGenerator[StubStream.ResolveQueue(32047)] = 147;
         previousGenerator[StubStream.ResolveQueue(32438)] = 148;
         previousGenerator[StubStream.ResolveQueue(31829)] = 149;
         previousGenerator[StubStream.ResolveQueue(31800)] = 150;
         previousGenerator[StubStream.ResolveQueue(32159)] = 151;
         previousGenerator[StubStream.ResolveQueue(32394)] = 152;
         previousGenerator[StubStream.ResolveQueue(32295)] = 153;
         previousGenerator[StubStream.ResolveQueue(31942)] = 154;
         previousGenerator[StubStream.ResolveQueue(32514)] = 155;
         previousGenerator[StubStream.ResolveQueue(32469)] = 156;
         previousGenerator[StubStream.ResolveQueue(32591)] = 157;
         previousGenerator[StubStream.ResolveQueue(32011)] = 158;
         previousGenerator[StubStream.ResolveQueue(32798)] = 159;
         previousGenerator[StubStream.ResolveQueue(32743)] = 160;
         previousGenerator[StubStream.ResolveQueue(32756)] = 161;
         previousGenerator[StubStream.ResolveQueue(32822)] = 162;
         previousGenerator[StubStream.ResolveQueue(32779)] = 163;
         previousGenerator[StubStream.ResolveQueue(32811)] = 164;
         previousGenerator[StubStream.ResolveQueue(32236)] = 165;
         previousGenerator[StubStream.ResolveQueue(32835)] = 166;
         previousGenerator[StubStream.ResolveQueue(32907)] = 167;
         previousGenerator[StubStream.ResolveQueue(32852)] = 168;
         previousGenerator[StubStream.ResolveQueue(32865)] = 169;
         previousGenerator[StubStream.ResolveQueue(32888)] = 170;
         previousGenerator[StubStream.ResolveQueue(32975)] = 171;
         previousGenerator[StubStream.ResolveQueue(32920)] = 172;
         previousGenerator[StubStream.ResolveQueue(32933)] = 173;
         previousGenerator[StubStream.ResolveQueue(32956)] = 174;
         previousGenerator[StubStream.ResolveQueue(32462)] = 175;
         previousGenerator[StubStream.ResolveQueue(32988)] = 176;
         previousGenerator[StubStream.ResolveQueue(33056)] = 177;
         previousGenerator[StubStream.ResolveQueue(33001)] = 178;
         previousGenerator[StubStream.ResolveQueue(33014)] = 179;
         previousGenerator[StubStream.ResolveQueue(33069)] = 180;
         previousGenerator[StubStream.ResolveQueue(33037)] = 181;
         previousGenerator[StubStream.ResolveQueue(32680)] = 182;
         previousGenerator[StubStream.ResolveQueue(32277)] = 183;
         previousGenerator[StubStream.ResolveQueue(33150)] = 184;
         previousGenerator[StubStream.ResolveQueue(33095)] = 185;
         previousGenerator[StubStream.ResolveQueue(33108)] = 186;
         previousGenerator[StubStream.ResolveQueue(33131)] = 187;
         previousGenerator[StubStream.ResolveQueue(33163)] = 188;
         previousGenerator[StubStream.ResolveQueue(32503)] = 189;
         previousGenerator[StubStream.ResolveQueue(32373)] = 190;
         previousGenerator[StubStream.ResolveQueue(33263)] = 191;
         previousGenerator[StubStream.ResolveQueue(33208)] = 192;
         previousGenerator[StubStream.ResolveQueue(33221)] = 193;
         previousGenerator[StubStream.ResolveQueue(33287)] = 194;
         previousGenerator[StubStream.ResolveQueue(33244)] = 195;
         previousGenerator[StubStream.ResolveQueue(33276)] = 196;
         previousGenerator[StubStream.ResolveQueue(32320)] = 197;
         previousGenerator[StubStream.ResolveQueue(33300)] = 198;
         previousGenerator[StubStream.ResolveQueue(33372)] = 199;
         previousGenerator[StubStream.ResolveQueue(33317)] = 200;
         previousGenerator[StubStream.ResolveQueue(33330)] = 201;
         previousGenerator[StubStream.ResolveQueue(33353)] = 202;
         previousGenerator[StubStream.ResolveQueue(33440)] = 203;
         previousGenerator[StubStream.ResolveQueue(33385)] = 204;
         previousGenerator[StubStream.ResolveQueue(33398)] = 205;
         previousGenerator[StubStream.ResolveQueue(33421)] = 206;
         previousGenerator[StubStream.ResolveQueue(32673)] = 207;
         previousGenerator[StubStream.ResolveQueue(33453)] = 208;
         previousGenerator[StubStream.ResolveQueue(33521)] = 209;
         previousGenerator[StubStream.ResolveQueue(33466)] = 210;
         previousGenerator[StubStream.ResolveQueue(33479)] = 211;
         previousGenerator[StubStream.ResolveQueue(33534)] = 212;
         previousGenerator[StubStream.ResolveQueue(33502)] = 213;
         previousGenerator[StubStream.ResolveQueue(32535)] = 214;
         previousGenerator[StubStream.ResolveQueue(32355)] = 215;
         previousGenerator[StubStream.ResolveQueue(33615)] = 216;
         previousGenerator[StubStream.ResolveQueue(33560)] = 217;
         previousGenerator[StubStream.ResolveQueue(33573)] = 218;
         previousGenerator[StubStream.ResolveQueue(33596)] = 219;
         previousGenerator[StubStream.ResolveQueue(33628)] = 220;
         previousGenerator[StubStream.ResolveQueue(32580)] = 221;
         previousGenerator[StubStream.ResolveQueue(33641)] = 222;
         // This is the highest index, so the width and data arrays used with this dictionary need
         // at least 224 elements for every lookup to stay in range.
         previousGenerator[StubStream.ResolveQueue(32662)] = 223;
      }
   }
}
