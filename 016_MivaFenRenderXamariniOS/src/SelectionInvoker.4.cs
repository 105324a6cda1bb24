/*
 * Resolves a name to one of fourteen built-in table sets and answers per-code lookups against the
 * chosen set. RemoveStub first reduces a name to the lead entry of its alias group in optionsMap,
 * or to a default. SelectServer then stores that set's string-to-index dictionary in namesLength
 * and its byte-array table in lineInitialized; the static UpdateControl picks the same dictionary
 * but pairs it with an int table. CheckServer and UpdateResource translate between codes 0–255 and
 * names through propStorePosition, so CheckServer reads whatever set SelectServer last stored.
 * EditBookmark fills the first dictionary, keywordsDisposed, with indices 0 to 223.
 */
#pragma warning disable CS1591
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics.Fonts;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal partial class SelectionInvoker : DialogManager
    {
        /// <summary>
        /// Switches the instance to the table set for a name. It sets the dictionary and table
        /// pair, and for two of the sets also BuildConfig and DisconnectClient. It then installs a
        /// unit bounding box and a one-entry encoding record list. This call must come before
        /// CheckServer, which reads namesLength and lineInitialized.
        /// </summary>
        internal void SelectServer(string previousOutput)
        {
            // The first character is dropped unconditionally before alias lookup, so a null
            // argument throws NullReferenceException and an empty string throws
            // ArgumentOutOfRangeException. RemoveStub always returns either a canonical alias or
            // the default name.
            previousOutput = RemoveStub(previousOutput.Substring(1));

            // This name is the same string RemoveStub returns when no alias group matches, so any
            // unrecognised name lands in this first branch. For example, a name absent from
            // optionsMap selects keywordsDisposed and timerList.
            if (previousOutput == AddinLayout.EditConnection(42341))
            {
                this.namesLength = keywordsDisposed;
                this.lineInitialized = timerList;
            }
            else if (previousOutput == AddinLayout.EditConnection(42360))
            {
                this.namesLength = captionCollection;
                this.lineInitialized = addressAvailable;
            }
            else if (previousOutput == AddinLayout.EditConnection(42389))
            {
                this.namesLength = dataInstance;
                this.lineInitialized = timerAvailable;
            }
            else if (previousOutput == AddinLayout.EditConnection(42432))
            {
                this.namesLength = optionsInitialized;
                this.lineInitialized = valuesAvailable;
            }
            else if (previousOutput == AddinLayout.EditConnection(42467))
            {
                this.namesLength = uriEnabled;
                this.lineInitialized = urlList;
            }
            else if (previousOutput == AddinLayout.EditConnection(42482))
            {
                this.namesLength = userDataID;
                this.lineInitialized = handlerHandle;
            }
            else if (previousOutput == AddinLayout.EditConnection(42507))
            {
                this.namesLength = idInitialized;
                this.lineInitialized = containerCache;
            }
            else if (previousOutput == AddinLayout.EditConnection(42546))
            {
                this.namesLength = namesPosition;
                this.lineInitialized = versionAvailable;
            }
            else if (previousOutput == AddinLayout.EditConnection(42577))
            {
                this.namesLength = idCount;
                this.lineInitialized = messageHandle;
            }
            else if (previousOutput == AddinLayout.EditConnection(42600))
            {
                this.namesLength = wrapper;
                this.lineInitialized = optionsEnabled;
            }
            else if (previousOutput == AddinLayout.EditConnection(42621))
            {
                this.namesLength = querySet;
                this.lineInitialized = queryCollection;
            }
            else if (previousOutput == AddinLayout.EditConnection(42654))
            {
                this.namesLength = outputToken;
                this.lineInitialized = lockToken;
            }
            else if (previousOutput == AddinLayout.EditConnection(42102))
            {
                // Only these last two branches set BuildConfig to 4 and store the matched name in
                // DisconnectClient. Selecting any other set leaves both properties holding
                // whatever an earlier call or other code put there. A switch away from one of
                // these two sets therefore does not clear them.
                this.namesLength = filterCount;
                this.lineInitialized = rootFilter;
                this.BuildConfig = 4;
                this.DisconnectClient = AddinLayout.EditConnection(42102);
            }
            else if (previousOutput == AddinLayout.EditConnection(42115))
            {
                this.namesLength = namesCount;
                this.lineInitialized = timerDisposed;
                this.BuildConfig = 4;
                this.DisconnectClient = AddinLayout.EditConnection(42115);
            }

            // These assignments run whatever branch matched, including none. Every call therefore
            // resets the box to the unit square (0, 0)–(1, 1) and replaces the encoding record
            // list.
            this.outputInstance = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
            this.nameAvailable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];

            // Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP, which
            // agrees with the UnicodeBmp encoding set on the next lines. The record becomes the
            // single entry of nameAvailable and is also stored in parentReason.
            var encodingRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = PdfFontEncoding.UnicodeBmp;
            
            this.nameAvailable[0] = encodingRecord;
            this.parentReason = encodingRecord;
        }

        /// <summary>
        /// Typographic quotes and the en and em dashes become their single-byte codes 0x91 to 0x94,
        /// 0x96 and 0x97, which are the Windows-1252 positions. Any other value is
        /// returned unchanged. For example, 8217 (right single quote) becomes 0x92.
        /// </summary>
        internal override int GenerateRegistry(int previousOutput)
        {
            // Inputs outside the six listed cases fall through with the parameter untouched. An
            // input that already equals one of the target codes also comes back unchanged: 0x92
            // and 8217 both return 0x92, so a result cannot be traced back to a unique input.
            switch (previousOutput)
            {
                case 8216:
                    previousOutput = 0x91;
                    break;

                case 8217:
                    previousOutput = 0x92;
                    break;

                case 8220:
                    previousOutput = 0x93;
                    break;

                case 8221:
                    previousOutput = 0x94;
                    break;

                case 8211: // – (en-dash)
                    previousOutput = 0x96;
                    break;

                case 8212: // — (em-dash)
                    previousOutput = 0x97;
                    break;
            }

            return previousOutput;
        }
        
        /// <summary>
        /// Builds a new PaneCollection bound to this instance on every call and hands it the code
        /// and the path. The glyph definition comes entirely from PaneCollection.EditConnection, so
        /// any caching lives there, not here.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition ExitPackage(int previousOutput, double activeLock, MivaFen.Rendering.Core.ExtensibleGraphicPath lastNames)
        {
            PaneCollection instance = new PaneCollection(this);
            return instance.EditConnection(previousOutput, lastNames);
        }

        /// <summary>
        /// Looks up the byte array for a code in two steps. The code indexes propStorePosition to
        /// get a name, then the name goes through namesLength to an index into lineInitialized. For
        /// example, code 65 finds the name at propStorePosition[65], maps it to index k, and
        /// returns lineInitialized[k].
        /// </summary>
        internal byte[] CheckServer(int previousOutput)
        {
            byte[] currentFile = null;
            
            // Codes of 0x100 and above skip the lookup and return null. propStorePosition is
            // indexed directly, so it must hold at least 256 entries for codes 0–255.
            if (previousOutput < 0x100)
            {
                string nameText = null;

                nameText = propStorePosition[previousOutput];

                // An empty slot in propStorePosition means the code has no name, and the result
                // stays null.
                if (nameText != null)
                {
                    int tagText = 0;

                    // A name that is not a key in the currently selected dictionary also yields
                    // null. The same code can therefore return data under one selected set and
                    // null under another.
                    if (this.namesLength.TryGetValue(nameText, out tagText))
                    {
                        currentFile = this.lineInitialized[tagText];
                    }
                }
            }

            return currentFile;
        }

        /// <summary>
        /// Reverse of the name lookup: it returns the first index in propStorePosition whose entry
        /// equals the name, using ordinal string equality.
        /// </summary>
        internal override int UpdateResource(string previousOutput)
        {
            var identifier = 0;

            // The search stops at the first match, so a name stored at several codes returns the
            // lowest one. A name that is not found returns 0, which cannot be told apart from a
            // name found at code 0.
            for (var instance = 0; instance < propStorePosition.Length; instance++)
            {
                if (propStorePosition[instance] == previousOutput)
                {
                    identifier = instance;
                    break;
                }
            }

            return identifier;
        }
        
        /// <summary>
        /// Builds a 768-entry int array for a name and a 256-slot array of per-code names. Each
        /// code 0–255 gets a triple: the code, the code again, and the value the selected int table
        /// holds for that code's name. This static method does not touch the instance fields that
        /// SelectServer sets.
        /// </summary>
        internal static int[] UpdateControl(string previousOutput, string[] activeLock)
        {
            // Before the match, the defaults are the first set's int table and dictionary. These
            // are the same pair the first branch assigns, which is also the branch an unrecognised
            // name reaches through RemoveStub.
            int[] workspaceBase = uriToken;
            
            int[] serverSet = null;
            
            System.Collections.Generic.Dictionary<string, int> reasonTag = keywordsDisposed;

            previousOutput = RemoveStub(previousOutput.Substring(1));

            // The branch names and the dictionaries they pick are the same fourteen pairs
            // SelectServer uses; only the companion table differs. A set added or changed in one
            // method has to be mirrored in the other for the two to agree.
            if (previousOutput == AddinLayout.EditConnection(42341))
            {
                workspaceBase = uriToken;
                reasonTag = keywordsDisposed;
            }
            else if (previousOutput == AddinLayout.EditConnection(42360))
            {
                workspaceBase = nameCollection;
                reasonTag = captionCollection;
            }
            else if (previousOutput == AddinLayout.EditConnection(42389))
            {
                workspaceBase = nextWrapper;
                reasonTag = dataInstance;
            }
            else if (previousOutput == AddinLayout.EditConnection(42432))
            {
                workspaceBase = pathAvailable;
                reasonTag = optionsInitialized;
            }
            else if (previousOutput == AddinLayout.EditConnection(42467))
            {
                workspaceBase = parentGenerator;
                reasonTag = uriEnabled;
            }
            else if (previousOutput == AddinLayout.EditConnection(42482))
            {
                workspaceBase = windowSet;
                reasonTag = userDataID;
            }
            else if (previousOutput == AddinLayout.EditConnection(42507))
            {
                workspaceBase = windowList;
                reasonTag = idInitialized;
            }
            else if (previousOutput == AddinLayout.EditConnection(42546))
            {
                workspaceBase = managerSet;
                reasonTag = namesPosition;
            }
            else if (previousOutput == AddinLayout.EditConnection(42577))
            {
                workspaceBase = propStoreCollection;
                reasonTag = idCount;
            }
            else if (previousOutput == AddinLayout.EditConnection(42600))
            {
                workspaceBase = propStoreCount;
                reasonTag = wrapper;
            }
            else if (previousOutput == AddinLayout.EditConnection(42621))
            {
                workspaceBase = outputMap;
                reasonTag = querySet;
            }
            else if (previousOutput == AddinLayout.EditConnection(42654))
            {
                workspaceBase = wrapperInstance;
                reasonTag = outputToken;
            }
            else if (previousOutput == AddinLayout.EditConnection(42102))
            {
                workspaceBase = managerInstance;
                reasonTag = filterCount;
            }
            else if (previousOutput == AddinLayout.EditConnection(42115))
            {
                workspaceBase = previousLog;
                reasonTag = namesCount;
            }

            double engineSet = 0;
            
            // If the chosen int table is null, no array is built and the method returns null.
            // Callers must handle that case.
            if (workspaceBase != null)
            {
                // 0x300 is 768, which is three slots for each of the 256 codes.
                serverSet = new int[0x300];

                for (var port = 0; port < 0x100; port++)
                {
                    engineSet = 0x00;

                    // activeLock is indexed from 0 to 255, so it must hold at least 256 entries. A
                    // null entry, or a name missing from the dictionary, leaves the value at 0.
                    var baselineList = activeLock[port];

                    if (baselineList != null)
                    {
                        int outputParent = 0;

                        if (reasonTag.TryGetValue(baselineList, out outputParent))
                        {
                            // The value is held in a double and cast back to int when stored.
                            // Whole int table values pass through the double and come back the
                            // same.
                            engineSet = workspaceBase[outputParent];
                        }
                    }

                    // The triple for code n occupies slots 3n, 3n+1 and 3n+2. For example, code 65
                    // writes 65 at slot 195, 65 at slot 196, and its looked-up value at slot 197.
                    serverSet[0x03 * port] = port;
                    serverSet[0x03 * port + 1] = port;
                    serverSet[0x03 * port + 2] = (int)engineSet;
                }
            }

            return serverSet;
        }

        /// <summary>
        /// Reports whether a name belongs to any alias group in optionsMap. Unlike RemoveStub, it
        /// does not fall back to a default, so an unknown name gives false.
        /// </summary>
        internal static bool AttachMemory(string previousOutput)
        {
            // Only one character is removed when the name starts with the prefix string. This
            // strips the whole prefix only while that string is a single character. A name without
            // the prefix is left as it is, unlike the unconditional Substring(1) in SelectServer
            // and UpdateControl.
            if (previousOutput.StartsWith(AddinLayout.EditConnection(1)))
            {
                previousOutput = previousOutput.Substring(1);
            }

            // Every occurrence of this substring is removed before matching, so names that differ
            // only by it match the same alias.
            previousOutput = previousOutput.Replace(AddinLayout.EditConnection(42679), "");

            // Groups are scanned in order with Array.IndexOf on each. The first group that
            // contains the exact cleaned name ends the search with true.
            for (var service = 0; service < optionsMap.Length; service++)
            {
                if (Array.IndexOf<string>(optionsMap[service], previousOutput) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a name to the canonical form of its alias group, with the same substring removed
        /// first. Unlike AttachMemory, it does not strip a leading prefix; callers strip the first
        /// character beforehand.
        /// </summary>
        internal static string RemoveStub(string previousOutput)
        {
            var activeProfile = previousOutput;

            // The removal works on the local copy, but the lookup result is either a group's lead
            // entry or the default. The caller's original spelling is therefore never returned as
            // it stands.
            previousOutput = previousOutput.Replace(AddinLayout.EditConnection(42679), "");

            var stateRegistered = false;

            for (var service = 0; service < optionsMap.Length; service++)
            {
                if (Array.IndexOf<string>(optionsMap[service], previousOutput) != -1)
                {
                    // Element 0 of each optionsMap group is treated as the canonical name.
                    // Reordering a group changes which name SelectServer and UpdateControl compare
                    // against.
                    activeProfile = optionsMap[service][0];
                    stateRegistered = true;
                    break;
                }
            }

            // With no matching group, the result is the first set's name. This is why unknown
            // names select the first table set in SelectServer and UpdateControl.
            if (!stateRegistered)
            {
                activeProfile = AddinLayout.EditConnection(42341);
            }

            return activeProfile;
        }

        /// <summary>
        /// Fills keywordsDisposed with string keys mapped to indices 0 through 223. These indices
        /// select entries in the tables paired with this dictionary, so those tables need an entry
        /// for every index the map can return.
        /// </summary>
        private static void EditBookmark()
        {
            // A new dictionary replaces any earlier one, so repeated calls start from an empty
            // map. Code holding the old reference keeps the old dictionary.
            keywordsDisposed = new System.Collections.Generic.Dictionary<string, int>();
            keywordsDisposed[AddinLayout.EditConnection(30922)] = 0;
            keywordsDisposed[AddinLayout.EditConnection(30933)] = 1;
            keywordsDisposed[AddinLayout.EditConnection(30946)] = 2;
            keywordsDisposed[AddinLayout.EditConnection(30963)] = 3;
            keywordsDisposed[AddinLayout.EditConnection(30984)] = 4;
            keywordsDisposed[AddinLayout.EditConnection(30997)] = 5;
            keywordsDisposed[AddinLayout.EditConnection(31012)] = 6;
            keywordsDisposed[AddinLayout.EditConnection(31807)] = 7;
            keywordsDisposed[AddinLayout.EditConnection(31052)] = 8;
            keywordsDisposed[AddinLayout.EditConnection(31071)] = 9;
            keywordsDisposed[AddinLayout.EditConnection(31092)] = 10;
            keywordsDisposed[AddinLayout.EditConnection(31109)] = 11;
            keywordsDisposed[AddinLayout.EditConnection(31118)] = 12;
            keywordsDisposed[AddinLayout.EditConnection(31129)] = 13;
            keywordsDisposed[AddinLayout.EditConnection(31142)] = 14;
            keywordsDisposed[AddinLayout.EditConnection(31155)] = 15;
            keywordsDisposed[AddinLayout.EditConnection(31166)] = 16;
            keywordsDisposed[AddinLayout.EditConnection(31175)] = 17;
            keywordsDisposed[AddinLayout.EditConnection(31182)] = 18;
            keywordsDisposed[AddinLayout.EditConnection(31189)] = 19;
            keywordsDisposed[AddinLayout.EditConnection(31200)] = 20;
            keywordsDisposed[AddinLayout.EditConnection(31209)] = 21;
            keywordsDisposed[AddinLayout.EditConnection(31218)] = 22;
            keywordsDisposed[AddinLayout.EditConnection(31225)] = 23;
            keywordsDisposed[AddinLayout.EditConnection(31236)] = 24;
            keywordsDisposed[AddinLayout.EditConnection(31247)] = 25;
            keywordsDisposed[AddinLayout.EditConnection(31256)] = 26;
            keywordsDisposed[AddinLayout.EditConnection(31267)] = 27;
            keywordsDisposed[AddinLayout.EditConnection(31286)] = 28;
            keywordsDisposed[AddinLayout.EditConnection(31295)] = 29;
            keywordsDisposed[AddinLayout.EditConnection(31306)] = 30;
            keywordsDisposed[AddinLayout.EditConnection(31321)] = 31;
            keywordsDisposed[AddinLayout.EditConnection(31338)] = 32;
            keywordsDisposed[AddinLayout.EditConnection(31343)] = 33;
            keywordsDisposed[AddinLayout.EditConnection(31346)] = 34;
            keywordsDisposed[AddinLayout.EditConnection(31349)] = 35;
            keywordsDisposed[AddinLayout.EditConnection(31352)] = 36;
            keywordsDisposed[AddinLayout.EditConnection(31355)] = 37;
            keywordsDisposed[AddinLayout.EditConnection(31358)] = 38;
            keywordsDisposed[AddinLayout.EditConnection(31361)] = 39;
            keywordsDisposed[AddinLayout.EditConnection(166)] = 40;
            keywordsDisposed[AddinLayout.EditConnection(31364)] = 41;
            keywordsDisposed[AddinLayout.EditConnection(31367)] = 42;
            keywordsDisposed[AddinLayout.EditConnection(31370)] = 43;
            keywordsDisposed[AddinLayout.EditConnection(31373)] = 44;
            keywordsDisposed[AddinLayout.EditConnection(31376)] = 45;
            keywordsDisposed[AddinLayout.EditConnection(31379)] = 46;
            keywordsDisposed[AddinLayout.EditConnection(31382)] = 47;
            keywordsDisposed[AddinLayout.EditConnection(31385)] = 48;
            keywordsDisposed[AddinLayout.EditConnection(31388)] = 49;
            keywordsDisposed[AddinLayout.EditConnection(31391)] = 50;
            keywordsDisposed[AddinLayout.EditConnection(31394)] = 51;
            keywordsDisposed[AddinLayout.EditConnection(31397)] = 52;
            keywordsDisposed[AddinLayout.EditConnection(31400)] = 53;
            keywordsDisposed[AddinLayout.EditConnection(163)] = 54;
            keywordsDisposed[AddinLayout.EditConnection(31403)] = 55;
            keywordsDisposed[AddinLayout.EditConnection(31406)] = 56;
            keywordsDisposed[AddinLayout.EditConnection(31409)] = 57;
            keywordsDisposed[AddinLayout.EditConnection(31412)] = 58;
            keywordsDisposed[AddinLayout.EditConnection(31415)] = 59;
            keywordsDisposed[AddinLayout.EditConnection(31438)] = 60;
            keywordsDisposed[AddinLayout.EditConnection(31457)] = 61;
            keywordsDisposed[AddinLayout.EditConnection(31482)] = 62;
            keywordsDisposed[AddinLayout.EditConnection(31505)] = 63;
            keywordsDisposed[AddinLayout.EditConnection(32229)] = 64;
            keywordsDisposed[AddinLayout.EditConnection(31545)] = 65;
            keywordsDisposed[AddinLayout.EditConnection(31548)] = 66;
            keywordsDisposed[AddinLayout.EditConnection(31551)] = 67;
            keywordsDisposed[AddinLayout.EditConnection(31554)] = 68;
            keywordsDisposed[AddinLayout.EditConnection(31557)] = 69;
            keywordsDisposed[AddinLayout.EditConnection(31560)] = 70;
            keywordsDisposed[AddinLayout.EditConnection(31563)] = 71;
            keywordsDisposed[AddinLayout.EditConnection(31566)] = 72;
            keywordsDisposed[AddinLayout.EditConnection(31569)] = 73;
            keywordsDisposed[AddinLayout.EditConnection(31572)] = 74;
            keywordsDisposed[AddinLayout.EditConnection(31575)] = 75;
            keywordsDisposed[AddinLayout.EditConnection(31578)] = 76;
            keywordsDisposed[AddinLayout.EditConnection(31581)] = 77;
            keywordsDisposed[AddinLayout.EditConnection(31584)] = 78;
            keywordsDisposed[AddinLayout.EditConnection(31587)] = 79;
            keywordsDisposed[AddinLayout.EditConnection(31590)] = 80;
            keywordsDisposed[AddinLayout.EditConnection(31593)] = 81;
            keywordsDisposed[AddinLayout.EditConnection(31596)] = 82;
            keywordsDisposed[AddinLayout.EditConnection(31599)] = 83;
            keywordsDisposed[AddinLayout.EditConnection(31602)] = 84;
            keywordsDisposed[AddinLayout.EditConnection(31605)] = 85;
            keywordsDisposed[AddinLayout.EditConnection(31608)] = 86;
            keywordsDisposed[AddinLayout.EditConnection(31611)] = 87;
            keywordsDisposed[AddinLayout.EditConnection(31614)] = 88;
            keywordsDisposed[AddinLayout.EditConnection(31617)] = 89;
            keywordsDisposed[AddinLayout.EditConnection(31620)] = 90;
            keywordsDisposed[AddinLayout.EditConnection(31623)] = 91;
            keywordsDisposed[AddinLayout.EditConnection(31642)] = 92;
            keywordsDisposed[AddinLayout.EditConnection(31649)] = 93;
            keywordsDisposed[AddinLayout.EditConnection(31670)] = 94;
            // The same key is written again at indices 97, 109, 111, 112, 117 and 125. The indexer
            // overwrites on each write, so this key ends up mapped to 125. Indices 95, 97, 109,
            // 111, 112 and 117 then have no key left pointing at them.
            keywordsDisposed[AddinLayout.EditConnection(32041)] = 95;
            keywordsDisposed[AddinLayout.EditConnection(38015)] = 96;
            keywordsDisposed[AddinLayout.EditConnection(32041)] = 97;
            keywordsDisposed[AddinLayout.EditConnection(32054)] = 98;
            keywordsDisposed[AddinLayout.EditConnection(31762)] = 99;
            keywordsDisposed[AddinLayout.EditConnection(32083)] = 100;
            keywordsDisposed[AddinLayout.EditConnection(32164)] = 101;
            keywordsDisposed[AddinLayout.EditConnection(31961)] = 102;
            keywordsDisposed[AddinLayout.EditConnection(31974)] = 103;
            keywordsDisposed[AddinLayout.EditConnection(32251)] = 104;
            keywordsDisposed[AddinLayout.EditConnection(32181)] = 105;
            keywordsDisposed[AddinLayout.EditConnection(33275)] = 106;
            keywordsDisposed[AddinLayout.EditConnection(31882)] = 107;
            keywordsDisposed[AddinLayout.EditConnection(32483)] = 108;
            keywordsDisposed[AddinLayout.EditConnection(32041)] = 109;
            keywordsDisposed[AddinLayout.EditConnection(33388)] = 110;
            keywordsDisposed[AddinLayout.EditConnection(32041)] = 111;
            keywordsDisposed[AddinLayout.EditConnection(32041)] = 112;
            keywordsDisposed[AddinLayout.EditConnection(31526)] = 113;
            keywordsDisposed[AddinLayout.EditConnection(31031)] = 114;
            keywordsDisposed[AddinLayout.EditConnection(31830)] = 115;
            keywordsDisposed[AddinLayout.EditConnection(32108)] = 116;
            keywordsDisposed[AddinLayout.EditConnection(32041)] = 117;
            keywordsDisposed[AddinLayout.EditConnection(31948)] = 118;
            keywordsDisposed[AddinLayout.EditConnection(32416)] = 119;
            keywordsDisposed[AddinLayout.EditConnection(32272)] = 120;
            keywordsDisposed[AddinLayout.EditConnection(32636)] = 121;
            keywordsDisposed[AddinLayout.EditConnection(33740)] = 122;
            keywordsDisposed[AddinLayout.EditConnection(31909)] = 123;
            keywordsDisposed[AddinLayout.EditConnection(32561)] = 124;
            keywordsDisposed[AddinLayout.EditConnection(32041)] = 125;
            keywordsDisposed[AddinLayout.EditConnection(33853)] = 126;
            keywordsDisposed[AddinLayout.EditConnection(33369)] = 127;
            keywordsDisposed[AddinLayout.EditConnection(31691)] = 128;
            keywordsDisposed[AddinLayout.EditConnection(31712)] = 129;
            keywordsDisposed[AddinLayout.EditConnection(31721)] = 130;
            keywordsDisposed[AddinLayout.EditConnection(31790)] = 131;
            keywordsDisposed[AddinLayout.EditConnection(31755)] = 132;
            keywordsDisposed[AddinLayout.EditConnection(32741)] = 133;
            keywordsDisposed[AddinLayout.EditConnection(31775)] = 134;
            keywordsDisposed[AddinLayout.EditConnection(32326)] = 135;
            keywordsDisposed[AddinLayout.EditConnection(32917)] = 136;
            keywordsDisposed[AddinLayout.EditConnection(32434)] = 137;
            keywordsDisposed[AddinLayout.EditConnection(31855)] = 138;
            keywordsDisposed[AddinLayout.EditConnection(32610)] = 139;
            // This key was already assigned index 13 earlier. This later write replaces it, so
            // lookups of the key give 140 and no key maps to 13 anymore.
            keywordsDisposed[AddinLayout.EditConnection(31129)] = 140;
            keywordsDisposed[AddinLayout.EditConnection(32834)] = 141;
            keywordsDisposed[AddinLayout.EditConnection(32283)] = 142;
            keywordsDisposed[AddinLayout.EditConnection(32760)] = 143;
            keywordsDisposed[AddinLayout.EditConnection(32677)] = 144;
            keywordsDisposed[AddinLayout.EditConnection(32811)] = 145;
            keywordsDisposed[AddinLayout.EditConnection(32890)] = 146;
            keywordsDisposed[AddinLayout.EditConnection(32240)] = 147;
            keywordsDisposed[AddinLayout.EditConnection(32631)] = 148;
            keywordsDisposed[AddinLayout.EditConnection(32022)] = 149;
            keywordsDisposed[AddinLayout.EditConnection(31993)] = 150;
            keywordsDisposed[AddinLayout.EditConnection(32352)] = 151;
            keywordsDisposed[AddinLayout.EditConnection(32587)] = 152;
            keywordsDisposed[AddinLayout.EditConnection(32488)] = 153;
            keywordsDisposed[AddinLayout.EditConnection(32135)] = 154;
            keywordsDisposed[AddinLayout.EditConnection(32707)] = 155;
            keywordsDisposed[AddinLayout.EditConnection(32662)] = 156;
            keywordsDisposed[AddinLayout.EditConnection(32784)] = 157;
            keywordsDisposed[AddinLayout.EditConnection(32204)] = 158;
            keywordsDisposed[AddinLayout.EditConnection(32991)] = 159;
            keywordsDisposed[AddinLayout.EditConnection(32936)] = 160;
            keywordsDisposed[AddinLayout.EditConnection(32949)] = 161;

            // Entries continue without gaps in the index sequence; the blank lines only break the
            // list into runs.
            keywordsDisposed[AddinLayout.EditConnection(33015)] = 162;
            keywordsDisposed[AddinLayout.EditConnection(32972)] = 163;
            keywordsDisposed[AddinLayout.EditConnection(33004)] = 164;
            keywordsDisposed[AddinLayout.EditConnection(32429)] = 165;
            keywordsDisposed[AddinLayout.EditConnection(33028)] = 166;
            keywordsDisposed[AddinLayout.EditConnection(33100)] = 167;
            keywordsDisposed[AddinLayout.EditConnection(33045)] = 168;
            keywordsDisposed[AddinLayout.EditConnection(33058)] = 169;
            keywordsDisposed[AddinLayout.EditConnection(33081)] = 170;
            keywordsDisposed[AddinLayout.EditConnection(33168)] = 171;
            keywordsDisposed[AddinLayout.EditConnection(33113)] = 172;
            keywordsDisposed[AddinLayout.EditConnection(33126)] = 173;
            keywordsDisposed[AddinLayout.EditConnection(33149)] = 174;

            keywordsDisposed[AddinLayout.EditConnection(32655)] = 175;
            keywordsDisposed[AddinLayout.EditConnection(33181)] = 176;
            keywordsDisposed[AddinLayout.EditConnection(33249)] = 177;
            keywordsDisposed[AddinLayout.EditConnection(33194)] = 178;
            keywordsDisposed[AddinLayout.EditConnection(33207)] = 179;
            keywordsDisposed[AddinLayout.EditConnection(33262)] = 180;
            keywordsDisposed[AddinLayout.EditConnection(33230)] = 181;

            keywordsDisposed[AddinLayout.EditConnection(32873)] = 182;
            keywordsDisposed[AddinLayout.EditConnection(32470)] = 183;
            keywordsDisposed[AddinLayout.EditConnection(33343)] = 184;
            keywordsDisposed[AddinLayout.EditConnection(33288)] = 185;
            keywordsDisposed[AddinLayout.EditConnection(33301)] = 186;
            keywordsDisposed[AddinLayout.EditConnection(33324)] = 187;
            keywordsDisposed[AddinLayout.EditConnection(33356)] = 188;

            keywordsDisposed[AddinLayout.EditConnection(32696)] = 189;
            keywordsDisposed[AddinLayout.EditConnection(32566)] = 190;
            keywordsDisposed[AddinLayout.EditConnection(33456)] = 191;
            keywordsDisposed[AddinLayout.EditConnection(33401)] = 192;
            keywordsDisposed[AddinLayout.EditConnection(33414)] = 193;
            keywordsDisposed[AddinLayout.EditConnection(33480)] = 194;
            keywordsDisposed[AddinLayout.EditConnection(33437)] = 195;
            keywordsDisposed[AddinLayout.EditConnection(33469)] = 196;
            keywordsDisposed[AddinLayout.EditConnection(32513)] = 197;
            keywordsDisposed[AddinLayout.EditConnection(33493)] = 198;
            keywordsDisposed[AddinLayout.EditConnection(33565)] = 199;
            keywordsDisposed[AddinLayout.EditConnection(33510)] = 200;
            keywordsDisposed[AddinLayout.EditConnection(33523)] = 201;
            keywordsDisposed[AddinLayout.EditConnection(33546)] = 202;
            keywordsDisposed[AddinLayout.EditConnection(33633)] = 203;
            keywordsDisposed[AddinLayout.EditConnection(33578)] = 204;
            keywordsDisposed[AddinLayout.EditConnection(33591)] = 205;
            keywordsDisposed[AddinLayout.EditConnection(33614)] = 206;
            keywordsDisposed[AddinLayout.EditConnection(32866)] = 207;
            keywordsDisposed[AddinLayout.EditConnection(33646)] = 208;
            keywordsDisposed[AddinLayout.EditConnection(33714)] = 209;
            keywordsDisposed[AddinLayout.EditConnection(33659)] = 210;
            keywordsDisposed[AddinLayout.EditConnection(33672)] = 211;
            keywordsDisposed[AddinLayout.EditConnection(33727)] = 212;
            keywordsDisposed[AddinLayout.EditConnection(33695)] = 213;

            keywordsDisposed[AddinLayout.EditConnection(32728)] = 214;
            keywordsDisposed[AddinLayout.EditConnection(32548)] = 215;
            keywordsDisposed[AddinLayout.EditConnection(33808)] = 216;
            keywordsDisposed[AddinLayout.EditConnection(33753)] = 217;
            keywordsDisposed[AddinLayout.EditConnection(33766)] = 218;
            keywordsDisposed[AddinLayout.EditConnection(33789)] = 219;
            keywordsDisposed[AddinLayout.EditConnection(33821)] = 220;

            // These are the highest indices. At most 223 can be returned, so a paired table of 224
            // entries covers every lookup through this dictionary.
            keywordsDisposed[AddinLayout.EditConnection(32773)] = 221;
            keywordsDisposed[AddinLayout.EditConnection(33834)] = 222;
            keywordsDisposed[AddinLayout.EditConnection(32855)] = 223;
        }
    }
}
