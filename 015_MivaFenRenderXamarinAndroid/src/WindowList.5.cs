/*
 * Maps font names to stored per-font tables and converts between character codes, glyph names and
 * table entries. DisableConfig fills one name-to-index dictionary. ReduceActivator and RemoveMenu
 * normalize a font name with CloneDevice and then pick a pair of tables by comparing the result
 * against fixed strings. ReduceActivator stores its pair on the instance, with one encoding
 * record, while RemoveMenu returns a width array built from its pair. AttachMemory reads the pair
 * ReduceActivator stored, so ReduceActivator must run on the instance first.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class WindowList : StoreOptions
    {
        #region Methods

        /// <summary>
        /// Builds generatorDisposed, the name-to-index dictionary that ReduceActivator and
        /// RemoveMenu select for the string from EditDockingPane(42546). Each key is the string
        /// EditDockingPane returns for a number, and each value is an index into whichever table is
        /// paired with this dictionary. In RemoveMenu that table is firstId; in ReduceActivator it
        /// is firstSyncObject. The dictionary indexer adds or overwrites, so a key that comes back
        /// repeated keeps only the value of its last assignment. Run this before either caller
        /// selects the dictionary, or they get whatever generatorDisposed held before.
        /// </summary>
        private static void DisableConfig()
        {
            // A new instance replaces any earlier dictionary, so running the method again discards
            // the old contents instead of merging into them.
            generatorDisposed = new Dictionary<string, int>();
            generatorDisposed[PackageDesigner.EditDockingPane(30922)] = 0;
            generatorDisposed[PackageDesigner.EditDockingPane(30933)] = 1;
            generatorDisposed[PackageDesigner.EditDockingPane(30946)] = 2;
            generatorDisposed[PackageDesigner.EditDockingPane(30963)] = 3;
            generatorDisposed[PackageDesigner.EditDockingPane(30984)] = 4;
            generatorDisposed[PackageDesigner.EditDockingPane(30997)] = 5;
            generatorDisposed[PackageDesigner.EditDockingPane(31012)] = 6;
            generatorDisposed[PackageDesigner.EditDockingPane(31807)] = 7;
            generatorDisposed[PackageDesigner.EditDockingPane(31052)] = 8;
            generatorDisposed[PackageDesigner.EditDockingPane(31071)] = 9;
            generatorDisposed[PackageDesigner.EditDockingPane(31092)] = 10;
            generatorDisposed[PackageDesigner.EditDockingPane(31109)] = 11;
            generatorDisposed[PackageDesigner.EditDockingPane(31118)] = 12;
            generatorDisposed[PackageDesigner.EditDockingPane(31129)] = 13;
            generatorDisposed[PackageDesigner.EditDockingPane(31142)] = 14;
            generatorDisposed[PackageDesigner.EditDockingPane(31155)] = 15;
            generatorDisposed[PackageDesigner.EditDockingPane(31166)] = 16;
            generatorDisposed[PackageDesigner.EditDockingPane(31175)] = 17;
            generatorDisposed[PackageDesigner.EditDockingPane(31182)] = 18;
            generatorDisposed[PackageDesigner.EditDockingPane(31189)] = 19;
            generatorDisposed[PackageDesigner.EditDockingPane(31200)] = 20;
            generatorDisposed[PackageDesigner.EditDockingPane(31209)] = 21;
            generatorDisposed[PackageDesigner.EditDockingPane(31218)] = 22;
            generatorDisposed[PackageDesigner.EditDockingPane(31225)] = 23;
            generatorDisposed[PackageDesigner.EditDockingPane(31236)] = 24;
            generatorDisposed[PackageDesigner.EditDockingPane(31247)] = 25;
            generatorDisposed[PackageDesigner.EditDockingPane(31256)] = 26;
            generatorDisposed[PackageDesigner.EditDockingPane(31267)] = 27;
            generatorDisposed[PackageDesigner.EditDockingPane(31286)] = 28;
            generatorDisposed[PackageDesigner.EditDockingPane(31295)] = 29;
            generatorDisposed[PackageDesigner.EditDockingPane(31306)] = 30;
            generatorDisposed[PackageDesigner.EditDockingPane(31321)] = 31;
            generatorDisposed[PackageDesigner.EditDockingPane(31338)] = 32;
            generatorDisposed[PackageDesigner.EditDockingPane(31343)] = 33;
            generatorDisposed[PackageDesigner.EditDockingPane(31346)] = 34;
            generatorDisposed[PackageDesigner.EditDockingPane(31349)] = 35;
            generatorDisposed[PackageDesigner.EditDockingPane(31352)] = 36;
            generatorDisposed[PackageDesigner.EditDockingPane(31355)] = 37;
            generatorDisposed[PackageDesigner.EditDockingPane(31358)] = 38;
            generatorDisposed[PackageDesigner.EditDockingPane(31361)] = 39;
            // The argument is small compared with its neighbours, but the line works like every
            // other assignment: the returned string becomes a key mapped to 40.
            generatorDisposed[PackageDesigner.EditDockingPane(166)] = 40;
            generatorDisposed[PackageDesigner.EditDockingPane(31364)] = 41;
            generatorDisposed[PackageDesigner.EditDockingPane(31367)] = 42;
            generatorDisposed[PackageDesigner.EditDockingPane(31370)] = 43;
            generatorDisposed[PackageDesigner.EditDockingPane(31373)] = 44;
            generatorDisposed[PackageDesigner.EditDockingPane(31376)] = 45;
            generatorDisposed[PackageDesigner.EditDockingPane(31379)] = 46;
            generatorDisposed[PackageDesigner.EditDockingPane(31382)] = 47;
            generatorDisposed[PackageDesigner.EditDockingPane(31385)] = 48;
            generatorDisposed[PackageDesigner.EditDockingPane(31388)] = 49;
            generatorDisposed[PackageDesigner.EditDockingPane(31391)] = 50;
            generatorDisposed[PackageDesigner.EditDockingPane(31394)] = 51;
            generatorDisposed[PackageDesigner.EditDockingPane(31397)] = 52;
            generatorDisposed[PackageDesigner.EditDockingPane(31400)] = 53;
            generatorDisposed[PackageDesigner.EditDockingPane(163)] = 54;
            generatorDisposed[PackageDesigner.EditDockingPane(31403)] = 55;
            generatorDisposed[PackageDesigner.EditDockingPane(31406)] = 56;
            generatorDisposed[PackageDesigner.EditDockingPane(31409)] = 57;
            generatorDisposed[PackageDesigner.EditDockingPane(31412)] = 58;
            generatorDisposed[PackageDesigner.EditDockingPane(31415)] = 59;
            generatorDisposed[PackageDesigner.EditDockingPane(31438)] = 60;
            generatorDisposed[PackageDesigner.EditDockingPane(31457)] = 61;
            generatorDisposed[PackageDesigner.EditDockingPane(31482)] = 62;
            generatorDisposed[PackageDesigner.EditDockingPane(31505)] = 63;
            generatorDisposed[PackageDesigner.EditDockingPane(32229)] = 64;
            generatorDisposed[PackageDesigner.EditDockingPane(31545)] = 65;
            generatorDisposed[PackageDesigner.EditDockingPane(31548)] = 66;
            generatorDisposed[PackageDesigner.EditDockingPane(31551)] = 67;
            generatorDisposed[PackageDesigner.EditDockingPane(31554)] = 68;
            generatorDisposed[PackageDesigner.EditDockingPane(31557)] = 69;
            generatorDisposed[PackageDesigner.EditDockingPane(31560)] = 70;
            generatorDisposed[PackageDesigner.EditDockingPane(31563)] = 71;
            generatorDisposed[PackageDesigner.EditDockingPane(31566)] = 72;
            generatorDisposed[PackageDesigner.EditDockingPane(31569)] = 73;
            generatorDisposed[PackageDesigner.EditDockingPane(31572)] = 74;
            generatorDisposed[PackageDesigner.EditDockingPane(31575)] = 75;
            generatorDisposed[PackageDesigner.EditDockingPane(31578)] = 76;
            generatorDisposed[PackageDesigner.EditDockingPane(31581)] = 77;
            generatorDisposed[PackageDesigner.EditDockingPane(31584)] = 78;
            generatorDisposed[PackageDesigner.EditDockingPane(31587)] = 79;
            generatorDisposed[PackageDesigner.EditDockingPane(31590)] = 80;
            generatorDisposed[PackageDesigner.EditDockingPane(31593)] = 81;
            generatorDisposed[PackageDesigner.EditDockingPane(31596)] = 82;
            generatorDisposed[PackageDesigner.EditDockingPane(31599)] = 83;
            generatorDisposed[PackageDesigner.EditDockingPane(31602)] = 84;
            generatorDisposed[PackageDesigner.EditDockingPane(31605)] = 85;
            generatorDisposed[PackageDesigner.EditDockingPane(31608)] = 86;
            generatorDisposed[PackageDesigner.EditDockingPane(31611)] = 87;
            generatorDisposed[PackageDesigner.EditDockingPane(31614)] = 88;
            generatorDisposed[PackageDesigner.EditDockingPane(31617)] = 89;
            generatorDisposed[PackageDesigner.EditDockingPane(31620)] = 90;
            generatorDisposed[PackageDesigner.EditDockingPane(31623)] = 91;
            generatorDisposed[PackageDesigner.EditDockingPane(31642)] = 92;
            generatorDisposed[PackageDesigner.EditDockingPane(31649)] = 93;
            generatorDisposed[PackageDesigner.EditDockingPane(31670)] = 94;
            // If EditDockingPane gives the same string for the same argument, this key is assigned
            // several more times further down. Each time, the indexer overwrites it, ending at
            // 125, so 95 does not survive as a value.
            generatorDisposed[PackageDesigner.EditDockingPane(32041)] = 95;
            generatorDisposed[PackageDesigner.EditDockingPane(38015)] = 96;
            // Same argument as the assignment to 95. Under the same condition, 97 is overwritten
            // in turn, as are the later 109, 111, 112 and 117 for this argument.
            generatorDisposed[PackageDesigner.EditDockingPane(32041)] = 97;
            generatorDisposed[PackageDesigner.EditDockingPane(32054)] = 98;
            generatorDisposed[PackageDesigner.EditDockingPane(31762)] = 99;
            generatorDisposed[PackageDesigner.EditDockingPane(32083)] = 100;
            generatorDisposed[PackageDesigner.EditDockingPane(32164)] = 101;
            generatorDisposed[PackageDesigner.EditDockingPane(31961)] = 102;
            generatorDisposed[PackageDesigner.EditDockingPane(31974)] = 103;
            generatorDisposed[PackageDesigner.EditDockingPane(32251)] = 104;
            generatorDisposed[PackageDesigner.EditDockingPane(32181)] = 105;
            generatorDisposed[PackageDesigner.EditDockingPane(33275)] = 106;
            generatorDisposed[PackageDesigner.EditDockingPane(31882)] = 107;
            generatorDisposed[PackageDesigner.EditDockingPane(32483)] = 108;
            generatorDisposed[PackageDesigner.EditDockingPane(32041)] = 109;
            generatorDisposed[PackageDesigner.EditDockingPane(33388)] = 110;
            generatorDisposed[PackageDesigner.EditDockingPane(32041)] = 111;
            generatorDisposed[PackageDesigner.EditDockingPane(32041)] = 112;
            generatorDisposed[PackageDesigner.EditDockingPane(31526)] = 113;
            generatorDisposed[PackageDesigner.EditDockingPane(31031)] = 114;
            generatorDisposed[PackageDesigner.EditDockingPane(31830)] = 115;
            generatorDisposed[PackageDesigner.EditDockingPane(32108)] = 116;
            generatorDisposed[PackageDesigner.EditDockingPane(32041)] = 117;
            generatorDisposed[PackageDesigner.EditDockingPane(31948)] = 118;
            generatorDisposed[PackageDesigner.EditDockingPane(32416)] = 119;
            generatorDisposed[PackageDesigner.EditDockingPane(32272)] = 120;
            generatorDisposed[PackageDesigner.EditDockingPane(32636)] = 121;
            generatorDisposed[PackageDesigner.EditDockingPane(33740)] = 122;
            generatorDisposed[PackageDesigner.EditDockingPane(31909)] = 123;
            generatorDisposed[PackageDesigner.EditDockingPane(32561)] = 124;
            // Last assignment for this argument, so the key finally maps to 125. Table slots for
            // the overwritten indexes are not reachable through this key.
            generatorDisposed[PackageDesigner.EditDockingPane(32041)] = 125;
            generatorDisposed[PackageDesigner.EditDockingPane(33853)] = 126;
            generatorDisposed[PackageDesigner.EditDockingPane(33369)] = 127;
            generatorDisposed[PackageDesigner.EditDockingPane(31691)] = 128;
            generatorDisposed[PackageDesigner.EditDockingPane(31712)] = 129;
            generatorDisposed[PackageDesigner.EditDockingPane(31721)] = 130;
            generatorDisposed[PackageDesigner.EditDockingPane(31790)] = 131;
            generatorDisposed[PackageDesigner.EditDockingPane(31755)] = 132;
            generatorDisposed[PackageDesigner.EditDockingPane(32741)] = 133;
            generatorDisposed[PackageDesigner.EditDockingPane(31775)] = 134;
            generatorDisposed[PackageDesigner.EditDockingPane(32326)] = 135;
            generatorDisposed[PackageDesigner.EditDockingPane(32917)] = 136;
            generatorDisposed[PackageDesigner.EditDockingPane(32434)] = 137;
            generatorDisposed[PackageDesigner.EditDockingPane(31855)] = 138;
            generatorDisposed[PackageDesigner.EditDockingPane(32610)] = 139;
            // Same argument as the assignment to 13. Under the same condition, the key ends up
            // mapped to 140, and 13 is no longer stored for it.
            generatorDisposed[PackageDesigner.EditDockingPane(31129)] = 140;
            generatorDisposed[PackageDesigner.EditDockingPane(32834)] = 141;
            generatorDisposed[PackageDesigner.EditDockingPane(32283)] = 142;
            generatorDisposed[PackageDesigner.EditDockingPane(32760)] = 143;
            generatorDisposed[PackageDesigner.EditDockingPane(32677)] = 144;
            generatorDisposed[PackageDesigner.EditDockingPane(32811)] = 145;
            generatorDisposed[PackageDesigner.EditDockingPane(32890)] = 146;
            generatorDisposed[PackageDesigner.EditDockingPane(32240)] = 147;
            generatorDisposed[PackageDesigner.EditDockingPane(32631)] = 148;
            generatorDisposed[PackageDesigner.EditDockingPane(32022)] = 149;
            generatorDisposed[PackageDesigner.EditDockingPane(31993)] = 150;
            generatorDisposed[PackageDesigner.EditDockingPane(32352)] = 151;
            generatorDisposed[PackageDesigner.EditDockingPane(32587)] = 152;
            generatorDisposed[PackageDesigner.EditDockingPane(32488)] = 153;
            generatorDisposed[PackageDesigner.EditDockingPane(32135)] = 154;
            generatorDisposed[PackageDesigner.EditDockingPane(32707)] = 155;
            generatorDisposed[PackageDesigner.EditDockingPane(32662)] = 156;
            generatorDisposed[PackageDesigner.EditDockingPane(32784)] = 157;
            generatorDisposed[PackageDesigner.EditDockingPane(32204)] = 158;
            generatorDisposed[PackageDesigner.EditDockingPane(32991)] = 159;
            generatorDisposed[PackageDesigner.EditDockingPane(32936)] = 160;
            generatorDisposed[PackageDesigner.EditDockingPane(32949)] = 161;
            generatorDisposed[PackageDesigner.EditDockingPane(33015)] = 162;
            generatorDisposed[PackageDesigner.EditDockingPane(32972)] = 163;
            generatorDisposed[PackageDesigner.EditDockingPane(33004)] = 164;
            generatorDisposed[PackageDesigner.EditDockingPane(32429)] = 165;
            generatorDisposed[PackageDesigner.EditDockingPane(33028)] = 166;
            generatorDisposed[PackageDesigner.EditDockingPane(33100)] = 167;
            generatorDisposed[PackageDesigner.EditDockingPane(33045)] = 168;
            generatorDisposed[PackageDesigner.EditDockingPane(33058)] = 169;
            generatorDisposed[PackageDesigner.EditDockingPane(33081)] = 170;
            generatorDisposed[PackageDesigner.EditDockingPane(33168)] = 171;
            generatorDisposed[PackageDesigner.EditDockingPane(33113)] = 172;
            generatorDisposed[PackageDesigner.EditDockingPane(33126)] = 173;
            generatorDisposed[PackageDesigner.EditDockingPane(33149)] = 174;
            generatorDisposed[PackageDesigner.EditDockingPane(32655)] = 175;
            generatorDisposed[PackageDesigner.EditDockingPane(33181)] = 176;
            generatorDisposed[PackageDesigner.EditDockingPane(33249)] = 177;
            generatorDisposed[PackageDesigner.EditDockingPane(33194)] = 178;
            generatorDisposed[PackageDesigner.EditDockingPane(33207)] = 179;
            generatorDisposed[PackageDesigner.EditDockingPane(33262)] = 180;
            generatorDisposed[PackageDesigner.EditDockingPane(33230)] = 181;
            generatorDisposed[PackageDesigner.EditDockingPane(32873)] = 182;
            generatorDisposed[PackageDesigner.EditDockingPane(32470)] = 183;
            generatorDisposed[PackageDesigner.EditDockingPane(33343)] = 184;
            generatorDisposed[PackageDesigner.EditDockingPane(33288)] = 185;
            generatorDisposed[PackageDesigner.EditDockingPane(33301)] = 186;
            generatorDisposed[PackageDesigner.EditDockingPane(33324)] = 187;
            generatorDisposed[PackageDesigner.EditDockingPane(33356)] = 188;
            generatorDisposed[PackageDesigner.EditDockingPane(32696)] = 189;
            generatorDisposed[PackageDesigner.EditDockingPane(32566)] = 190;
            generatorDisposed[PackageDesigner.EditDockingPane(33456)] = 191;
            generatorDisposed[PackageDesigner.EditDockingPane(33401)] = 192;
            generatorDisposed[PackageDesigner.EditDockingPane(33414)] = 193;
            generatorDisposed[PackageDesigner.EditDockingPane(33480)] = 194;
            generatorDisposed[PackageDesigner.EditDockingPane(33437)] = 195;
            generatorDisposed[PackageDesigner.EditDockingPane(33469)] = 196;
            generatorDisposed[PackageDesigner.EditDockingPane(32513)] = 197;
            generatorDisposed[PackageDesigner.EditDockingPane(33493)] = 198;
            generatorDisposed[PackageDesigner.EditDockingPane(33565)] = 199;
            generatorDisposed[PackageDesigner.EditDockingPane(33510)] = 200;
            generatorDisposed[PackageDesigner.EditDockingPane(33523)] = 201;
            generatorDisposed[PackageDesigner.EditDockingPane(33546)] = 202;
            generatorDisposed[PackageDesigner.EditDockingPane(33633)] = 203;
            generatorDisposed[PackageDesigner.EditDockingPane(33578)] = 204;
            generatorDisposed[PackageDesigner.EditDockingPane(33591)] = 205;
            generatorDisposed[PackageDesigner.EditDockingPane(33614)] = 206;
            generatorDisposed[PackageDesigner.EditDockingPane(32866)] = 207;
            generatorDisposed[PackageDesigner.EditDockingPane(33646)] = 208;
            generatorDisposed[PackageDesigner.EditDockingPane(33714)] = 209;
            generatorDisposed[PackageDesigner.EditDockingPane(33659)] = 210;
            generatorDisposed[PackageDesigner.EditDockingPane(33672)] = 211;
            generatorDisposed[PackageDesigner.EditDockingPane(33727)] = 212;
            generatorDisposed[PackageDesigner.EditDockingPane(33695)] = 213;
            generatorDisposed[PackageDesigner.EditDockingPane(32728)] = 214;
            generatorDisposed[PackageDesigner.EditDockingPane(32548)] = 215;
            generatorDisposed[PackageDesigner.EditDockingPane(33808)] = 216;
            generatorDisposed[PackageDesigner.EditDockingPane(33753)] = 217;
            generatorDisposed[PackageDesigner.EditDockingPane(33766)] = 218;
            generatorDisposed[PackageDesigner.EditDockingPane(33789)] = 219;
            generatorDisposed[PackageDesigner.EditDockingPane(33821)] = 220;
            generatorDisposed[PackageDesigner.EditDockingPane(32773)] = 221;
            generatorDisposed[PackageDesigner.EditDockingPane(33834)] = 222;
        }

        /// <summary>
        /// Sets the instance up for one font. The incoming name loses its first character, and
        /// CloneDevice reduces it to the first entry of its group in previousOptions. That result
        /// picks the dictionary (windowCount) and the table it indexes (variableToken) that
        /// AttachMemory later reads. The last two branches also set FindDockingPane to 4 and
        /// SplitOutline to the matched string. The bounding box and the single encoding record are
        /// set on every call, whichever branch ran.
        /// </summary>
        internal void ReduceActivator(string handlerID)
        {
            // Substring(1) drops the first character unconditionally, so the name must have at
            // least one character. An empty string throws ArgumentOutOfRangeException, and null
            // throws NullReferenceException.
            handlerID = CloneDevice(handlerID.Substring(1));

            // CloneDevice returns the string from EditDockingPane(42341) when the name is in no
            // group. So an unrecognized name lands in this first branch, not in none.
            if (handlerID == PackageDesigner.EditDockingPane(42341))
            {
                // Each branch assigns the dictionary and the table as a pair. Mixing them would
                // make indexes from one dictionary read another font's entries.
                windowCount = captionHandle;
                variableToken = keywordsHandle;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42360))
            {
                windowCount = nameCount;
                variableToken = currentSyncObject;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42389))
            {
                windowCount = addressToken;
                variableToken = rootData;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42432))
            {
                windowCount = parentData;
                variableToken = firstCaption;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42467))
            {
                windowCount = activeSyncObject;
                variableToken = generatorToken;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42482))
            {
                windowCount = firstNode;
                variableToken = nameSet;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42507))
            {
                windowCount = lastPath;
                variableToken = queryToken;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42546))
            {
                // This pair uses the dictionary DisableConfig builds, so DisableConfig has to have
                // run for this branch to find anything.
                windowCount = generatorDisposed;
                variableToken = firstSyncObject;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42577))
            {
                windowCount = currentFont;
                variableToken = optionsToken;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42600))
            {
                windowCount = fontList;
                variableToken = lineInitialized;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42621))
            {
                windowCount = wrapperPosition;
                variableToken = namesID;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42654))
            {
                windowCount = namePosition;
                variableToken = propStoreList;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42102))
            {
                windowCount = outputPosition;
                variableToken = handlerDisposed;
                // Only this branch and the next set FindDockingPane and SplitOutline. The other
                // branches leave both at their previous values.
                FindDockingPane = 4;
                SplitOutline = PackageDesigner.EditDockingPane(42102);
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42115))
            {
                windowCount = lineEnabled;
                variableToken = childLog;
                FindDockingPane = 4;
                SplitOutline = PackageDesigner.EditDockingPane(42115);
            }

            // Every font gets the same unit box from (0,0) to (1,1), whatever branch was taken.
            categoryInitialized = new BoundingBox(0, 0, 1, 1);

            // A fresh one-element array on each call. ShowAssembly returns this array, so callers
            // see exactly one encoding record.
            dataCount = new OtfEncodingRecordTable[1];

            OtfEncodingRecordTable encoding = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the Windows Unicode BMP pair in an OpenType cmap
            // encoding record.
            encoding.PlatformID = 3;
            encoding.EncodingID = 1;
            // Characters are written as single WinAnsi bytes. ViewTeltanex supplies the byte for
            // code points outside that range.
            encoding.Encoding = PdfFontEncoding.WinAnsiEncoding;

            dataCount[0] = encoding;
            // The same record object goes in the array and in nextWrapper, so a change made
            // through one reference shows through the other.
            nextWrapper = encoding;
        }

        /// <summary>
        /// Returns the array ReduceActivator built; before the first ReduceActivator call it is
        /// whatever dataCount already held.
        /// </summary>
        internal override OtfEncodingRecordTable[] ShowAssembly
        {
            get { return dataCount; }
        }

        /// <summary>
        /// Turns a Unicode code point into a single-byte code. Five code points are mapped to their
        /// WinAnsi bytes: 8216 and 8217, the single curly quotes, go to 145 and 146. 8220 and 8221,
        /// the double curly quotes, go to 147 and 148. 8211, the en dash, goes to 150. Every other
        /// value comes back unchanged, so 65 stays 65 and a code point above 255 comes back as
        /// itself.
        /// </summary>
        internal override int ViewTeltanex(int handlerID)
        {
            switch (handlerID)
            {
                case 8216: return 145;
                case 8217: return 146;
                case 8220: return 147;
                case 8221: return 148;
                case 8211: return 150;
                default: return handlerID;
            }
        }

        /// <summary>
        /// Each call makes a new GroupLoader over this instance and hands it the code and the path.
        /// No loader or glyph is cached between calls. The double argument is not passed on.
        /// </summary>
        protected override GlyphDefinition JoinSymbol(int handlerID, double wrapperHandle, ExtensibleGraphicPath previousReason)
        {
            GroupLoader nodeDetection = new GroupLoader(this);

            GlyphDefinition glyph = nodeDetection.EditDockingPane(handlerID, previousReason);

            return glyph;
        }

        /// <summary>
        /// Looks up the stored entry for a single-byte code in two steps. wrapperInitialized turns
        /// the code into a glyph name, and windowCount turns the name into an index into
        /// variableToken. Both come from ReduceActivator, so it must run first. The result is null
        /// when the code is 256 or higher, when the slot holds no name, or when the name is not in
        /// the dictionary. For example, if code 65 maps to a name whose index is 34, the result is
        /// variableToken[34].
        /// </summary>
        internal byte[] AttachMemory(int handlerID)
        {
            byte[] outputGlyph = null;

            // Only the upper bound is tested. A negative code reaches the array index and throws
            // IndexOutOfRangeException.
            if (handlerID < 256)
            {
                string handlerString = null;

                handlerString = wrapperInitialized[handlerID];

                if (handlerString != null)
                {
                    int outputPosition = 0;

                    // TryGetValue reports a missing name without throwing, and outputGlyph then
                    // stays null.
                    if (windowCount.TryGetValue(handlerString, out outputPosition))
                    {
                        outputGlyph = variableToken[outputPosition];
                    }
                }

            }

            return outputGlyph;
        }

        /// <summary>
        /// Reverse of the name lookup: scans wrapperInitialized from slot 0 and returns the first
        /// code whose name equals the argument. Duplicate names give the lowest code. A name that
        /// is not found also returns 0, the same as a name stored in slot 0.
        /// </summary>
        internal override int UpdateDeployment(string handlerID)
        {
            int handlerValue = 0;

            for (int i = 0; i < wrapperInitialized.Length; i++)
            {
                // The == operator on strings compares contents ordinally, so the match is
                // case-sensitive.
                if (wrapperInitialized[i] == handlerID)
                {
                    handlerValue = i;
                    break;
                }
            }

            return handlerValue;
        }

        /// <summary>
        /// Builds a width array for the 256 single-byte codes of one font without touching instance
        /// state. The name is normalized like in ReduceActivator, then selects an int[] of values
        /// and the dictionary whose indexes point into it. The result holds three ints per code
        /// (first code, last code, value), 768 in all. For example, if wrapperHandle[65] names a
        /// glyph at index 34, entries 195, 196 and 197 are 65, 65 and the value at index 34.
        /// </summary>
        internal static int[] RemoveMenu(string handlerID, string[] wrapperHandle)
        {
            // The defaults match the first branch, so a name that matches no branch still yields
            // the first pair. CloneDevice's fallback leads to that pair anyway.
            int[] handlerPosition = lineAvailable;
            int[] handlerValue = null;

            Dictionary<string, int> glyphDetection = captionHandle;

            // As in ReduceActivator, the first character is dropped unconditionally before
            // normalizing. An empty name throws here.
            handlerID = CloneDevice(handlerID.Substring(1));

            if (handlerID == PackageDesigner.EditDockingPane(42341))
            {
                handlerPosition = lineAvailable;
                glyphDetection = captionHandle;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42360))
            {
                handlerPosition = propStoreHandle;
                glyphDetection = nameCount;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42389))
            {
                handlerPosition = idEnabled;
                glyphDetection = addressToken;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42432))
            {
                handlerPosition = captionLength;
                glyphDetection = parentData;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42467))
            {
                handlerPosition = firstFont;
                glyphDetection = activeSyncObject;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42482))
            {
                handlerPosition = previousKeywords;
                glyphDetection = firstNode;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42507))
            {
                handlerPosition = nameAvailable;
                glyphDetection = lastPath;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42546))
            {
                handlerPosition = firstId;
                glyphDetection = generatorDisposed;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42577))
            {
                handlerPosition = activeValues;
                glyphDetection = currentFont;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42600))
            {
                handlerPosition = dataEnabled;
                glyphDetection = fontList;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42621))
            {
                handlerPosition = urlCount;
                glyphDetection = wrapperPosition;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42654))
            {
                handlerPosition = previousCaption;
                glyphDetection = namePosition;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42102))
            {
                handlerPosition = activeNode;
                glyphDetection = outputPosition;
            }
            else if (handlerID == PackageDesigner.EditDockingPane(42115))
            {
                handlerPosition = pathHandle;
                glyphDetection = lineEnabled;
            }

            double glyphGroup = 0;

            // Only the default lineAvailable could leave this null; if it is null, the method
            // returns null instead of an array.
            if (handlerPosition != null)
            {
                // 768 is 256 codes times three slots each.
                handlerValue = new int[768];

                // Reads wrapperHandle[0] through wrapperHandle[255], so the caller's array must
                // have at least 256 entries or this throws IndexOutOfRangeException.
                for (int i = 0; i < 256; i++)
                {
                    // Reset for every code, so a code with no name or an unknown name gets 0
                    // instead of the previous code's value.
                    glyphGroup = 0;

                    string glyphHandler = wrapperHandle[i];

                    if (glyphHandler != null)
                    {
                        int glyphPosition = 0;

                        if (glyphDetection.TryGetValue(glyphHandler, out glyphPosition))
                        {
                            glyphGroup = handlerPosition[glyphPosition];
                        }
                    }

                    // Each code forms a range of one, so the first and last entries are both i.
                    handlerValue[3 * i] = i;
                    handlerValue[3 * i + 1] = i;
                    // The value goes through a double and is cast back to int. The int values read
                    // here convert to double exactly, so they come back unchanged.
                    handlerValue[3 * i + 2] = (int)glyphGroup;
                }
            }

            return handlerValue;
        }

        /// <summary>
        /// Tells whether a font name belongs to any group in previousOptions. First it drops one
        /// leading character, only when the name starts with the string from EditDockingPane(1).
        /// Then it removes every occurrence of the string from EditDockingPane(42679). Unlike
        /// CloneDevice, it reports false instead of falling back to a default, so callers can tell
        /// a known name from an unknown one.
        /// </summary>
        internal static bool SearchBookmark(string handlerID)
        {
            if (handlerID.StartsWith(PackageDesigner.EditDockingPane(1)))
            {
                handlerID = handlerID.Substring(1);
            }

            // Replace removes every occurrence anywhere in the name, not only a prefix or suffix.
            handlerID = handlerID.Replace(PackageDesigner.EditDockingPane(42679), "");

            for (int i = 0; i < previousOptions.Length; i++)
            {
                // Array.IndexOf uses default string equality, an ordinal, case-sensitive
                // comparison, and any position in a group counts as a match.
                if (Array.IndexOf(previousOptions[i], handlerID) != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reduces a font name to the first entry of the first group in previousOptions that
        /// contains it, once every occurrence of the string from EditDockingPane(42679) is removed.
        /// Groups are checked in array order, so a name listed in two groups resolves through the
        /// earlier one. When no group contains it, the result is the string from
        /// EditDockingPane(42341). The input therefore comes back only when it is itself the first
        /// entry of its matching group.
        /// </summary>
        internal static string CloneDevice(string handlerID)
        {
            // This starting value is replaced on both paths below, either by the group's first
            // entry or by the fallback.
            string outputID = handlerID;

            handlerID = handlerID.Replace(PackageDesigner.EditDockingPane(42679), "");

            bool handlerPosition = false;

            for (int i = 0; i < previousOptions.Length; i++)
            {
                if (Array.IndexOf(previousOptions[i], handlerID) != -1)
                {
                    // Element 0 of each group is treated as the canonical name. ReduceActivator
                    // and RemoveMenu compare that name against their fixed strings.
                    outputID = previousOptions[i][0];
                    handlerPosition = true;
                    break;
                }
            }

            if (!handlerPosition)
            {
                // The fallback is the same string that selects the first branch in ReduceActivator
                // and RemoveMenu, so unknown names resolve to those tables.
                outputID = PackageDesigner.EditDockingPane(42341);
            }

            return outputID;
        }


        #endregion
    }
}
