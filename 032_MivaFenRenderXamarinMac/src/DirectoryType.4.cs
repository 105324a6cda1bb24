/*
 * Holds per-font lookup tables and switches between them by a normalized font name, with fourteen
 * names tested in HidePane and FindDisk. HidePane copies a name-to-index dictionary and a matching
 * program table into instance fields. RemoveQueue then walks code to name (parentWrapper), name to
 * index (lastPropStore) and index to bytes (reasonToken), so HidePane has to run first. FindDisk
 * makes the same choice statically to turn a 256-entry name array into code, code, width triples.
 * CleanTreeNode and HideEditor match names against the groups in nextGenerator, and ChangeXmlFile
 * fills the static lastLine dictionary used by both selectors' first branch.
 */
using System;
using MivaFen.Core;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MivaFen.Rendering.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Security;
using MivaFen.Core.Text;
using MivaFen.Embedded.FileSystem;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.Images;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Standard fonts info holder.
    /// </summary>
    internal partial class DirectoryType : TemplateTree
    {
        /// <summary>
        /// Sets interp dictionary.
        /// </summary>
        /// <param name="nodePosition">The f name.</param>
        internal void HidePane(string nodePosition)
        {
            // The first character is dropped before normalizing, so the argument must hold at
            // least one character: Substring(1) throws on an empty string, and a null argument
            // throws too. CleanTreeNode turns any alias into its group's first name or the
            // fallback name, which lets the exact comparisons below cover aliases as well.
            nodePosition = CleanTreeNode(nodePosition.Substring(1));
            
            // Each branch pairs a name-to-index dictionary with a program table whose positions
            // line up with that dictionary's values, because RemoveQueue indexes the table with a
            // value taken from the dictionary. If no branch matches, both fields keep their
            // previous values.
            if (nodePosition == DomainSettings.ListControl(42341))
            {
                // lastLine is the dictionary ChangeXmlFile builds with indexes 0 to 223, so
                // nextKeywords is read at those positions when this branch is chosen.
                lastPropStore = lastLine;
                reasonToken = nextKeywords;
            }
            else if (nodePosition == DomainSettings.ListControl(42360))
            {
                lastPropStore = logHandle;
                reasonToken = lockMap;
            }
            else if (nodePosition == DomainSettings.ListControl(42389))
            {
                lastPropStore = sessionEnabled;
                reasonToken = outputToken;
            }
            else if (nodePosition == DomainSettings.ListControl(42432))
            {
                lastPropStore = variableEnabled;
                reasonToken = valuesHandle;
            }
            else if (nodePosition == DomainSettings.ListControl(42467))
            {
                lastPropStore = activeCaption;
                reasonToken = firstKeywords;
            }
            else if (nodePosition == DomainSettings.ListControl(42482))
            {
                lastPropStore = urlInstance;
                reasonToken = cancelMap;
            }
            else if (nodePosition == DomainSettings.ListControl(42507))
            {
                lastPropStore = activeOptions;
                reasonToken = firstMessage;
            }
            else if (nodePosition == DomainSettings.ListControl(42546))
            {
                lastPropStore = categoryCache;
                reasonToken = url;
            }
            else if (nodePosition == DomainSettings.ListControl(42577))
            {
                lastPropStore = lineID;
                reasonToken = sessionMap;
            }
            else if (nodePosition == DomainSettings.ListControl(42600))
            {
                lastPropStore = windowSet;
                reasonToken = currentNode;
            }
            else if (nodePosition == DomainSettings.ListControl(42621))
            {
                lastPropStore = lastUri;
                reasonToken = optionsAvailable;
            }
            else if (nodePosition == DomainSettings.ListControl(42654))
            {
                lastPropStore = cancelHeader;
                reasonToken = generatorAvailable;
            }
            else if (nodePosition == DomainSettings.ListControl(42102))
            {
                lastPropStore = dataID;
                reasonToken = previousCaption;
                // Only the last two names also set SplitProject to 4 and store the canonical name
                // from DomainSettings in ClearStream, not the raw argument. For the other twelve
                // branches these two members are left as they were.
                SplitProject = 4;
                ClearStream = DomainSettings.ListControl(42102);
            }
            else if (nodePosition == DomainSettings.ListControl(42115))
            {
                lastPropStore = messageHandle;
                reasonToken = rootNames;
                SplitProject = 4;
                ClearStream = DomainSettings.ListControl(42115);
            }
            // This runs on every call, matched or not: a unit bounding box and a one-entry
            // encoding table are set whichever name was selected.
            userDataMap = new BoundingBox(0, 0, 1, 1);
            cancelSet = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable currentEncoding = new OtfEncodingRecordTable();
            currentEncoding.PlatformID = 3; //Microsoft platform
            currentEncoding.EncodingID = 1; //Unicode
            currentEncoding.Encoding = PdfFontEncoding.Builtin;
            cancelSet[0] = currentEncoding;
            // cancelID receives the same record that fills the single table slot.
            cancelID = currentEncoding;
        }
        /// <summary>
        /// Maps a Unicode value to the corresponding cp1252 char code.
        /// </summary>
        /// <param name="nodePosition">The Unicode value.</param>
        /// <returns>The char code.</returns>
        internal override int ReduceEditor(int nodePosition)
        {
            // map unicode to cp1252
            switch (nodePosition)
            {
                // Only six code points are remapped. For example, 8216 becomes 145 and 8211
                // becomes 150. Any value without a case, including 8218 and 8219, is returned
                // unchanged.
                case 8216:
                    nodePosition = 145;
                    break;
                case 8217:
                    nodePosition = 146;
                    break;
                case 8220:
                    nodePosition = 147;
                    break;
                case 8221:
                    nodePosition = 148;
                    break;
                case 8211:
                    nodePosition = 150;
                    break;
                case 8212:
                    nodePosition = 151;
                    break;
                case 8218:
                    break;
                case 8219:
                    break;
            }
            return nodePosition;
        }
        /// <summary>
        /// Gets glyph definition from font program.
        /// </summary>
        /// <param name="nodePosition">The character code.</param>
        /// <param name="childLog">The glyph width.</param>
        /// <param name="childMessage">The point with glyph origin.</param>
        /// <returns>The glyph definition.</returns>
        protected override GlyphDefinition ChangeMenu(int nodePosition, double childLog, ExtensibleGraphicPath childMessage)
        {
            // A new FormConverter over this instance is created on each call and discarded once it
            // has produced the glyph from the code and the origin path.
            FormConverter treeEditor = new FormConverter(this);
            return treeEditor.ListControl(nodePosition, childMessage);
        }
        /// <summary>
        /// Gets char program by char code.
        /// </summary>
        /// <param name="nodePosition">The char code.</param>
        /// <returns>The program.</returns>
        internal byte[] RemoveQueue(int nodePosition)
        {
            byte[] program = null;
            // Codes of 256 and above skip the lookup and yield null.
            if (nodePosition < 256)
            {
                string charName = null;
                // For example, if parentWrapper[65] holds a name that lastPropStore maps to 30,
                // the result is reasonToken[30].
                charName = parentWrapper[nodePosition];
                if (charName != null)
                {
                    int index = 0;
                    // A name missing from the selected dictionary leaves program null rather than
                    // throwing. reasonToken is read only with an index the dictionary supplied.
                    if (lastPropStore.TryGetValue(charName, out index))
                    {
                        program = reasonToken[index];
                    }
                }
            }

            // Null means no program for this code: the code is 256 or above, there is no name at
            // that position, or the current font's dictionary does not know the name.
            return program;
        }
        /// <summary>
        /// Gets code corresponding to character name.
        /// </summary>
        /// <param name="nodePosition">The char name.</param>
        /// <returns>The char code.</returns>
        internal override int OpenAspect(string nodePosition)
        {
            // The linear scan returns the first position whose name equals the argument. When
            // nothing matches the result is 0, the same value as a match at position 0, so callers
            // cannot tell the two apart from the return value alone.
            int code = 0;
            for (int i = 0; i < parentWrapper.Length; i++)
            {
                if (parentWrapper[i] == nodePosition)
                {
                    code = i;
                    break;
                }
            }
            return code;
        }
        /// <summary>
        /// Gets associated widths for font.
        /// </summary>
        /// <param name="nodePosition">The name.</param>
        /// <param name="childLog">The char names by codes.</param>
        /// <returns>The widths.</returns>
        internal static int[] FindDisk(string nodePosition, string[] childLog)
        {
            // The defaults are keywords and lastLine, the same pair as the first branch. A name
            // that matches none of the fourteen branches therefore still gets that pair rather
            // than null.
            int[] widths = keywords;
            int[] mappings = null;
            Dictionary<string, int> nameMap = lastLine;
            // As in HidePane, the first character is dropped and the rest normalized by
            // CleanTreeNode, so an empty name throws here.
            nodePosition = CleanTreeNode(nodePosition.Substring(1));
            if (nodePosition == DomainSettings.ListControl(42341))
            {
                widths = keywords;
                nameMap = lastLine;
            }
            else if (nodePosition == DomainSettings.ListControl(42360))
            {
                widths = lineDisposed;
                nameMap = logHandle;
            }
            else if (nodePosition == DomainSettings.ListControl(42389))
            {
                widths = nextOptions;
                nameMap = sessionEnabled;
            }
            else if (nodePosition == DomainSettings.ListControl(42432))
            {
                widths = filterCount;
                nameMap = variableEnabled;
            }
            else if (nodePosition == DomainSettings.ListControl(42467))
            {
                widths = syncObjectLength;
                nameMap = activeCaption;
            }
            else if (nodePosition == DomainSettings.ListControl(42482))
            {
                widths = childFont;
                nameMap = urlInstance;
            }
            else if (nodePosition == DomainSettings.ListControl(42507))
            {
                widths = wrapperInitialized;
                nameMap = activeOptions;
            }
            else if (nodePosition == DomainSettings.ListControl(42546))
            {
                widths = childKeywords;
                nameMap = categoryCache;
            }
            else if (nodePosition == DomainSettings.ListControl(42577))
            {
                widths = addressList;
                nameMap = lineID;
            }
            else if (nodePosition == DomainSettings.ListControl(42600))
            {
                widths = syncObjectInitialized;
                nameMap = windowSet;
            }
            else if (nodePosition == DomainSettings.ListControl(42621))
            {
                widths = lastOutput;
                nameMap = lastUri;
            }
            else if (nodePosition == DomainSettings.ListControl(42654))
            {
                widths = lockCount;
                nameMap = cancelHeader;
            }
            else if (nodePosition == DomainSettings.ListControl(42102))
            {
                // The last two names get their own width tables here. They match the two HidePane
                // branches that also set SplitProject.
                widths = addressMap;
                nameMap = dataID;
            }
            else if (nodePosition == DomainSettings.ListControl(42115))
            {
                widths = pathInitialized;
                nameMap = messageHandle;
            }
            double charWidth = 0;
            // A null width table for the chosen name makes the method return null instead of an
            // array.
            if (widths != null)
            {
                // Each code takes three ints, 768 in all: the code, the code again, then the
                // width. For i = 65 with a name the map turns into index 10, positions 195 and 196
                // hold 65 and position 197 holds widths[10].
                mappings = new int[256 * 3];
                for (int i = 0; i < 256; i++) 
                {
                    charWidth = 0;
                    // childLog must have at least 256 entries. A null entry, or a name that is not
                    // in nameMap, leaves that code's width at 0.
                    string charName = childLog[i];
                    if (charName != null)
                    {
                        int index = 0;
                        if (nameMap.TryGetValue(charName, out index))
                        {
                            charWidth = widths[index];
                        }
                    }

                    mappings[3 * i] = i;
                    mappings[3 * i + 1] = i;
                    // widths already holds ints, so the trip through double leaves the value
                    // unchanged.
                    mappings[3 * i + 2] = (int)charWidth;
                }
            }
            // Each call returns a fresh array; the static tables are only read.
            return mappings;
        }
        /// <summary>
        /// Determines whether specified font name is valid.
        /// </summary>
        /// <param name="nodePosition">The name.</param>
        /// <returns>true if font name is valid; otherwise, false.</returns>
        internal static bool HideEditor(string nodePosition)
        {
            // A name that starts with the ListControl(1) string loses its first character before
            // matching.
            if (nodePosition.StartsWith(DomainSettings.ListControl(1)))
            {
                nodePosition = nodePosition.Substring(1);
            }
            // Every occurrence of the ListControl(42679) string is removed. The remaining name
            // must then equal an entry in one of the nextGenerator groups exactly, because
            // Array.IndexOf uses default string equality, which is ordinal and case-sensitive.
            nodePosition = nodePosition.Replace(DomainSettings.ListControl(42679), "");
            for (int i = 0; i < nextGenerator.Length; i++)
            {
                // Returns true at the first group that contains the name. Group order affects only
                // how soon that happens here, unlike in CleanTreeNode.
                if (Array.IndexOf(nextGenerator[i], nodePosition) != -1)
                {
                    return true;
                }
            }
            // No group containing the cleaned name means false, whereas CleanTreeNode maps the
            // same case to its fallback name.
            return false;
        }
        /// <summary>
        /// Cleans the font name.
        /// </summary>
        /// <param name="nodePosition">Name of the font.</param>
        /// <returns>The cleaned name.</returns>
        internal static string CleanTreeNode(string nodePosition)
        {
            // Unlike HideEditor, this does not strip a leading character; HidePane and FindDisk do
            // that before calling. The starting value of postScriptName is always replaced below,
            // either by a group's first entry or by the fallback name.
            string postScriptName = nodePosition;
            nodePosition = nodePosition.Replace(DomainSettings.ListControl(42679), "");

            bool matched = false;
            // Groups are scanned in order, and the first group holding the cleaned name wins. The
            // result is that group's element 0, so a name found at nextGenerator[3][2] returns
            // nextGenerator[3][0].
            for (int i = 0; i < nextGenerator.Length; i++)
            {
                if (Array.IndexOf(nextGenerator[i], nodePosition) != -1)
                {
                    postScriptName = nextGenerator[i][0];
                    matched = true;
                    break;
                }
            }
            if (!matched)
            {
                // Unknown names fall back to the name tested by the first branch of HidePane and
                // FindDisk, so both selectors then use lastLine and its tables.
                postScriptName = DomainSettings.ListControl(42341);
            }
            return postScriptName;
        }
        /// <summary>
        /// Initializes the character names lookup of the default standard font.
        /// </summary>
        private static void ChangeXmlFile()
        {
            // Each call builds a new dictionary that replaces any previous one. Values run from 0
            // to 223 in assignment order, and they are positions in keywords (through FindDisk)
            // and in nextKeywords (through HidePane and RemoveQueue). Reordering these lines
            // therefore changes which width or program each name gets.
            lastLine = new Dictionary<string, int>();
            lastLine[DomainSettings.ListControl(30922)] = 0;
            lastLine[DomainSettings.ListControl(30933)] = 1;
            lastLine[DomainSettings.ListControl(30946)] = 2;
            lastLine[DomainSettings.ListControl(30963)] = 3;
            lastLine[DomainSettings.ListControl(30984)] = 4;
            lastLine[DomainSettings.ListControl(30997)] = 5;
            lastLine[DomainSettings.ListControl(31012)] = 6;
            lastLine[DomainSettings.ListControl(31807)] = 7;
            lastLine[DomainSettings.ListControl(31052)] = 8;
            lastLine[DomainSettings.ListControl(31071)] = 9;
            lastLine[DomainSettings.ListControl(31092)] = 10;
            lastLine[DomainSettings.ListControl(31109)] = 11;
            lastLine[DomainSettings.ListControl(31118)] = 12;
            lastLine[DomainSettings.ListControl(31129)] = 13;
            lastLine[DomainSettings.ListControl(31142)] = 14;
            lastLine[DomainSettings.ListControl(31155)] = 15;
            lastLine[DomainSettings.ListControl(31166)] = 16;
            lastLine[DomainSettings.ListControl(31175)] = 17;
            lastLine[DomainSettings.ListControl(31182)] = 18;
            lastLine[DomainSettings.ListControl(31189)] = 19;
            lastLine[DomainSettings.ListControl(31200)] = 20;
            lastLine[DomainSettings.ListControl(31209)] = 21;
            lastLine[DomainSettings.ListControl(31218)] = 22;
            lastLine[DomainSettings.ListControl(31225)] = 23;
            lastLine[DomainSettings.ListControl(31236)] = 24;
            lastLine[DomainSettings.ListControl(31247)] = 25;
            lastLine[DomainSettings.ListControl(31256)] = 26;
            lastLine[DomainSettings.ListControl(31267)] = 27;
            lastLine[DomainSettings.ListControl(31286)] = 28;
            lastLine[DomainSettings.ListControl(31295)] = 29;
            lastLine[DomainSettings.ListControl(31306)] = 30;
            lastLine[DomainSettings.ListControl(31321)] = 31;
            lastLine[DomainSettings.ListControl(31338)] = 32;
            lastLine[DomainSettings.ListControl(31343)] = 33;
            lastLine[DomainSettings.ListControl(31346)] = 34;
            lastLine[DomainSettings.ListControl(31349)] = 35;
            lastLine[DomainSettings.ListControl(31352)] = 36;
            lastLine[DomainSettings.ListControl(31355)] = 37;
            lastLine[DomainSettings.ListControl(31358)] = 38;
            lastLine[DomainSettings.ListControl(31361)] = 39;
            lastLine[DomainSettings.ListControl(166)] = 40;
            lastLine[DomainSettings.ListControl(31364)] = 41;
            lastLine[DomainSettings.ListControl(31367)] = 42;
            lastLine[DomainSettings.ListControl(31370)] = 43;
            lastLine[DomainSettings.ListControl(31373)] = 44;
            lastLine[DomainSettings.ListControl(31376)] = 45;
            lastLine[DomainSettings.ListControl(31379)] = 46;
            lastLine[DomainSettings.ListControl(31382)] = 47;
            lastLine[DomainSettings.ListControl(31385)] = 48;
            lastLine[DomainSettings.ListControl(31388)] = 49;
            lastLine[DomainSettings.ListControl(31391)] = 50;
            lastLine[DomainSettings.ListControl(31394)] = 51;
            lastLine[DomainSettings.ListControl(31397)] = 52;
            lastLine[DomainSettings.ListControl(31400)] = 53;
            lastLine[DomainSettings.ListControl(163)] = 54;
            lastLine[DomainSettings.ListControl(31403)] = 55;
            lastLine[DomainSettings.ListControl(31406)] = 56;
            lastLine[DomainSettings.ListControl(31409)] = 57;
            lastLine[DomainSettings.ListControl(31412)] = 58;
            lastLine[DomainSettings.ListControl(31415)] = 59;
            lastLine[DomainSettings.ListControl(31438)] = 60;
            lastLine[DomainSettings.ListControl(31457)] = 61;
            lastLine[DomainSettings.ListControl(31482)] = 62;
            lastLine[DomainSettings.ListControl(31505)] = 63;
            // The dictionary indexer adds a key or overwrites it. Assigning a key that is already
            // present replaces its earlier index instead of throwing, as Add would.
            lastLine[DomainSettings.ListControl(32229)] = 64;
            lastLine[DomainSettings.ListControl(31545)] = 65;
            lastLine[DomainSettings.ListControl(31548)] = 66;
            lastLine[DomainSettings.ListControl(31551)] = 67;
            lastLine[DomainSettings.ListControl(31554)] = 68;
            lastLine[DomainSettings.ListControl(31557)] = 69;
            lastLine[DomainSettings.ListControl(31560)] = 70;
            lastLine[DomainSettings.ListControl(31563)] = 71;
            lastLine[DomainSettings.ListControl(31566)] = 72;
            lastLine[DomainSettings.ListControl(31569)] = 73;
            lastLine[DomainSettings.ListControl(31572)] = 74;
            lastLine[DomainSettings.ListControl(31575)] = 75;
            lastLine[DomainSettings.ListControl(31578)] = 76;
            lastLine[DomainSettings.ListControl(31581)] = 77;
            lastLine[DomainSettings.ListControl(31584)] = 78;
            lastLine[DomainSettings.ListControl(31587)] = 79;
            lastLine[DomainSettings.ListControl(31590)] = 80;
            lastLine[DomainSettings.ListControl(31593)] = 81;
            lastLine[DomainSettings.ListControl(31596)] = 82;
            lastLine[DomainSettings.ListControl(31599)] = 83;
            lastLine[DomainSettings.ListControl(31602)] = 84;
            lastLine[DomainSettings.ListControl(31605)] = 85;
            lastLine[DomainSettings.ListControl(31608)] = 86;
            lastLine[DomainSettings.ListControl(31611)] = 87;
            lastLine[DomainSettings.ListControl(31614)] = 88;
            lastLine[DomainSettings.ListControl(31617)] = 89;
            lastLine[DomainSettings.ListControl(31620)] = 90;
            lastLine[DomainSettings.ListControl(31623)] = 91;
            lastLine[DomainSettings.ListControl(31642)] = 92;
            lastLine[DomainSettings.ListControl(31649)] = 93;
            lastLine[DomainSettings.ListControl(31670)] = 94;
            lastLine[DomainSettings.ListControl(32041)] = 95;
            lastLine[DomainSettings.ListControl(38015)] = 96;
            lastLine[DomainSettings.ListControl(32041)] = 97;
            lastLine[DomainSettings.ListControl(32054)] = 98;
            lastLine[DomainSettings.ListControl(31762)] = 99;
            lastLine[DomainSettings.ListControl(32083)] = 100;
            lastLine[DomainSettings.ListControl(32164)] = 101;
            lastLine[DomainSettings.ListControl(31961)] = 102;
            lastLine[DomainSettings.ListControl(31974)] = 103;
            lastLine[DomainSettings.ListControl(32251)] = 104;
            lastLine[DomainSettings.ListControl(32181)] = 105;
            lastLine[DomainSettings.ListControl(33275)] = 106;
            lastLine[DomainSettings.ListControl(31882)] = 107;
            lastLine[DomainSettings.ListControl(32483)] = 108;
            lastLine[DomainSettings.ListControl(32041)] = 109;
            lastLine[DomainSettings.ListControl(33388)] = 110;
            lastLine[DomainSettings.ListControl(32041)] = 111;
            lastLine[DomainSettings.ListControl(32041)] = 112;
            lastLine[DomainSettings.ListControl(31526)] = 113;
            lastLine[DomainSettings.ListControl(31031)] = 114;
            lastLine[DomainSettings.ListControl(31830)] = 115;
            lastLine[DomainSettings.ListControl(32108)] = 116;
            lastLine[DomainSettings.ListControl(32041)] = 117;
            lastLine[DomainSettings.ListControl(31948)] = 118;
            lastLine[DomainSettings.ListControl(32416)] = 119;
            lastLine[DomainSettings.ListControl(32272)] = 120;
            lastLine[DomainSettings.ListControl(32636)] = 121;
            lastLine[DomainSettings.ListControl(33740)] = 122;
            lastLine[DomainSettings.ListControl(31909)] = 123;
            lastLine[DomainSettings.ListControl(32561)] = 124;
            lastLine[DomainSettings.ListControl(32041)] = 125;
            lastLine[DomainSettings.ListControl(33853)] = 126;
            lastLine[DomainSettings.ListControl(33369)] = 127;
            // Indexes from 128 upward continue the same sequence. A width or program table paired
            // with lastLine must be long enough for the highest index that any looked-up name maps
            // to, or reading it throws.
            lastLine[DomainSettings.ListControl(31691)] = 128;
            lastLine[DomainSettings.ListControl(31712)] = 129;
            lastLine[DomainSettings.ListControl(31721)] = 130;
            lastLine[DomainSettings.ListControl(31790)] = 131;
            lastLine[DomainSettings.ListControl(31755)] = 132;
            lastLine[DomainSettings.ListControl(32741)] = 133;
            lastLine[DomainSettings.ListControl(31775)] = 134;
            lastLine[DomainSettings.ListControl(32326)] = 135;
            lastLine[DomainSettings.ListControl(32917)] = 136;
            lastLine[DomainSettings.ListControl(32434)] = 137;
            lastLine[DomainSettings.ListControl(31855)] = 138;
            lastLine[DomainSettings.ListControl(32610)] = 139;
            lastLine[DomainSettings.ListControl(31129)] = 140;
            lastLine[DomainSettings.ListControl(32834)] = 141;
            lastLine[DomainSettings.ListControl(32283)] = 142;
            lastLine[DomainSettings.ListControl(32760)] = 143;
            lastLine[DomainSettings.ListControl(32677)] = 144;
            lastLine[DomainSettings.ListControl(32811)] = 145;
            lastLine[DomainSettings.ListControl(32890)] = 146;
            lastLine[DomainSettings.ListControl(32240)] = 147;
            lastLine[DomainSettings.ListControl(32631)] = 148;
            lastLine[DomainSettings.ListControl(32022)] = 149;
            lastLine[DomainSettings.ListControl(31993)] = 150;
            lastLine[DomainSettings.ListControl(32352)] = 151;
            lastLine[DomainSettings.ListControl(32587)] = 152;
            lastLine[DomainSettings.ListControl(32488)] = 153;
            lastLine[DomainSettings.ListControl(32135)] = 154;
            lastLine[DomainSettings.ListControl(32707)] = 155;
            lastLine[DomainSettings.ListControl(32662)] = 156;
            lastLine[DomainSettings.ListControl(32784)] = 157;
            lastLine[DomainSettings.ListControl(32204)] = 158;
            lastLine[DomainSettings.ListControl(32991)] = 159;
            lastLine[DomainSettings.ListControl(32936)] = 160;
            lastLine[DomainSettings.ListControl(32949)] = 161;
            lastLine[DomainSettings.ListControl(33015)] = 162;
            lastLine[DomainSettings.ListControl(32972)] = 163;
            lastLine[DomainSettings.ListControl(33004)] = 164;
            lastLine[DomainSettings.ListControl(32429)] = 165;
            lastLine[DomainSettings.ListControl(33028)] = 166;
            lastLine[DomainSettings.ListControl(33100)] = 167;
            lastLine[DomainSettings.ListControl(33045)] = 168;
            lastLine[DomainSettings.ListControl(33058)] = 169;
            lastLine[DomainSettings.ListControl(33081)] = 170;
            lastLine[DomainSettings.ListControl(33168)] = 171;
            lastLine[DomainSettings.ListControl(33113)] = 172;
            lastLine[DomainSettings.ListControl(33126)] = 173;
            lastLine[DomainSettings.ListControl(33149)] = 174;
            lastLine[DomainSettings.ListControl(32655)] = 175;
            lastLine[DomainSettings.ListControl(33181)] = 176;
            lastLine[DomainSettings.ListControl(33249)] = 177;
            lastLine[DomainSettings.ListControl(33194)] = 178;
            lastLine[DomainSettings.ListControl(33207)] = 179;
            lastLine[DomainSettings.ListControl(33262)] = 180;
            lastLine[DomainSettings.ListControl(33230)] = 181;
            lastLine[DomainSettings.ListControl(32873)] = 182;
            lastLine[DomainSettings.ListControl(32470)] = 183;
            lastLine[DomainSettings.ListControl(33343)] = 184;
            lastLine[DomainSettings.ListControl(33288)] = 185;
            lastLine[DomainSettings.ListControl(33301)] = 186;
            lastLine[DomainSettings.ListControl(33324)] = 187;
            lastLine[DomainSettings.ListControl(33356)] = 188;
            lastLine[DomainSettings.ListControl(32696)] = 189;
            lastLine[DomainSettings.ListControl(32566)] = 190;
            lastLine[DomainSettings.ListControl(33456)] = 191;
            lastLine[DomainSettings.ListControl(33401)] = 192;
            lastLine[DomainSettings.ListControl(33414)] = 193;
            lastLine[DomainSettings.ListControl(33480)] = 194;
            lastLine[DomainSettings.ListControl(33437)] = 195;
            lastLine[DomainSettings.ListControl(33469)] = 196;
            lastLine[DomainSettings.ListControl(32513)] = 197;
            lastLine[DomainSettings.ListControl(33493)] = 198;
            lastLine[DomainSettings.ListControl(33565)] = 199;
            lastLine[DomainSettings.ListControl(33510)] = 200;
            lastLine[DomainSettings.ListControl(33523)] = 201;
            lastLine[DomainSettings.ListControl(33546)] = 202;
            lastLine[DomainSettings.ListControl(33633)] = 203;
            lastLine[DomainSettings.ListControl(33578)] = 204;
            lastLine[DomainSettings.ListControl(33591)] = 205;
            lastLine[DomainSettings.ListControl(33614)] = 206;
            lastLine[DomainSettings.ListControl(32866)] = 207;
            lastLine[DomainSettings.ListControl(33646)] = 208;
            lastLine[DomainSettings.ListControl(33714)] = 209;
            lastLine[DomainSettings.ListControl(33659)] = 210;
            lastLine[DomainSettings.ListControl(33672)] = 211;
            lastLine[DomainSettings.ListControl(33727)] = 212;
            lastLine[DomainSettings.ListControl(33695)] = 213;
            lastLine[DomainSettings.ListControl(32728)] = 214;
            lastLine[DomainSettings.ListControl(32548)] = 215;
            lastLine[DomainSettings.ListControl(33808)] = 216;
            lastLine[DomainSettings.ListControl(33753)] = 217;
            lastLine[DomainSettings.ListControl(33766)] = 218;
            lastLine[DomainSettings.ListControl(33789)] = 219;
            lastLine[DomainSettings.ListControl(33821)] = 220;
            lastLine[DomainSettings.ListControl(32773)] = 221;
            lastLine[DomainSettings.ListControl(33834)] = 222;
            // 223 is the last index assigned, so lastLine holds at most 224 distinct keys.
            lastLine[DomainSettings.ListControl(32855)] = 223;
        }
    }
}
