/*
 * Reads a TrueType font held in a stream into typed table objects, then builds PDF font
 * dictionaries, a width array and a ToUnicode stream from them. DeleteDevice copies the raw bytes
 * of an installed system font through GDI. DisconnectClient then runs the table readers in a fixed
 * order, because later readers depend on earlier results: head supplies UnitsPerEm for the hhea
 * and hmtx scaling, hhea supplies NumberOfHMetrics to size hmtx, and maxp supplies NumGlyphs to
 * size post. Every reader seeks in the shared keywordsCollection stream and decodes big-endian
 * values through versionToken. ListBitmap records the characters in use as a
 * glyph-index-to-character map, which SortMethod and GenerateProject consume. ProcessQueue then
 * wraps the result as a simple TrueType font or a Type0/CID font.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.TrueType;
namespace MivaFen.Win
{
    internal partial class MemoryInfoAddinService {
        /// <summary>
        /// Stream the table readers seek in before decoding. After reading a table whose directory
        /// entry has Tag 0, it is disposed and set to null together with versionToken.
        /// </summary>
        protected Stream keywordsCollection;
        /// <summary>
        /// Reader passed to every big-endian helper below. Its current position decides which bytes
        /// each helper consumes.
        /// </summary>
        protected BinaryReader versionToken;
        /// <summary>
        /// Font name appended after the random prefix in every PDF name. It starts as the
        /// EditPlugin(256152) placeholder, and CloseConfig replaces it with the nameID 6 string
        /// only while it still equals that placeholder.
        /// </summary>
        private string dataHeader;
        /// <summary>
        /// Family name taken from nameID 1, under the same placeholder rule as dataHeader.
        /// </summary>
        private string currentCaption;
        protected OffsetTable namesInstance;
        /// <summary>
        /// Maps glyph index to the character it was reached from. SortMethod turns it into
        /// ToUnicode entries, and it is also handed to OptionsDictionaryAddinService.
        /// </summary>
        private Dictionary<int, char> currentName;
        /// <summary>
        /// Embedding permission flag. GenerateProject passes it into the generator and copies it
        /// back afterwards, so the generator can switch it off.
        /// </summary>
        private bool parentOutput;
        /// <summary>
        /// Table directory keyed by tag. DisconnectClient loads the raw bytes for every entry
        /// listed here.
        /// </summary>
        protected Dictionary<string, DirectoryEntry> variableEnabled;
        protected MaxpTable currentOutput;
        protected HeadTable propStoreInitialized;
        protected OS2Table activeManager;
        /// <summary>
        /// Glyph offsets relative to the glyf table, with NumGlyphs + 1 entries, so glyph g
        /// occupies the bytes from entry g up to entry g + 1.
        /// </summary>
        protected int[] parentCaption;
        /// <summary>
        /// Parsed outlines indexed by glyph id. A slot stays null when the glyph has no outline
        /// bytes.
        /// </summary>
        protected GlyfTable[] containerHandle;
        protected PostTable handlerPosition;
        protected CmapTable activeCaption;
        protected HheaTable timerCount;
        protected HmtxTable lastKeywords;
        /// <summary>
        /// Widths for codes 0 to 255 in 1000-unit glyph space, filled by PublishLine and used as
        /// the Widths array of the simple font.
        /// </summary>
        private double[] pathInitialized;
        /// <summary>
        /// Value of CheckMethod captured from the generator during GenerateProject and exposed
        /// through ReplaceAction.
        /// </summary>
        private TreeNodeLoaderAddinService currentHandler;

        /// <summary>
        /// Standard name table, indexed 0 to 257 by the post table readers in CloneWindow. Version
        /// 1.0 fonts copy its leading entries directly, and versions 2.0 and 2.5 index into it.
        /// </summary>
        internal static string[] uriHeader = {VectorSiteAddinService.EditPlugin(256257), VectorSiteAddinService.EditPlugin(256272), VectorSiteAddinService.EditPlugin(256283),
							  VectorSiteAddinService.EditPlugin(88459), VectorSiteAddinService.EditPlugin(44366), VectorSiteAddinService.EditPlugin(78892), VectorSiteAddinService.EditPlugin(70287), VectorSiteAddinService.EditPlugin(40125),
							  VectorSiteAddinService.EditPlugin(75334), VectorSiteAddinService.EditPlugin(26950), VectorSiteAddinService.EditPlugin(79245), VectorSiteAddinService.EditPlugin(73968), VectorSiteAddinService.EditPlugin(74270), VectorSiteAddinService.EditPlugin(29234),
							  VectorSiteAddinService.EditPlugin(76724), VectorSiteAddinService.EditPlugin(35700), VectorSiteAddinService.EditPlugin(53038), VectorSiteAddinService.EditPlugin(75434), VectorSiteAddinService.EditPlugin(88009), VectorSiteAddinService.EditPlugin(105863),
							  VectorSiteAddinService.EditPlugin(72116), VectorSiteAddinService.EditPlugin(96301), VectorSiteAddinService.EditPlugin(92985), VectorSiteAddinService.EditPlugin(46173), VectorSiteAddinService.EditPlugin(45532), VectorSiteAddinService.EditPlugin(87413),
							  VectorSiteAddinService.EditPlugin(84848), VectorSiteAddinService.EditPlugin(41789), VectorSiteAddinService.EditPlugin(68252), VectorSiteAddinService.EditPlugin(35511), VectorSiteAddinService.EditPlugin(84594), VectorSiteAddinService.EditPlugin(62505),
							  VectorSiteAddinService.EditPlugin(43436), VectorSiteAddinService.EditPlugin(48922), VectorSiteAddinService.EditPlugin(78664), VectorSiteAddinService.EditPlugin(29483), VectorSiteAddinService.EditPlugin(4946), VectorSiteAddinService.EditPlugin(2012),
							  VectorSiteAddinService.EditPlugin(6243), VectorSiteAddinService.EditPlugin(1217), VectorSiteAddinService.EditPlugin(7577), VectorSiteAddinService.EditPlugin(8950), VectorSiteAddinService.EditPlugin(9139), VectorSiteAddinService.EditPlugin(9702),
							  VectorSiteAddinService.EditPlugin(10184), VectorSiteAddinService.EditPlugin(11117), VectorSiteAddinService.EditPlugin(11259), VectorSiteAddinService.EditPlugin(11865), VectorSiteAddinService.EditPlugin(12231), VectorSiteAddinService.EditPlugin(4083),
							  VectorSiteAddinService.EditPlugin(12778), VectorSiteAddinService.EditPlugin(14234), VectorSiteAddinService.EditPlugin(14483), VectorSiteAddinService.EditPlugin(14535), VectorSiteAddinService.EditPlugin(2009), VectorSiteAddinService.EditPlugin(16310),
							  VectorSiteAddinService.EditPlugin(16937), VectorSiteAddinService.EditPlugin(18294), VectorSiteAddinService.EditPlugin(18454), VectorSiteAddinService.EditPlugin(18614), VectorSiteAddinService.EditPlugin(18734), VectorSiteAddinService.EditPlugin(19307), VectorSiteAddinService.EditPlugin(32511),
							  VectorSiteAddinService.EditPlugin(29959), VectorSiteAddinService.EditPlugin(32656), VectorSiteAddinService.EditPlugin(28963), VectorSiteAddinService.EditPlugin(256316), VectorSiteAddinService.EditPlugin(48752), VectorSiteAddinService.EditPlugin(4943), VectorSiteAddinService.EditPlugin(29937),
							  VectorSiteAddinService.EditPlugin(33257), VectorSiteAddinService.EditPlugin(37424), VectorSiteAddinService.EditPlugin(40900), VectorSiteAddinService.EditPlugin(2006), VectorSiteAddinService.EditPlugin(1479), VectorSiteAddinService.EditPlugin(49382), VectorSiteAddinService.EditPlugin(53182), VectorSiteAddinService.EditPlugin(57562), VectorSiteAddinService.EditPlugin(1487),
							  VectorSiteAddinService.EditPlugin(61133), VectorSiteAddinService.EditPlugin(63622), VectorSiteAddinService.EditPlugin(67087), VectorSiteAddinService.EditPlugin(70659), VectorSiteAddinService.EditPlugin(73578), VectorSiteAddinService.EditPlugin(77664), VectorSiteAddinService.EditPlugin(79309), VectorSiteAddinService.EditPlugin(82838), VectorSiteAddinService.EditPlugin(90061), VectorSiteAddinService.EditPlugin(4940), VectorSiteAddinService.EditPlugin(98988),
							  VectorSiteAddinService.EditPlugin(100165), VectorSiteAddinService.EditPlugin(102302), VectorSiteAddinService.EditPlugin(102479), VectorSiteAddinService.EditPlugin(105136), VectorSiteAddinService.EditPlugin(32115), VectorSiteAddinService.EditPlugin(30129), VectorSiteAddinService.EditPlugin(32306), VectorSiteAddinService.EditPlugin(29027),
							  VectorSiteAddinService.EditPlugin(5541), VectorSiteAddinService.EditPlugin(5887), VectorSiteAddinService.EditPlugin(6325), VectorSiteAddinService.EditPlugin(7580), VectorSiteAddinService.EditPlugin(12737), VectorSiteAddinService.EditPlugin(13277), VectorSiteAddinService.EditPlugin(17163), VectorSiteAddinService.EditPlugin(19821), VectorSiteAddinService.EditPlugin(25633),
							  VectorSiteAddinService.EditPlugin(20373), VectorSiteAddinService.EditPlugin(20792), VectorSiteAddinService.EditPlugin(29488), VectorSiteAddinService.EditPlugin(27824), VectorSiteAddinService.EditPlugin(33669), VectorSiteAddinService.EditPlugin(40903), VectorSiteAddinService.EditPlugin(41654), VectorSiteAddinService.EditPlugin(41229), VectorSiteAddinService.EditPlugin(41513), VectorSiteAddinService.EditPlugin(53185), VectorSiteAddinService.EditPlugin(55953),
							  VectorSiteAddinService.EditPlugin(53296), VectorSiteAddinService.EditPlugin(55636), VectorSiteAddinService.EditPlugin(70090), VectorSiteAddinService.EditPlugin(70662), VectorSiteAddinService.EditPlugin(71403), VectorSiteAddinService.EditPlugin(71006), VectorSiteAddinService.EditPlugin(71276), VectorSiteAddinService.EditPlugin(73212), VectorSiteAddinService.EditPlugin(96923), VectorSiteAddinService.EditPlugin(97387), VectorSiteAddinService.EditPlugin(97022),
							  VectorSiteAddinService.EditPlugin(97167), VectorSiteAddinService.EditPlugin(37630), VectorSiteAddinService.EditPlugin(39186), VectorSiteAddinService.EditPlugin(33845), VectorSiteAddinService.EditPlugin(89563), VectorSiteAddinService.EditPlugin(84146), VectorSiteAddinService.EditPlugin(33171), VectorSiteAddinService.EditPlugin(73932), VectorSiteAddinService.EditPlugin(47554),
							  VectorSiteAddinService.EditPlugin(80036), VectorSiteAddinService.EditPlugin(36822), VectorSiteAddinService.EditPlugin(95094), VectorSiteAddinService.EditPlugin(20575), VectorSiteAddinService.EditPlugin(39644), VectorSiteAddinService.EditPlugin(69726), VectorSiteAddinService.EditPlugin(4949), VectorSiteAddinService.EditPlugin(14028), VectorSiteAddinService.EditPlugin(56609), VectorSiteAddinService.EditPlugin(76779),
							  VectorSiteAddinService.EditPlugin(62514), VectorSiteAddinService.EditPlugin(48937), VectorSiteAddinService.EditPlugin(103526), VectorSiteAddinService.EditPlugin(66531), VectorSiteAddinService.EditPlugin(74592), VectorSiteAddinService.EditPlugin(89906), VectorSiteAddinService.EditPlugin(77310), VectorSiteAddinService.EditPlugin(76205), VectorSiteAddinService.EditPlugin(56649), VectorSiteAddinService.EditPlugin(72877), VectorSiteAddinService.EditPlugin(72900),
							  VectorSiteAddinService.EditPlugin(13743), VectorSiteAddinService.EditPlugin(20917), VectorSiteAddinService.EditPlugin(73006), VectorSiteAddinService.EditPlugin(78743), VectorSiteAddinService.EditPlugin(44427), VectorSiteAddinService.EditPlugin(63162), VectorSiteAddinService.EditPlugin(79378), VectorSiteAddinService.EditPlugin(46050), VectorSiteAddinService.EditPlugin(27643),
							  VectorSiteAddinService.EditPlugin(7167), VectorSiteAddinService.EditPlugin(49207), VectorSiteAddinService.EditPlugin(49234), VectorSiteAddinService.EditPlugin(42735), VectorSiteAddinService.EditPlugin(69177), VectorSiteAddinService.EditPlugin(5695), VectorSiteAddinService.EditPlugin(5974), VectorSiteAddinService.EditPlugin(14146), VectorSiteAddinService.EditPlugin(12781), VectorSiteAddinService.EditPlugin(71349),
							  VectorSiteAddinService.EditPlugin(43034), VectorSiteAddinService.EditPlugin(42871), VectorSiteAddinService.EditPlugin(78934), VectorSiteAddinService.EditPlugin(79064), VectorSiteAddinService.EditPlugin(79091), VectorSiteAddinService.EditPlugin(79172), VectorSiteAddinService.EditPlugin(39859), VectorSiteAddinService.EditPlugin(63354), VectorSiteAddinService.EditPlugin(102906), VectorSiteAddinService.EditPlugin(18834),
							  VectorSiteAddinService.EditPlugin(46837), VectorSiteAddinService.EditPlugin(37343), VectorSiteAddinService.EditPlugin(49263), VectorSiteAddinService.EditPlugin(49290), VectorSiteAddinService.EditPlugin(45010), VectorSiteAddinService.EditPlugin(46045), VectorSiteAddinService.EditPlugin(37643), VectorSiteAddinService.EditPlugin(75476), VectorSiteAddinService.EditPlugin(79216), VectorSiteAddinService.EditPlugin(78909),
							  VectorSiteAddinService.EditPlugin(75714), VectorSiteAddinService.EditPlugin(5236), VectorSiteAddinService.EditPlugin(7707), VectorSiteAddinService.EditPlugin(5001), VectorSiteAddinService.EditPlugin(8013), VectorSiteAddinService.EditPlugin(8131), VectorSiteAddinService.EditPlugin(10234), VectorSiteAddinService.EditPlugin(10311), VectorSiteAddinService.EditPlugin(10405), VectorSiteAddinService.EditPlugin(10635),
							  VectorSiteAddinService.EditPlugin(12801), VectorSiteAddinService.EditPlugin(12985), VectorSiteAddinService.EditPlugin(27611), VectorSiteAddinService.EditPlugin(13402), VectorSiteAddinService.EditPlugin(16940), VectorSiteAddinService.EditPlugin(17017), VectorSiteAddinService.EditPlugin(17412), VectorSiteAddinService.EditPlugin(40424), VectorSiteAddinService.EditPlugin(35148), VectorSiteAddinService.EditPlugin(93922),
							  VectorSiteAddinService.EditPlugin(63644), VectorSiteAddinService.EditPlugin(32811), VectorSiteAddinService.EditPlugin(40309), VectorSiteAddinService.EditPlugin(81431), VectorSiteAddinService.EditPlugin(33809), VectorSiteAddinService.EditPlugin(52977), VectorSiteAddinService.EditPlugin(71371), VectorSiteAddinService.EditPlugin(33553), VectorSiteAddinService.EditPlugin(12182),
							  VectorSiteAddinService.EditPlugin(63382), VectorSiteAddinService.EditPlugin(15701), VectorSiteAddinService.EditPlugin(83766), VectorSiteAddinService.EditPlugin(19344), VectorSiteAddinService.EditPlugin(105613), VectorSiteAddinService.EditPlugin(33061), VectorSiteAddinService.EditPlugin(8834), VectorSiteAddinService.EditPlugin(44037), VectorSiteAddinService.EditPlugin(18737), VectorSiteAddinService.EditPlugin(102524),
							  VectorSiteAddinService.EditPlugin(16598), VectorSiteAddinService.EditPlugin(92741), VectorSiteAddinService.EditPlugin(65952), VectorSiteAddinService.EditPlugin(66748), VectorSiteAddinService.EditPlugin(72670), VectorSiteAddinService.EditPlugin(96866), VectorSiteAddinService.EditPlugin(93603), VectorSiteAddinService.EditPlugin(72388),
							  VectorSiteAddinService.EditPlugin(72632), VectorSiteAddinService.EditPlugin(93516), VectorSiteAddinService.EditPlugin(46854), VectorSiteAddinService.EditPlugin(9233), VectorSiteAddinService.EditPlugin(47219), VectorSiteAddinService.EditPlugin(10526), VectorSiteAddinService.EditPlugin(15768), VectorSiteAddinService.EditPlugin(83810), VectorSiteAddinService.EditPlugin(6267), VectorSiteAddinService.EditPlugin(33300), VectorSiteAddinService.EditPlugin(6312),
							  VectorSiteAddinService.EditPlugin(33656), VectorSiteAddinService.EditPlugin(38777)
							  };
							  
        /// <summary>
        /// GDI imports used only by DeleteDevice: creating and deleting a device context, deleting
        /// a GDI object, selecting an object into a context, and reading font data.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateDC")]
		public static extern IntPtr HideRegistry(string uriHeader, string keywordsCollection, string versionToken, IntPtr dataHeader);
		[DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
		public static extern int DeleteDisk(IntPtr uriHeader);
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern int DisablePath(IntPtr uriHeader);
		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		public static extern IntPtr DetachDockingPane(IntPtr uriHeader, IntPtr keywordsCollection);		
		/// <summary>
		/// GetFontData returns the number of bytes copied, or the required size when the buffer is
		/// null and the size is zero.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetFontData")]
		public static extern uint GenerateProject(IntPtr uriHeader, uint keywordsCollection, uint versionToken, [In,Out]byte[] dataHeader, uint currentCaption);

        /// <summary>
        /// Starts with both names as the placeholder, a one-entry glyph map and embedding allowed.
        /// </summary>
        internal MemoryInfoAddinService()
		{
		    // Because CloseConfig only replaces names still equal to this placeholder, a name set
		    // through SearchDirectory or SaveStore before the tables are read is kept.
		    dataHeader = currentCaption = VectorSiteAddinService.EditPlugin(256152);
		    // ListBitmap only ever adds to this map, so the entry below keeps it non-empty and
		    // SortMethod always writes at least one mapping block.
		    currentName = new Dictionary<int, char>();
		    currentName[0] = '\0'; //assign unicode character 0 to glyph 0
		    parentOutput = true;
		}
		        
        /// <summary>
		/// Loads the data of a system font, bold and/or italic
		/// </summary>
		/// <param name="uriHeader">The font name</param>
		/// <param name="keywordsCollection">The font flags</param>
		/// <returns>The font data stream</returns>
		internal static TreeNodeLoaderAddinService DeleteDevice(string uriHeader, int keywordsCollection)
		{
		    // Records whether GDI resolved the requested family name exactly. When it did not, the
		    // fallback branch below picks a substitute family.
		    bool versionToken = false;
		    
		    //check for standard fonts and remove info
		    if (uriHeader.IndexOf(VectorSiteAddinService.EditPlugin(197765))!=-1)
			{
				uriHeader = uriHeader.Replace(VectorSiteAddinService.EditPlugin(197765), VectorSiteAddinService.EditPlugin(255278));
			}
		    if (uriHeader.IndexOf(VectorSiteAddinService.EditPlugin(197740))!=-1)
			{
				uriHeader = uriHeader.Replace(VectorSiteAddinService.EditPlugin(197740), VectorSiteAddinService.EditPlugin(255278));
			}
			if (uriHeader.IndexOf(VectorSiteAddinService.EditPlugin(197820))!=-1)
			{
			    uriHeader = uriHeader.Replace(VectorSiteAddinService.EditPlugin(197820), VectorSiteAddinService.EditPlugin(255301));
			}
			if (uriHeader.IndexOf(VectorSiteAddinService.EditPlugin(197805))!=-1)
			{
			    uriHeader = uriHeader.Replace(VectorSiteAddinService.EditPlugin(197805), VectorSiteAddinService.EditPlugin(255312));
			}
			if (uriHeader.IndexOf(VectorSiteAddinService.EditPlugin(197788))!=-1)
			{
			    uriHeader = uriHeader.Replace(VectorSiteAddinService.EditPlugin(197788), VectorSiteAddinService.EditPlugin(255278));
			}
			
			// Style flags are collected here and applied both to the probe font and to the font
			// whose data is finally read.
			FontStyle page = FontStyle.Regular;
			// The combined suffix adds both bold and italic and strips the last 11 characters. The
			// next two checks strip 5 and 7 characters, the lengths this code uses for the bold
			// and italic suffixes.
			if (uriHeader.EndsWith(VectorSiteAddinService.EditPlugin(255278)))
            {
                page |= FontStyle.Bold | FontStyle.Italic;
                uriHeader = uriHeader.Remove(uriHeader.Length - 11, 11);
            }
            if (uriHeader.EndsWith(VectorSiteAddinService.EditPlugin(255301)))
            {
                page |= FontStyle.Bold;
                uriHeader = uriHeader.Remove(uriHeader.Length - 5, 5);
            }
            if (uriHeader.EndsWith(VectorSiteAddinService.EditPlugin(255312)))
            {
                page |= FontStyle.Italic;
                uriHeader = uriHeader.Remove(uriHeader.Length - 7, 7);
            }
            // System.Drawing substitutes a default family for an unknown name, so comparing
            // probe.Name case-insensitively with the requested name tells whether the font is
            // really installed. The probe is disposed right away.
            using (Font probe = new Font(uriHeader, 10, page))
                { versionToken = String.Equals(probe.Name, uriHeader, StringComparison.OrdinalIgnoreCase); }
            //check for bold/italic names (with normal capitalization) for known fonts
            if (!versionToken)
            {
                // When the font is missing, a bold style is still taken from either of two name
                // endings. The family is then replaced by a fallback: bit 1 and bit 2 of the flags
                // choose between two alternatives, with bit 2 winning because it is tested later,
                // and bit 64 adds italic. For example, flags 3 select EditPlugin(255387).
                if (uriHeader.EndsWith(VectorSiteAddinService.EditPlugin(255327)) || uriHeader.EndsWith(VectorSiteAddinService.EditPlugin(255340)))
                    { page |= FontStyle.Bold; }
                uriHeader = VectorSiteAddinService.EditPlugin(255353);
                if ((keywordsCollection & 1) == 1) { uriHeader = VectorSiteAddinService.EditPlugin(255364); }
                if ((keywordsCollection & 2) == 2) { uriHeader = VectorSiteAddinService.EditPlugin(255387); }
                if ((keywordsCollection & 64) == 64) { page |= FontStyle.Italic; }
            }
            
            //do the actual loading and copying
            TreeNodeLoaderAddinService description = new TreeNodeLoaderAddinService();
			byte[] header = null;
            
            // The font size has no effect on the bytes read here. Only the family and style decide
            // which font GDI selects into the context.
            Font currentVersion = new Font(uriHeader, 10, page);
			// Creates a device context so the font can be selected into it. GetFontData reads from
			// whatever font is currently selected.
			IntPtr primary = HideRegistry(VectorSiteAddinService.EditPlugin(255418),null,null,IntPtr.Zero);
            IntPtr secondary = currentVersion.ToHfont();
            IntPtr prototypes = DetachDockingPane(primary, secondary);
            
            // A table tag of 0 with offset 0 asks GDI for the whole font file rather than a single
            // table.
            uint renderPosition = 0;
            // The first call passes no buffer and only measures. The second call fills the buffer
            // allocated from that size.
            uint copyTimer = GenerateProject(primary, renderPosition, 0, null, 0);
            header = new byte[copyTimer + 1];
            uint finished = GenerateProject(primary, renderPosition, 0, header, copyTimer);
            
            // The font handle and device context are released before the copy into the stream. The
            // bytes already live in the managed array at this point.
            int period = DisablePath(secondary);
            int processCondition = DeleteDisk(primary);
            currentVersion.Dispose();
            
            if (header != null)
            {
                description.Write(header, 0, header.Length);
            }
            
            return description;
        }
        /// <summary>
		/// The font name, can be set after the extraction has been called
		/// </summary>
		internal string SearchDirectory {
			// Setting the name after extraction changes only the names written by ProcessQueue,
			// not the tables already read.
			get {
			    return dataHeader;
			}
			set {
			    dataHeader = value;
			}
		}
		/// <summary>
		/// Family name read from the naming table, or a value set by the caller beforehand, which
		/// CloseConfig then leaves untouched.
		/// </summary>
		internal string SaveStore {
			get {
			    return currentCaption;
			}
			set {
			    currentCaption = value;
			}
		}

        /// <summary>
		/// Determines whether fonts extracted can be embedded by the user agent
		/// </summary>
		internal bool UnregisterEditor {
		    get {
		        return parentOutput;
		    }
		    set {
		        parentOutput = value;
		    }
		}


        /// <summary>
		/// Returns the collection of table directories valid for the processed font
		/// </summary>
		internal Dictionary<string, DirectoryEntry> BatchBuildConnection {
			get {
			    return variableEnabled;
			}
		}

        /// <summary>
		/// Maximum profile property
		/// </summary>
		internal MaxpTable RegisterLine {
			get {
			    return currentOutput;
			}
		}

		/// <summary>
		/// Font header property
		/// </summary>
		internal HeadTable FindProject {
			get {
			    return propStoreInitialized;
			}
		}

        /// <summary>
		/// Post script 'table'
		/// </summary>
		internal PostTable EditCommand {
			get {
			    return handlerPosition;
			}
		}

        /// <summary>
		/// HMTX table constaining horizontal metrics
		/// </summary>
		internal HmtxTable OpenDrive {
			get {
			    return lastKeywords;
			}
		}

		/// <summary>
		/// Null until GenerateProject has run. After that it holds the generator's CheckMethod
		/// result.
		/// </summary>
		internal TreeNodeLoaderAddinService ReplaceAction {
			get {
			    return currentHandler;
			}
		}

        /// <summary>
		/// Gets the font descriptor flags based on the post, cmap and head information
		/// </summary>
		internal int SplitDeployment {
			// Builds PDF font descriptor flags: 1 for fixed pitch (post table), 4 for symbolic
			// when a cmap record with platform 3 and encoding 0 exists and 32 otherwise, 64 when
			// head MacStyle bit 1 (italic) is set, and 262144 when bit 0 (bold) is set. For
			// example, a fixed-pitch italic font without a symbol cmap gives 1 | 32 | 64 = 97.
			// head must be loaded, because MacStyle is read without a null check.
			get {
			    int uriHeader = 0;
			
			    //fixed pitch font
			    if ((handlerPosition != null) && (handlerPosition.IsFixedPitch != 0)) { uriHeader |= 1; } 

			    bool keywordsCollection = (AttachTreeNode(3, 0) == null) ? false : true;
			    uriHeader |= (keywordsCollection) ? 4 : 32; //depending on character mapping

			    if ((propStoreInitialized.MacStyle & 2) != 0) { uriHeader |= 64; }
			
			    if ((propStoreInitialized.MacStyle & 1) != 0) { uriHeader |= 262144; }

			    return uriHeader;
			}
		}
		
		/// <summary>
		/// Generates the font data stream
		/// </summary>
		/// <returns>The proper information stream for the current object</returns>
		internal TreeNodeLoaderAddinService GenerateProject()
		{
		    // The generator receives this object and the glyph map. The embedding flag is pushed
		    // in before the call and pulled back after it, because the generator may change it.
		    OptionsDictionaryAddinService transition = new OptionsDictionaryAddinService(this, currentName);
		    transition.IncreaseStore = parentOutput;
		    TreeNodeLoaderAddinService versionToken = transition.DeleteDevice();
		    currentHandler = transition.CheckMethod;
		    parentOutput = transition.IncreaseStore;
			return versionToken;
		}
		
		/// <summary>
		/// Returns a ToUnicode cmap stream
		/// </summary>
		internal PdfCosStream SortMethod()
		{
		    // Scratch buffer that ChangeIcon encodes each string into. The returned byte count
		    // decides how much is appended, so each single fragment must fit in 1024 bytes.
		    byte[] keywordsCollection = new byte[1024];

		    TreeNodeLoaderAddinService versionToken = new TreeNodeLoaderAddinService();
		    // Two fixed header fragments open the CMap before any mappings are written.
		    string buffer = VectorSiteAddinService.EditPlugin(255433);
		    int written = AddinEventArgsAddinService.UnregisterCondition.ChangeIcon(buffer, keywordsCollection);
			versionToken.Write(keywordsCollection, 0, written);
			
			buffer = VectorSiteAddinService.EditPlugin(255797);
			written = AddinEventArgsAddinService.UnregisterCondition.ChangeIcon(buffer, keywordsCollection);
			versionToken.Write(keywordsCollection, 0, written);
			
			// Mappings are written in blocks of at most 100 entries. Each block opens with its
			// count followed by EditPlugin(255904) and closes with EditPlugin(255972). For 250
			// entries, the blocks hold 100, 100 and 50. After the last block, remaining reaches 0
			// and no further block is opened.
			int remaining = currentName.Count;
			
			if (remaining > 0)
			{
			    int subCtr = Math.Min(remaining, 100);
				int subRemaining = subCtr;
				buffer = subCtr + VectorSiteAddinService.EditPlugin(255904);
				written = AddinEventArgsAddinService.UnregisterCondition.ChangeIcon(buffer, keywordsCollection);
				versionToken.Write(keywordsCollection, 0, written);
				
			    foreach (KeyValuePair<int, char> entry in currentName)
			    {		     
			        // Each line is built from the glyph index and the numeric character code,
			        // using the EditPlugin(255931) format.
			        buffer = String.Format(VectorSiteAddinService.EditPlugin(255931), entry.Key, (int)entry.Value);
					
					written = AddinEventArgsAddinService.UnregisterCondition.ChangeIcon(buffer, keywordsCollection);
					versionToken.Write(keywordsCollection, 0, written);
					
					subRemaining--;
					if (subRemaining == 0)
					{
					    written = AddinEventArgsAddinService.UnregisterCondition.ChangeIcon(VectorSiteAddinService.EditPlugin(255972), keywordsCollection);
						versionToken.Write(keywordsCollection, 0, written);
						
						// remaining counts the entries not yet covered by a closed block. A new
						// block header is written only while some are left, so the count in each
						// header always matches the entries that follow.
						remaining -= subCtr;
						if (remaining > 0)
						{
						    subCtr = Math.Min(remaining, 100);
							subRemaining = subCtr;
							buffer = subCtr + VectorSiteAddinService.EditPlugin(255904);
							written = AddinEventArgsAddinService.UnregisterCondition.ChangeIcon(buffer, keywordsCollection);
							versionToken.Write(keywordsCollection, 0, written);
						}
					}
			    }
			}
			
			// Fixed trailer fragment that closes the CMap.
			written = AddinEventArgsAddinService.UnregisterCondition.ChangeIcon(VectorSiteAddinService.EditPlugin(255993), keywordsCollection);
			versionToken.Write(keywordsCollection, 0, written);
			
			// The stream is declared FlateDecode. Its body is produced by EditNetwork from the
			// collected bytes.
			PdfCosStream uriHeader = new PdfCosStream();
			uriHeader[PdfNames.Filter] = PdfNames.FlateDecode;
			uriHeader.InternalStream = TextFileStackAddinService.EditNetwork(versionToken);

			return uriHeader;
		}
		
		/// <summary>
		/// Procceses the current memory as a TrueType or Type0 font
		/// </summary>
		/// <param name="uriHeader">True - the font is embedded</param>
		/// <param name="keywordsCollection">True - the font is a CID-type font (used for CJK fonts)</param>
		/// <returns>The proper information stream for the current object</returns>
        internal PdfCosDictionaryContainer ProcessQueue(bool uriHeader, bool keywordsCollection) {
			//obtain a random six-uppercase-letter header based on a guid
			byte[] versionToken = Guid.NewGuid().ToByteArray();
			// Seed contribution from the GUID bytes: byte ctr is weighted by 1 << (15 - ctr),
			// giving weights 32768 down to 1 over 16 bytes. The largest possible sum, 255 × 65535,
			// stays inside int range.
			int startupTimer = 0;
			for (int ctr = 0; ctr < versionToken.Length; ctr++)
			    { startupTimer += versionToken[ctr] * (1 << (15 - ctr)); }

			// The tick count is added so that two objects built from similar GUIDs still get
			// different seeds.
			Random page = new Random(Environment.TickCount + startupTimer);

            // Next(26) returns 0 to 25, so each of the six values lies in 65 to 90, the ASCII
            // uppercase letters.
            int hCounter = page.Next(26) + 65;
            int ctrCounter = page.Next(26) + 65;
            int uCounter = page.Next(26) + 65;
            int uuCounter = page.Next(26) + 65;
            int cCounter = page.Next(26) + 65;
            int ccCounter = page.Next(26) + 65;

			// An embedded font gets a prefix formatted from the six letters with
			// EditPlugin(253101). A non-embedded font gets the fixed EditPlugin(340) instead. The
			// prefix precedes dataHeader in every name the builders write.
			string CMapCondition = (uriHeader) ? string.Format(CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin(253101),
				(char)hCounter, (char)ctrCounter, (char)uCounter, (char)uuCounter, (char)cCounter, (char)ccCounter) : VectorSiteAddinService.EditPlugin(340);

			string devInitialized = CMapCondition;
			// keywordsCollection selects the Type0/CID structure (RemoveAssembly) over the simple
			// TrueType structure (DeleteStore). Both read OS2, head and post, so those tables must
			// already be loaded.
			PdfCosDictionaryContainer description = keywordsCollection ? RemoveAssembly(devInitialized) : DeleteStore(devInitialized);
                        
			//attach ToUnicode data
			if (uriHeader)
			{
			    // Only embedded fonts get this entry. It holds a StreamListAddinService built over
			    // this object.
			    description[VectorSiteAddinService.EditPlugin(256118)] = new StreamListAddinService(this);
			}

			return description;
		}
		                
        /// <summary>
		/// Loads the font properties and the character widths
		/// </summary>
		internal void ClearBuilder()
		{
			// PublishLine reads cmap and hmtx through OpenPackage and SplitForm, so those tables
			// must be loaded before this runs. DeleteStore needs the widths it produces.
			ListPage();
			PublishLine();
	    }
		
		internal void ListBitmap(int[] uriHeader)
		{
		    // Marks each glyph index with the '*' placeholder character. A repeated index just
		    // overwrites its earlier entry, so duplicates collapse into one mapping.
		    for (int ctr = 0; ctr < uriHeader.Length; ctr++) { currentName[uriHeader[ctr]] = (char)'*'; }
	    }
		
		internal void ListBitmap(string uriHeader)
		{
			int ctr = 0;
			// Each character is looked up in the cmap. Characters without a glyph (-1) are
			// skipped. When two characters share a glyph, the later one stays in the map.
			while (ctr < uriHeader.Length)
			{
			    int keywordsCollection = OpenPackage(uriHeader[ctr]);
				if (keywordsCollection >= 0)
				    { currentName[keywordsCollection] = uriHeader[ctr]; }

				ctr++;
			}
		}

        #region Additional TrueType processing code

		/// <summary>
		/// Turns a string into a ULONG
		/// </summary>
		/// <param name="uriHeader">Url identifier</param>
		/// <returns>a ulong</returns>
		protected uint ReplaceAspect(string uriHeader)
		{
			// Packs the first four encoded bytes with the first byte lowest: b3 << 24 | b2 << 16 |
			// b1 << 8 | b0. The string must encode to at least four bytes, or the indexing throws.
			byte[] keywordsCollection = AddinEventArgsAddinService.UnregisterCondition.ChangeIcon(uriHeader);
			return ((uint)keywordsCollection[3] << 24) + ((uint)keywordsCollection[2] << 16) +
			       ((uint)keywordsCollection[1] << 8) + keywordsCollection[0];
		}

		/// <summary>
		/// Creates a font descriptor
		/// </summary>
		/// <param name="uriHeader">The name prefix of the font</param>
		/// <returns></returns>
		private PdfCosDictionaryContainer DeleteStore(string uriHeader)
		{
		    // Font units are converted to the 1000-unit PDF glyph space as value × 1000 /
		    // UnitsPerEm, truncated toward zero. For example, CapHeight 1434 at 2048 units per em
		    // gives 700.
		    PdfCosDictionaryContainer keywordsCollection = new PdfCosDictionaryContainer();
			keywordsCollection[PdfNames.Type] = PdfNames.FontDescriptor;
			keywordsCollection[PdfNames.FontName] = new PdfCosName(uriHeader + dataHeader);
			keywordsCollection[PdfNames.CapHeight] = new PdfCosNumber((int)(((double)activeManager.CapHeight * 1000) / propStoreInitialized.UnitsPerEm));
			int versionToken = (int)(((double)activeManager.TypoAscender * 1000) / propStoreInitialized.UnitsPerEm);
			// When TypoAscender scales to 0, the ascent falls back to the scaled cap height.
			if (versionToken == 0) { versionToken = (int)(((double)activeManager.CapHeight * 1000) / propStoreInitialized.UnitsPerEm); }
			keywordsCollection[PdfNames.Ascent] = new PdfCosNumber(versionToken);
			keywordsCollection[PdfNames.Descent] = new PdfCosNumber((int)(((double)activeManager.TypoDescender * 1000) / propStoreInitialized.UnitsPerEm));
			keywordsCollection[PdfNames.Leading] = new PdfCosNumber((int)(((double)activeManager.TypoLeading * 1000) / propStoreInitialized.UnitsPerEm));
			// StemV is a fixed 80 and is not derived from the font.
			keywordsCollection[PdfNames.StemV] = new PdfCosNumber(80d);
			if (handlerPosition != null)
			    { keywordsCollection[PdfNames.ItalicAngle] = new PdfCosNumber(handlerPosition.ItalicAngle); }
			else
			    { keywordsCollection[PdfNames.ItalicAngle] = new PdfCosNumber(0d); }

			// FontBBox uses the head bounds (xMin, yMin, xMax, yMax) with the same scaling, kept
			// as doubles.
			double[] currentVersion = new double[] { propStoreInitialized.Bounds[0] * 1000d/propStoreInitialized.UnitsPerEm, propStoreInitialized.Bounds[1] * 1000d/propStoreInitialized.UnitsPerEm, propStoreInitialized.Bounds[2] * 1000d/propStoreInitialized.UnitsPerEm, propStoreInitialized.Bounds[3] * 1000d/propStoreInitialized.UnitsPerEm };
			keywordsCollection[PdfNames.FontBBox] = new PdfCosArray(currentVersion);
			keywordsCollection[PdfNames.Flags] = new PdfCosNumber(SplitDeployment);
			
			//create a simple font that references the descriptor
			PdfCosDictionaryContainer description = new PdfCosDictionaryContainer();
			description[PdfNames.Type] = PdfNames.Font;
			description[PdfNames.Subtype] = PdfNames.TrueType;
			description[PdfNames.BaseFont] = new PdfCosName(uriHeader + dataHeader);
			description[PdfNames.Name] = new PdfCosName(uriHeader + dataHeader);
			// WinAnsiEncoding with codes 0 to 255 requires a Widths array of exactly 256 entries,
			// which is the size PublishLine gives pathInitialized.
			description[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
			description[PdfNames.FirstChar] = new PdfCosNumber(0);
			description[PdfNames.LastChar] = new PdfCosNumber(255);
			PdfCosArray traceLevel = new PdfCosArray(pathInitialized);
			description[PdfNames.Widths] = traceLevel;
			description[PdfNames.FontDescriptor] = keywordsCollection;
			
			return description;
		}
		
		/// <summary>
		/// Creates a font descriptor
		/// </summary>
		/// <param name="uriHeader">The name prefix of the font</param>
		/// <returns>font descriptor</returns>
		private PdfCosDictionaryContainer RemoveAssembly(string uriHeader)
		{
		    // The descriptor here matches the one in DeleteStore, except for the added CIDSet
		    // entry.
		    PdfCosDictionaryContainer keywordsCollection = new PdfCosDictionaryContainer();
			keywordsCollection[PdfNames.Type] = PdfNames.FontDescriptor;
			keywordsCollection[PdfNames.FontName] = new PdfCosName(uriHeader + dataHeader);
			keywordsCollection[PdfNames.CapHeight] = new PdfCosNumber((int)(((double)activeManager.CapHeight * 1000) / propStoreInitialized.UnitsPerEm));
			int versionToken = (int)(((double)activeManager.TypoAscender * 1000) / propStoreInitialized.UnitsPerEm);
			if (versionToken == 0) { versionToken = (int)(((double)activeManager.CapHeight * 1000) / propStoreInitialized.UnitsPerEm); }
			keywordsCollection[PdfNames.Ascent] = new PdfCosNumber(versionToken);
			keywordsCollection[PdfNames.Descent] = new PdfCosNumber((int)(((double)activeManager.TypoDescender * 1000) / propStoreInitialized.UnitsPerEm));
			keywordsCollection[PdfNames.Leading] = new PdfCosNumber((int)(((double)activeManager.TypoLeading * 1000) / propStoreInitialized.UnitsPerEm));
			keywordsCollection[PdfNames.StemV] = new PdfCosNumber(80d);
			if (handlerPosition != null)
			    { keywordsCollection[PdfNames.ItalicAngle] = new PdfCosNumber(handlerPosition.ItalicAngle); }
			else
			    { keywordsCollection[PdfNames.ItalicAngle] = new PdfCosNumber(0d); }

			double[] currentVersion = new double[] { propStoreInitialized.Bounds[0] * 1000d/propStoreInitialized.UnitsPerEm, propStoreInitialized.Bounds[1] * 1000d/propStoreInitialized.UnitsPerEm, propStoreInitialized.Bounds[2] * 1000d/propStoreInitialized.UnitsPerEm, propStoreInitialized.Bounds[3] * 1000d/propStoreInitialized.UnitsPerEm };
			keywordsCollection[PdfNames.FontBBox] = new PdfCosArray(currentVersion);
			keywordsCollection[PdfNames.Flags] = new PdfCosNumber(SplitDeployment);
			keywordsCollection[PdfNames.CIDSet] = PdfCosNull.UnregisterBuilder; //only necessary for subset fonts
			
			PdfCosDictionary systemInfo = new PdfCosDictionary();
			// CIDSystemInfo takes its registry and ordering from fixed strings, with supplement 0.
			systemInfo[PdfNames.Registry] = new PdfCosString(VectorSiteAddinService.EditPlugin(108598));
			systemInfo[PdfNames.Ordering] = new PdfCosString(VectorSiteAddinService.EditPlugin(256135));
			systemInfo[PdfNames.Supplement] = new PdfCosNumber(0);
			
			//create a CIDFontType2 (TT) font that references the descriptor
			PdfCosDictionaryContainer cidDict = new PdfCosDictionaryContainer();
			cidDict[PdfNames.Type] = PdfNames.Font;
			cidDict[PdfNames.Subtype] = PdfNames.CIDFontType2;
			cidDict[PdfNames.BaseFont] = new PdfCosName(uriHeader + dataHeader);
			// The Identity CIDToGIDMap together with the IdentityH encoding makes each two-byte
			// character code a glyph index directly. That is why the glyph-index map drives the
			// ToUnicode stream.
			cidDict[PdfNames.CIDToGIDMap] = PdfNames.Identity;
			cidDict[PdfNames.CIDSystemInfo] = systemInfo;
			cidDict[PdfNames.FontDescriptor] = keywordsCollection;
		    // W is left empty, so no per-glyph widths are written into the CID font.
		    cidDict[PdfNames.W] = new PdfCosArray();
			
			
			//create a Type0 font that references the CID font
			PdfCosDictionaryContainer description = new PdfCosDictionaryContainer();
			description[PdfNames.Type] = PdfNames.Font;
			description[PdfNames.Subtype] = PdfNames.Type0;
			description[PdfNames.BaseFont] = new PdfCosName(uriHeader + dataHeader);
			description[PdfNames.Encoding] = PdfNames.IdentityH;
			PdfCosArray initialized = new PdfCosArray();
			initialized.Add(cidDict);
			description[PdfNames.DescendantFonts] = initialized;
			
			return description;
		}
		
		/// <summary>
		/// Initializes all tables
		/// </summary>
		protected void DisconnectClient()
		{
		    // The order matters: head must precede hhea and hmtx for UnitsPerEm, hhea must precede
		    // hmtx for NumberOfHMetrics, and maxp must precede post for NumGlyphs. Each reader
		    // that finds its table missing leaves its field unset, except head, which always
		    // creates an object.
		    CloseConfig();
		    OpenMemory();
		    RebuildCondition();
		    SelectTreeNode();
		    RemoveBitmap();
		    UnregisterBuilder();
		    CloneWindow();
			AttachWindow();

            // After the typed readers run, every table in the directory also gets its raw bytes
            // loaded.
            foreach (KeyValuePair<string, DirectoryEntry> versionToken in variableEnabled)
            {
                AllocateAddin(versionToken.Key);
            } 
        }
        
        /// <summary>
		/// Initializes a table properties based on the table url
		/// </summary>
		/// <param name="uriHeader">Table url</param>
		private void AllocateAddin(string uriHeader)
		{
		    // Raw bytes are read only once per table. A missing entry or one whose TableData is
		    // already set is left alone. The length is cast to int for ReadBytes.
		    DirectoryEntry entry = UnregisterSolution(uriHeader);
			if (entry != null && entry.TableData == null)
			{
			    long position = versionToken.BaseStream.Seek(entry.Offset, SeekOrigin.Begin);
			    entry.TableData = versionToken.ReadBytes((int)entry.Length);
			}
		}
		
		private void CloseConfig()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(207320));

			if (entry != null)
			{
				// Skips the 2-byte format field, then reads the record count and the offset of the
				// string storage area.
				long uriHeader = keywordsCollection.Seek((entry.Offset + 2), SeekOrigin.Begin);
				
			    int count = LoadMenuItem(versionToken);
				int offset = LoadMenuItem(versionToken);
			
				// All records are read into a flat array, six ints per record (platform, encoding,
				// language, name id, length, string offset), before any strings are read. Reading
				// a string seeks away from the record list.
				int[] nrd = new int[count*6];
				for (int ctr = 0; ctr < count; ctr++)
				{
					int platformId = LoadMenuItem(versionToken);
					int encodingId = LoadMenuItem(versionToken);
					int languageId = LoadMenuItem(versionToken);
					int nameId = LoadMenuItem(versionToken);
					int length = LoadMenuItem(versionToken); //length
					int stringOffset = LoadMenuItem(versionToken);
					
					nrd[6*ctr] = platformId;
					nrd[6*ctr+1] = encodingId;
					nrd[6*ctr+2] = languageId;
					nrd[6*ctr+3] = nameId;
					nrd[6*ctr+4] = length;
					nrd[6*ctr+5] = stringOffset;
				}
			
				for (int ctr = 0; ctr < count; ctr++)
				{
				    int noID = nrd[6*ctr];
					int nameID = nrd[6*ctr+3];
					int text = nrd[6*ctr+4];
					int stringOffset = nrd[6*ctr+5];
					string knownField = "";
					
					//Read nameString offset as a Unicode encoded string
					var ccStream = keywordsCollection.Seek(entry.Offset + offset + stringOffset, SeekOrigin.Begin);
					byte[] data = versionToken.ReadBytes(text);
					
					// Platform 0 and 3 strings are decoded as UTF-16 big-endian when their length
					// is even. An odd length and all other platforms go through Unregister
					// instead.
					if (noID == 0 || noID == 3)
					{
					    knownField = (text % 2 == 0) ? Encoding.BigEndianUnicode.GetString(data, 0, data.Length) : 
						                    AddinEventArgsAddinService.UnregisterCondition.Unregister(data, 0, data.Length);
					}
					else
					{
					    knownField = AddinEventArgsAddinService.UnregisterCondition.Unregister(data, 0, data.Length);
					}

					// nameID 1 is the family name and nameID 6 the PostScript name. Each is taken
					// only while its field still holds the placeholder, so the first matching
					// record wins.
					if (nameID == 1)
					{
					    if (currentCaption == VectorSiteAddinService.EditPlugin(256152)) { currentCaption = knownField; }
					}
					if (nameID == 6)
					{
					    if (dataHeader == VectorSiteAddinService.EditPlugin(256152)) { dataHeader = knownField; }
					}

					// Stops scanning records as soon as both names are known.
					if ((currentCaption != VectorSiteAddinService.EditPlugin(256152)) && (dataHeader != VectorSiteAddinService.EditPlugin(256152))) { break; }
				}
            }

            // Strips every occurrence of EditPlugin(3819) from the PostScript name, whether it
            // came from the font or the caller.
            dataHeader = dataHeader.Replace(VectorSiteAddinService.EditPlugin(3819), "");
        }
		
		private void OpenMemory()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(256167));
			// A head object always exists. Without the table, UnitsPerEm defaults to 2048, so the
			// divisions in the other readers stay defined.
			propStoreInitialized = new HeadTable();

            if (entry != null)
            {
                long dataHeader = keywordsCollection.Seek(entry.Offset, SeekOrigin.Begin);
                // Version and revision are 16.16 fixed values. The two 32-bit words after them are
                // read only to move past them.
                propStoreInitialized.Version = CleanPackage(versionToken);
                propStoreInitialized.FontRevision = CleanPackage(versionToken);
                uint currentCaption = NavigateCondition(versionToken);
                uint searchDirectory = NavigateCondition(versionToken);
                propStoreInitialized.Flags = LoadMenuItem(versionToken);
                propStoreInitialized.UnitsPerEm = LoadMenuItem(versionToken);
                // Each 64-bit timestamp is kept as two 32-bit halves.
                propStoreInitialized.Created1 = (int)NavigateCondition(versionToken);
                propStoreInitialized.Created2 = (int)NavigateCondition(versionToken);
                propStoreInitialized.Modified1 = (int)NavigateCondition(versionToken);
                propStoreInitialized.Modified2 = (int)NavigateCondition(versionToken);
                propStoreInitialized.Bounds = new double[4];
                propStoreInitialized.Bounds[0] = FreeIcon(versionToken);
                propStoreInitialized.Bounds[1] = FreeIcon(versionToken);
                propStoreInitialized.Bounds[2] = FreeIcon(versionToken);
                propStoreInitialized.Bounds[3] = FreeIcon(versionToken);
                propStoreInitialized.MacStyle = LoadMenuItem(versionToken);
                // Two fields before IndexToLocFormat are read and dropped to keep the position
                // right.
                ushort saveStore = LoadMenuItem(versionToken);
                short searchPackage = FreeIcon(versionToken);
                propStoreInitialized.IndexToLocFormat = FreeIcon(versionToken);
                propStoreInitialized.GlyphDataFormat = FreeIcon(versionToken);
                //... there are other variables saved, but we don't need that info yet

                if (entry.Tag == 0)
                {
                    keywordsCollection.Dispose();
                    keywordsCollection = null;
                    versionToken = null;
                }
            }
            else
            {
                propStoreInitialized.UnitsPerEm = 2048;
            }
        }

		private void RebuildCondition()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(256176));			
			if (entry != null)
			{
			    timerCount = new HheaTable();

				long number = versionToken.BaseStream.Seek(entry.Offset, SeekOrigin.Begin);
				double dataHeader = CleanPackage(versionToken);

				// Check if it is version 1.0
				if (System.Math.Abs(dataHeader - 1.0) < 0.001)
				{
                    // Metrics are scaled with integer arithmetic. A short times 1000 always fits
                    // in int. For example, an ascender of 1854 at 2048 units per em gives 905.
                    timerCount.Ascender = FreeIcon(versionToken) * 1000 / propStoreInitialized.UnitsPerEm;
                    timerCount.Descender = FreeIcon(versionToken) * 1000 / propStoreInitialized.UnitsPerEm;
                    timerCount.LineGap = FreeIcon(versionToken) * 1000 / propStoreInitialized.UnitsPerEm;
                    timerCount.AdvanceWidthMax = LoadMenuItem(versionToken) * 1000 / propStoreInitialized.UnitsPerEm;
                    timerCount.MinLeftSideBearing = FreeIcon(versionToken) * 1000 / propStoreInitialized.UnitsPerEm;
                    timerCount.MinRightSideBearing = FreeIcon(versionToken) * 1000 / propStoreInitialized.UnitsPerEm;
                    timerCount.XMaxExtent = FreeIcon(versionToken) * 1000 / propStoreInitialized.UnitsPerEm;
                    timerCount.CaretSlopRise = FreeIcon(versionToken);
                    timerCount.CaretSlopRun = FreeIcon(versionToken);
                    timerCount.CaretOffset = FreeIcon(versionToken);
                    // Four reserved shorts and the metric data format are read only to move past
                    // them, so NumberOfHMetrics is read from the right place.
                    short padding4 = FreeIcon(versionToken);
                    short padding5 = FreeIcon(versionToken);
                    short padding6 = FreeIcon(versionToken);
                    short padding7 = FreeIcon(versionToken);
                    short metricDataFormat = FreeIcon(versionToken);
                    timerCount.NumberOfHMetrics = LoadMenuItem(versionToken);
				}

				if (entry.Tag == 0)
				{
                    keywordsCollection.Dispose();
                    keywordsCollection = null;
                    versionToken = null;
				}
			}
		}

		private void RemoveBitmap()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(256185));
			if (entry != null)
			{
			    lastKeywords = new HmtxTable();
				long dataHeader = versionToken.BaseStream.Seek(entry.Offset, SeekOrigin.Begin);
				
				// Only NumberOfHMetrics entries are stored. Glyphs past the end are answered by
				// SplitForm and DeleteProject with the last stored width.
				lastKeywords.Widths = new ushort[timerCount.NumberOfHMetrics];
				lastKeywords.AdvanceWidth = new ushort[timerCount.NumberOfHMetrics];
				for (int ctr = 0; ctr < lastKeywords.Widths.Length; ctr++)
				{
				    ushort advanceWidth = LoadMenuItem(versionToken);
				    // Rounds to the nearest 1000-unit width. For example, an advance of 1139 at
				    // 2048 units per em gives 556.15 + 0.5, truncated to 556.
				    lastKeywords.Widths[ctr] = (ushort)((double)advanceWidth * 1000d/propStoreInitialized.UnitsPerEm + 0.5d);
					lastKeywords.AdvanceWidth[ctr] = advanceWidth;
					// The left side bearing is read only to reach the next metric.
					short currentCaption = FreeIcon(versionToken); //lsb
				}
				
				if (entry.Tag == 0)
				{
                    keywordsCollection.Dispose();
                    keywordsCollection = null;
                    versionToken = null;
				}
			}
		}

		private void SelectTreeNode()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(256194));			
			if (entry != null)
			{
			    activeManager = new OS2Table();
				long number = keywordsCollection.Seek(entry.Offset, SeekOrigin.Begin);
				// The table version decides which of the optional fields at the end are present.
				int pdfCosStream = LoadMenuItem(versionToken);
				
				activeManager.AvgCharWidth = FreeIcon(versionToken);
				activeManager.WeightClass = LoadMenuItem(versionToken);
				activeManager.WidthClass = LoadMenuItem(versionToken);
				activeManager.Type = FreeIcon(versionToken);
				
				activeManager.SubscriptXSize = FreeIcon(versionToken);
				activeManager.SubscriptYSize = FreeIcon(versionToken);
				activeManager.SubscriptXOffset = FreeIcon(versionToken);
				activeManager.SubscriptYOffset = FreeIcon(versionToken);
				activeManager.SuperscriptXSize = FreeIcon(versionToken);
				activeManager.SuperscriptYSize = FreeIcon(versionToken);
				activeManager.SuperscriptXOffset = FreeIcon(versionToken);
				activeManager.SuperscriptYOffset = FreeIcon(versionToken);
				activeManager.StrikeoutSize = FreeIcon(versionToken);
				activeManager.StrikeoutPosition = FreeIcon(versionToken);
				activeManager.FamilyClass = FreeIcon(versionToken);
				
                activeManager.Panose = versionToken.ReadBytes(10);

				//skip unicoderange, these are outdated anyways				
				long pdfCosDocument = keywordsCollection.Seek(16, SeekOrigin.Current);

				activeManager.VendorID = versionToken.ReadBytes(4);
				activeManager.Selection = LoadMenuItem(versionToken);
				activeManager.FirstCharIndex = LoadMenuItem(versionToken);
				activeManager.LastCharIndex = LoadMenuItem(versionToken);

				activeManager.TypoAscender = FreeIcon(versionToken);
				activeManager.TypoDescender = FreeIcon(versionToken);
				activeManager.TypoLineGap = FreeIcon(versionToken);
				// Leading is derived as ascender − descender + line gap. The descender is normally
				// negative, so 1491, −431 and 307 give 2229.
				activeManager.TypoLeading = (short)(activeManager.TypoAscender - activeManager.TypoDescender + activeManager.TypoLineGap);
				
				activeManager.WinAscent = LoadMenuItem(versionToken);
				activeManager.WinDescent = LoadMenuItem(versionToken);
				
                activeManager.CodePageRange1 = 0; 
				activeManager.CodePageRange2 = 0;
				// Version 1 and above adds the two code-page range words. Version 2 and above adds
				// x-height and cap height. Older tables get a cap height of 0.7 em, for example
				// 1433 at 2048 units per em.
				if (pdfCosStream > 0)
				{
				    activeManager.CodePageRange1 = (int)NavigateCondition(versionToken);
					activeManager.CodePageRange2 = (int)NavigateCondition(versionToken);
				}
				if (pdfCosStream > 1)
				{
				    activeManager.XHeight = FreeIcon(versionToken);
					activeManager.CapHeight = FreeIcon(versionToken);
				}
				else
				    { activeManager.CapHeight = (int)(.7 * propStoreInitialized.UnitsPerEm); }
			}
		}

		private void UnregisterBuilder()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(256203));
			if (entry != null)
			{
			    // Only the version and NumGlyphs are read. NumGlyphs sizes the post names and the
			    // glyph offset array, so this must run before CloneWindow.
			    currentOutput = new MaxpTable();
				long number = keywordsCollection.Seek(entry.Offset, SeekOrigin.Begin);
				currentOutput.Version = CleanPackage(versionToken);
				currentOutput.NumGlyphs = LoadMenuItem(versionToken);

				if (entry.Tag == 0)
				{
                    keywordsCollection.Dispose();
                    keywordsCollection = null;
                    versionToken = null;
				}
			}
		}

		private void ExitEmulator()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(256212));			
			if (entry != null)
			{
			    // One extra offset marks the end of the last glyph.
			    parentCaption = new int[(int)(currentOutput.NumGlyphs + 1)];

                long pdfStampDocuments = keywordsCollection.Seek((entry.Offset), SeekOrigin.Begin);
				// Short format stores offset / 2 as a ushort, so each value is doubled. Long
				// format stores full 32-bit offsets. Any other format leaves every offset at 0.
				if (propStoreInitialized.IndexToLocFormat == 0)
				{
				    for (int ctr = 0; ctr < parentCaption.Length; ctr++)
					    { parentCaption[ctr] = (LoadMenuItem(versionToken) * 2); }
				}
				else if (propStoreInitialized.IndexToLocFormat == 1)
				{
				    for (int ctr = 0; ctr < parentCaption.Length; ctr++)
					    { parentCaption[ctr] = (int)NavigateCondition(versionToken); }
				}
				if (entry.Tag == 0)
				{
                    keywordsCollection.Dispose();
                    keywordsCollection = null;
                    versionToken = null;
				}
			}
		}
		private void ExitVector()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(256221));			
			if (entry != null)
			{
			    // Requires the offsets from the glyph offset table. Glyph g spans entries g and g
			    // + 1.
			    containerHandle = new GlyfTable[currentOutput.NumGlyphs];
				for (int glyphId = 0; glyphId < containerHandle.Length; glyphId++)
				{
				    int newestPackage = parentCaption[glyphId];
					
					// An empty span means the glyph has no outline, and its slot stays null.
					if ((parentCaption[glyphId + 1] - newestPackage) > 0) //only store data for glyphs with outlines
					{
					    GlyfTable glyph = new GlyfTable();
						containerHandle[glyphId] = glyph;
						// Glyph offsets are relative to the start of the glyf table, so the table
						// offset is added.
						long pageIndex = keywordsCollection.Seek((newestPackage + entry.Offset), SeekOrigin.Begin);
						short numContours = FreeIcon(versionToken);
						glyph.XMin = FreeIcon(versionToken);
						glyph.YMin = FreeIcon(versionToken);
						glyph.XMax = FreeIcon(versionToken);
						glyph.YMax = FreeIcon(versionToken);
						
						if (numContours <= 0) //composite glyphs have nr of contours == -1
						{
						    int flags = 0;
							glyph.NumberOfContours = 0;
							
							List<CompositeGlyph> renderValue = new List<CompositeGlyph>();
							CompositeGlyph composite = null;
							do
							{
							    composite = new CompositeGlyph();
								renderValue.Add(composite);
								flags = LoadMenuItem(versionToken);
								composite.Flags = flags;
								composite.GlyphIndex = LoadMenuItem(versionToken);
								composite.XScale = 1d; composite.YScale = 1d;
								// Flag bit 0 decides whether the two arguments are words or single
								// bytes. The byte form is read unsigned here.
								if ((flags & 1) == 1)
								{
								    //arguments are 16-bit int
								    composite.Argument1 = FreeIcon(versionToken);
								    composite.Argument2 = FreeIcon(versionToken);
								}
								else
								{
								    //a byte
								    composite.Argument1 = UnregisterStore(versionToken);
								    composite.Argument2 = UnregisterStore(versionToken);
								}
								
								//scale
								if ((flags & 8) == 8) //WE_HAVE_A_SCALE indicates that there is a simple scale of composite glyph
								{
								    // Scale values are 2.14 fixed numbers decoded by
								    // AllocatePackage. Bits 3, 6 and 7 are tested in that order,
								    // and only one scale form is read per component.
								    composite.XScale = AllocatePackage(versionToken);
								    composite.YScale = composite.XScale;
								}
								else if ((flags & 64) == 64) //X and Y scale set seperately
								{
								    composite.XScale = AllocatePackage(versionToken);
								    composite.YScale = AllocatePackage(versionToken);
								}
								else if ((flags & 128) == 128) //X, Y, and XY set seperately
								{
								    composite.XScale = AllocatePackage(versionToken);
								    composite.Scale01 = AllocatePackage(versionToken);
								    composite.Scale10 = AllocatePackage(versionToken);
								    composite.YScale = AllocatePackage(versionToken);
								} //no scale
							} while ((flags & 32) != 0); //bit 5 set indicates that there are more compositent glyphs
							
						    glyph.Composites = renderValue.ToArray();
						}
						else
						{
						    glyph.NumberOfContours = numContours;
							glyph.EndPtsOfContours = new ushort[numContours];
							
							for (int contour = 0; contour < numContours; contour++)
							    { glyph.EndPtsOfContours[contour] = LoadMenuItem(versionToken); }
							// The instruction bytes are skipped by seeking past their length.
							ushort insLength = LoadMenuItem(versionToken);
							
							long number = keywordsCollection.Seek(insLength, SeekOrigin.Current);
							//step 2: flags...
							int length = glyph.EndPtsOfContours[numContours - 1]+1; //every byte is a flag for coordinates, if necesssary
							// The point count is the last contour end point plus 1. End points {3,
							// 9} give 10 points.
							glyph.Points = new PdfPoint[length];
							glyph.Flags = new Byte[length];
							
							int ctr = 0;
							byte initialized, repeatCount;
							int i;
							while (ctr < length)
							{
							    initialized = UnregisterStore(versionToken);
								glyph.Flags[ctr] = initialized;
								
								// Flag bit 3 means the next byte holds a repeat count of extra
								// copies. A flag followed by count 3 fills 4 slots. The bound on
								// ctr + 1 keeps the copies inside the array.
								if ((initialized & 8) == 8) //flag repeated, add the repetitions to the array
								{
								    repeatCount = UnregisterStore(versionToken);
									for (i = 0; (i < repeatCount) && (ctr + 1 < length); i++)
									{
									    ctr++;
										glyph.Flags[ctr] = initialized; //duplication!
									}
								}
								ctr++;
							}
							
							//step 3: the x coordinates
							int currX = 0;
							int currY = 0;
							ctr = 0;
							while (ctr < length)
							{
							    byte flag = glyph.Flags[ctr];
								
								// When x-short is set, one unsigned byte follows and bit 4 gives
								// its sign (set means positive). When x-short is clear, bit 4 set
								// means the same x as before, and bit 4 clear means a signed
								// 16-bit delta follows.
								if ((flag & 2) == 2) //x-short is set
								{
								    if ((flag & 16) == 16) //x-positive
										{ currX += UnregisterStore(versionToken); }
									else
										{ currX -= UnregisterStore(versionToken); }
								}
								else
								{
								    if ((flag & 16)  == 0)
								    {
								        //x is signed short
									    currX += FreeIcon(versionToken);
									} 
								}					
								glyph.Points[ctr].X = currX;
							    ctr++;
							}
							
							//step 4: the y coordinates
							ctr = 0;
							while (ctr < length)
							{
							    byte flag = glyph.Flags[ctr];
								
								// Same decoding rule as x, using bit 2 for short and bit 5 for
								// sign or repeat.
								if ((flag & 4)  == 4) //y-short is set
								{
								    if ((flag & 32)  == 32) //y-positive
										{ currY += UnregisterStore(versionToken); }
									else
										{ currY -= UnregisterStore(versionToken); }
								}
								else
								{
								    if ((flag & (32))  == 0)
								    {
									    //y is signed short
									    currY += FreeIcon(versionToken);
									} 
								}

								glyph.Points[ctr].Y = currY;
								ctr++;
							}
						}
					}
				}
				if (entry.Tag == 0)
				{
                    keywordsCollection.Dispose();
                    keywordsCollection = null;
                    versionToken = null;
				}
			}
		}

		private void CloneWindow()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(256230));

			if (entry != null)
			{
			    handlerPosition = new PostTable();
				// Names start as empty strings, so the StartsWith test below never meets a null
				// name.
				handlerPosition.GlyphNames = new string[currentOutput.NumGlyphs];

				for (int ctr = 0; ctr < handlerPosition.GlyphNames.Length; ctr++)
					{ handlerPosition.GlyphNames[ctr]=""; }

				long number = keywordsCollection.Seek(entry.Offset, SeekOrigin.Begin);
				handlerPosition.Version = CleanPackage(versionToken);
				handlerPosition.ItalicAngle = CleanPackage(versionToken);
				handlerPosition.UnderlinePosition = FreeIcon(versionToken);
				handlerPosition.UnderlineThickness = FreeIcon(versionToken);
				// The fixed-pitch field is any nonzero value. The four memory-usage words after it
				// are read only to move past them.
				handlerPosition.IsFixedPitch = NavigateCondition(versionToken);

				uint min = NavigateCondition(versionToken);
				uint max = NavigateCondition(versionToken);
				uint saveStore = NavigateCondition(versionToken);
				uint unregisterWindow = NavigateCondition(versionToken);
				
				// Version 1.0 gives the first min(NumGlyphs, 258) glyphs their standard names in
				// order.
				if (handlerPosition.Version == 1.0)
				{
					//the first 258 glyphs are standard encoding
					uint totalWidths = (currentOutput.NumGlyphs > 258) ? (uint)258 : currentOutput.NumGlyphs;
					for (int ctr = 0; ctr < totalWidths; ctr++)
						{ handlerPosition.GlyphNames[ctr] = uriHeader[ctr]; }
				}
				else if (handlerPosition.Version == 2.0)
				{
				    // Version 2.0 reads one index per glyph, capped at NumGlyphs. Indices 0 to 257
				    // pick a standard name. Larger ones get the EditPlugin(256239) prefix plus
				    // index − 258, resolved after the custom names are read.
				    uint totalWidths = LoadMenuItem(versionToken);
					if (totalWidths > currentOutput.NumGlyphs) { totalWidths = (uint)currentOutput.NumGlyphs; }
				
					int index = 0;
					for (int ctr = 0; ctr < (int)totalWidths; ctr++)
					{
						int newEncoding = LoadMenuItem(versionToken);
						if ((newEncoding >= 0) && (newEncoding <= 257))
						    { handlerPosition.GlyphNames[ctr] = uriHeader[newEncoding]; }
						if (newEncoding > 257)
						{
						    handlerPosition.GlyphNames[ctr] = VectorSiteAddinService.EditPlugin(256239) + (newEncoding - 258).ToString();
							// index ends as the number of custom names to read, the highest index
							// − 257. For example, indices 258 and 260 give 3.
							if ((newEncoding - 257) > index) { index = (newEncoding - 257); }
						}
					}
				
					string[] newManager = new string[index];
					for (int ctr = 0; ctr < index; ctr++)
					{
						// Each custom name is one length byte followed by that many bytes.
						int length = UnregisterStore(versionToken);
						byte[] data = versionToken.ReadBytes(length);
						newManager[ctr] = AddinEventArgsAddinService.UnregisterCondition.Unregister(data, 0, data.Length);
					}
					//resolve extended ids
					for (int ctr = 0; ctr < handlerPosition.GlyphNames.Length; ctr++)
					{
						if (handlerPosition.GlyphNames[ctr].StartsWith(VectorSiteAddinService.EditPlugin(256239)))
						{
						    try {
							    // Drops the first four characters (the length this code uses for
							    // the prefix) and parses the rest as a custom-name index. Any
							    // exception during parsing or indexing falls back to the first
							    // custom name.
							    int metric = Int32.Parse(handlerPosition.GlyphNames[ctr].Substring(4));
								handlerPosition.GlyphNames[ctr] = newManager[metric];
							}
							catch
							{
							    handlerPosition.GlyphNames[ctr] = newManager[0];
							}
						}
					}
				}
				else if (handlerPosition.Version == 2.5)
				{
				    uint totalWidths = LoadMenuItem(versionToken);
					if (totalWidths > currentOutput.NumGlyphs) { totalWidths = (uint)currentOutput.NumGlyphs; }
				    // Version 2.5 stores one offset byte per glyph. The result is used to index
				    // the standard table, checked against the table length before use.
				    for (int ctr=0; ctr < totalWidths; ctr ++)
				    {
				        int newEncoding = (UnregisterStore(versionToken) + ctr);
						if ((newEncoding > 0) && (newEncoding <= 257) && (ctr + newEncoding < uriHeader.Length))
						    { handlerPosition.GlyphNames[ctr] = uriHeader[ctr + newEncoding]; }
				    }
				}
				else if (handlerPosition.Version == 3.0)
				{
				    // Version 3.0 has no names, so DeleteDatabase returns -1 for every name.
				    handlerPosition.GlyphNames = new string[0];
				}
				
				if (entry.Tag == 0)
				{
                    keywordsCollection.Dispose();
                    keywordsCollection = null;
                    versionToken = null;
				}
			}
		}

		
		private void AttachWindow()
		{
		    DirectoryEntry entry = UnregisterSolution(VectorSiteAddinService.EditPlugin(256248));

			if (entry != null)
			{
			    activeCaption = new CmapTable();
				long dataHeader = versionToken.BaseStream.Seek(entry.Offset, SeekOrigin.Begin);
				activeCaption.Version = LoadMenuItem(versionToken);
				activeCaption.NumTables = LoadMenuItem(versionToken);
				
				// Each encoding record holds a platform id, an encoding id and an offset relative
				// to the start of the cmap table.
				activeCaption.EncodingRecords = new EncodingRecord[activeCaption.NumTables];
				for (int ctr=0; ctr < activeCaption.NumTables; ctr++)
				{
				    activeCaption.EncodingRecords[ctr] = new EncodingRecord();
					activeCaption.EncodingRecords[ctr].PlatformID = LoadMenuItem(versionToken);
					activeCaption.EncodingRecords[ctr].EncodingID = LoadMenuItem(versionToken);
					activeCaption.EncodingRecords[ctr].Offset = (int)NavigateCondition(versionToken);
				}
				
				for (int ctr=0; ctr < activeCaption.NumTables; ctr ++)
				{
				    // Each subtable is read from its own offset, so the records can be visited in
				    // any order.
				    long pdfPageSize = keywordsCollection.Seek(entry.Offset + activeCaption.EncodingRecords[ctr].Offset, SeekOrigin.Begin);				
					activeCaption.EncodingRecords[ctr].Format = LoadMenuItem(versionToken);
					int length = LoadMenuItem(versionToken);
					activeCaption.EncodingRecords[ctr].Language = LoadMenuItem(versionToken);					
					
					switch (activeCaption.EncodingRecords[ctr].Format)
					{
					    // Formats 7 to 12, and any format not listed, add nothing to the record's
					    // EncodingMap.
					    case 7: // not supported, skip this record
                            {
								break;
							}
						case 8: // not supported, skip this record
                            {
								break;
							}
						case 9: // not supported, skip this record
                            {
								break;
							}
						case 10: // not supported, skip this record
                            {
								break;
							}
						case 11: // not supported, skip this record
                            {
								break;
							}
						case 12: // not supported, skip this record
                            {
								break;
							}
					    case 0: // Byte encoding
                          {
					        // Format 0 maps each of the 256 byte codes to a one-byte glyph id.
					        for (ushort i = 0; i < 256; i++)
							    { activeCaption.EncodingRecords[ctr].EncodingMap[(char)(i)] = UnregisterStore(versionToken); }
						                        
					        break;
					      }
					    case 4:
                          {
					        //firstCharCode -> glyphID(s)
						    ushort segCount = (ushort)(LoadMenuItem(versionToken)/2);
						    ushort searchRange = LoadMenuItem(versionToken);
						    ushort entrySelector = LoadMenuItem(versionToken);
						    ushort rangeShift = LoadMenuItem(versionToken);					
						    ushort[] startCode = new ushort[(int)segCount];
						    ushort[] endCode = new ushort[(int)segCount];
						    int[] idDelta = new int[(int)segCount];
						    ushort[] idRangeOffset = new ushort[(int)segCount];
						    for (int i = 0; i < segCount; i++)
								{ endCode[i] = LoadMenuItem(versionToken); }
						    ushort padding = LoadMenuItem(versionToken); //skip pad
						    ushort res = 0;
						    for (int i = 0; i < segCount; i++)
						    {
							    startCode[i] = LoadMenuItem(versionToken);
							    if (endCode[i]!= 0xFFFF) { res += (ushort)(endCode[i] - startCode[i] + 1); }
						    }
						    for (int i = 0; i < segCount; i++)
								{ idDelta[i] = FreeIcon(versionToken); }
						    for (int i = 0; i < segCount; i++)
								{ idRangeOffset[i] = LoadMenuItem(versionToken); }
						    // What remains of the subtable length after the 16 fixed header bytes
						    // and the four segment arrays (8 bytes per segment) is the glyph id
						    // array. For example, length 40 with 2 segments leaves 8 bytes, which
						    // is 4 entries.
						    length -= (int)((8 * segCount) + 16);
						    ushort[] glyphArray = new ushort[Math.Max(length, 0)/2];
						    for (int i = 0; i < glyphArray.Length; i++)
							    { glyphArray[i] = LoadMenuItem(versionToken); }						
							
						    int pos = 0;
						    for (int seg=0; seg < segCount; seg ++)
						    {
						        //Check for endCode part.  It seems at least one font
						        //erroneously has 0xFFFF at the end of the startCode
						        //array.
						        if (endCode[seg] != 0xFFFF)
						        {
								    for (ushort i=startCode[seg]; i <= endCode[seg]; i++)
						            {
						                ushort idr = 0;
									    if (idRangeOffset[seg] > 0)
									    {
									        // Converts the spec's self-relative address into an
									        // index into glyphArray: idRangeOffset / 2 + seg −
									        // segCount + (i − startCode). For example, segCount 2,
									        // seg 0, offset 4 and i one past the start gives 3 − 3
									        // + 1 = 1.
									        int index=((idRangeOffset[seg] + (seg + 1)*2)/2-(segCount + 1) + 
									                (i-startCode[seg]))%65536;
										    // A zero from the array stays 0, the missing glyph.
										    // Any other value has the delta added, modulo 65536.
										    // An index past the array leaves 0.
										    if (index < glyphArray.Length) { idr = glyphArray[index]; if (idr != 0) { idr = (ushort)((idr + idDelta[seg]) % 65536); } }
									    }
									    else
									        { idr = (ushort)((i + idDelta[seg]) % 65536); }							

									    activeCaption.EncodingRecords[ctr].EncodingMap[(char)(i)] = idr;
									
									    //symbol fonts: also map the ASCII part of the F0xx range
									    if ((i >= 0xF001) && (i < 0xF900))
									    {
									        ushort ch = (ushort)(i & 0xFF);									    
									        if (!(activeCaption.EncodingRecords[ctr].EncodingMap.ContainsKey((char)ch)))
									            { activeCaption.EncodingRecords[ctr].EncodingMap[(char)ch] = idr; }
									    }
									
									    pos++;
								    }
						        }
						    }
						    break;
					      }
					    case 6: // trimmed table mapping
                          {
								ushort firstCode = LoadMenuItem(versionToken);
								ushort entryCount = LoadMenuItem(versionToken);
								// Format 6 maps entryCount consecutive codes starting at
								// firstCode. firstCode 32 with 3 entries covers codes 32, 33 and
								// 34.
								for (ushort i = 0; i < entryCount; i++)
									{ activeCaption.EncodingRecords[ctr].EncodingMap[(char)(ushort)(i + firstCode)] = LoadMenuItem(versionToken); }							
					            break;
					      }  
					}
            			
				}
	            
                if (entry.Tag == 0)
                {
                    keywordsCollection.Dispose();
                    keywordsCollection = null;
                    versionToken = null;
                }
			}
		}

		protected EncodingRecord AttachTreeNode(ushort uriHeader, ushort keywordsCollection)
		{
		    // Returns the first record matching both ids. It returns null when no cmap was loaded
		    // or nothing matches.
		    if (activeCaption != null)
			{
				for (int ctr = 0; ctr < activeCaption.EncodingRecords.Length; ctr++)
				{
				    if ((activeCaption.EncodingRecords[ctr].PlatformID == uriHeader) && (activeCaption.EncodingRecords[ctr].EncodingID == keywordsCollection))
						{ return activeCaption.EncodingRecords[ctr]; }
				}
			}
			
			return null;
		}

		/// <summary>
		/// Suplies the width for the given glyph index
		/// </summary>
		/// <param name="uriHeader">glyph index</param>
		/// <returns>width, the last defined width for the index does not exist</returns>
		internal int SplitForm(int uriHeader)
		{
		    // Index -1 gets a fixed 750. An index past the stored metrics gets the last stored
		    // width, or 750 when none exist. With widths [500, 600, 700], index 10 gives 700.
		    if (uriHeader == -1) //FF
				return 750;

		    if (uriHeader >= lastKeywords.Widths.Length)
		    {
				int newestPackage = (lastKeywords.Widths.Length > 0) ? lastKeywords.Widths[lastKeywords.Widths.Length - 1] : 750; //last one
				return newestPackage;
			}
			
			return lastKeywords.Widths[uriHeader];
		}

		internal ushort DeleteProject(int uriHeader)
		{
		    // Same lookup as SplitForm, but in raw font units, with 1536 as the default.
		    if (uriHeader == -1) //FF
				return 1536;

		    if (uriHeader >= lastKeywords.AdvanceWidth.Length)
		    {
		        ushort newestPackage = (lastKeywords.AdvanceWidth.Length > 0) ? lastKeywords.AdvanceWidth[lastKeywords.AdvanceWidth.Length - 1] : (ushort)1536; //last one
				return newestPackage;
			}

			return lastKeywords.AdvanceWidth[uriHeader];			          
		}

        /// <summary>
		/// Returns an index within a unicode character mapping
		/// </summary>
		/// <param name="uriHeader">The character to search for</param>
		/// <returns>An index, -1 if nothing found</returns>
		internal int OpenPackage(char uriHeader)
		{
		    int number = -1;

			// Lookup order is platform 3 encoding 1, then platform 3 encoding 0, then platform 1
			// encoding 0. The first table containing the character decides the result.
			EncodingRecord keywordsCollection = AttachTreeNode(3, 1);
			if (keywordsCollection != null)
			{
			    if (keywordsCollection.EncodingMap.ContainsKey(uriHeader))
			        { number = keywordsCollection.EncodingMap[uriHeader]; }
			}

			if (number == -1)
			{
			    EncodingRecord versionToken = AttachTreeNode(3, 0);
				if (versionToken != null)
				{
				    if (versionToken.EncodingMap.ContainsKey(uriHeader))
				        { number = versionToken.EncodingMap[uriHeader]; }
				}
			}

			if (number == -1) //fall back to the Macintosh table
			{
				EncodingRecord newPath = AttachTreeNode(1, 0);
				if (newPath != null)
				{
					if (newPath.EncodingMap.ContainsKey(uriHeader))
						{ number = newPath.EncodingMap[uriHeader]; }
				}
			}
			
			return number;
		}

		/// <summary>
		/// Collection of widths
		/// </summary>
		private void PublishLine()
		{
		    // Every code 0 to 255 gets the width of its mapped glyph. A code without a glyph gets
		    // the width of the glyph for code 32, or 0 when that is unmapped too.
		    pathInitialized = new double[256];
			for (int ctr = 0; ctr < 256; ctr++)
			{
			    int index = OpenPackage((char)ctr);
				
				if (index != -1) { pathInitialized[ctr] = SplitForm(index); }
				else
				{
				    index = OpenPackage((char)32);
					pathInitialized[ctr] = (index != -1) ? SplitForm(index) : 0;
				}
			}			
		}
		
		protected int DeleteDatabase(string uriHeader)
		{
		    // Linear search returning the first glyph whose post name matches exactly. It returns
		    // -1 when there is no post table or no match.
		    if (handlerPosition != null)
			{
			    for (int ctr = 0; ctr < handlerPosition.GlyphNames.Length; ctr++)
				{
				    if (handlerPosition.GlyphNames[ctr] == uriHeader)
						{ return ctr; }
				}
			}			
			return -1;
		}
		
		#region Table data readers
        
        protected byte UnregisterStore(BinaryReader uriHeader)
		{
			return uriHeader.ReadByte();
		}

        protected double AllocatePackage(BinaryReader uriHeader)
		{
			// 2.14 fixed decoding: the top two bits are a signed integer part and the low 14 bits
			// a fraction over 16384. For example, 0x6000 gives 1 + 0.5 = 1.5.
			ushort isProcessed = LoadMenuItem(uriHeader);
			ushort retProcessed = (ushort)(isProcessed>>14);
            // Sign extension: 0xC000 has top bits 11, which OR with 0xFFFE gives 0xFFFF, that is
            // −1, so the value is −1.0.
            if ((retProcessed & 2) == 2) //sign bit set
				retProcessed |= 0xFFFE;

		    short searchDocument = (short)retProcessed;
			return searchDocument + (isProcessed & 0x3fff) / 16384.0f; //simulate floating point
		}
		
		protected uint NavigateCondition(BinaryReader uriHeader)
		{
			// Big-endian unsigned 32-bit value. BinaryReader returns fewer bytes at the end of the
			// stream, and the indexing then throws.
			byte[] versionToken = uriHeader.ReadBytes(4);
			return ((uint)versionToken[0] << 24) + ((uint)versionToken[1] << 16) +
				   ((uint)versionToken[2] << 8)  + versionToken[3];
		}
		
		protected uint ReduceConfig(BinaryReader uriHeader)
		{
			// Big-endian unsigned 24-bit value.
			byte[] versionToken = uriHeader.ReadBytes(3);
			return ((uint)versionToken[0] << 16) + ((uint)versionToken[1] << 8) + versionToken[2];
		}

        protected double CleanPackage(BinaryReader uriHeader)
		{
			// 16.16 fixed value: the word is read as a signed int and divided by 65536. 0x00010000
			// gives 1.0 and 0xFFF40000 gives −12.0.
			return (float)(int)NavigateCondition(uriHeader) / 65536.0f; //simulate floating point
		}
        protected ushort LoadMenuItem(BinaryReader uriHeader)
		{
			// Big-endian unsigned 16-bit value, first byte high.
			byte[] versionToken = uriHeader.ReadBytes(2);
			return (ushort)((versionToken[0] << 8) + versionToken[1]);						
		}
        protected short FreeIcon(BinaryReader uriHeader)
		{
			// Reinterprets the same two bytes as signed, so 0xFFFF gives −1.
			return (short)LoadMenuItem(uriHeader);
		}

		#endregion Table data readers

		#endregion Additional TrueType processing code
	}
}
