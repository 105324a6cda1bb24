/*
 * Resolves named fonts to static lookup tables and answers per-code questions against them. A name
 * loses its first character and is made canonical by InsertCommand, which searches the rows of
 * nextValues and returns the first entry of the matching row. ResolveAssistant and ConnectResource
 * then compare that canonical name with a fixed set of strings and pick a pair of static tables: a
 * name-to-index dictionary plus an array indexed by that index. ResolveAssistant keeps the pair on
 * the instance, where GenerateToolbar reads it through sessionMap, so it must run first.
 * ConnectResource builds and returns a 768-entry width array in one call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Primitives;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Parser;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal partial class DialogCollection : PluginResolver
    {
        /// <summary>
        /// Fills the static namesCache dictionary, mapping each string that CloneDirectory returns
        /// to an index from 0 to 222. ResolveAssistant and ConnectResource use those indexes as
        /// positions in userData and addressInitialized. ResolveAssistant copies the namesCache
        /// reference at the time it runs, so EditNode must run before it for that branch to see
        /// these entries.
        /// </summary>
        static void EditNode()
        {
            // Each call builds a fresh dictionary, so a reference already copied into an
            // instance's currentOptions keeps the earlier dictionary.
            namesCache = new Dictionary<string, int>();
            namesCache[PaneStack.CloneDirectory(29100)] = 0;
            namesCache[PaneStack.CloneDirectory(29111)] = 1;
            namesCache[PaneStack.CloneDirectory(29124)] = 2;
            namesCache[PaneStack.CloneDirectory(29141)] = 3;
            namesCache[PaneStack.CloneDirectory(29162)] = 4;
            namesCache[PaneStack.CloneDirectory(29175)] = 5;
            namesCache[PaneStack.CloneDirectory(29190)] = 6;
            namesCache[PaneStack.CloneDirectory(29991)] = 7;
            namesCache[PaneStack.CloneDirectory(29230)] = 8;
            namesCache[PaneStack.CloneDirectory(29249)] = 9;
            namesCache[PaneStack.CloneDirectory(29270)] = 10;
            namesCache[PaneStack.CloneDirectory(29287)] = 11;
            namesCache[PaneStack.CloneDirectory(29296)] = 12;
            namesCache[PaneStack.CloneDirectory(29307)] = 13;
            namesCache[PaneStack.CloneDirectory(29320)] = 14;
            namesCache[PaneStack.CloneDirectory(29333)] = 15;
            namesCache[PaneStack.CloneDirectory(29344)] = 16;
            namesCache[PaneStack.CloneDirectory(29353)] = 17;
            namesCache[PaneStack.CloneDirectory(29360)] = 18;
            namesCache[PaneStack.CloneDirectory(29367)] = 19;
            namesCache[PaneStack.CloneDirectory(29378)] = 20;
            namesCache[PaneStack.CloneDirectory(29387)] = 21;
            namesCache[PaneStack.CloneDirectory(29396)] = 22;
            namesCache[PaneStack.CloneDirectory(29403)] = 23;
            namesCache[PaneStack.CloneDirectory(29414)] = 24;
            namesCache[PaneStack.CloneDirectory(29425)] = 25;
            namesCache[PaneStack.CloneDirectory(29434)] = 26;
            namesCache[PaneStack.CloneDirectory(29445)] = 27;
            namesCache[PaneStack.CloneDirectory(29464)] = 28;
            namesCache[PaneStack.CloneDirectory(29473)] = 29;
            namesCache[PaneStack.CloneDirectory(29484)] = 30;
            namesCache[PaneStack.CloneDirectory(29499)] = 31;
            namesCache[PaneStack.CloneDirectory(29516)] = 32;
            namesCache[PaneStack.CloneDirectory(29521)] = 33;
            namesCache[PaneStack.CloneDirectory(29524)] = 34;
            namesCache[PaneStack.CloneDirectory(29527)] = 35;
            namesCache[PaneStack.CloneDirectory(29530)] = 36;
            namesCache[PaneStack.CloneDirectory(29533)] = 37;
            namesCache[PaneStack.CloneDirectory(29536)] = 38;
            namesCache[PaneStack.CloneDirectory(29539)] = 39;
            namesCache[PaneStack.CloneDirectory(29542)] = 40;
            namesCache[PaneStack.CloneDirectory(29545)] = 41;
            namesCache[PaneStack.CloneDirectory(29548)] = 42;
            namesCache[PaneStack.CloneDirectory(29551)] = 43;
            namesCache[PaneStack.CloneDirectory(29554)] = 44;
            namesCache[PaneStack.CloneDirectory(29557)] = 45;
            namesCache[PaneStack.CloneDirectory(29560)] = 46;
            namesCache[PaneStack.CloneDirectory(29563)] = 47;
            namesCache[PaneStack.CloneDirectory(29566)] = 48;
            namesCache[PaneStack.CloneDirectory(29569)] = 49;
            namesCache[PaneStack.CloneDirectory(29572)] = 50;
            namesCache[PaneStack.CloneDirectory(29575)] = 51;
            namesCache[PaneStack.CloneDirectory(29578)] = 52;
            namesCache[PaneStack.CloneDirectory(29581)] = 53;
            namesCache[PaneStack.CloneDirectory(29584)] = 54;
            namesCache[PaneStack.CloneDirectory(29587)] = 55;
            namesCache[PaneStack.CloneDirectory(29590)] = 56;
            namesCache[PaneStack.CloneDirectory(29593)] = 57;
            namesCache[PaneStack.CloneDirectory(29596)] = 58;
            namesCache[PaneStack.CloneDirectory(29599)] = 59;
            namesCache[PaneStack.CloneDirectory(29622)] = 60;
            namesCache[PaneStack.CloneDirectory(29641)] = 61;
            namesCache[PaneStack.CloneDirectory(29666)] = 62;
            namesCache[PaneStack.CloneDirectory(29689)] = 63;
            namesCache[PaneStack.CloneDirectory(30413)] = 64;
            namesCache[PaneStack.CloneDirectory(29729)] = 65;
            namesCache[PaneStack.CloneDirectory(29732)] = 66;
            namesCache[PaneStack.CloneDirectory(29735)] = 67;
            namesCache[PaneStack.CloneDirectory(29738)] = 68;
            namesCache[PaneStack.CloneDirectory(29741)] = 69;
            namesCache[PaneStack.CloneDirectory(29744)] = 70;
            namesCache[PaneStack.CloneDirectory(29747)] = 71;
            namesCache[PaneStack.CloneDirectory(29750)] = 72;
            namesCache[PaneStack.CloneDirectory(29753)] = 73;
            namesCache[PaneStack.CloneDirectory(29756)] = 74;
            namesCache[PaneStack.CloneDirectory(29759)] = 75;
            namesCache[PaneStack.CloneDirectory(29762)] = 76;
            namesCache[PaneStack.CloneDirectory(29765)] = 77;
            namesCache[PaneStack.CloneDirectory(29768)] = 78;
            namesCache[PaneStack.CloneDirectory(29771)] = 79;
            namesCache[PaneStack.CloneDirectory(29774)] = 80;
            namesCache[PaneStack.CloneDirectory(29777)] = 81;
            namesCache[PaneStack.CloneDirectory(29780)] = 82;
            namesCache[PaneStack.CloneDirectory(29783)] = 83;
            namesCache[PaneStack.CloneDirectory(29786)] = 84;
            namesCache[PaneStack.CloneDirectory(29789)] = 85;
            namesCache[PaneStack.CloneDirectory(29792)] = 86;
            namesCache[PaneStack.CloneDirectory(29795)] = 87;
            namesCache[PaneStack.CloneDirectory(29798)] = 88;
            namesCache[PaneStack.CloneDirectory(29801)] = 89;
            namesCache[PaneStack.CloneDirectory(29804)] = 90;
            namesCache[PaneStack.CloneDirectory(29807)] = 91;
            namesCache[PaneStack.CloneDirectory(29826)] = 92;
            namesCache[PaneStack.CloneDirectory(29833)] = 93;
            namesCache[PaneStack.CloneDirectory(29854)] = 94;
            // The indexer overwrites rather than throwing as Add would. If CloneDirectory returns
            // the same string for the same argument, 30225 is assigned again at 97, 109, 111, 112,
            // 117 and 125, and ends mapped to 125.
            namesCache[PaneStack.CloneDirectory(30225)] = 95;
            namesCache[PaneStack.CloneDirectory(36199)] = 96;
            namesCache[PaneStack.CloneDirectory(30225)] = 97;
            namesCache[PaneStack.CloneDirectory(30238)] = 98;
            namesCache[PaneStack.CloneDirectory(29946)] = 99;
            namesCache[PaneStack.CloneDirectory(30267)] = 100;
            namesCache[PaneStack.CloneDirectory(30348)] = 101;
            namesCache[PaneStack.CloneDirectory(30145)] = 102;
            namesCache[PaneStack.CloneDirectory(30158)] = 103;
            namesCache[PaneStack.CloneDirectory(30435)] = 104;
            namesCache[PaneStack.CloneDirectory(30365)] = 105;
            namesCache[PaneStack.CloneDirectory(31459)] = 106;
            namesCache[PaneStack.CloneDirectory(30066)] = 107;
            namesCache[PaneStack.CloneDirectory(30667)] = 108;
            namesCache[PaneStack.CloneDirectory(30225)] = 109;
            namesCache[PaneStack.CloneDirectory(31572)] = 110;
            namesCache[PaneStack.CloneDirectory(30225)] = 111;
            namesCache[PaneStack.CloneDirectory(30225)] = 112;
            namesCache[PaneStack.CloneDirectory(29710)] = 113;
            namesCache[PaneStack.CloneDirectory(29209)] = 114;
            namesCache[PaneStack.CloneDirectory(30014)] = 115;
            namesCache[PaneStack.CloneDirectory(30292)] = 116;
            namesCache[PaneStack.CloneDirectory(30225)] = 117;
            namesCache[PaneStack.CloneDirectory(30132)] = 118;
            namesCache[PaneStack.CloneDirectory(30600)] = 119;
            namesCache[PaneStack.CloneDirectory(30456)] = 120;
            namesCache[PaneStack.CloneDirectory(30820)] = 121;
            namesCache[PaneStack.CloneDirectory(31924)] = 122;
            namesCache[PaneStack.CloneDirectory(30093)] = 123;
            namesCache[PaneStack.CloneDirectory(30745)] = 124;
            namesCache[PaneStack.CloneDirectory(30225)] = 125;
            namesCache[PaneStack.CloneDirectory(32037)] = 126;
            namesCache[PaneStack.CloneDirectory(31553)] = 127;
            namesCache[PaneStack.CloneDirectory(29875)] = 128;
            namesCache[PaneStack.CloneDirectory(29896)] = 129;
            namesCache[PaneStack.CloneDirectory(29905)] = 130;
            namesCache[PaneStack.CloneDirectory(29974)] = 131;
            namesCache[PaneStack.CloneDirectory(29939)] = 132;
            namesCache[PaneStack.CloneDirectory(30925)] = 133;
            namesCache[PaneStack.CloneDirectory(29959)] = 134;
            namesCache[PaneStack.CloneDirectory(30510)] = 135;
            namesCache[PaneStack.CloneDirectory(31101)] = 136;
            namesCache[PaneStack.CloneDirectory(30618)] = 137;
            namesCache[PaneStack.CloneDirectory(30039)] = 138;
            namesCache[PaneStack.CloneDirectory(30794)] = 139;
            // 29307 was first assigned 13 above. This later assignment leaves that key at 140, and
            // index 13 is no longer reached through it.
            namesCache[PaneStack.CloneDirectory(29307)] = 140;
            namesCache[PaneStack.CloneDirectory(31018)] = 141;
            namesCache[PaneStack.CloneDirectory(30467)] = 142;
            namesCache[PaneStack.CloneDirectory(30944)] = 143;
            namesCache[PaneStack.CloneDirectory(30861)] = 144;
            namesCache[PaneStack.CloneDirectory(30995)] = 145;
            namesCache[PaneStack.CloneDirectory(31074)] = 146;
            namesCache[PaneStack.CloneDirectory(30424)] = 147;
            namesCache[PaneStack.CloneDirectory(30815)] = 148;
            namesCache[PaneStack.CloneDirectory(30206)] = 149;
            namesCache[PaneStack.CloneDirectory(30177)] = 150;
            namesCache[PaneStack.CloneDirectory(30536)] = 151;
            namesCache[PaneStack.CloneDirectory(30771)] = 152;
            namesCache[PaneStack.CloneDirectory(30672)] = 153;
            namesCache[PaneStack.CloneDirectory(30319)] = 154;
            namesCache[PaneStack.CloneDirectory(30891)] = 155;
            namesCache[PaneStack.CloneDirectory(30846)] = 156;
            namesCache[PaneStack.CloneDirectory(30968)] = 157;
            namesCache[PaneStack.CloneDirectory(30388)] = 158;
            namesCache[PaneStack.CloneDirectory(31175)] = 159;
            namesCache[PaneStack.CloneDirectory(31120)] = 160;
            namesCache[PaneStack.CloneDirectory(31133)] = 161;
            namesCache[PaneStack.CloneDirectory(31199)] = 162;
            namesCache[PaneStack.CloneDirectory(31156)] = 163;
            namesCache[PaneStack.CloneDirectory(31188)] = 164;
            namesCache[PaneStack.CloneDirectory(30613)] = 165;
            namesCache[PaneStack.CloneDirectory(31212)] = 166;
            namesCache[PaneStack.CloneDirectory(31284)] = 167;
            namesCache[PaneStack.CloneDirectory(31229)] = 168;
            namesCache[PaneStack.CloneDirectory(31242)] = 169;
            namesCache[PaneStack.CloneDirectory(31265)] = 170;
            namesCache[PaneStack.CloneDirectory(31352)] = 171;
            namesCache[PaneStack.CloneDirectory(31297)] = 172;
            namesCache[PaneStack.CloneDirectory(31310)] = 173;
            namesCache[PaneStack.CloneDirectory(31333)] = 174;
            namesCache[PaneStack.CloneDirectory(30839)] = 175;
            namesCache[PaneStack.CloneDirectory(31365)] = 176;
            namesCache[PaneStack.CloneDirectory(31433)] = 177;
            namesCache[PaneStack.CloneDirectory(31378)] = 178;
            namesCache[PaneStack.CloneDirectory(31391)] = 179;
            namesCache[PaneStack.CloneDirectory(31446)] = 180;
            namesCache[PaneStack.CloneDirectory(31414)] = 181;
            namesCache[PaneStack.CloneDirectory(31057)] = 182;
            namesCache[PaneStack.CloneDirectory(30654)] = 183;
            namesCache[PaneStack.CloneDirectory(31527)] = 184;
            namesCache[PaneStack.CloneDirectory(31472)] = 185;
            namesCache[PaneStack.CloneDirectory(31485)] = 186;
            namesCache[PaneStack.CloneDirectory(31508)] = 187;
            namesCache[PaneStack.CloneDirectory(31540)] = 188;
            namesCache[PaneStack.CloneDirectory(30880)] = 189;
            namesCache[PaneStack.CloneDirectory(30750)] = 190;
            namesCache[PaneStack.CloneDirectory(31640)] = 191;
            namesCache[PaneStack.CloneDirectory(31585)] = 192;
            namesCache[PaneStack.CloneDirectory(31598)] = 193;
            namesCache[PaneStack.CloneDirectory(31664)] = 194;
            namesCache[PaneStack.CloneDirectory(31621)] = 195;
            namesCache[PaneStack.CloneDirectory(31653)] = 196;
            namesCache[PaneStack.CloneDirectory(30697)] = 197;
            namesCache[PaneStack.CloneDirectory(31677)] = 198;
            namesCache[PaneStack.CloneDirectory(31749)] = 199;
            namesCache[PaneStack.CloneDirectory(31694)] = 200;
            namesCache[PaneStack.CloneDirectory(31707)] = 201;
            namesCache[PaneStack.CloneDirectory(31730)] = 202;
            namesCache[PaneStack.CloneDirectory(31817)] = 203;
            namesCache[PaneStack.CloneDirectory(31762)] = 204;
            namesCache[PaneStack.CloneDirectory(31775)] = 205;
            namesCache[PaneStack.CloneDirectory(31798)] = 206;
            namesCache[PaneStack.CloneDirectory(31050)] = 207;
            namesCache[PaneStack.CloneDirectory(31830)] = 208;
            namesCache[PaneStack.CloneDirectory(31898)] = 209;
            namesCache[PaneStack.CloneDirectory(31843)] = 210;
            namesCache[PaneStack.CloneDirectory(31856)] = 211;
            namesCache[PaneStack.CloneDirectory(31911)] = 212;
            namesCache[PaneStack.CloneDirectory(31879)] = 213;
            namesCache[PaneStack.CloneDirectory(30912)] = 214;
            namesCache[PaneStack.CloneDirectory(30732)] = 215;
            namesCache[PaneStack.CloneDirectory(31992)] = 216;
            namesCache[PaneStack.CloneDirectory(31937)] = 217;
            namesCache[PaneStack.CloneDirectory(31950)] = 218;
            namesCache[PaneStack.CloneDirectory(31973)] = 219;
            namesCache[PaneStack.CloneDirectory(32005)] = 220;
            namesCache[PaneStack.CloneDirectory(30957)] = 221;
            namesCache[PaneStack.CloneDirectory(32018)] = 222;
        }

        /// <summary>
        /// Selects the name-to-index dictionary (currentOptions) and the indexed byte-array table
        /// (managerCount) for a font name, then resets the bounding box and the single encoding
        /// record. If the canonical name matches no branch, both fields keep their previous values.
        /// </summary>
        internal void ResolveAssistant(string syncObjectHandle)
        {
            // The first character is dropped before lookup, so a null argument throws, and so does
            // an empty one, because Substring(1) on a zero-length string is out of range.
            // InsertCommand returns CloneDirectory(40721) for names in no nextValues row, so
            // unknown names land in the first branch.
            syncObjectHandle = DialogCollection.InsertCommand(syncObjectHandle.Substring(1));
            if (syncObjectHandle == PaneStack.CloneDirectory(40721)) 
            {
                currentOptions = DialogCollection.uriLength;
                managerCount = DialogCollection.keywordsInstance;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40740))
            {
                currentOptions = DialogCollection.previousVersion;
                managerCount = DialogCollection.handlerPosition;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40769))
            {
                currentOptions = DialogCollection.firstPath;
                managerCount = DialogCollection.optionsInstance;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40812))
            {
                currentOptions = DialogCollection.parentLine;
                managerCount = DialogCollection.rootAddress;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40847))
            {
                currentOptions = DialogCollection.keywordsList;
                managerCount = DialogCollection.timerAvailable;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40862))
            {
                currentOptions = DialogCollection.childUri;
                managerCount = DialogCollection.currentWindow;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40887))
            {
                currentOptions = DialogCollection.cancelInitialized;
                managerCount = DialogCollection.wrapperLength;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40926))
            {
                currentOptions = DialogCollection.namesCache;
                managerCount = DialogCollection.userData;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40957))
            {
                currentOptions = DialogCollection.generator;
                managerCount = DialogCollection.queryCache;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40980))
            {
                currentOptions = DialogCollection.cancelEnabled;
                managerCount = DialogCollection.sessionCollection;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(41001))
            {
                currentOptions = DialogCollection.syncObjectCollection;
                managerCount = DialogCollection.node;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(41034))
            {
                currentOptions = DialogCollection.timerLength;
                managerCount = DialogCollection.previousQuery;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40286))
            {
                // Only this branch and the next also set PrintResource to 4 and AddMenu to the
                // matched name. Every other branch leaves those two members as they were.
                currentOptions = DialogCollection.addressAvailable;
                managerCount = DialogCollection.previousGenerator;
                this.PrintResource = 4;
                this.AddMenu = PaneStack.CloneDirectory(40286);
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40299))
            {
                currentOptions = DialogCollection.addressMap;
                managerCount = DialogCollection.parentGenerator;
                this.PrintResource = 4;
                this.AddMenu = PaneStack.CloneDirectory(40299);
            }
            
            
            // Runs whatever branch was taken, including when none matched, so the box and the
            // encoding record are replaced on every call.
            this.parentFilter = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            this.activeColor = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            // Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP, which
            // fits the Unicode PdfFontEncoding set here.
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable record = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            record.PlatformID = 3;
            record.EncodingID = 1;
            record.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Unicode;
            this.activeColor[0] = record;
            // The same record goes into activeColor[0], which ReplaceOptions exposes, and into
            // firstManager.
            this.firstManager = record;
        }
        
        /// <summary>
        /// Returns the one-element array that ResolveAssistant built. The property holds whatever
        /// activeColor currently refers to and builds nothing itself.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ReplaceOptions
        {
            get
            {
                return this.activeColor;
            }
        }
        
        /// <summary>
        /// Remaps five specific input values to codes 145 to 150, skipping 149, and returns every
        /// other value unchanged. For example, 0x201c (8220) becomes 147, 0x2013 becomes 150, and
        /// 65 stays 65.
        /// </summary>
        internal override int DetachView(int syncObjectHandle)
        {
            if (syncObjectHandle == 0x2018)
            {
                syncObjectHandle = 145;
            }
            else if (syncObjectHandle == 0x2019)
            {
                syncObjectHandle = 146;
            }
            else if (syncObjectHandle == 0x201c)
            {
                syncObjectHandle = 147;
            }
            else if (syncObjectHandle == 0x201d)
            {
                syncObjectHandle = 148;
            }
            else if (syncObjectHandle == 0x2013)
            {
                syncObjectHandle = 150;
            }
            

            return syncObjectHandle;
        }

        /// <summary>
        /// Builds each glyph through a new TextFileProvider bound to this instance, passing on only
        /// the handle and the path. The provider reads the tables set on this object, so
        /// ResolveAssistant should already have run.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition ClearReference(int syncObjectHandle, double firstNode, MivaFen.Rendering.Core.ExtensibleGraphicPath nodeInstance)
        {
            TextFileProvider gbFontTableMono = new TextFileProvider(this);

            return gbFontTableMono.CloneDirectory(syncObjectHandle, nodeInstance);
        }

        /// <summary>
        /// Looks up the byte data for a code in three steps: the code gives a name through
        /// sessionMap, currentOptions turns the name into an index, and managerCount returns the
        /// entry at that index. For example, if sessionMap[65] holds a name that maps to 34, the
        /// result is managerCount[34].
        /// </summary>
        internal byte[] GenerateToolbar(int syncObjectHandle)
        {
            byte[] r = null;

            // Codes of 256 or more return null without touching sessionMap. A negative code passes
            // this test and throws when sessionMap is indexed.
            if (syncObjectHandle < 256)
            {
                string glyphName = null;
                glyphName = this.sessionMap[syncObjectHandle];

                // A null slot in sessionMap or a name missing from currentOptions also gives null,
                // so callers must handle null for any unmapped code.
                if (glyphName != null)
                {
                    int gindex = 0;

                    if (this.currentOptions.TryGetValue(glyphName, out gindex))
                    {
                        r = this.managerCount[gindex];
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Reverse lookup: scans sessionMap from the start and returns the position of the first
        /// slot equal to the given name.
        /// </summary>
        internal override int ConnectDrive(string syncObjectHandle)
        {
            // A name that is not found returns 0, the same result as a match in slot 0.
            int r = 0;

            for (int i = 0; i < this.sessionMap.Length; i++)
            {
                if (this.sessionMap[i] == syncObjectHandle)
                {
                    r = i;
                    break;
                }
            }

            return r;
        }
        /// <summary>
        /// Builds a width table for 256 codes, using the same name matching as ResolveAssistant but
        /// pairing each dictionary with a static width array instead of the byte tables. firstNode
        /// supplies the name for each code and must have at least 256 entries.
        /// </summary>
        internal static int[] ConnectResource(string syncObjectHandle, string[] firstNode)
        {
            // Starts from the first branch's tables, so a canonical name that matches no case
            // still gets rootGenerator and uriLength.
            int[] registryLength = DialogCollection.rootGenerator;
            int[] firstResult = null;

            Dictionary<string, int> currentOptions = DialogCollection.uriLength;

            // As in ResolveAssistant, the first character is dropped before InsertCommand makes
            // the name canonical. A null or empty argument throws here.
            syncObjectHandle = DialogCollection.InsertCommand(syncObjectHandle.Substring(1));

            if (syncObjectHandle == PaneStack.CloneDirectory(40721))
            {
                registryLength = DialogCollection.rootGenerator;
                currentOptions = DialogCollection.uriLength;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40740))
            {
                registryLength = DialogCollection.managerToken;
                currentOptions = DialogCollection.previousVersion;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40769))
            {
                registryLength = DialogCollection.lastTimer;
                currentOptions = DialogCollection.firstPath;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40812))
            {
                registryLength = DialogCollection.firstLog;
                currentOptions = DialogCollection.parentLine;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40847))
            {
                registryLength = DialogCollection.urlID;
                currentOptions = DialogCollection.keywordsList;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40862))
            {
                registryLength = DialogCollection.outputPosition;
                currentOptions = DialogCollection.childUri;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40887))
            {
                registryLength = DialogCollection.idDisposed;
                currentOptions = DialogCollection.cancelInitialized;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40926))
            {
                registryLength = DialogCollection.addressInitialized;
                currentOptions = DialogCollection.namesCache;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40957))
            {
                registryLength = DialogCollection.lastCancel;
                currentOptions = DialogCollection.generator;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40980))
            {
                registryLength = DialogCollection.parentSession;
                currentOptions = DialogCollection.cancelEnabled;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(41001))
            {
                registryLength = DialogCollection.managerSet;
                currentOptions = DialogCollection.syncObjectCollection;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(41034))
            {
                registryLength = DialogCollection.lockList;
                currentOptions = DialogCollection.timerLength;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40286))
            {
                registryLength = DialogCollection.firstColor;
                currentOptions = DialogCollection.addressAvailable;
            }
            
            else if (syncObjectHandle == PaneStack.CloneDirectory(40299))
            {
                registryLength = DialogCollection.valuesLength;
                currentOptions = DialogCollection.addressMap;
            }
            
            double widths = 0;

            // If the chosen width array is null, the method returns null rather than an empty
            // table.
            if(registryLength != null)
            {
                // Three ints per code: the code twice, then its width. That makes 256 * 3 = 768
                // entries.
                firstResult = new int[256 * 3];

                for (int i = 0; i < 256; i++)
                {
                    // Reset for every code, so a null name or one missing from the dictionary gets
                    // width 0 instead of the previous code's value.
                    widths = 0;

                    string glyphName = firstNode[i];

                    if (glyphName != null)
                    {
                        int gindex = 0;
                        if (currentOptions.TryGetValue(glyphName, out gindex))
                        {
                            widths = registryLength[gindex];
                        }
                    }

                    // Trace for code 65, whose name maps to index 34 with registryLength[34] =
                    // 600: firstResult[195] = 65, firstResult[196] = 65 and firstResult[197] =
                    // 600.
                    firstResult[i * 3] = i;
                    firstResult[i * 3 + 1] = i;
                    firstResult[i * 3 + 2] = (int)widths;
                }
            }

            return firstResult;
        }

        /// <summary>
        /// Reports whether a name appears anywhere in any row of nextValues, after normalisation.
        /// It matches the row's first entry as well as later ones, and it returns a bool without
        /// making the name canonical.
        /// </summary>
        internal static bool RemoveGroup(string syncObjectHandle)
        {
            // The first character is removed only when the name starts with CloneDirectory(41059),
            // unlike ResolveAssistant and ConnectResource, which always drop it.
            if (syncObjectHandle.StartsWith(PaneStack.CloneDirectory(41059)))
            {
                syncObjectHandle = syncObjectHandle.Substring(1);
            }

            // Every occurrence of CloneDirectory(41062) is removed, matching the normalisation in
            // InsertCommand.
            syncObjectHandle = syncObjectHandle.Replace(PaneStack.CloneDirectory(41062), "");

            for (int j = 0; j < DialogCollection.nextValues.Length; j++)
            {
                int rIndex = System.Array.IndexOf<string>(DialogCollection.nextValues[j], syncObjectHandle);

                if (rIndex != -1)
                {
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// Maps a name to the first entry of the first nextValues row that contains it, after
        /// removing every occurrence of CloneDirectory(41062). Row order decides the result when a
        /// name sits in more than one row.
        /// </summary>
        internal static string InsertCommand(string syncObjectHandle)
        {
            // This starting value is always replaced, by a row's first entry on a match or by the
            // default below.
            string cFontName = syncObjectHandle;
            syncObjectHandle = syncObjectHandle.Replace(PaneStack.CloneDirectory(41062), "");
            bool found = false;
            for (int j = 0; j < DialogCollection.nextValues.Length; j++)
            {
                int rIndex = System.Array.IndexOf<string>(DialogCollection.nextValues[j], syncObjectHandle);

                if (rIndex != -1)
                {
                    cFontName = DialogCollection.nextValues[j][0];
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // Names found in no row fall back to CloneDirectory(40721), the name tested first
                // in ResolveAssistant and ConnectResource, so unknown fonts resolve to those
                // tables.
                cFontName = PaneStack.CloneDirectory(40721);
            }

            return cFontName;
        }
    }
}
