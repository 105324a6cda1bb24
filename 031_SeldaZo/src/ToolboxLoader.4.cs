/*
 * Turns an incoming name into a canonical form using the alias groups in dataDisposed, then uses
 * that form to pick one of fourteen pairs of static tables, each pair being a name-to-index
 * dictionary and an array read by that index. RemoveControl stores the chosen pair on the instance
 * in rootVersion and childValues and sets up a single Windows Unicode BMP encoding record. After
 * that, ReplaceStore can map a code below 256 through valuesID to a name and then to a byte array.
 * LoadAssembly makes the same choice statically and flattens a caller-supplied 256-name table into
 * code/code/value triples. CloneLine fills previousWindow, the dictionary of the default pair,
 * with indices 0 to 223.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SeldaZo
{
    internal partial class ToolboxLoader : QueueProvider
    {
       /// <summary>
       /// Drops the first character of the name, canonicalizes the rest with RebuildStream and
       /// compares it against fourteen codes in order. The first match picks the dictionary and
       /// array that ReplaceStore later reads. A null name throws NullReferenceException, and an
       /// empty one throws ArgumentOutOfRangeException from Substring(1). If no branch matches,
       /// rootVersion and childValues keep whatever they held before, but the encoding setup below
       /// still runs.
       /// </summary>
       internal void RemoveControl(string generator)
        {
            generator = RebuildStream(generator.Substring(1));
            // RebuildStream returns this code's string for any name outside the alias groups, so
            // unknown names land in this first branch with previousWindow and lastQuery.
            if (generator == ConditionSet.ShowStub(43304)) {
                // LoadAssembly pairs the same dictionaries with int tables instead of these
                // arrays, so one name resolves to matching indices in both kinds of table.
                this.rootVersion = ToolboxLoader.previousWindow;
                this.childValues = ToolboxLoader.lastQuery;
            } else if (generator == ConditionSet.ShowStub(43323)) {
                this.rootVersion = ToolboxLoader.variableAvailable;
                this.childValues = ToolboxLoader.categoryCache;
            } else if (generator == ConditionSet.ShowStub(43352)) {
                this.rootVersion = ToolboxLoader.firstWrapper;
                this.childValues = ToolboxLoader.lockSet;
            } else if (generator == ConditionSet.ShowStub(43395)) {
                this.rootVersion = ToolboxLoader.propStoreList;
                this.childValues = ToolboxLoader.previousLog;
            } else if (generator == ConditionSet.ShowStub(43430)) {
                this.rootVersion = ToolboxLoader.idInitialized;
                this.childValues = ToolboxLoader.nextContainer;
            } else if (generator == ConditionSet.ShowStub(43445)) {
                this.rootVersion = ToolboxLoader.queryHeader;
                this.childValues = ToolboxLoader.lastCancel;
            } else if (generator == ConditionSet.ShowStub(43470)) {
                this.rootVersion = ToolboxLoader.containerLength;
                this.childValues = ToolboxLoader.nextAddress;
            } else if (generator == ConditionSet.ShowStub(43509)) {
                this.rootVersion = ToolboxLoader.lastLog;
                this.childValues = ToolboxLoader.versionSet;
            } else if (generator == ConditionSet.ShowStub(43540)) {
                this.rootVersion = ToolboxLoader.nameDisposed;
                this.childValues = ToolboxLoader.rootTimer;
            } else if (generator == ConditionSet.ShowStub(43563)) {
                this.rootVersion = ToolboxLoader.nextVersion;
                this.childValues = ToolboxLoader.firstReason;
            } else if (generator == ConditionSet.ShowStub(43584)) {
                this.rootVersion = ToolboxLoader.dataCollection;
                this.childValues = ToolboxLoader.lineAvailable;
            } else if (generator == ConditionSet.ShowStub(43617)) {
                this.rootVersion = ToolboxLoader.messageID;
                this.childValues = ToolboxLoader.nextWindow;
            } else if (generator == ConditionSet.ShowStub(43065)) {
                this.rootVersion = ToolboxLoader.idDisposed;
                this.childValues = ToolboxLoader.logMap;
                // Only the last two branches also set ShowClient to 4 and record their canonical
                // name in DisconnectToolbar; the other twelve leave those base members untouched.
                base.ShowClient = 4;
                base.DisconnectToolbar = ConditionSet.ShowStub(43065);
            } else if (generator == ConditionSet.ShowStub(43078)) {
                this.rootVersion = ToolboxLoader.valuesCache;
                this.childValues = ToolboxLoader.generatorInitialized;
                base.ShowClient = 4;
                base.DisconnectToolbar = ConditionSet.ShowStub(43078);
            }
            // The remaining steps run for every name: a unit box from (0,0) to (1,1) replaces any
            // earlier value of queryLength.
            base.queryLength = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            // parentWrapper is rebuilt as a one-element array on each call, and the same record
            // object is also stored in nameInstance, so both references see later changes to it.
            this.parentWrapper = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable parentUpdate = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the Windows Unicode BMP pairing from the OpenType cmap
            // table.
            parentUpdate.PlatformID = (ushort)3;
            parentUpdate.EncodingID = (ushort)1;
            parentUpdate.Encoding = (MivaFen.Core.Encodings.PdfFontEncoding)2;
            this.parentWrapper[0] = parentUpdate;
            base.nameInstance = parentUpdate;
        }

        /// <summary>
        /// Maps five code points to single-byte codes and passes every other value through
        /// unchanged: 8211 becomes 150, 8216 and 8217 become 145 and 146, and 8220 and 8221 become
        /// 147 and 148. For example, 8217 hits the second case and returns 146, while 65 matches
        /// nothing and returns 65.
        /// </summary>
        internal override int ClearSelection(int generator)
        {
            // 8211 is handled outside the switch; treating it as a sixth case would give the same
            // result.
            if (generator != 8211) {
                switch (generator)
                {
                    case 8216:
                        generator = 145;
                        break;
                    case 8217:
                        generator = 146;
                        break;
                    case 8220:
                        generator = 147;
                        break;
                    case 8221:
                        generator = 148;
                        break;
                }
            } else {
                generator = 150;
            }
            return generator;
        }

        /// <summary>
        /// Builds a fresh DirectoryLayout bound to this loader on every call and returns whatever
        /// its ShowStub produces for the code and path; nothing is cached here.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition SelectNode(int generator, double currentManager, MivaFen.Rendering.Core.ExtensibleGraphicPath parentAddress)
        {
            DirectoryLayout offsetLog = new DirectoryLayout(this);
            return offsetLog.ShowStub(generator, parentAddress);
        }

        /// <summary>
        /// Finds the byte array for a single-byte code: valuesID turns the code into a name,
        /// rootVersion turns the name into an index, and childValues yields the entry. It depends
        /// on RemoveControl having chosen rootVersion and childValues first. It returns null for
        /// codes of 256 and above, for codes with no name, and for names absent from the current
        /// dictionary. A negative code, or one past the end of valuesID, throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal byte[] ReplaceStore(int generator)
        {
            byte[] controlHeight = null;
            if (generator < 256) {
                string forward = null;
                forward = ToolboxLoader.valuesID[generator];
                if (forward != null) {
                    int format = 0;
                    // TryGetValue guards the index, so a name outside the current dictionary
                    // returns null instead of throwing.
                    if (this.rootVersion.TryGetValue(forward, out format)) {
                        // Example: if code 65 names an entry that rootVersion maps to 34, the
                        // result is childValues[34]. An index in rootVersion beyond the length of
                        // childValues would throw here.
                        controlHeight = this.childValues[format];
                    }
                }
            }
            return controlHeight;
        }

        /// <summary>
        /// Searches valuesID linearly for the first slot whose string equals the name, using
        /// ordinal string equality, and returns that index. It returns 0 when nothing matches, so a
        /// miss cannot be told apart from a match at slot 0. A null argument matches the first null
        /// slot, if there is one.
        /// </summary>
        internal override int RegisterToolbar(string generator)
        {
            int assemblyCount = 0;
            for (int backward = 0; backward < ToolboxLoader.valuesID.Length; backward++) {
                if (ToolboxLoader.valuesID[backward] == generator) {
                    assemblyCount = backward;
                    break;
                }
            }
            return assemblyCount;
        }

        /// <summary>
        /// Static counterpart of RemoveControl: the same canonicalization picks an int table and
        /// its dictionary without touching any instance, then expands a 256-entry name table into a
        /// flat array of ints. Each code c fills three slots: c, c, and the table value for the
        /// name at currentManager[c], or 0 when that name is null or unknown. currentManager must
        /// hold at least 256 entries, or the loop throws IndexOutOfRangeException.
        /// </summary>
        internal static int[] LoadAssembly(string generator, string[] currentManager)
        {
            // These defaults match the first branch, so a name that no branch recognizes behaves
            // like the default pair.
            int[] handle = ToolboxLoader.handlerCount;
            int[] view = null;
            System.Collections.Generic.Dictionary<string, int> controlHeight = ToolboxLoader.previousWindow;
            // As in RemoveControl, Substring(1) always removes the first character, so an empty
            // name throws ArgumentOutOfRangeException and a null one throws
            // NullReferenceException.
            generator = RebuildStream(generator.Substring(1));
            if (generator == ConditionSet.ShowStub(43304)) {
                handle = ToolboxLoader.handlerCount;
                controlHeight = ToolboxLoader.previousWindow;
            } else if (generator == ConditionSet.ShowStub(43323)) {
                handle = ToolboxLoader.namesID;
                controlHeight = ToolboxLoader.variableAvailable;
            } else if (generator == ConditionSet.ShowStub(43352)) {
                handle = ToolboxLoader.variableDisposed;
                controlHeight = ToolboxLoader.firstWrapper;
            } else if (generator == ConditionSet.ShowStub(43395)) {
                handle = ToolboxLoader.sessionDisposed;
                controlHeight = ToolboxLoader.propStoreList;
            } else if (generator == ConditionSet.ShowStub(43430)) {
                handle = ToolboxLoader.addressAvailable;
                controlHeight = ToolboxLoader.idInitialized;
            } else if (generator == ConditionSet.ShowStub(43445)) {
                handle = ToolboxLoader.sessionInitialized;
                controlHeight = ToolboxLoader.queryHeader;
            } else if (generator == ConditionSet.ShowStub(43470)) {
                handle = ToolboxLoader.optionsSet;
                controlHeight = ToolboxLoader.containerLength;
            } else if (generator == ConditionSet.ShowStub(43509)) {
                handle = ToolboxLoader.idID;
                controlHeight = ToolboxLoader.lastLog;
            } else if (generator == ConditionSet.ShowStub(43540)) {
                handle = ToolboxLoader.firstColor;
                controlHeight = ToolboxLoader.nameDisposed;
            } else if (generator == ConditionSet.ShowStub(43563)) {
                handle = ToolboxLoader.categorySet;
                controlHeight = ToolboxLoader.nextVersion;
            } else if (generator == ConditionSet.ShowStub(43584)) {
                handle = ToolboxLoader.keywordsPosition;
                controlHeight = ToolboxLoader.dataCollection;
            } else if (generator == ConditionSet.ShowStub(43617)) {
                handle = ToolboxLoader.colorHeader;
                controlHeight = ToolboxLoader.messageID;
            } else if (generator == ConditionSet.ShowStub(43065)) {
                handle = ToolboxLoader.previousName;
                controlHeight = ToolboxLoader.idDisposed;
            } else if (generator == ConditionSet.ShowStub(43078)) {
                handle = ToolboxLoader.queryHandle;
                controlHeight = ToolboxLoader.valuesCache;
            }
            // The value is held as a double and truncated back to int when stored; it is reset to
            // 0 for each code so a missing name never inherits the previous code's value.
            double backColorInitialized = 0d;
            // The result stays null only when the selected int table is null.
            if (handle != null) {
                // 768 is 3 × 256, giving one triple per single-byte code.
                view = new int[768];
                for (int queryInstance = 0; queryInstance < 256; queryInstance++) {
                    backColorInitialized = 0d;
                    string formatUpdated = currentManager[queryInstance];
                    if (formatUpdated != null) {
                        int currentControl = 0;
                        // When the name is missing, the table read is skipped, so an unknown name
                        // yields 0 rather than handle[0].
                        if (controlHeight.TryGetValue(formatUpdated, out currentControl)) {
                            backColorInitialized = handle[currentControl];
                        }
                    }
                    // Example: for code 65 whose name maps to index 34 with handle[34] = 722,
                    // slots 195, 196 and 197 receive 65, 65 and 722.
                    view[3 * queryInstance] = queryInstance;
                    view[3 * queryInstance + 1] = queryInstance;
                    view[3 * queryInstance + 2] = (int)backColorInitialized;
                }
            }
            return view;
        }

        /// <summary>
        /// Reports whether a name belongs to any alias group in dataDisposed. Unlike RemoveControl,
        /// it removes the leading character only when the name starts with the code-1 string, so
        /// names with and without that prefix both match. It then deletes every occurrence of the
        /// code-43642 string before the membership test. A null name throws from StartsWith.
        /// </summary>
        internal static bool CleanCondition(string generator)
        {
            if (generator.StartsWith(ConditionSet.ShowStub(1))) {
                generator = generator.Substring(1);
            }
            generator = generator.Replace(ConditionSet.ShowStub(43642), "");
            for (int positionXML = 0; positionXML < ToolboxLoader.dataDisposed.Length; positionXML++) {
                // Array.IndexOf uses default string equality, so the match is ordinal and
                // case-sensitive and must equal a whole group entry.
                if (System.Array.IndexOf<string>(ToolboxLoader.dataDisposed[positionXML], generator) != -1) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Canonicalizes a name. After deleting every occurrence of the code-43642 string, it
        /// searches the alias groups in order, and the first group containing the result supplies
        /// its element 0 as the canonical name. Names in no group collapse to the code-43304
        /// string. backup starts as the input but is overwritten on both paths, so the caller's
        /// text comes back only when it already equals a group head.
        /// </summary>
        internal static string RebuildStream(string generator)
        {
            string backup = generator;
            generator = generator.Replace(ConditionSet.ShowStub(43642), "");
            bool manager = false;
            // The loop stops at the first hit, so a name listed in several groups resolves to the
            // earliest group.
            for (int cache = 0; cache < ToolboxLoader.dataDisposed.Length; cache++) {
                if (System.Array.IndexOf<string>(ToolboxLoader.dataDisposed[cache], generator) != -1) {
                    backup = ToolboxLoader.dataDisposed[cache][0];
                    manager = true;
                    break;
                }
            }
            if (!manager) {
                backup = ConditionSet.ShowStub(43304);
            }
            return backup;
        }

        /// <summary>
        /// Builds previousWindow from scratch, mapping each name string to an index from 0 to 223
        /// in assignment order. Any table paired with this dictionary must hold at least 224
        /// entries for LoadAssembly and ReplaceStore to index it without throwing.
        /// </summary>
        private static void CloneLine()
        {
            // A new dictionary replaces any earlier instance, so entries from a previous call are
            // not kept.
            ToolboxLoader.previousWindow = new System.Collections.Generic.Dictionary<string, int>();
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(31891)] = 0;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(31902)] = 1;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(31915)] = 2;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(31932)] = 3;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(31953)] = 4;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(31966)] = 5;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(31981)] = 6;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32770)] = 7;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32021)] = 8;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32040)] = 9;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32061)] = 10;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32078)] = 11;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32087)] = 12;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32098)] = 13;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32111)] = 14;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32124)] = 15;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32135)] = 16;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32144)] = 17;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32151)] = 18;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32158)] = 19;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32169)] = 20;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32178)] = 21;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32187)] = 22;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32194)] = 23;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32205)] = 24;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32216)] = 25;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32225)] = 26;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32236)] = 27;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32255)] = 28;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32264)] = 29;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32275)] = 30;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32290)] = 31;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32307)] = 32;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32312)] = 33;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32315)] = 34;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32318)] = 35;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32321)] = 36;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32324)] = 37;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32327)] = 38;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32330)] = 39;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(166)] = 40;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32333)] = 41;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32336)] = 42;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32339)] = 43;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32342)] = 44;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32345)] = 45;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32348)] = 46;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32351)] = 47;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32354)] = 48;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32357)] = 49;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32360)] = 50;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32363)] = 51;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32366)] = 52;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32369)] = 53;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(163)] = 54;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32372)] = 55;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32375)] = 56;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32378)] = 57;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32381)] = 58;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32384)] = 59;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32407)] = 60;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32426)] = 61;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32451)] = 62;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32474)] = 63;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33192)] = 64;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32514)] = 65;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32517)] = 66;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32520)] = 67;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(30634)] = 68;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32523)] = 69;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32526)] = 70;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(31032)] = 71;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32529)] = 72;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32532)] = 73;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32535)] = 74;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32538)] = 75;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32541)] = 76;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32544)] = 77;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32547)] = 78;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32550)] = 79;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32553)] = 80;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32556)] = 81;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32559)] = 82;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32562)] = 83;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32565)] = 84;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32568)] = 85;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32571)] = 86;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32574)] = 87;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32577)] = 88;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32580)] = 89;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32583)] = 90;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32586)] = 91;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32605)] = 92;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32612)] = 93;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32633)] = 94;
            // The indexer overwrites repeated keys. ShowStub(33004) is assigned here and again for
            // 97, 109, 111, 112, 117 and 125. If it returns the same string each time, it ends
            // mapped to 125, and no key is left pointing at 95, 97, 109, 111, 112 or 117.
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33004)] = 95;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(38978)] = 96;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33004)] = 97;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33017)] = 98;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32725)] = 99;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33046)] = 100;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33127)] = 101;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32924)] = 102;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32937)] = 103;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33214)] = 104;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33144)] = 105;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34238)] = 106;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32845)] = 107;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33446)] = 108;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33004)] = 109;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34351)] = 110;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33004)] = 111;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33004)] = 112;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32495)] = 113;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32000)] = 114;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32793)] = 115;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33071)] = 116;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33004)] = 117;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32911)] = 118;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33379)] = 119;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33235)] = 120;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33599)] = 121;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34703)] = 122;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32872)] = 123;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33524)] = 124;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33004)] = 125;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34816)] = 126;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34332)] = 127;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32654)] = 128;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32675)] = 129;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32684)] = 130;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32753)] = 131;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32718)] = 132;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33704)] = 133;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32738)] = 134;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33289)] = 135;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33880)] = 136;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33397)] = 137;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32818)] = 138;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33573)] = 139;
            // ShowStub(32098) was already set to 13 above. If it yields the same string, this
            // later assignment leaves it at 140, so no name reaches index 13 through this
            // dictionary.
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32098)] = 140;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33797)] = 141;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33246)] = 142;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33723)] = 143;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33640)] = 144;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33774)] = 145;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33853)] = 146;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33203)] = 147;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33594)] = 148;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32985)] = 149;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(32956)] = 150;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33315)] = 151;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33550)] = 152;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33451)] = 153;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33098)] = 154;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33670)] = 155;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33625)] = 156;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33747)] = 157;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33167)] = 158;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33954)] = 159;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33899)] = 160;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33912)] = 161;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33978)] = 162;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33935)] = 163;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33967)] = 164;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33392)] = 165;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33991)] = 166;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34063)] = 167;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34008)] = 168;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34021)] = 169;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34044)] = 170;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34131)] = 171;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34076)] = 172;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34089)] = 173;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34112)] = 174;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33618)] = 175;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34144)] = 176;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34212)] = 177;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34157)] = 178;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34170)] = 179;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34225)] = 180;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34193)] = 181;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33836)] = 182;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33433)] = 183;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34306)] = 184;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34251)] = 185;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34264)] = 186;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34287)] = 187;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34319)] = 188;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33659)] = 189;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33529)] = 190;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34419)] = 191;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34364)] = 192;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34377)] = 193;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34443)] = 194;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34400)] = 195;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34432)] = 196;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33476)] = 197;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34456)] = 198;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34528)] = 199;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34473)] = 200;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34486)] = 201;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34509)] = 202;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34596)] = 203;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34541)] = 204;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34554)] = 205;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34577)] = 206;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33829)] = 207;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34609)] = 208;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34677)] = 209;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34622)] = 210;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34635)] = 211;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34690)] = 212;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34658)] = 213;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33691)] = 214;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33511)] = 215;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34771)] = 216;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34716)] = 217;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34729)] = 218;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34752)] = 219;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34784)] = 220;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33736)] = 221;
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(34797)] = 222;
            // 223 is the last index. A code whose name is not a key here yields 0 in LoadAssembly
            // and null in ReplaceStore.
            ToolboxLoader.previousWindow[ConditionSet.ShowStub(33818)] = 223;
        }
    }
}
