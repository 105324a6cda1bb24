/*
 * Supplies glyph data, glyph widths and an encoding record for a set of fonts chosen by name. A
 * requested name is normalized by OpenAssembly, which matches it against the rows of
 * timerInitialized. The result is then compared with strings from LineSite.AllocateOptions to pick
 * one pair of static tables: a dictionary from glyph name to index, and an array read at that
 * index. EnableRegistry stores that pair in instance fields that ConnectBuilder later reads, so it
 * must run before glyph bytes are requested. DisconnectAction makes the same choice statically to
 * build a width table, with glyph names for codes 0–255 coming from queryPosition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android {

    /// <summary>
    /// Provides glyph data and widths for the built-in replacements of the standard fonts.
    /// </summary>
    internal partial class TextFileStream : ProjectManager {

        /// <summary>
        /// Builds the wrapperEnabled dictionary, the glyph-name table that EnableRegistry and
        /// DisconnectAction pick for the branch compared against id 42546.
        /// </summary>
        private static void DisconnectServer() {
            // Each id is turned into a dictionary key by LineSite.AllocateOptions, and its
            // position in this array becomes the key's value. For example, the eleventh entry maps
            // to 10.
            int[] glyphNameIds = new int[] {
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

            // A new dictionary replaces any earlier one. Because assignment through the indexer
            // overwrites, a key produced more than once keeps the index of its last occurrence
            // instead of throwing. For example, id 32041 appears first at position 95 and last at
            // 125.
            wrapperEnabled = new Dictionary<string, int>();
            for (int i = 0; i < glyphNameIds.Length; i++) {
                wrapperEnabled[LineSite.AllocateOptions(glyphNameIds[i])] = i;
            }
        }

        /// <summary>
        /// Returns the single-entry encoding record array built by EnableRegistry.
        /// </summary>
        internal override OtfEncodingRecordTable[] ShowControl {
            get {
                return activeVariable;
            }
        }

        /// <summary>
        /// Picks this instance's glyph tables from the font name and sets up a Unicode encoding
        /// record. The name must have at least one character, because its first character is
        /// dropped before mapping.
        /// </summary>
        internal void EnableRegistry(string fontName) {
            // OpenAssembly always returns a name, falling back to the 42341 string for unknown
            // fonts. That fallback selects the first branch below.
            fontName = OpenAssembly(fontName.Substring(1));

            // Each branch pairs a name-to-index dictionary (outputHandle) with the array that
            // ConnectBuilder indexes (keywordsInitialized). If no branch matches, both keep their
            // previous values.
            if (fontName == LineSite.AllocateOptions(42341)) {
                outputHandle = uriEnabled;
                keywordsInitialized = pathLength;
            } else if (fontName == LineSite.AllocateOptions(42360)) {
                outputHandle = valuesMap;
                keywordsInitialized = rootData;
            } else if (fontName == LineSite.AllocateOptions(42389)) {
                outputHandle = dataPosition;
                keywordsInitialized = activeLine;
            } else if (fontName == LineSite.AllocateOptions(42432)) {
                outputHandle = generatorList;
                keywordsInitialized = parentUserData;
            } else if (fontName == LineSite.AllocateOptions(42467)) {
                outputHandle = dataLength;
                keywordsInitialized = valuesEnabled;
            } else if (fontName == LineSite.AllocateOptions(42482)) {
                outputHandle = reasonDisposed;
                keywordsInitialized = pathCount;
            } else if (fontName == LineSite.AllocateOptions(42507)) {
                outputHandle = firstNames;
                keywordsInitialized = filterHeader;
            } else if (fontName == LineSite.AllocateOptions(42546)) {
                outputHandle = wrapperEnabled;
                keywordsInitialized = sessionInitialized;
            } else if (fontName == LineSite.AllocateOptions(42577)) {
                outputHandle = messageHeader;
                keywordsInitialized = firstHandler;
            } else if (fontName == LineSite.AllocateOptions(42600)) {
                outputHandle = childValues;
                keywordsInitialized = previousValues;
            } else if (fontName == LineSite.AllocateOptions(42621)) {
                outputHandle = wrapperCount;
                keywordsInitialized = activeLog;
            } else if (fontName == LineSite.AllocateOptions(42654)) {
                outputHandle = activeManager;
                keywordsInitialized = lineHeader;
            } else if (fontName == LineSite.AllocateOptions(42102)) {
                outputHandle = rootWindow;
                keywordsInitialized = outputCount;
                // Only the last two fonts also set ProcessNetwork to 4 and record their own name
                // in ReplaceBitmap.
                ProcessNetwork = 4;
                ReplaceBitmap = LineSite.AllocateOptions(42102);
            } else if (fontName == LineSite.AllocateOptions(42115)) {
                outputHandle = sessionHeader;
                keywordsInitialized = namesPosition;
                ProcessNetwork = 4;
                ReplaceBitmap = LineSite.AllocateOptions(42115);
            }

            // The bounding box is reset to the unit square (0, 0, 1, 1) on every call.
            logToken = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);

            this.activeVariable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encoding = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pairing for Windows Unicode (BMP).
            encoding.PlatformID = 0x0003;
            encoding.EncodingID = 0x0001;
            encoding.Encoding = PdfFontEncoding.Unicode;
            this.activeVariable[0] = encoding;
            timerHeader = encoding;
        }

        /// <summary>
        /// Maps four curly quotes and the en dash to single-byte codes in the 0x91–0x96 range. For
        /// example, 0x201C becomes 0x93. Every other code, including 0x201A and 0x201B, is returned
        /// unchanged.
        /// </summary>
        internal override int UncheckProject(int charCode) {

            switch (charCode) {
                case 0x2018:
                    charCode = 0x91;
                    break;
                case 0x2019:
                    charCode = 0x92;
                    break;
                case 0x201C:
                    charCode = 0x93;
                    break;
                case 0x201D:
                    charCode = 0x94;
                    break;
                case 0x2013:
                    charCode = 0x96;
                    break;
                case 0x201A:
                    break;
                case 0x201B:
                    break;
            }

            return charCode;
        }

        /// <summary>
        /// Creates a fresh ConnectionHelper over this instance on each call and passes the
        /// character code and target path to it.
        /// </summary>
        protected override GlyphDefinition CloseContext(int charCode, double fontMatrixScale, ExtensibleGraphicPath glyphPath) {
            ConnectionHelper glyphReader = new ConnectionHelper(this);

            GlyphDefinition glyphDefinition = glyphReader.AllocateOptions(charCode, glyphPath);

            return glyphDefinition;
        }

        /// <summary>
        /// Returns the byte data for a character code, or null when the code is 256 or higher, has
        /// no glyph name, or its name is missing from the table chosen by EnableRegistry.
        /// </summary>
        internal byte[] ConnectBuilder(Int32 charCode) {
            byte[] lastCustom = null;

            if (charCode < 256) {
                string glyphName = queryPosition[charCode];

                if (glyphName != null) {
                    int index;

                    if (outputHandle.TryGetValue(glyphName, out index) == true) {
                        // The entry is stored as an object and cast here, so the selected array
                        // must hold byte arrays at every index the dictionary can return.
                        lastCustom = (byte[])keywordsInitialized[index];
                    }
                }
            }

            return lastCustom;
        }

        /// <summary>
        /// Scans queryPosition linearly and returns the first code whose name matches. An unknown
        /// name yields 0, the same result as a match at code 0.
        /// </summary>
        internal override int InsertToolbox(string glyphName) {

            int code = 0;

            for (int i = 0; i < queryPosition.Length; i++) {
                if (queryPosition[i] == glyphName) {
                    code = i;
                    break;
                }
            }

            return code;
        }

        /// <summary>
        /// Builds a 768-entry table of (code, code, width) triples for codes 0–255, using the
        /// widths of the font picked by name. glyphNames must have at least 256 entries.
        /// </summary>
        internal static int[] DisconnectAction(string fontName, string[] glyphNames) {
            // These defaults mirror the first branch, so an unmatched name still gets that font's
            // widths.
            int[] widths = versionCollection;
            int[] metrics = null;
            System.Collections.Generic.Dictionary<string, int> glyphIndices = uriEnabled;

            fontName = OpenAssembly(fontName.Substring(1));

            if (fontName == LineSite.AllocateOptions(42341)) {
                widths = versionCollection;
                glyphIndices = uriEnabled;
            } else if (fontName == LineSite.AllocateOptions(42360)) {
                widths = namesDisposed;
                glyphIndices = valuesMap;
            } else if (fontName == LineSite.AllocateOptions(42389)) {
                widths = rootMessage;
                glyphIndices = dataPosition;
            } else if (fontName == LineSite.AllocateOptions(42432)) {
                widths = managerAvailable;
                glyphIndices = generatorList;
            } else if (fontName == LineSite.AllocateOptions(42467)) {
                widths = propStoreCount;
                glyphIndices = dataLength;
            } else if (fontName == LineSite.AllocateOptions(42482)) {
                widths = lastCancel;
                glyphIndices = reasonDisposed;
            } else if (fontName == LineSite.AllocateOptions(42507)) {
                widths = activePropStore;
                glyphIndices = firstNames;
            } else if (fontName == LineSite.AllocateOptions(42546)) {
                widths = cancelSet;
                glyphIndices = wrapperEnabled;
            } else if (fontName == LineSite.AllocateOptions(42577)) {
                widths = queryToken;
                glyphIndices = messageHeader;
            } else if (fontName == LineSite.AllocateOptions(42600)) {
                widths = activeHandler;
                glyphIndices = childValues;
            } else if (fontName == LineSite.AllocateOptions(42621)) {
                widths = fontSet;
                glyphIndices = wrapperCount;
            } else if (fontName == LineSite.AllocateOptions(42654)) {
                widths = keywordsAvailable;
                glyphIndices = activeManager;
            } else if (fontName == LineSite.AllocateOptions(42102)) {
                widths = activeVersion;
                glyphIndices = rootWindow;
            } else if (fontName == LineSite.AllocateOptions(42115)) {
                widths = handlerSet;
                glyphIndices = sessionHeader;
            }

            Object tag = null;
            if (widths != null) {
                metrics = new int[256 * 3];
                for (int i = 0; i < 256; i++) {
                    tag = null;
                    string v_ = glyphNames[i];
                    // A code with a null name, or a name absent from the dictionary, leaves tag
                    // null and gets width 0.
                    if (v_ != null && glyphIndices.TryGetValue(v_, out var key)) {
                        tag = widths[key];
                    }
                    // For example, code 65 fills positions 195 and 196 with 65 and position 197
                    // with its width.
                    metrics[3 * i] = i;

                    metrics[3 * i + 1] = i;

                    metrics[3 * i + 2] = tag != null ? (int)tag : 0;
                }
            }

            return metrics;
        }

        /// <summary>
        /// Reports whether the name, after dropping a leading prefix and removing every occurrence
        /// of the 42679 string, appears in any row of timerInitialized.
        /// </summary>
        internal static bool FreeDisk(string fontName) {
            if (fontName.StartsWith(LineSite.AllocateOptions(1))) {
                fontName = fontName.Substring(1);
            }
            fontName = fontName.Replace(LineSite.AllocateOptions(42679), "");

            for (int i = 0; i < timerInitialized.Length; i++) {
                if (Array.IndexOf(timerInitialized[i], fontName) != -1) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Normalizes a font name to the first entry of the first timerInitialized row that
        /// contains it. Before the lookup, every occurrence of the 42679 string is removed.
        /// </summary>
        internal static string OpenAssembly(string name) {
            string mappedName = name;

            name = name.Replace(LineSite.AllocateOptions(42679), "");

            bool mapped = false;

            for (int i = 0; i < timerInitialized.Length; i++) {
                if (Array.IndexOf(timerInitialized[i], name) != -1) {
                    // Only the row's first element is returned, so every alias in a row maps to
                    // the same name.
                    mappedName = timerInitialized[i][0];
                    mapped = true;
                    break;
                }
            }

            if (mapped == false) {
                // An unmatched name becomes the 42341 string instead of being returned as given.
                mappedName = LineSite.AllocateOptions(42341);
            }

            return mappedName;
        }
    }
}
