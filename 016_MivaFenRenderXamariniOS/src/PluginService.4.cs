/*
 * Resolves a font name to one of several built-in sets of per-name data and answers code, name,
 * width and byte-data lookups against the chosen set. The data lives in static triples: a
 * name-to-index dictionary, an int array and a byte-array table, where the index a dictionary
 * gives for a name picks the matching entry in the other two. SplitClient and DisableServer both
 * canonicalize the requested name through RebuildConnection, which searches the alias rows in
 * lastReason, and then pick a triple by comparing the result against fixed names. SplitClient
 * keeps its chosen dictionary and byte table on the instance for BuildToolbox, while DisableServer
 * reads the int array straight into a new code table. SplitClient must run before BuildToolbox or
 * RegisterTreeNode give results, because it is what sets timerToken, activeNode and valuesHandle.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

using pdfFontEncoding = MivaFen.Core.Encodings.PdfFontEncoding;
using glyphDefinition = MivaFen.Rendering.Core.Fonts.GlyphDefinition;
using boundingBox = MivaFen.Rendering.Core.BoundingBox;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Class PluginService.
	/// Implements the <see cref="DirectoryResolver" />
	/// </summary>
	/// <seealso cref="DirectoryResolver" />
	internal class PluginService : DirectoryResolver
	{
        /// <summary>
        /// The version count
        /// </summary>
        private static Dictionary<string, int> versionCount;
        /// <summary>
        /// The next node
        /// </summary>
        private static int[] nextNode;
        /// <summary>
        /// The generator position
        /// </summary>
        private static byte[][] generatorPosition;
        /// <summary>
        /// The output map
        /// </summary>
        private static Dictionary<string, int> outputMap;
        /// <summary>
        /// The user data collection
        /// </summary>
        private static int[] userDataCollection;
        /// <summary>
        /// The current path
        /// </summary>
        private static byte[][] currentPath;
        /// <summary>
        /// The variable header
        /// </summary>
        private static Dictionary<string, int> variableHeader;
        /// <summary>
        /// The next data
        /// </summary>
        private static int[] nextData;
        /// <summary>
        /// The variable length
        /// </summary>
        private static byte[][] variableLength;
        /// <summary>
        /// The caption identifier
        /// </summary>
        private static Dictionary<string, int> captionID;
        /// <summary>
        /// The property storage position
        /// </summary>
        private static int[] propStorePosition;
        /// <summary>
        /// The next name
        /// </summary>
        private static byte[][] nextName;
        /// <summary>
        /// The last reason
        /// </summary>
        private static string[][] lastReason;
        /// <summary>
        /// The timer token
        /// </summary>
        private Dictionary<string, int> timerToken;
        /// <summary>
        /// The active node
        /// </summary>
        private byte[][] activeNode;
        /// <summary>
        /// The values handle
        /// </summary>
        private OtfEncodingRecordTable[] valuesHandle;
        /// <summary>
        /// The address cache
        /// </summary>
        private static Dictionary<string, int> addressCache;
        /// <summary>
        /// The URL collection
        /// </summary>
        private static int[] urlCollection;
        /// <summary>
        /// The previous wrapper
        /// </summary>
        private static byte[][] previousWrapper;
        /// <summary>
        /// The property storage enabled
        /// </summary>
        private static Dictionary<string, int> propStoreEnabled;
        /// <summary>
        /// The current font
        /// </summary>
        private static int[] currentFont;
        /// <summary>
        /// The data disposed
        /// </summary>
        private static byte[][] dataDisposed;
        /// <summary>
        /// The generator available
        /// </summary>
        private static Dictionary<string, int> generatorAvailable;
        /// <summary>
        /// The window position
        /// </summary>
        private static int[] windowPosition;
        /// <summary>
        /// The URL enabled
        /// </summary>
        private static byte[][] urlEnabled;
        /// <summary>
        /// The current version
        /// </summary>
        private static Dictionary<string, int> currentVersion;
        /// <summary>
        /// The color enabled
        /// </summary>
        private static int[] colorEnabled;
        /// <summary>
        /// The timer map
        /// </summary>
        private static byte[][] timerMap;
        /// <summary>
        /// The log header
        /// </summary>
        private static Dictionary<string, int> logHeader;
        /// <summary>
        /// The font position
        /// </summary>
        private static int[] fontPosition;
        /// <summary>
        /// The identifier position
        /// </summary>
        private static byte[][] idPosition;
        /// <summary>
        /// The URL header
        /// </summary>
        private static Dictionary<string, int> urlHeader;
        /// <summary>
        /// The manager list
        /// </summary>
        private static int[] managerList;
        /// <summary>
        /// The URI count
        /// </summary>
        private static byte[][] uriCount;
        /// <summary>
        /// The filter map
        /// </summary>
        private static Dictionary<string, int> filterMap;
        /// <summary>
        /// The root output
        /// </summary>
        private static int[] rootOutput;
        /// <summary>
        /// The root path
        /// </summary>
        private static byte[][] rootPath;
        /// <summary>
        /// The font instance
        /// </summary>
        private static Dictionary<string, int> fontInstance;
        /// <summary>
        /// The values list
        /// </summary>
        private static int[] valuesList;
        /// <summary>
        /// The line available
        /// </summary>
        private static byte[][] lineAvailable;
        /// <summary>
        /// The caption count
        /// </summary>
        private static Dictionary<string, int> captionCount;
        /// <summary>
        /// The next reason
        /// </summary>
        private static int[] nextReason;
        /// <summary>
        /// The first values
        /// </summary>
        private static byte[][] firstValues;
        /// <summary>
        /// The names cache
        /// </summary>
        private static Dictionary<string, int> namesCache;
        /// <summary>
        /// The property storage token
        /// </summary>
        private static int[] propStoreToken;
        /// <summary>
        /// The previous session
        /// </summary>
        private static byte[][] previousSession;
        /// <summary>
        /// Builds the queue.
        /// </summary>
        private static void BuildQueue()
		{
			// Creates a new dictionary, replacing any earlier captionID, and gives each key from
			// DiskCollection.ToggleOptions an index that counts up from 0. SplitClient pairs this
			// dictionary with nextName and DisableServer pairs it with propStorePosition, so each
			// index points at the same position in those arrays.
			captionID = new Dictionary<string, int>();
            // The argument to ToggleOptions only chooses the key string. The number on the right
            // is the index stored for that key, and later code uses that index, not the argument,
            // to reach the paired arrays.
            captionID[DiskCollection.ToggleOptions(30750)] = 0;
            captionID[DiskCollection.ToggleOptions(30761)] = 1;
            captionID[DiskCollection.ToggleOptions(30774)] = 2;
            captionID[DiskCollection.ToggleOptions(30791)] = 3;
            captionID[DiskCollection.ToggleOptions(30812)] = 4;
            captionID[DiskCollection.ToggleOptions(30825)] = 5;
            captionID[DiskCollection.ToggleOptions(30840)] = 6;
            captionID[DiskCollection.ToggleOptions(31614)] = 7;
            captionID[DiskCollection.ToggleOptions(30880)] = 8;
            captionID[DiskCollection.ToggleOptions(30899)] = 9;
            captionID[DiskCollection.ToggleOptions(30920)] = 10;
            captionID[DiskCollection.ToggleOptions(30937)] = 11;
            captionID[DiskCollection.ToggleOptions(30946)] = 12;
            captionID[DiskCollection.ToggleOptions(30957)] = 13;
            captionID[DiskCollection.ToggleOptions(30970)] = 14;
            captionID[DiskCollection.ToggleOptions(30983)] = 15;
            captionID[DiskCollection.ToggleOptions(30994)] = 16;
            captionID[DiskCollection.ToggleOptions(31003)] = 17;
            captionID[DiskCollection.ToggleOptions(31010)] = 18;
            captionID[DiskCollection.ToggleOptions(31017)] = 19;
            captionID[DiskCollection.ToggleOptions(31028)] = 20;
            captionID[DiskCollection.ToggleOptions(31037)] = 21;
            captionID[DiskCollection.ToggleOptions(31046)] = 22;
            captionID[DiskCollection.ToggleOptions(31053)] = 23;
            captionID[DiskCollection.ToggleOptions(31064)] = 24;
            captionID[DiskCollection.ToggleOptions(31075)] = 25;
            captionID[DiskCollection.ToggleOptions(31084)] = 26;
            captionID[DiskCollection.ToggleOptions(31095)] = 27;
            captionID[DiskCollection.ToggleOptions(31114)] = 28;
            captionID[DiskCollection.ToggleOptions(31123)] = 29;
            captionID[DiskCollection.ToggleOptions(31134)] = 30;
            captionID[DiskCollection.ToggleOptions(31149)] = 31;
            captionID[DiskCollection.ToggleOptions(31166)] = 32;
            captionID[DiskCollection.ToggleOptions(31171)] = 33;
            captionID[DiskCollection.ToggleOptions(31174)] = 34;
            captionID[DiskCollection.ToggleOptions(31177)] = 35;
            captionID[DiskCollection.ToggleOptions(31180)] = 36;
            captionID[DiskCollection.ToggleOptions(31183)] = 37;
            captionID[DiskCollection.ToggleOptions(31186)] = 38;
            captionID[DiskCollection.ToggleOptions(31189)] = 39;
            captionID[DiskCollection.ToggleOptions(166)] = 40;
            captionID[DiskCollection.ToggleOptions(31192)] = 41;
            captionID[DiskCollection.ToggleOptions(31195)] = 42;
            captionID[DiskCollection.ToggleOptions(31198)] = 43;
            captionID[DiskCollection.ToggleOptions(31201)] = 44;
            captionID[DiskCollection.ToggleOptions(31204)] = 45;
            captionID[DiskCollection.ToggleOptions(31207)] = 46;
            captionID[DiskCollection.ToggleOptions(31210)] = 47;
            captionID[DiskCollection.ToggleOptions(31213)] = 48;
            captionID[DiskCollection.ToggleOptions(31216)] = 49;
            captionID[DiskCollection.ToggleOptions(31219)] = 50;
            captionID[DiskCollection.ToggleOptions(31222)] = 51;
            captionID[DiskCollection.ToggleOptions(31225)] = 52;
            captionID[DiskCollection.ToggleOptions(31228)] = 53;
            captionID[DiskCollection.ToggleOptions(163)] = 54;
            captionID[DiskCollection.ToggleOptions(31231)] = 55;
            captionID[DiskCollection.ToggleOptions(30680)] = 56;
            captionID[DiskCollection.ToggleOptions(31234)] = 57;
            captionID[DiskCollection.ToggleOptions(31237)] = 58;
            captionID[DiskCollection.ToggleOptions(31240)] = 59;
            captionID[DiskCollection.ToggleOptions(31263)] = 60;
            captionID[DiskCollection.ToggleOptions(31282)] = 61;
            captionID[DiskCollection.ToggleOptions(31307)] = 62;
            captionID[DiskCollection.ToggleOptions(31330)] = 63;
            captionID[DiskCollection.ToggleOptions(32036)] = 64;
            captionID[DiskCollection.ToggleOptions(31370)] = 65;
            captionID[DiskCollection.ToggleOptions(31373)] = 66;
            captionID[DiskCollection.ToggleOptions(30689)] = 67;
            captionID[DiskCollection.ToggleOptions(31376)] = 68;
            captionID[DiskCollection.ToggleOptions(31379)] = 69;
            captionID[DiskCollection.ToggleOptions(31382)] = 70;
            captionID[DiskCollection.ToggleOptions(31385)] = 71;
            captionID[DiskCollection.ToggleOptions(30698)] = 72;
            captionID[DiskCollection.ToggleOptions(31388)] = 73;
            captionID[DiskCollection.ToggleOptions(31391)] = 74;
            captionID[DiskCollection.ToggleOptions(31394)] = 75;
            captionID[DiskCollection.ToggleOptions(30686)] = 76;
            captionID[DiskCollection.ToggleOptions(30683)] = 77;
            captionID[DiskCollection.ToggleOptions(31397)] = 78;
            captionID[DiskCollection.ToggleOptions(31400)] = 79;
            captionID[DiskCollection.ToggleOptions(31403)] = 80;
            captionID[DiskCollection.ToggleOptions(31406)] = 81;
            captionID[DiskCollection.ToggleOptions(31409)] = 82;
            captionID[DiskCollection.ToggleOptions(31412)] = 83;
            captionID[DiskCollection.ToggleOptions(31415)] = 84;
            captionID[DiskCollection.ToggleOptions(31418)] = 85;
            captionID[DiskCollection.ToggleOptions(30692)] = 86;
            captionID[DiskCollection.ToggleOptions(31421)] = 87;
            captionID[DiskCollection.ToggleOptions(31424)] = 88;
            captionID[DiskCollection.ToggleOptions(30695)] = 89;
            captionID[DiskCollection.ToggleOptions(31427)] = 90;
            captionID[DiskCollection.ToggleOptions(31430)] = 91;
            captionID[DiskCollection.ToggleOptions(31449)] = 92;
            captionID[DiskCollection.ToggleOptions(31456)] = 93;
            captionID[DiskCollection.ToggleOptions(31477)] = 94;
            captionID[DiskCollection.ToggleOptions(31848)] = 95;
            captionID[DiskCollection.ToggleOptions(37822)] = 96;
            captionID[DiskCollection.ToggleOptions(31848)] = 97;
            captionID[DiskCollection.ToggleOptions(31861)] = 98;
            captionID[DiskCollection.ToggleOptions(31569)] = 99;
            captionID[DiskCollection.ToggleOptions(31890)] = 100;
            captionID[DiskCollection.ToggleOptions(31971)] = 101;
            captionID[DiskCollection.ToggleOptions(31768)] = 102;
            captionID[DiskCollection.ToggleOptions(31781)] = 103;
            captionID[DiskCollection.ToggleOptions(32058)] = 104;
            captionID[DiskCollection.ToggleOptions(31988)] = 105;
            captionID[DiskCollection.ToggleOptions(33082)] = 106;
            captionID[DiskCollection.ToggleOptions(31689)] = 107;
            captionID[DiskCollection.ToggleOptions(32290)] = 108;
            captionID[DiskCollection.ToggleOptions(31848)] = 109;
            captionID[DiskCollection.ToggleOptions(33195)] = 110;
            captionID[DiskCollection.ToggleOptions(31848)] = 111;
            captionID[DiskCollection.ToggleOptions(31848)] = 112;
            captionID[DiskCollection.ToggleOptions(31351)] = 113;
            captionID[DiskCollection.ToggleOptions(30859)] = 114;
            captionID[DiskCollection.ToggleOptions(31637)] = 115;
            captionID[DiskCollection.ToggleOptions(31915)] = 116;
            captionID[DiskCollection.ToggleOptions(31848)] = 117;
            captionID[DiskCollection.ToggleOptions(31755)] = 118;
            captionID[DiskCollection.ToggleOptions(32223)] = 119;
            captionID[DiskCollection.ToggleOptions(32079)] = 120;
            captionID[DiskCollection.ToggleOptions(32443)] = 121;
            captionID[DiskCollection.ToggleOptions(33547)] = 122;
            captionID[DiskCollection.ToggleOptions(31716)] = 123;
            captionID[DiskCollection.ToggleOptions(32368)] = 124;
            captionID[DiskCollection.ToggleOptions(31848)] = 125;
            captionID[DiskCollection.ToggleOptions(33660)] = 126;
            captionID[DiskCollection.ToggleOptions(33176)] = 127;
            captionID[DiskCollection.ToggleOptions(31498)] = 128;
            captionID[DiskCollection.ToggleOptions(31519)] = 129;
            captionID[DiskCollection.ToggleOptions(31528)] = 130;
            captionID[DiskCollection.ToggleOptions(31597)] = 131;
            captionID[DiskCollection.ToggleOptions(31562)] = 132;
            captionID[DiskCollection.ToggleOptions(32548)] = 133;
            captionID[DiskCollection.ToggleOptions(31582)] = 134;
            captionID[DiskCollection.ToggleOptions(32133)] = 135;
            captionID[DiskCollection.ToggleOptions(32724)] = 136;
            captionID[DiskCollection.ToggleOptions(32241)] = 137;
            captionID[DiskCollection.ToggleOptions(31662)] = 138;
            captionID[DiskCollection.ToggleOptions(32417)] = 139;
            captionID[DiskCollection.ToggleOptions(30957)] = 140;
            captionID[DiskCollection.ToggleOptions(32641)] = 141;
            captionID[DiskCollection.ToggleOptions(32090)] = 142;
            captionID[DiskCollection.ToggleOptions(32567)] = 143;
            captionID[DiskCollection.ToggleOptions(32484)] = 144;
            captionID[DiskCollection.ToggleOptions(32618)] = 145;
            captionID[DiskCollection.ToggleOptions(32697)] = 146;
            captionID[DiskCollection.ToggleOptions(32047)] = 147;
            captionID[DiskCollection.ToggleOptions(32438)] = 148;
            captionID[DiskCollection.ToggleOptions(31829)] = 149;
            captionID[DiskCollection.ToggleOptions(31800)] = 150;
            captionID[DiskCollection.ToggleOptions(32159)] = 151;
            captionID[DiskCollection.ToggleOptions(32394)] = 152;
            captionID[DiskCollection.ToggleOptions(32295)] = 153;
            captionID[DiskCollection.ToggleOptions(31942)] = 154;
            captionID[DiskCollection.ToggleOptions(32514)] = 155;
            captionID[DiskCollection.ToggleOptions(32469)] = 156;
            captionID[DiskCollection.ToggleOptions(32591)] = 157;
            captionID[DiskCollection.ToggleOptions(32011)] = 158;
            captionID[DiskCollection.ToggleOptions(32798)] = 159;
            captionID[DiskCollection.ToggleOptions(32743)] = 160;
            captionID[DiskCollection.ToggleOptions(32756)] = 161;
            captionID[DiskCollection.ToggleOptions(32822)] = 162;
            captionID[DiskCollection.ToggleOptions(32779)] = 163;
            captionID[DiskCollection.ToggleOptions(32811)] = 164;
            captionID[DiskCollection.ToggleOptions(32236)] = 165;
            captionID[DiskCollection.ToggleOptions(32835)] = 166;
            captionID[DiskCollection.ToggleOptions(32907)] = 167;
            captionID[DiskCollection.ToggleOptions(32852)] = 168;
            captionID[DiskCollection.ToggleOptions(32865)] = 169;
            captionID[DiskCollection.ToggleOptions(32888)] = 170;
            captionID[DiskCollection.ToggleOptions(32975)] = 171;
            captionID[DiskCollection.ToggleOptions(32920)] = 172;
            captionID[DiskCollection.ToggleOptions(32933)] = 173;
            captionID[DiskCollection.ToggleOptions(32956)] = 174;
            captionID[DiskCollection.ToggleOptions(32462)] = 175;
            captionID[DiskCollection.ToggleOptions(32988)] = 176;
            captionID[DiskCollection.ToggleOptions(33056)] = 177;
            captionID[DiskCollection.ToggleOptions(33001)] = 178;
            captionID[DiskCollection.ToggleOptions(33014)] = 179;
            captionID[DiskCollection.ToggleOptions(33069)] = 180;
            captionID[DiskCollection.ToggleOptions(33037)] = 181;
            captionID[DiskCollection.ToggleOptions(32680)] = 182;
            captionID[DiskCollection.ToggleOptions(32277)] = 183;
            captionID[DiskCollection.ToggleOptions(33150)] = 184;
            captionID[DiskCollection.ToggleOptions(33095)] = 185;
            captionID[DiskCollection.ToggleOptions(33108)] = 186;
            captionID[DiskCollection.ToggleOptions(33131)] = 187;
            captionID[DiskCollection.ToggleOptions(33163)] = 188;
            captionID[DiskCollection.ToggleOptions(32503)] = 189;
            captionID[DiskCollection.ToggleOptions(32373)] = 190;
            captionID[DiskCollection.ToggleOptions(33263)] = 191;
            captionID[DiskCollection.ToggleOptions(33208)] = 192;
            captionID[DiskCollection.ToggleOptions(33221)] = 193;
            captionID[DiskCollection.ToggleOptions(33287)] = 194;
            captionID[DiskCollection.ToggleOptions(33244)] = 195;
            captionID[DiskCollection.ToggleOptions(33276)] = 196;
            captionID[DiskCollection.ToggleOptions(32320)] = 197;
            captionID[DiskCollection.ToggleOptions(33300)] = 198;
            captionID[DiskCollection.ToggleOptions(33372)] = 199;
            captionID[DiskCollection.ToggleOptions(33317)] = 200;
            captionID[DiskCollection.ToggleOptions(33330)] = 201;
            captionID[DiskCollection.ToggleOptions(33353)] = 202;
            captionID[DiskCollection.ToggleOptions(33440)] = 203;
            captionID[DiskCollection.ToggleOptions(33385)] = 204;
            captionID[DiskCollection.ToggleOptions(33398)] = 205;
            captionID[DiskCollection.ToggleOptions(33421)] = 206;
            captionID[DiskCollection.ToggleOptions(32673)] = 207;
            captionID[DiskCollection.ToggleOptions(33453)] = 208;
            captionID[DiskCollection.ToggleOptions(33521)] = 209;
            captionID[DiskCollection.ToggleOptions(33466)] = 210;
            captionID[DiskCollection.ToggleOptions(33479)] = 211;
            captionID[DiskCollection.ToggleOptions(33534)] = 212;
            captionID[DiskCollection.ToggleOptions(33502)] = 213;
            captionID[DiskCollection.ToggleOptions(32535)] = 214;
            captionID[DiskCollection.ToggleOptions(32355)] = 215;
            captionID[DiskCollection.ToggleOptions(33615)] = 216;
            captionID[DiskCollection.ToggleOptions(33560)] = 217;
            captionID[DiskCollection.ToggleOptions(33573)] = 218;
            captionID[DiskCollection.ToggleOptions(33596)] = 219;
            captionID[DiskCollection.ToggleOptions(33628)] = 220;
            captionID[DiskCollection.ToggleOptions(32580)] = 221;
            // The highest index stored is 222, so propStorePosition and nextName need at least 223
            // entries for every lookup through captionID to stay in range.
            captionID[DiskCollection.ToggleOptions(33641)] = 222;
		}

        /// <summary>
        /// Gets the register tree node.
        /// </summary>
        /// <value>The encoding table.</value>
        internal override OtfEncodingRecordTable[] RegisterTreeNode
        {
            get
            {
                // Holds null until SplitClient has run, because only SplitClient assigns
                // valuesHandle. After that it is a one-element array holding the Unicode encoding
                // record built there.
                return valuesHandle;
            }
        }

        /// <summary>
        /// Starts the provider.
        /// </summary>
        /// <param name="valueID">The value identifier.</param>
        internal void SplitClient(string valueID)
		{
            // The first character is dropped in every case, whereas ClearVector drops it only when
            // it matches a prefix. RebuildConnection then maps an alias to the first name of its
            // group, or to the ToggleOptions(42148) name when no group contains it, so an unknown
            // font matches the first test below.
            valueID = RebuildConnection(valueID.Substring(1));
            // Each branch pairs a name-to-index dictionary with the byte-array table that shares
            // its indices, and BuildToolbox reads through both, so the two must stay matched. For
            // example, a name resolving to the 42353 string selects captionID and nextName, so a
            // name with index 7 reads nextName[7]. A canonical name that matches no branch leaves
            // timerToken and activeNode as they were.
            if (valueID == DiskCollection.ToggleOptions(42148))
            {
                timerToken = addressCache;
                activeNode = previousWrapper;
            }
            else if (valueID == DiskCollection.ToggleOptions(42167))
            {
                timerToken = propStoreEnabled;
                activeNode = dataDisposed;
            }
            else if (valueID == DiskCollection.ToggleOptions(42196))
            {
                timerToken = generatorAvailable;
                activeNode = urlEnabled;
            }
            else if (valueID == DiskCollection.ToggleOptions(42239))
            {
                timerToken = currentVersion;
                activeNode = timerMap;
            }
            else if (valueID == DiskCollection.ToggleOptions(42274))
            {
                timerToken = versionCount;
                activeNode = generatorPosition;
            }
            else if (valueID == DiskCollection.ToggleOptions(42289))
            {
                timerToken = outputMap;
                activeNode = currentPath;
            }
            else if (valueID == DiskCollection.ToggleOptions(42314))
            {
                timerToken = variableHeader;
                activeNode = variableLength;
            }
            else if (valueID == DiskCollection.ToggleOptions(42353))
            {
                // BuildQueue fills captionID with indices 0 to 222, so with this pair BuildToolbox
                // reads nextName only at those positions.
                timerToken = captionID;
                activeNode = nextName;
            }
            else if (valueID == DiskCollection.ToggleOptions(42384))
            {
                timerToken = urlHeader;
                activeNode = uriCount;
            }
            else if (valueID == DiskCollection.ToggleOptions(42407))
            {
                timerToken = filterMap;
                activeNode = rootPath;
            }
            else if (valueID == DiskCollection.ToggleOptions(42428))
            {
                timerToken = fontInstance;
                activeNode = lineAvailable;
            }
            else if (valueID == DiskCollection.ToggleOptions(42461))
            {
                timerToken = captionCount;
                activeNode = firstValues;
            }
            else if (valueID == DiskCollection.ToggleOptions(41909))
            {
                timerToken = logHeader;
                activeNode = idPosition;
                // Only the last two branches also set CheckMethod to 4 and store the matched name
                // itself in FindPage. Every other branch leaves those inherited members unchanged.
                CheckMethod = 4;
                FindPage = DiskCollection.ToggleOptions(41909);
            }
            else if (valueID == DiskCollection.ToggleOptions(41922))
            {
                timerToken = namesCache;
                activeNode = previousSession;
                CheckMethod = 4;
                FindPage = DiskCollection.ToggleOptions(41922);
            }
			// These steps run after the branch choice on every call: the bounding box is set to
			// the unit square from (0,0) to (1,1), and a new one-record encoding array replaces
			// any earlier valuesHandle.
			logSet = new boundingBox(0, 0, 1, 1);
			valuesHandle = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable ert = new OtfEncodingRecordTable();
			// Platform 3 with encoding 1 is the Windows Unicode BMP pairing in the OpenType cmap
			// scheme, which fits the Unicode encoding assigned on the next line.
			ert.PlatformID = 3;
			ert.EncodingID = 1;
			ert.Encoding = pdfFontEncoding.Unicode;
			valuesHandle[0] = ert;
			// valuesHandle[0] and valuesDisposed refer to the same record object, so a change made
			// through either one shows in both.
			valuesDisposed = ert;
		}
        /// <summary>
        /// Convert special character to their ISO 32000 glyph id.
        /// </summary>
        /// <param name="valueID">Character to convert.</param>
        /// <returns>corresponding glyph id..</returns>
        internal override int SaveAspect(int valueID)
		{
			// Maps six code points to single-byte codes and passes every other value through. The
			// six are the en and em dashes and the curly single and double quotation marks. For
			// example, 8211 becomes 150, 8217 becomes 146 and 8220 becomes 147, while 65 comes
			// back as 65.
			switch (valueID)
			{
				case 8211:
					valueID = 150;
					break;
				case 8212:
					valueID = 151;
					break;
				case 8216:
					valueID = 145;
					break;
				case 8217:
					valueID = 146;
					break;
				case 8220:
					valueID = 147;
					break;
				case 8221:
					valueID = 148;
					break;
			}

			// A value that matched no case arrives here unchanged, and that includes negative
			// values and values above the six listed.
			return valueID;
		}
        /// <summary>
        /// Provides the glyph for the specified code.
        /// </summary>
        /// <param name="valueID">The code.</param>
        /// <param name="nodeInitialized">The width.</param>
        /// <returns></returns>
        protected override glyphDefinition AttachTeltanex(int valueID, double nodeInitialized)
		{
            // Each call builds a new ViewList around this instance and returns whatever glyph
            // definition its ToggleOptions produces for the code.
            ViewList viewList = new ViewList(this);
			return viewList.ToggleOptions(valueID);
		}
        /// <summary>
        /// Gets the value associated with the specified code.
        /// </summary>
        /// <param name="valueID">The value identifier.</param>
        /// <returns>System.Byte[].</returns>
        internal byte[] BuildToolbox(int valueID)
		{
			// Returns null when the code is 256 or more, when logLength has no name at that code,
			// or when the selected dictionary does not hold that name. Otherwise it returns the
			// byte array at the name's index in activeNode.
			byte[] val = null;

            if(valueID < 256)
            {
                string name = null;
                name = logLength[valueID];
                if(name != null)
                {
                    int index = 0;
                    // SplitClient sets timerToken and activeNode together and must run first;
                    // before that, timerToken is null and this call throws. For example, if
                    // logLength[65] is a name mapped to index 34, the result is activeNode[34].
                    if(timerToken.TryGetValue(name, out index))
                    {
                        // The result is the table's own element, not a copy, so a caller that
                        // writes into it changes the shared static data for every instance.
                        val = activeNode[index];
                    }
                }
            }

			// val stays null on every path that fails one of the three checks, so callers must
			// handle a null result.
			return val;
        }
        /// <summary>
        /// Gets the code of specified character name.
        /// </summary>
        /// <param name="valueID">Name of the character.</param>
        /// <returns>Code of the character.</returns>
        internal override int ProcessMemory(string valueID)
		{
			// A linear search of logLength for the first exact match. It returns 0 both for a name
			// found at index 0 and for a name that is not found.
			int code = 0;
			for (int i = 0; i < logLength.Length; i++)
			{
				// String equality here is ordinal and case-sensitive, and a null argument matches
				// the first null entry in logLength.
				if (logLength[i] == valueID)
				{
					code = i;
					break;
				}
			}

			// The first match wins, so a name stored at two codes always resolves to the lower
			// code.
			return code;
		}

        /// <summary>
        /// Rebuilds the character to code table.
        /// </summary>
        /// <param name="valueID">The value identifier.</param>
        /// <param name="logLength">The character names.</param>
        /// <returns>System.Int32[].</returns>
        internal static int[] DisableServer(string valueID, string[] logLength)
		{
            // widths and charNameToCodeTable start on the same pair the first branch picks, so a
            // name that matches no branch still reads urlCollection through addressCache.
            int[] widths = urlCollection;
			int[] charCodeToCodeTable = null;
			Dictionary<string, int> charNameToCodeTable = addressCache;
			// The name is cleaned the same way as in SplitClient, so for a given name both methods
			// pick matching triples. The dictionary here is the one SplitClient would choose, and
			// the int array is the third member of that triple.
			valueID = RebuildConnection(valueID.Substring(1));
			// Each branch pairs a dictionary with the int array that shares its indices, so
			// widths[index] is the value for the name stored at that index.
			if (valueID == DiskCollection.ToggleOptions(42148))
			{
				widths = urlCollection;
				charNameToCodeTable = addressCache;
			}
			else if (valueID == DiskCollection.ToggleOptions(42167))
			{
				widths = currentFont;
				charNameToCodeTable = propStoreEnabled;
			}
			else if (valueID == DiskCollection.ToggleOptions(42196))
			{
				widths = windowPosition;
				charNameToCodeTable = generatorAvailable;
			}
			else if (valueID == DiskCollection.ToggleOptions(42239))
			{
				widths = colorEnabled;
				charNameToCodeTable = currentVersion;
			}
			else if (valueID == DiskCollection.ToggleOptions(42274))
			{
				widths = nextNode;
				charNameToCodeTable = versionCount;
			}
			else if (valueID == DiskCollection.ToggleOptions(42289))
			{
				widths = userDataCollection;
				charNameToCodeTable = outputMap;
			}
			else if (valueID == DiskCollection.ToggleOptions(42314))
			{
				widths = nextData;
				charNameToCodeTable = variableHeader;
			}
			else if (valueID == DiskCollection.ToggleOptions(42353))
			{
				widths = propStorePosition;
				charNameToCodeTable = captionID;
			}
			else if (valueID == DiskCollection.ToggleOptions(42384))
			{
				widths = managerList;
				charNameToCodeTable = urlHeader;
			}
			else if (valueID == DiskCollection.ToggleOptions(42407))
			{
				widths = rootOutput;
				charNameToCodeTable = filterMap;
			}
			else if (valueID == DiskCollection.ToggleOptions(42428))
			{
				widths = valuesList;
				charNameToCodeTable = fontInstance;
			}
			else if (valueID == DiskCollection.ToggleOptions(42461))
			{
				widths = nextReason;
				charNameToCodeTable = captionCount;
			}
			else if (valueID == DiskCollection.ToggleOptions(41909))
			{
				widths = fontPosition;
				charNameToCodeTable = logHeader;
			}
			else if (valueID == DiskCollection.ToggleOptions(41922))
			{
				widths = propStoreToken;
				charNameToCodeTable = namesCache;
			}

			int width = 0;

			// widths is null only when the chosen static array has never been assigned, and then
			// the method returns null instead of a table.
			if (widths != null)
			{
				// The table holds 256 groups of three ints, 768 in all: the code twice and then
				// its width, so code i occupies positions 3i to 3i+2. For example, for i = 65 the
				// slots 195, 196 and 197 hold 65, 65 and the width found for logLength[65].
				charCodeToCodeTable = new int[768];
				// Here logLength is the parameter, not the inherited member, and it must hold at
				// least 256 entries or the loop throws IndexOutOfRangeException.
				for(int i = 0; i < 256; i ++)
				{
					// width is reset on each pass, so a code with no name, or with a name the
					// dictionary lacks, gets 0 rather than the previous code's width.
					width = 0;
					string name = logLength[i];
					if(name != null)
					{
						int index = 0;
						if(charNameToCodeTable.TryGetValue(name, out index))
						{
							width = widths[index];
						}
					}

					charCodeToCodeTable[i * 3] = i;
					charCodeToCodeTable[i * 3 + 1] = i;
					charCodeToCodeTable[i * 3 + 2] = width;
				}
			}

			// Non-null results always have exactly 768 entries, whatever the lengths of the width
			// array and the dictionary.
			return charCodeToCodeTable;
		}

        /// <summary>
        /// Determines whether [is standard font] [the specified base font].
        /// </summary>
        /// <param name="valueID">The value identifier.</param>
        /// <returns><c>true</c> if [is standard font] [the specified base font]; otherwise, <c>false</c>.</returns>
        internal static bool ClearVector(string valueID)
		{
			// Removes a leading prefix only when one is present, then removes every occurrence of
			// the ToggleOptions(30650) string anywhere in the name. Names that differ only by that
			// substring therefore compare equal.
			if(valueID.StartsWith(DiskCollection.ToggleOptions(1)))
			{
				valueID = valueID.Substring(1);
			}
            valueID = valueID.Replace(DiskCollection.ToggleOptions(30650), "");

            // Returns true as soon as any alias row in lastReason contains the cleaned name. The
            // comparison is exact and case-sensitive, and where the name sits within its row does
            // not matter.
            for (int i = 0; i < lastReason.Length; i++)
			{
				if(Array.IndexOf(lastReason[i], valueID) != -1)
				{
					return true;
				}
			}
			
			// A name found in no row returns false, even though RebuildConnection still maps such
			// a name to its default.
			return false;
        }

        /// <summary>
        /// Gets the standard font name that matches the specified font name.
        /// </summary>
        /// <param name="valueID">The identifier.</param>
        /// <returns>System.String.</returns>
        internal static string RebuildConnection(string valueID)
		{
			// Each row of lastReason is a group of names, and its first element is the name
			// returned for the whole group. The input is cleaned of the ToggleOptions(30650)
			// string first, so the match ignores that substring.
			string standardFontEncodingName = valueID;
            valueID = valueID.Replace(DiskCollection.ToggleOptions(30650), "");
            bool found = false;
			// Rows are searched in order and the first row containing the name wins, so a name
			// listed in two rows resolves to the first element of the earlier row.
			for (int i = 0; i < lastReason.Length; i++)
			{
				if (Array.IndexOf(lastReason[i], valueID) != -1)
				{
					standardFontEncodingName = lastReason[i][0];
					found = true;
					break;
				}
			}

            // A name found in no row resolves to the ToggleOptions(42148) name, which is the first
            // value tested in both SplitClient and DisableServer.
            if(!found)
            {
                standardFontEncodingName = DiskCollection.ToggleOptions(42148);
            }

			// Callers compare this result against the fixed names in their branch chains, so it
			// must be one of those names to select anything other than the default pair.
			return standardFontEncodingName;
		}
	}
}
