/*
 * Builds lookup tables keyed by strings that PathSite.ClearVector returns for numeric ids, and
 * sets up the invoker's font tables and a single cmap encoding record from a name given to
 * ExitTextFile. The two static initializers each store their own copy of the name-to-index map,
 * one in containerInstance and one in managerID. ExitTextFile later assigns one of these, or
 * another static table, to currentFont and a partner table to rootKeywords. ReduceMenu turns a few
 * Unicode punctuation code points into single-byte codes and returns every other value unchanged.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ServerInvoker
    {
        /// <summary>
        /// Each id in the array is passed to ClearVector, and the resulting string becomes a key
        /// whose value is that id's position in the array. For example, the first id maps to 0 and
        /// the id 166 maps to 40.
        /// </summary>
        private static Dictionary<string, int> BuildGlyphNameMap()
        {
            int[] nameIds = new int[]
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

            Dictionary<string, int> glyphNames = new Dictionary<string, int>();
            for (int i = 0; i < nameIds.Length; i++)
            {
                // The indexer overwrites a key that is already present instead of throwing as Add
                // would, so a repeated id keeps its last position: 31129 appears at positions 13
                // and 140 and ends up mapped to 140.
                glyphNames[PathSite.ClearVector(nameIds[i])] = i;
            }
            return glyphNames;
        }

        private static void DetachTeltanex()
        {
            // Each call builds a new dictionary, so containerInstance and managerID get separate
            // instances with the same contents.
            containerInstance = BuildGlyphNameMap();
        }

        private static void DisconnectAspect()
        {
            managerID = BuildGlyphNameMap();
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] NavigateDevice
        {
            // Returns the array that ExitTextFile fills; a read before that call yields whatever
            // uriCount already held.
            get { return this.uriCount; }
        }

        internal void ExitTextFile(string activeOptions)
        {
            // The first character is dropped before UncheckPath normalizes the rest, so an empty
            // argument makes Substring throw and a null argument fails on the call.
            activeOptions = this.UncheckPath(activeOptions.Substring(1));

            // The names are compared in order, and the first match picks the pair of static tables
            // for currentFont and rootKeywords. When nothing matches, both fields keep their
            // previous values, and the encoding setup after the chain still runs.
            if (activeOptions == PathSite.ClearVector(42341))
            {
                this.currentFont = previousNames;
                this.rootKeywords = lastLog;
            }
            else if (activeOptions == PathSite.ClearVector(42360))
            {
                this.currentFont = windowHeader;
                this.rootKeywords = colorDisposed;
            }
            else if (activeOptions == PathSite.ClearVector(42389))
            {
                this.currentFont = timerLength;
                this.rootKeywords = reasonCache;
            }
            else if (activeOptions == PathSite.ClearVector(42432))
            {
                this.currentFont = idList;
                this.rootKeywords = optionsCollection;
            }
            else if (activeOptions == PathSite.ClearVector(42467))
            {
                this.currentFont = wrapperLength;
                this.rootKeywords = dataEnabled;
            }
            else if (activeOptions == PathSite.ClearVector(42482))
            {
                this.currentFont = cancelSet;
                this.rootKeywords = parentSyncObject;
            }
            else if (activeOptions == PathSite.ClearVector(42507))
            {
                this.currentFont = containerInstance;
                this.rootKeywords = versionMap;
            }
            else if (activeOptions == PathSite.ClearVector(42546))
            {
                this.currentFont = managerID;
                this.rootKeywords = previousLog;
            }
            else if (activeOptions == PathSite.ClearVector(42577))
            {
                this.currentFont = childUri;
                this.rootKeywords = managerToken;
            }
            else if (activeOptions == PathSite.ClearVector(42600))
            {
                this.currentFont = dataMap;
                this.rootKeywords = propStoreCollection;
            }
            else if (activeOptions == PathSite.ClearVector(42621))
            {
                this.currentFont = previousUri;
                this.rootKeywords = fontInitialized;
            }
            else if (activeOptions == PathSite.ClearVector(42654))
            {
                this.currentFont = nodePosition;
                this.rootKeywords = activeGenerator;
            }
            else if (activeOptions == PathSite.ClearVector(42102))
            {
                this.currentFont = nextHandler;
                this.rootKeywords = managerInstance;
                // Only the last two branches also set IncreasePartition to 4 and store the matched
                // name in UncheckDatabase.
                IncreasePartition = 4;
                UncheckDatabase = PathSite.ClearVector(42102);
            }
            else if (activeOptions == PathSite.ClearVector(42115))
            {
                this.currentFont = idInitialized;
                this.rootKeywords = lastPath;
                IncreasePartition = 4;
                UncheckDatabase = PathSite.ClearVector(42115);
            }

            // The bounding box is reset to the unit square on every call, whichever branch ran.
            this.activeLock = new BoundingBox(0, 0, 1, 1);
            this.uriCount = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            // The single record uses platform 3 with encoding 1, the OpenType cmap pair for
            // Windows Unicode BMP, and is tagged PdfFontEncoding.Unicode. It is stored as the only
            // element of uriCount and also in pathLength, which replaces any earlier array.
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Unicode;
            uriCount[0] = encodingRecord;
            this.pathLength = encodingRecord;
        }

        internal override int ReduceMenu(int activeOptions)
        {
            // Left and right single quotation marks (U+2018, U+2019), left and right double
            // quotation marks (U+201C, U+201D) and the en dash (U+2013) become 145 to 148 and 150,
            // their Windows-1252 byte values. For example, 0x201C returns 147.
            switch (activeOptions)
            {
                case 0x2018:
                    activeOptions = 145;
                    break;
                case 0x2019:
                    activeOptions = 146;
                    break;
                case 0x201C:
                    activeOptions = 147;
                    break;
                case 0x201D:
                    activeOptions = 148;
                    break;
                case 0x2013:
                    activeOptions = 150;
                    break;
                // U+201A and U+201B have explicit cases, but they leave the value unchanged, just
                // like any code point without a case.
                case 0x201A:
                    break;
                case 0x201B:
                    break;
            }

            return activeOptions;
        }
    }
}
