/*
 * Keeps static lookup tables that turn a normalized name string into per-slot data, and lets an
 * instance select one pair of those tables and then answer per-code queries from it. PrintClient
 * folds an input name into the first entry of the colorCount alias group that contains it, or into
 * a fixed default name. ExtractDevice and the static SortWindow both drop the input's first
 * character, normalize it this way and branch on the result to choose a name-to-index dictionary
 * plus a matching per-index table. ExtractDevice stores its choice in rootVariable and
 * messageLength and installs a single encoding record, after which EditWindow maps a code below
 * 256 through currentPropStore, rootVariable and messageLength to a byte array; SortWindow instead
 * returns a flat triple array built from a caller-supplied 256-entry name array. ResolveEditor
 * fills linePosition, one of the dictionaries these branches pick, so it has to run before that
 * branch is used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class EmulatorOptions : ControlList
    {
        /// <summary>
        /// Returns the encoding-record array that ExtractDevice replaces on every call with a new
        /// one-element array; the getter hands back the stored array object itself, not a copy.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] AttachStream
        {
            get
            {
                return this.activeId;
            }
        }

#region  String data

        /// <summary>
        /// Builds linePosition from scratch as a new dictionary from name strings to positions 0
        /// through 222, replacing any dictionary assigned earlier. The positions are indexes into
        /// the tables paired with linePosition, previousUrl in ExtractDevice and nextColor in
        /// SortWindow, so position n here must line up with element n there.
        /// </summary>
        static void  ResolveEditor ()
        {
            // Uses the default string comparer, so later TryGetValue lookups against this
            // dictionary are ordinal and case-sensitive.
            linePosition = new System.Collections.Generic.Dictionary<string, int> ();
            // Entries are set through the indexer rather than Add: when two lines produce the same
            // key string, the later line's position replaces the earlier one instead of throwing,
            // so a repeated key resolves to the last position assigned to it.
            linePosition[AspectEventArgs.AddConnection((30922))] = 0;
            linePosition[AspectEventArgs.AddConnection((30933))] = 1;
            linePosition[AspectEventArgs.AddConnection((30946))] = 2;
            linePosition[AspectEventArgs.AddConnection((30963))] = 3;
            linePosition[AspectEventArgs.AddConnection((30984))] = 4;
            linePosition[AspectEventArgs.AddConnection((30997))] = 5;
            linePosition[AspectEventArgs.AddConnection((31012))] = 6;
            linePosition[AspectEventArgs.AddConnection((31807))] = 7;
            linePosition[AspectEventArgs.AddConnection((31052))] = 8;
            linePosition[AspectEventArgs.AddConnection((31071))] = 9;
            linePosition[AspectEventArgs.AddConnection((31092))] = 10;
            linePosition[AspectEventArgs.AddConnection((31109))] = 11;
            linePosition[AspectEventArgs.AddConnection((31118))] = 12;
            linePosition[AspectEventArgs.AddConnection((31129))] = 13;
            linePosition[AspectEventArgs.AddConnection((31142))] = 14;
            linePosition[AspectEventArgs.AddConnection((31155))] = 15;
            linePosition[AspectEventArgs.AddConnection((31166))] = 16;
            linePosition[AspectEventArgs.AddConnection((31175))] = 17;
            linePosition[AspectEventArgs.AddConnection((31182))] = 18;
            linePosition[AspectEventArgs.AddConnection((31189))] = 19;
            linePosition[AspectEventArgs.AddConnection((31200))] = 20;
            linePosition[AspectEventArgs.AddConnection((31209))] = 21;
            linePosition[AspectEventArgs.AddConnection((31218))] = 22;
            linePosition[AspectEventArgs.AddConnection((31225))] = 23;
            linePosition[AspectEventArgs.AddConnection((31236))] = 24;
            linePosition[AspectEventArgs.AddConnection((31247))] = 25;
            linePosition[AspectEventArgs.AddConnection((31256))] = 26;
            linePosition[AspectEventArgs.AddConnection((31267))] = 27;
            linePosition[AspectEventArgs.AddConnection((31286))] = 28;
            linePosition[AspectEventArgs.AddConnection((31295))] = 29;
            linePosition[AspectEventArgs.AddConnection((31306))] = 30;
            linePosition[AspectEventArgs.AddConnection((31321))] = 31;
            linePosition[AspectEventArgs.AddConnection((31338))] = 32;
            linePosition[AspectEventArgs.AddConnection((31343))] = 33;
            linePosition[AspectEventArgs.AddConnection((31346))] = 34;
            linePosition[AspectEventArgs.AddConnection((31349))] = 35;
            linePosition[AspectEventArgs.AddConnection((31352))] = 36;
            linePosition[AspectEventArgs.AddConnection((31355))] = 37;
            linePosition[AspectEventArgs.AddConnection((31358))] = 38;
            linePosition[AspectEventArgs.AddConnection((31361))] = 39;
            linePosition[AspectEventArgs.AddConnection((166))] = 40;
            linePosition[AspectEventArgs.AddConnection((31364))] = 41;
            linePosition[AspectEventArgs.AddConnection((31367))] = 42;
            linePosition[AspectEventArgs.AddConnection((31370))] = 43;
            linePosition[AspectEventArgs.AddConnection((31373))] = 44;
            linePosition[AspectEventArgs.AddConnection((31376))] = 45;
            linePosition[AspectEventArgs.AddConnection((31379))] = 46;
            linePosition[AspectEventArgs.AddConnection((31382))] = 47;
            linePosition[AspectEventArgs.AddConnection((31385))] = 48;
            linePosition[AspectEventArgs.AddConnection((31388))] = 49;
            linePosition[AspectEventArgs.AddConnection((31391))] = 50;
            linePosition[AspectEventArgs.AddConnection((31394))] = 51;
            linePosition[AspectEventArgs.AddConnection((31397))] = 52;
            linePosition[AspectEventArgs.AddConnection((31400))] = 53;
            linePosition[AspectEventArgs.AddConnection((163))] = 54;
            linePosition[AspectEventArgs.AddConnection((31403))] = 55;
            linePosition[AspectEventArgs.AddConnection((31406))] = 56;
            linePosition[AspectEventArgs.AddConnection((31409))] = 57;
            linePosition[AspectEventArgs.AddConnection((31412))] = 58;
            linePosition[AspectEventArgs.AddConnection((31415))] = 59;
            linePosition[AspectEventArgs.AddConnection((31438))] = 60;
            linePosition[AspectEventArgs.AddConnection((31457))] = 61;
            linePosition[AspectEventArgs.AddConnection((31482))] = 62;
            linePosition[AspectEventArgs.AddConnection((31505))] = 63;
            linePosition[AspectEventArgs.AddConnection((32229))] = 64;
            linePosition[AspectEventArgs.AddConnection((31545))] = 65;
            linePosition[AspectEventArgs.AddConnection((31548))] = 66;
            linePosition[AspectEventArgs.AddConnection((31551))] = 67;
            linePosition[AspectEventArgs.AddConnection((31554))] = 68;
            linePosition[AspectEventArgs.AddConnection((31557))] = 69;
            linePosition[AspectEventArgs.AddConnection((31560))] = 70;
            linePosition[AspectEventArgs.AddConnection((31563))] = 71;
            linePosition[AspectEventArgs.AddConnection((31566))] = 72;
            linePosition[AspectEventArgs.AddConnection((31569))] = 73;
            linePosition[AspectEventArgs.AddConnection((31572))] = 74;
            linePosition[AspectEventArgs.AddConnection((31575))] = 75;
            linePosition[AspectEventArgs.AddConnection((31578))] = 76;
            linePosition[AspectEventArgs.AddConnection((31581))] = 77;
            linePosition[AspectEventArgs.AddConnection((31584))] = 78;
            linePosition[AspectEventArgs.AddConnection((31587))] = 79;
            linePosition[AspectEventArgs.AddConnection((31590))] = 80;
            linePosition[AspectEventArgs.AddConnection((31593))] = 81;
            linePosition[AspectEventArgs.AddConnection((31596))] = 82;
            linePosition[AspectEventArgs.AddConnection((31599))] = 83;
            linePosition[AspectEventArgs.AddConnection((31602))] = 84;
            linePosition[AspectEventArgs.AddConnection((31605))] = 85;
            linePosition[AspectEventArgs.AddConnection((31608))] = 86;
            linePosition[AspectEventArgs.AddConnection((31611))] = 87;
            linePosition[AspectEventArgs.AddConnection((31614))] = 88;
            linePosition[AspectEventArgs.AddConnection((31617))] = 89;
            linePosition[AspectEventArgs.AddConnection((31620))] = 90;
            linePosition[AspectEventArgs.AddConnection((31623))] = 91;
            linePosition[AspectEventArgs.AddConnection((31642))] = 92;
            linePosition[AspectEventArgs.AddConnection((31649))] = 93;
            linePosition[AspectEventArgs.AddConnection((31670))] = 94;
            linePosition[AspectEventArgs.AddConnection((32041))] = 95;
            linePosition[AspectEventArgs.AddConnection((38015))] = 96;
            linePosition[AspectEventArgs.AddConnection((32041))] = 97;
            linePosition[AspectEventArgs.AddConnection((32054))] = 98;
            linePosition[AspectEventArgs.AddConnection((31762))] = 99;
            linePosition[AspectEventArgs.AddConnection((32083))] = 100;
            linePosition[AspectEventArgs.AddConnection((32164))] = 101;
            linePosition[AspectEventArgs.AddConnection((31961))] = 102;
            linePosition[AspectEventArgs.AddConnection((31974))] = 103;
            linePosition[AspectEventArgs.AddConnection((32251))] = 104;
            linePosition[AspectEventArgs.AddConnection((32181))] = 105;
            linePosition[AspectEventArgs.AddConnection((33275))] = 106;
            linePosition[AspectEventArgs.AddConnection((31882))] = 107;
            linePosition[AspectEventArgs.AddConnection((32483))] = 108;
            linePosition[AspectEventArgs.AddConnection((32041))] = 109;
            linePosition[AspectEventArgs.AddConnection((33388))] = 110;
            linePosition[AspectEventArgs.AddConnection((32041))] = 111;
            linePosition[AspectEventArgs.AddConnection((32041))] = 112;
            linePosition[AspectEventArgs.AddConnection((31526))] = 113;
            linePosition[AspectEventArgs.AddConnection((31031))] = 114;
            linePosition[AspectEventArgs.AddConnection((31830))] = 115;
            linePosition[AspectEventArgs.AddConnection((32108))] = 116;
            linePosition[AspectEventArgs.AddConnection((32041))] = 117;
            linePosition[AspectEventArgs.AddConnection((31948))] = 118;
            linePosition[AspectEventArgs.AddConnection((32416))] = 119;
            linePosition[AspectEventArgs.AddConnection((32272))] = 120;
            linePosition[AspectEventArgs.AddConnection((32636))] = 121;
            linePosition[AspectEventArgs.AddConnection((33740))] = 122;
            linePosition[AspectEventArgs.AddConnection((31909))] = 123;
            linePosition[AspectEventArgs.AddConnection((32561))] = 124;
            linePosition[AspectEventArgs.AddConnection((32041))] = 125;
            linePosition[AspectEventArgs.AddConnection((33853))] = 126;
            linePosition[AspectEventArgs.AddConnection((33369))] = 127;
            linePosition[AspectEventArgs.AddConnection((31691))] = 128;
            linePosition[AspectEventArgs.AddConnection((31712))] = 129;
            linePosition[AspectEventArgs.AddConnection((31721))] = 130;
            linePosition[AspectEventArgs.AddConnection((31790))] = 131;
            linePosition[AspectEventArgs.AddConnection((31755))] = 132;
            linePosition[AspectEventArgs.AddConnection((32741))] = 133;
            linePosition[AspectEventArgs.AddConnection((31775))] = 134;
            linePosition[AspectEventArgs.AddConnection((32326))] = 135;
            linePosition[AspectEventArgs.AddConnection((32917))] = 136;
            linePosition[AspectEventArgs.AddConnection((32434))] = 137;
            linePosition[AspectEventArgs.AddConnection((31855))] = 138;
            linePosition[AspectEventArgs.AddConnection((32610))] = 139;
            linePosition[AspectEventArgs.AddConnection((31129))] = 140;
            linePosition[AspectEventArgs.AddConnection((32834))] = 141;
            linePosition[AspectEventArgs.AddConnection((32283))] = 142;
            linePosition[AspectEventArgs.AddConnection((32760))] = 143;
            linePosition[AspectEventArgs.AddConnection((32677))] = 144;
            linePosition[AspectEventArgs.AddConnection((32811))] = 145;
            linePosition[AspectEventArgs.AddConnection((32890))] = 146;
            linePosition[AspectEventArgs.AddConnection((32240))] = 147;
            linePosition[AspectEventArgs.AddConnection((32631))] = 148;
            linePosition[AspectEventArgs.AddConnection((32022))] = 149;
            linePosition[AspectEventArgs.AddConnection((31993))] = 150;
            linePosition[AspectEventArgs.AddConnection((32352))] = 151;
            linePosition[AspectEventArgs.AddConnection((32587))] = 152;
            linePosition[AspectEventArgs.AddConnection((32488))] = 153;
            linePosition[AspectEventArgs.AddConnection((32135))] = 154;
            linePosition[AspectEventArgs.AddConnection((32707))] = 155;
            linePosition[AspectEventArgs.AddConnection((32662))] = 156;
            linePosition[AspectEventArgs.AddConnection((32784))] = 157;
            linePosition[AspectEventArgs.AddConnection((32204))] = 158;
            linePosition[AspectEventArgs.AddConnection((32991))] = 159;
            linePosition[AspectEventArgs.AddConnection((32936))] = 160;
            linePosition[AspectEventArgs.AddConnection((32949))] = 161;
            linePosition[AspectEventArgs.AddConnection((33015))] = 162;
            linePosition[AspectEventArgs.AddConnection((32972))] = 163;
            linePosition[AspectEventArgs.AddConnection((33004))] = 164;
            linePosition[AspectEventArgs.AddConnection((32429))] = 165;
            linePosition[AspectEventArgs.AddConnection((33028))] = 166;
            linePosition[AspectEventArgs.AddConnection((33100))] = 167;
            linePosition[AspectEventArgs.AddConnection((33045))] = 168;
            linePosition[AspectEventArgs.AddConnection((33058))] = 169;
            linePosition[AspectEventArgs.AddConnection((33081))] = 170;
            linePosition[AspectEventArgs.AddConnection((33168))] = 171;
            linePosition[AspectEventArgs.AddConnection((33113))] = 172;
            linePosition[AspectEventArgs.AddConnection((33126))] = 173;
            linePosition[AspectEventArgs.AddConnection((33149))] = 174;
            linePosition[AspectEventArgs.AddConnection((32655))] = 175;
            linePosition[AspectEventArgs.AddConnection((33181))] = 176;
            linePosition[AspectEventArgs.AddConnection((33249))] = 177;
            linePosition[AspectEventArgs.AddConnection((33194))] = 178;
            linePosition[AspectEventArgs.AddConnection((33207))] = 179;
            linePosition[AspectEventArgs.AddConnection((33262))] = 180;
            linePosition[AspectEventArgs.AddConnection((33230))] = 181;
            linePosition[AspectEventArgs.AddConnection((32873))] = 182;
            linePosition[AspectEventArgs.AddConnection((32470))] = 183;
            linePosition[AspectEventArgs.AddConnection((33343))] = 184;
            linePosition[AspectEventArgs.AddConnection((33288))] = 185;
            linePosition[AspectEventArgs.AddConnection((33301))] = 186;
            linePosition[AspectEventArgs.AddConnection((33324))] = 187;
            linePosition[AspectEventArgs.AddConnection((33356))] = 188;
            linePosition[AspectEventArgs.AddConnection((32696))] = 189;
            linePosition[AspectEventArgs.AddConnection((32566))] = 190;
            linePosition[AspectEventArgs.AddConnection((33456))] = 191;
            linePosition[AspectEventArgs.AddConnection((33401))] = 192;
            linePosition[AspectEventArgs.AddConnection((33414))] = 193;
            linePosition[AspectEventArgs.AddConnection((33480))] = 194;
            linePosition[AspectEventArgs.AddConnection((33437))] = 195;
            linePosition[AspectEventArgs.AddConnection((33469))] = 196;
            linePosition[AspectEventArgs.AddConnection((32513))] = 197;
            linePosition[AspectEventArgs.AddConnection((33493))] = 198;
            linePosition[AspectEventArgs.AddConnection((33565))] = 199;
            linePosition[AspectEventArgs.AddConnection((33510))] = 200;
            linePosition[AspectEventArgs.AddConnection((33523))] = 201;
            linePosition[AspectEventArgs.AddConnection((33546))] = 202;
            linePosition[AspectEventArgs.AddConnection((33633))] = 203;
            linePosition[AspectEventArgs.AddConnection((33578))] = 204;
            linePosition[AspectEventArgs.AddConnection((33591))] = 205;
            linePosition[AspectEventArgs.AddConnection((33614))] = 206;
            linePosition[AspectEventArgs.AddConnection((32866))] = 207;
            linePosition[AspectEventArgs.AddConnection((33646))] = 208;
            linePosition[AspectEventArgs.AddConnection((33714))] = 209;
            linePosition[AspectEventArgs.AddConnection((33659))] = 210;
            linePosition[AspectEventArgs.AddConnection((33672))] = 211;
            linePosition[AspectEventArgs.AddConnection((33727))] = 212;
            linePosition[AspectEventArgs.AddConnection((33695))] = 213;
            linePosition[AspectEventArgs.AddConnection((32728))] = 214;
            linePosition[AspectEventArgs.AddConnection((32548))] = 215;
            linePosition[AspectEventArgs.AddConnection((33808))] = 216;
            linePosition[AspectEventArgs.AddConnection((33753))] = 217;
            linePosition[AspectEventArgs.AddConnection((33766))] = 218;
            linePosition[AspectEventArgs.AddConnection((33789))] = 219;
            linePosition[AspectEventArgs.AddConnection((33821))] = 220;
            linePosition[AspectEventArgs.AddConnection((32773))] = 221;
            // Position 222 is the highest assigned, so any table paired with linePosition needs at
            // least 223 elements for every position here to be readable.
            linePosition[AspectEventArgs.AddConnection((33834))] = 222;
        }
#endregion


#region  Property data

        /// <summary>
        /// Selects, for this instance, the name-to-index dictionary (rootVariable) and the
        /// per-index table (messageLength) that EditWindow reads, then installs the encoding record
        /// that AttachStream returns. The argument must be non-null and at least one character
        /// long, because Substring(1) is applied before any check; the dropped first character
        /// plays no part in which tables are chosen.
        /// </summary>
        internal void ExtractDevice(string messageHandle)
        {
            // After PrintClient the value is either the head of an alias group or the default
            // name, so the chain below compares only against canonical forms, and an alias in the
            // input picks the same tables as its group head.
            messageHandle = PrintClient(messageHandle.Substring(1));
            // This first name is also the one PrintClient returns when nothing matches, so any
            // unknown input lands here and gets windowSet and childId.
            if ((messageHandle == AspectEventArgs.AddConnection((42341))))
            {
                // Each branch sets the dictionary and the table together because they are
                // parallel: a position from rootVariable indexes messageLength, so changing one
                // without the other would misalign every lookup in EditWindow.
                this.rootVariable = EmulatorOptions.windowSet;
                this.messageLength = EmulatorOptions.childId;
            }
            else
                if ((messageHandle == AspectEventArgs.AddConnection((42360))))
            {
                this.rootVariable = EmulatorOptions.firstUrl;
                this.messageLength = EmulatorOptions.activeManager;
            }
            else
                    if ((messageHandle == AspectEventArgs.AddConnection((42389))))
            {
                this.rootVariable = EmulatorOptions.keywordsHandle;
                this.messageLength = EmulatorOptions.nodeMap;
            }
            else
                        if ((messageHandle == AspectEventArgs.AddConnection((42432))))
            {
                this.rootVariable = EmulatorOptions.wrapperSet;
                this.messageLength = EmulatorOptions.versionInitialized;
            }
            else
                            if ((messageHandle == AspectEventArgs.AddConnection((42467))))
            {
                this.rootVariable = EmulatorOptions.dataEnabled;
                this.messageLength = EmulatorOptions.previousOptions;
            }
            else
                                if ((messageHandle == AspectEventArgs.AddConnection((42482))))
            {
                this.rootVariable = EmulatorOptions.wrapperInitialized;
                this.messageLength = EmulatorOptions.timerPosition;
            }
            else
                                    if ((messageHandle == AspectEventArgs.AddConnection((42507))))
            {
                this.rootVariable = EmulatorOptions.outputCollection;
                this.messageLength = EmulatorOptions.variableCache;
            }
            else
                                        if ((messageHandle == AspectEventArgs.AddConnection((42546))))
            {
                // linePosition is the dictionary ResolveEditor fills; its positions 0 to 222 index
                // previousUrl here.
                this.rootVariable = EmulatorOptions.linePosition;
                this.messageLength = EmulatorOptions.previousUrl;
            }
            else
                                            if ((messageHandle == AspectEventArgs.AddConnection((42577))))
            {
                this.rootVariable = EmulatorOptions.optionsEnabled;
                this.messageLength = EmulatorOptions.syncObjectToken;
            }
            else
                                                if ((messageHandle == AspectEventArgs.AddConnection((42600))))
            {
                this.rootVariable = EmulatorOptions.currentSyncObject;
                this.messageLength = EmulatorOptions.sessionCache;
            }
            else
                                                    if ((messageHandle == AspectEventArgs.AddConnection((42621))))
            {
                this.rootVariable = EmulatorOptions.pathCache;
                this.messageLength = EmulatorOptions.timerList;
            }
            else
                                                        if ((messageHandle == AspectEventArgs.AddConnection((42654))))
            {
                this.rootVariable = EmulatorOptions.uriCache;
                this.messageLength = EmulatorOptions.captionInitialized;
            }
            else
                                                            if ((messageHandle == AspectEventArgs.AddConnection((42102))))
            {
                this.rootVariable = EmulatorOptions.childVariable;
                this.messageLength = EmulatorOptions.session;
                // Only these last two branches also set CheckPartition to 4 and store a name in
                // FreePath; after any other branch those two members keep whatever values they had
                // before the call.
                this.CheckPartition = 4;
                // FreePath receives the canonical name, not the raw argument, so an alias input
                // still records its group head.
                this.FreePath = AspectEventArgs.AddConnection((42102));
            }
            else
                if ((messageHandle == AspectEventArgs.AddConnection((42115))))
            {
                this.rootVariable = EmulatorOptions.valuesCollection;
                this.messageLength = EmulatorOptions.lastCategory;
                this.CheckPartition = 4;
                this.FreePath = AspectEventArgs.AddConnection((42115));
            }

            // Reached on every path. If the canonical name matched none of the fourteen branches,
            // rootVariable and messageLength keep their values from any earlier call, unlike
            // SortWindow, which falls back to the default tables; the bounding box and encoding
            // record below are set either way.
            this.generatorCollection = new BoundingBox(0, 0, 1, 1);
            // A new one-element array is allocated on each call, so a reference obtained from
            // AttachStream before a later call keeps pointing at the older array.
            this.activeId = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encoding = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP.
            encoding.PlatformID = 3;
            encoding.EncodingID = 1;
            encoding.Encoding = (MivaFen.Core.Encodings.PdfFontEncoding)2;
            this.activeId[0] = encoding;
            // generatorSet keeps direct access to the same record that is stored as the array's
            // only element.
            this.generatorSet = encoding;
        }

        /// <summary>
        /// Maps typographic punctuation to the single-byte codes used for these fonts: en dash
        /// U+2013 (8211) becomes 150, em dash U+2014 (8212) 151, the single quotes U+2018/U+2019 (8216/8217) become 145/146,
        /// and the double quotes U+201C/U+201D (8220/8221) become 147/148. Any other value is
        /// returned unchanged, so 65 stays 65, and code points above 255 outside these six are not
        /// folded.
        /// </summary>
        internal override int FreeResource(int messageHandle)
        {
            // Each case overwrites the parameter and breaks, so exactly one mapping applies; the
            // outputs such as 150 are not themselves cases, so a result is never mapped a second
            // time.
            switch (messageHandle)
            {
                case 8211:
                    messageHandle = 150;
                    break;
                case 8212:
                    messageHandle = 151;
                    break;
                case 8216:
                    messageHandle = 145;
                    break;
                case 8217:
                    messageHandle = 146;
                    break;
                case 8220:
                    messageHandle = 147;
                    break;
                case 8221:
                    messageHandle = 148;
                    break;
            }

            return messageHandle;
        }

        /// <summary>
        /// Builds a fresh PaneTree around this instance on every call and delegates to its
        /// two-argument AddConnection with the code and the path; no PaneTree is kept between
        /// calls.
        /// </summary>
        protected override GlyphDefinition TestDirectory(int messageHandle, double idLength, ExtensibleGraphicPath fontPosition)
        {
            PaneTree testFont = new PaneTree(this);

            return testFont.AddConnection(messageHandle, fontPosition);
        }

        /// <summary>
        /// Returns the byte array for a code below 256 by chaining three lookups: currentPropStore
        /// turns the code into a name, rootVariable (set by ExtractDevice) turns the name into a
        /// position, and messageLength gives the bytes at that position. Null comes back when the
        /// code is 256 or more, when the slot holds no name, or when the name is not in the
        /// selected dictionary.
        /// </summary>
        internal byte[] EditWindow(int messageHandle)
        {
            byte[] glyphName = null;
            if (messageHandle < 256)
            {
                string name = null;
                // The 256 bound above is the only range check, so currentPropStore needs an entry
                // for every code that reaches this line.
                name = this.currentPropStore[messageHandle];
                if (name != null)
                {
                    int idx = 0;
                    // TryGetValue leaves idx at 0 on a miss, but the branch skips the read in that
                    // case, so a missing name never picks entry 0.
                    if (this.rootVariable.TryGetValue(name, out idx))
                    {
                        // For example, if currentPropStore[65] holds a name that rootVariable maps
                        // to 12, the result for code 65 is messageLength[12].
                        glyphName = this.messageLength[idx];
                    }
                }
            }

            return glyphName;
        }

        /// <summary>
        /// Reverse of the code-to-name step in EditWindow: scans currentPropStore from index 0 and
        /// returns the first index whose entry equals the name under ordinal string equality. When
        /// the name is absent the result is 0, the same as a match at index 0, so a caller cannot
        /// tell the two apart from the return value alone; a null argument matches the first null
        /// slot.
        /// </summary>
        internal override int IncreaseBookmark(string messageHandle)
        {
            int gid = 0;
            // The scan covers the whole array, not just the first 256 entries, and stops at the
            // first match, so with the same name stored at 40 and 200 the result is 40.
            for (int i = 0; i < this.currentPropStore.Length; i++)
            {
                if ((this.currentPropStore[i] == messageHandle))
                {
                    gid = i;
                    break;
                }
            }

            return gid;
        }
#endregion

#region  Static methods

        /// <summary>
        /// Static counterpart of ExtractDevice that touches no instance state: it normalizes the
        /// name the same way, picks an int table and its name-to-index dictionary, and builds a
        /// 768-element array of (code, code, value) triples for codes 0 to 255 from the caller's
        /// per-code name array idLength, which must therefore have at least 256 elements.
        /// </summary>
        internal static int[] SortWindow(string messageHandle, string[] idLength)
        {
            // These defaults equal the first branch's tables, so a canonical name that matches no
            // branch still gets the default name's tables instead of leaving them unset.
            int[] id = EmulatorOptions.containerInitialized;
            int[] diffs = null;
            System.Collections.Generic.Dictionary<string, int> gid = EmulatorOptions.windowSet;
            // As in ExtractDevice, the first character is dropped unconditionally before
            // PrintClient, so the argument must be non-null and non-empty.
            messageHandle = EmulatorOptions.PrintClient(messageHandle.Substring(1));
            if ((messageHandle == AspectEventArgs.AddConnection((42341))))
            {
                id = EmulatorOptions.containerInitialized;
                gid = EmulatorOptions.windowSet;
            }
            else
                if ((messageHandle == AspectEventArgs.AddConnection((42360))))
            {
                id = EmulatorOptions.lockCache;
                gid = EmulatorOptions.firstUrl;
            }
            else
                    if ((messageHandle == AspectEventArgs.AddConnection((42389))))
            {
                id = EmulatorOptions.rootKeywords;
                gid = EmulatorOptions.keywordsHandle;
            }
            else
                        if ((messageHandle == AspectEventArgs.AddConnection((42432))))
            {
                id = EmulatorOptions.versionEnabled;
                gid = EmulatorOptions.wrapperSet;
            }
            else
                            if ((messageHandle == AspectEventArgs.AddConnection((42467))))
            {
                id = EmulatorOptions.idList;
                gid = EmulatorOptions.dataEnabled;
            }
            else
                                if ((messageHandle == AspectEventArgs.AddConnection((42482))))
            {
                id = EmulatorOptions.propStoreDisposed;
                gid = EmulatorOptions.wrapperInitialized;
            }
            else
                                    if ((messageHandle == AspectEventArgs.AddConnection((42507))))
            {
                id = EmulatorOptions.childSyncObject;
                gid = EmulatorOptions.outputCollection;
            }
            else
                                        if ((messageHandle == AspectEventArgs.AddConnection((42546))))
            {
                id = EmulatorOptions.nextColor;
                gid = EmulatorOptions.linePosition;
            }
            else
                                            if ((messageHandle == AspectEventArgs.AddConnection((42577))))
            {
                id = EmulatorOptions.colorDisposed;
                gid = EmulatorOptions.optionsEnabled;
            }
            else
                                                if ((messageHandle == AspectEventArgs.AddConnection((42600))))
            {
                id = EmulatorOptions.variableList;
                gid = EmulatorOptions.currentSyncObject;
            }
            else
                                                    if ((messageHandle == AspectEventArgs.AddConnection((42621))))
            {
                id = EmulatorOptions.timerHeader;
                gid = EmulatorOptions.pathCache;
            }
            else
                                                        if ((messageHandle == AspectEventArgs.AddConnection((42654))))
            {
                id = EmulatorOptions.querySet;
                gid = EmulatorOptions.uriCache;
            }
            else
                                                            if ((messageHandle == AspectEventArgs.AddConnection((42102))))
            {
                id = EmulatorOptions.managerToken;
                gid = EmulatorOptions.childVariable;
            }
            else
                if ((messageHandle == AspectEventArgs.AddConnection((42115))))
            {
                id = EmulatorOptions.colorSet;
                gid = EmulatorOptions.valuesCollection;
            }

            // diff is a double but only ever holds an int table element or 0, and converting it
            // back to int at the end loses nothing.
            double diff = 0;
            // A null table for the selected branch yields a null return instead of an array of
            // zeros.
            if ((id != null))
            {
                // Three ints per code: 256 × 3 = 768.
                diffs = new int[768];
                for (int i = 0; i < 256; i++)
                {
                    // Reset for every code so a code whose name is missing or unmapped gets 0, not
                    // the previous code's value.
                    diff = 0;
                    string name = idLength[i];
                    if ((name != null))
                    {
                        int idx = 0;
                        // Same two-step lookup as EditWindow, but against the static dictionary
                        // and int table chosen above; an idx from gid must be a valid index into
                        // id.
                        if (gid.TryGetValue(name, out idx))
                        {
                            diff = id[idx];
                        }
                    }
                    // Worked case: if idLength[65] names an entry that gid maps to 7 and id[7] is
                    // 500, positions 195 and 196 both hold 65 and position 197 holds 500.
                    diffs[(3 * i)] = i;
                    diffs[((3 * i) + 1)] = i;
                    diffs[((3 * i) + 2)] = ((int)(diff));
                }
            }

            // Null when the chosen table was null; otherwise always 768 elements, with every code
            // from 0 to 255 present.
            return diffs;
        }

        /// <summary>
        /// Tests whether a name, after normalization, belongs to any alias group in colorCount.
        /// Unlike ExtractDevice and SortWindow, the first character is removed only when the string
        /// starts with the prefix produced by AddConnection(1). The argument must not be null,
        /// since StartsWith is called on it directly.
        /// </summary>
        internal static bool DeleteFunction(string messageHandle)
        {
            if (messageHandle.StartsWith(AspectEventArgs.AddConnection((1))))
            {
                messageHandle = messageHandle.Substring(1);
            }

            // Every occurrence of this fixed substring is deleted before matching, the same step
            // PrintClient applies, so both agree on which inputs are members.
            messageHandle = messageHandle.Replace(AspectEventArgs.AddConnection((42679)), "");
            // Groups are checked in order and the search stops at the first hit; any element of a
            // group counts as a match, not only its head, and the comparison is exact and
            // case-sensitive.
            for (int i = 0; i < EmulatorOptions.colorCount.Length; i++)
            {
                if ((System.Array.IndexOf<string>(EmulatorOptions.colorCount[i], messageHandle) != -1))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Canonicalizes a name: after deleting every occurrence of a fixed substring, it looks for
        /// a colorCount group containing the result exactly and returns that group's first element,
        /// so every alias in a group maps to one name. If no group contains it, the fixed default
        /// name is returned instead, which is why the first branch in ExtractDevice and SortWindow
        /// also catches unknown names. The argument must not be null.
        /// </summary>
        internal static string PrintClient(string messageHandle)
        {
            string id = messageHandle;
            // Removal runs before matching, so an input that differs from a group member only by
            // occurrences of this substring still matches that member.
            messageHandle = messageHandle.Replace(AspectEventArgs.AddConnection((42679)), "");
            bool exist = false;
            for (int i = 0; i < EmulatorOptions.colorCount.Length; i++)
            {
                // A name present in several groups resolves to the earliest group, since the loop
                // breaks on the first hit.
                if ((System.Array.IndexOf<string>(EmulatorOptions.colorCount[i], messageHandle) != -1))
                {
                    // Element 0 of the matching group is returned even when the match was on a
                    // later element, so a match at colorCount[2][3] returns colorCount[2][0].
                    id = EmulatorOptions.colorCount[i][0];
                    exist = true;
                    break;
                }
            }
            if ((exist == false))
            {
                // With this fallback the result is always either a group head or this default
                // name, never the raw input.
                id = AspectEventArgs.AddConnection((42341));
            }

            return id;
        }
        #endregion
    }
}
