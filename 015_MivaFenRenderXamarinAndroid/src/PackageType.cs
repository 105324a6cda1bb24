/*
 * Loads a font program from a seekable stream in two parts and keeps lookup tables built from it.
 * The clear-text part is read up to a marker, and Publish takes a matrix, a bounding box and,
 * optionally, a custom code-to-name table from it. The rest is read whole, may lose a 6-byte
 * segment header, and is decrypted with a running-key cipher. Three scans of the decrypted bytes
 * (DisconnectIcon, ViewDevice, InsertDomain) set a skip count and store byte arrays keyed by
 * integer id and by name. All token readers share the 1024-byte handlerID field as scratch space.
 * The constructor must fill the default name tables before ReduceActivator, which must run before
 * AttachMemory, DisconnectDisk or QuoteControl can return data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using System.IO;
using MivaFen.Graphics;
using System.Globalization;

namespace MivaFen.Render.Xamarin.Android {

	/// <summary>
	/// Holds the state parsed from one font stream. Several members it uses, such as
	/// wrapperInitialized, categoryInitialized, nextLock and nextWrapper, come from StoreOptions.
	/// </summary>
	internal class PackageType : StoreOptions {

		/// <summary>
		/// Set by Publish when the token after the third header marker equals a fixed string. While
		/// it is true the custom code table is not read, so messageID and reasonHandle keep their
		/// defaults.
		/// </summary>
		private bool parentCategory;
		/// <summary>
		/// Font matrix. It starts as the default PdfMatrix and is replaced only when the header
		/// holds at least six numbers after its marker. ReduceActivator derives nextLock from its
		/// M11.
		/// </summary>
		private PdfMatrix propStoreCount;
		/// <summary>
		/// Scratch buffer that every token reader copies into. A token longer than 1024 bytes is
		/// cut, and the contents are valid only until the next read overwrites them.
		/// </summary>
		private byte[] handlerID;
		/// <summary>
		/// Code-to-name table that DisconnectDisk reads. It starts with the same values as
		/// messageID, and Publish writes both tables at the same index, so the two stay equal.
		/// </summary>
		private string[] reasonHandle;
		private string[] messageID;
		/// <summary>
		/// Number of leading plaintext bytes that the second decryption drops from each entry. It
		/// starts at 4 and can be replaced by DisconnectIcon before the entries are decrypted.
		/// </summary>
		private int syncObjectAvailable;
		/// <summary>
		/// Skip table for DisposeConnection, indexed by byte value. Every call rebuilds it, so it
		/// carries no state between searches.
		/// </summary>
		private int[] fontDisposed;
		/// <summary>
		/// Decrypted entries keyed by the integer id read in RebuildActivity. A repeated id
		/// overwrites the earlier entry.
		/// </summary>
		private Dictionary<Int32, byte[]> uriEnabled;
		/// <summary>
		/// Decrypted entries keyed by name, with the name's first character removed, filled by
		/// ReduceProject. Its count becomes UnregisterPage.
		/// </summary>
		private Dictionary<String, byte[]> colorList;
		/// <summary>
		/// Encoding records. This stays null until ReduceActivator builds its single record.
		/// </summary>
		private OtfEncodingRecordTable[] dataCount;

		/// <summary>
		/// Sets the defaults and fills both code tables, so lookups and Publish always find
		/// non-null arrays even before any stream is parsed.
		/// </summary>
		internal PackageType() {

			propStoreCount = new PdfMatrix();
			handlerID = new Byte[1024];
			fontDisposed = new Int32[256];
			// Default skip count of 4, used when the decrypted data has no entry for
			// DisconnectIcon to parse.
			syncObjectAvailable = 4;
			uriEnabled = new Dictionary<Int32, Byte[]>();
			colorList = new Dictionary<String, Byte[]>();
			sessionList = WindowTree.wrapperHandle;

			// Both tables must exist before Publish, because Publish writes into them by index
			// without checking for null.
			ExtractDatabase();
			RegisterTeltanex();
		}

		/// <summary>
		/// Reports whether Publish found the fixed token after its third marker. It is false until
		/// ReduceActivator has run.
		/// </summary>
		internal Boolean ProcessDomain {
			get {
				return parentCategory;
			}
		}
		internal override String[] UnregisterConfig {
			get {
				return messageID;
			}
		}

		/// <summary>
		/// Null until ReduceActivator has run, and after that a one-element array.
		/// </summary>
		internal override OtfEncodingRecordTable[] ShowAssembly {
			get {
				return dataCount;
			}
		}

		/// <summary>
		/// Reads up to 24 bytes and decodes all 24 as UTF-8, so any bytes the read did not fill
		/// stay zero. It returns true if either of two marker strings appears in that text. The
		/// stream is left advanced by the bytes read.
		/// </summary>
		internal static Boolean FreeSymbol(Stream handlerID) {

			//preload fontData buffer
			Byte[] fontData = new Byte[24];
			Int32 readCount = handlerID.Read(fontData, 0, fontData.Length);

			String diskInitialized = Encoding.UTF8.GetString(fontData, 0, fontData.Length);

			return diskInitialized.IndexOf(PackageDesigner.EditDockingPane(44663)) != -1 || diskInitialized.IndexOf(PackageDesigner.EditDockingPane(44684)) != -1;
		}

		/// <summary>
		/// Fills messageID with one default string, then gives specific strings to codes 32 to 126
		/// and to a sparse set of codes from 161 to 251. Every code not listed keeps the default.
		/// </summary>
		private void ExtractDatabase() {

			messageID = new String[256];

			for (Int32 i = 0; i < messageID.Length; i++) {
				messageID[i] = PackageDesigner.EditDockingPane(30907);
			}

			// The dense block covers every code from 32 through 126.
			messageID[32] = PackageDesigner.EditDockingPane(30922);
			messageID[33] = PackageDesigner.EditDockingPane(30933);
			messageID[34] = PackageDesigner.EditDockingPane(30946);
			messageID[35] = PackageDesigner.EditDockingPane(30963);
			messageID[36] = PackageDesigner.EditDockingPane(30984);
			messageID[37] = PackageDesigner.EditDockingPane(30997);
			messageID[38] = PackageDesigner.EditDockingPane(31012);
			messageID[39] = PackageDesigner.EditDockingPane(31031);
			messageID[40] = PackageDesigner.EditDockingPane(31052);
			messageID[41] = PackageDesigner.EditDockingPane(31071);
			messageID[42] = PackageDesigner.EditDockingPane(31092);
			messageID[43] = PackageDesigner.EditDockingPane(31109);
			messageID[44] = PackageDesigner.EditDockingPane(31118);
			messageID[45] = PackageDesigner.EditDockingPane(31129);
			messageID[46] = PackageDesigner.EditDockingPane(31142);
			messageID[47] = PackageDesigner.EditDockingPane(31155);
			messageID[48] = PackageDesigner.EditDockingPane(31166);
			messageID[49] = PackageDesigner.EditDockingPane(31175);
			messageID[50] = PackageDesigner.EditDockingPane(31182);
			messageID[51] = PackageDesigner.EditDockingPane(31189);
			messageID[52] = PackageDesigner.EditDockingPane(31200);
			messageID[53] = PackageDesigner.EditDockingPane(31209);
			messageID[54] = PackageDesigner.EditDockingPane(31218);
			messageID[55] = PackageDesigner.EditDockingPane(31225);
			messageID[56] = PackageDesigner.EditDockingPane(31236);
			messageID[57] = PackageDesigner.EditDockingPane(31247);
			messageID[58] = PackageDesigner.EditDockingPane(31256);
			messageID[59] = PackageDesigner.EditDockingPane(31267);
			messageID[60] = PackageDesigner.EditDockingPane(31286);
			messageID[61] = PackageDesigner.EditDockingPane(31295);
			messageID[62] = PackageDesigner.EditDockingPane(31306);
			messageID[63] = PackageDesigner.EditDockingPane(31321);
			messageID[64] = PackageDesigner.EditDockingPane(31338);
			messageID[65] = PackageDesigner.EditDockingPane(31343);
			messageID[66] = PackageDesigner.EditDockingPane(31346);
			messageID[67] = PackageDesigner.EditDockingPane(31349);
			messageID[68] = PackageDesigner.EditDockingPane(31352);
			messageID[69] = PackageDesigner.EditDockingPane(31355);
			messageID[70] = PackageDesigner.EditDockingPane(31358);
			messageID[71] = PackageDesigner.EditDockingPane(31361);
			messageID[72] = PackageDesigner.EditDockingPane(166);
			messageID[73] = PackageDesigner.EditDockingPane(31364);
			messageID[74] = PackageDesigner.EditDockingPane(31367);
			messageID[75] = PackageDesigner.EditDockingPane(31370);
			messageID[76] = PackageDesigner.EditDockingPane(31373);
			messageID[77] = PackageDesigner.EditDockingPane(31376);
			messageID[78] = PackageDesigner.EditDockingPane(31379);
			messageID[79] = PackageDesigner.EditDockingPane(31382);
			messageID[80] = PackageDesigner.EditDockingPane(31385);
			messageID[81] = PackageDesigner.EditDockingPane(31388);
			messageID[82] = PackageDesigner.EditDockingPane(31391);
			messageID[83] = PackageDesigner.EditDockingPane(31394);
			messageID[84] = PackageDesigner.EditDockingPane(31397);
			messageID[85] = PackageDesigner.EditDockingPane(31400);
			messageID[86] = PackageDesigner.EditDockingPane(163);
			messageID[87] = PackageDesigner.EditDockingPane(31403);
			messageID[88] = PackageDesigner.EditDockingPane(31406);
			messageID[89] = PackageDesigner.EditDockingPane(31409);
			messageID[90] = PackageDesigner.EditDockingPane(31412);
			messageID[91] = PackageDesigner.EditDockingPane(31415);
			messageID[92] = PackageDesigner.EditDockingPane(31438);
			messageID[93] = PackageDesigner.EditDockingPane(31457);
			messageID[94] = PackageDesigner.EditDockingPane(31482);
			messageID[95] = PackageDesigner.EditDockingPane(31505);
			messageID[96] = PackageDesigner.EditDockingPane(31526);
			messageID[97] = PackageDesigner.EditDockingPane(31545);
			messageID[98] = PackageDesigner.EditDockingPane(31548);
			messageID[99] = PackageDesigner.EditDockingPane(31551);
			messageID[100] = PackageDesigner.EditDockingPane(31554);
			messageID[101] = PackageDesigner.EditDockingPane(31557);
			messageID[102] = PackageDesigner.EditDockingPane(31560);
			messageID[103] = PackageDesigner.EditDockingPane(31563);
			messageID[104] = PackageDesigner.EditDockingPane(31566);
			messageID[105] = PackageDesigner.EditDockingPane(31569);
			messageID[106] = PackageDesigner.EditDockingPane(31572);
			messageID[107] = PackageDesigner.EditDockingPane(31575);
			messageID[108] = PackageDesigner.EditDockingPane(31578);
			messageID[109] = PackageDesigner.EditDockingPane(31581);
			messageID[110] = PackageDesigner.EditDockingPane(31584);
			messageID[111] = PackageDesigner.EditDockingPane(31587);
			messageID[112] = PackageDesigner.EditDockingPane(31590);
			messageID[113] = PackageDesigner.EditDockingPane(31593);
			messageID[114] = PackageDesigner.EditDockingPane(31596);
			messageID[115] = PackageDesigner.EditDockingPane(31599);
			messageID[116] = PackageDesigner.EditDockingPane(31602);
			messageID[117] = PackageDesigner.EditDockingPane(31605);
			messageID[118] = PackageDesigner.EditDockingPane(31608);
			messageID[119] = PackageDesigner.EditDockingPane(31611);
			messageID[120] = PackageDesigner.EditDockingPane(31614);
			messageID[121] = PackageDesigner.EditDockingPane(31617);
			messageID[122] = PackageDesigner.EditDockingPane(31620);
			messageID[123] = PackageDesigner.EditDockingPane(31623);
			messageID[124] = PackageDesigner.EditDockingPane(31642);
			messageID[125] = PackageDesigner.EditDockingPane(31649);
			messageID[126] = PackageDesigner.EditDockingPane(31670);

			// Codes left out of this block, such as 176, 181, 190 and 209 to 224, keep the default
			// string.
			messageID[161] = PackageDesigner.EditDockingPane(31691);
			messageID[162] = PackageDesigner.EditDockingPane(31712);
			messageID[163] = PackageDesigner.EditDockingPane(31721);
			messageID[164] = PackageDesigner.EditDockingPane(31738);
			messageID[165] = PackageDesigner.EditDockingPane(31755);
			messageID[166] = PackageDesigner.EditDockingPane(31762);
			messageID[167] = PackageDesigner.EditDockingPane(31775);
			messageID[168] = PackageDesigner.EditDockingPane(44713);
			messageID[169] = PackageDesigner.EditDockingPane(31807);
			messageID[170] = PackageDesigner.EditDockingPane(31830);
			messageID[171] = PackageDesigner.EditDockingPane(31855);
			messageID[172] = PackageDesigner.EditDockingPane(31882);
			messageID[173] = PackageDesigner.EditDockingPane(31909);
			messageID[174] = PackageDesigner.EditDockingPane(31938);
			messageID[175] = PackageDesigner.EditDockingPane(31943);
			messageID[177] = PackageDesigner.EditDockingPane(31948);
			messageID[178] = PackageDesigner.EditDockingPane(31961);
			messageID[179] = PackageDesigner.EditDockingPane(31974);
			messageID[180] = PackageDesigner.EditDockingPane(31993);
			messageID[182] = PackageDesigner.EditDockingPane(32022);
			messageID[183] = PackageDesigner.EditDockingPane(32041);
			messageID[184] = PackageDesigner.EditDockingPane(32054);
			messageID[185] = PackageDesigner.EditDockingPane(32083);
			messageID[186] = PackageDesigner.EditDockingPane(32108);
			messageID[187] = PackageDesigner.EditDockingPane(32135);
			messageID[188] = PackageDesigner.EditDockingPane(32164);
			messageID[189] = PackageDesigner.EditDockingPane(32181);
			messageID[191] = PackageDesigner.EditDockingPane(32204);
			messageID[193] = PackageDesigner.EditDockingPane(32229);
			messageID[194] = PackageDesigner.EditDockingPane(32240);
			messageID[195] = PackageDesigner.EditDockingPane(32251);
			messageID[196] = PackageDesigner.EditDockingPane(32272);
			messageID[197] = PackageDesigner.EditDockingPane(32283);
			messageID[198] = PackageDesigner.EditDockingPane(32296);
			messageID[199] = PackageDesigner.EditDockingPane(32307);
			messageID[200] = PackageDesigner.EditDockingPane(32326);
			messageID[202] = PackageDesigner.EditDockingPane(32343);
			messageID[203] = PackageDesigner.EditDockingPane(32352);
			messageID[205] = PackageDesigner.EditDockingPane(32367);
			messageID[206] = PackageDesigner.EditDockingPane(32392);
			messageID[207] = PackageDesigner.EditDockingPane(32405);
			messageID[208] = PackageDesigner.EditDockingPane(32416);
			messageID[225] = PackageDesigner.EditDockingPane(32429);
			messageID[227] = PackageDesigner.EditDockingPane(32434);
			messageID[232] = PackageDesigner.EditDockingPane(32457);
			messageID[233] = PackageDesigner.EditDockingPane(32470);
			messageID[234] = PackageDesigner.EditDockingPane(32483);
			messageID[235] = PackageDesigner.EditDockingPane(32488);
			messageID[241] = PackageDesigner.EditDockingPane(32513);
			messageID[245] = PackageDesigner.EditDockingPane(32518);
			messageID[248] = PackageDesigner.EditDockingPane(32535);
			messageID[249] = PackageDesigner.EditDockingPane(32548);
			messageID[250] = PackageDesigner.EditDockingPane(32561);
			messageID[251] = PackageDesigner.EditDockingPane(32566);

		}

		/// <summary>
		/// Writes the same values as ExtractDatabase into reasonHandle, so the two tables start out
		/// identical element by element.
		/// </summary>
		private void RegisterTeltanex() {

			reasonHandle = new String[256];

			for (Int32 i = 0; i < reasonHandle.Length; i++) {
				reasonHandle[i] = PackageDesigner.EditDockingPane(30907);
			}

			reasonHandle[32] = PackageDesigner.EditDockingPane(30922);
			reasonHandle[33] = PackageDesigner.EditDockingPane(30933);
			reasonHandle[34] = PackageDesigner.EditDockingPane(30946);
			reasonHandle[35] = PackageDesigner.EditDockingPane(30963);
			reasonHandle[36] = PackageDesigner.EditDockingPane(30984);
			reasonHandle[37] = PackageDesigner.EditDockingPane(30997);
			reasonHandle[38] = PackageDesigner.EditDockingPane(31012);
			reasonHandle[39] = PackageDesigner.EditDockingPane(31031);
			reasonHandle[40] = PackageDesigner.EditDockingPane(31052);
			reasonHandle[41] = PackageDesigner.EditDockingPane(31071);
			reasonHandle[42] = PackageDesigner.EditDockingPane(31092);
			reasonHandle[43] = PackageDesigner.EditDockingPane(31109);
			reasonHandle[44] = PackageDesigner.EditDockingPane(31118);
			reasonHandle[45] = PackageDesigner.EditDockingPane(31129);
			reasonHandle[46] = PackageDesigner.EditDockingPane(31142);
			reasonHandle[47] = PackageDesigner.EditDockingPane(31155);
			reasonHandle[48] = PackageDesigner.EditDockingPane(31166);
			reasonHandle[49] = PackageDesigner.EditDockingPane(31175);
			reasonHandle[50] = PackageDesigner.EditDockingPane(31182);
			reasonHandle[51] = PackageDesigner.EditDockingPane(31189);
			reasonHandle[52] = PackageDesigner.EditDockingPane(31200);
			reasonHandle[53] = PackageDesigner.EditDockingPane(31209);
			reasonHandle[54] = PackageDesigner.EditDockingPane(31218);
			reasonHandle[55] = PackageDesigner.EditDockingPane(31225);
			reasonHandle[56] = PackageDesigner.EditDockingPane(31236);
			reasonHandle[57] = PackageDesigner.EditDockingPane(31247);
			reasonHandle[58] = PackageDesigner.EditDockingPane(31256);
			reasonHandle[59] = PackageDesigner.EditDockingPane(31267);
			reasonHandle[60] = PackageDesigner.EditDockingPane(31286);
			reasonHandle[61] = PackageDesigner.EditDockingPane(31295);
			reasonHandle[62] = PackageDesigner.EditDockingPane(31306);
			reasonHandle[63] = PackageDesigner.EditDockingPane(31321);
			reasonHandle[64] = PackageDesigner.EditDockingPane(31338);
			reasonHandle[65] = PackageDesigner.EditDockingPane(31343);
			reasonHandle[66] = PackageDesigner.EditDockingPane(31346);
			reasonHandle[67] = PackageDesigner.EditDockingPane(31349);
			reasonHandle[68] = PackageDesigner.EditDockingPane(31352);
			reasonHandle[69] = PackageDesigner.EditDockingPane(31355);
			reasonHandle[70] = PackageDesigner.EditDockingPane(31358);
			reasonHandle[71] = PackageDesigner.EditDockingPane(31361);
			reasonHandle[72] = PackageDesigner.EditDockingPane(166);
			reasonHandle[73] = PackageDesigner.EditDockingPane(31364);
			reasonHandle[74] = PackageDesigner.EditDockingPane(31367);
			reasonHandle[75] = PackageDesigner.EditDockingPane(31370);
			reasonHandle[76] = PackageDesigner.EditDockingPane(31373);
			reasonHandle[77] = PackageDesigner.EditDockingPane(31376);
			reasonHandle[78] = PackageDesigner.EditDockingPane(31379);
			reasonHandle[79] = PackageDesigner.EditDockingPane(31382);
			reasonHandle[80] = PackageDesigner.EditDockingPane(31385);
			reasonHandle[81] = PackageDesigner.EditDockingPane(31388);
			reasonHandle[82] = PackageDesigner.EditDockingPane(31391);
			reasonHandle[83] = PackageDesigner.EditDockingPane(31394);
			reasonHandle[84] = PackageDesigner.EditDockingPane(31397);
			reasonHandle[85] = PackageDesigner.EditDockingPane(31400);
			reasonHandle[86] = PackageDesigner.EditDockingPane(163);
			reasonHandle[87] = PackageDesigner.EditDockingPane(31403);
			reasonHandle[88] = PackageDesigner.EditDockingPane(31406);
			reasonHandle[89] = PackageDesigner.EditDockingPane(31409);
			reasonHandle[90] = PackageDesigner.EditDockingPane(31412);
			reasonHandle[91] = PackageDesigner.EditDockingPane(31415);
			reasonHandle[92] = PackageDesigner.EditDockingPane(31438);
			reasonHandle[93] = PackageDesigner.EditDockingPane(31457);
			reasonHandle[94] = PackageDesigner.EditDockingPane(31482);
			reasonHandle[95] = PackageDesigner.EditDockingPane(31505);
			reasonHandle[96] = PackageDesigner.EditDockingPane(31526);
			reasonHandle[97] = PackageDesigner.EditDockingPane(31545);
			reasonHandle[98] = PackageDesigner.EditDockingPane(31548);
			reasonHandle[99] = PackageDesigner.EditDockingPane(31551);
			reasonHandle[100] = PackageDesigner.EditDockingPane(31554);
			reasonHandle[101] = PackageDesigner.EditDockingPane(31557);
			reasonHandle[102] = PackageDesigner.EditDockingPane(31560);
			reasonHandle[103] = PackageDesigner.EditDockingPane(31563);
			reasonHandle[104] = PackageDesigner.EditDockingPane(31566);
			reasonHandle[105] = PackageDesigner.EditDockingPane(31569);
			reasonHandle[106] = PackageDesigner.EditDockingPane(31572);
			reasonHandle[107] = PackageDesigner.EditDockingPane(31575);
			reasonHandle[108] = PackageDesigner.EditDockingPane(31578);
			reasonHandle[109] = PackageDesigner.EditDockingPane(31581);
			reasonHandle[110] = PackageDesigner.EditDockingPane(31584);
			reasonHandle[111] = PackageDesigner.EditDockingPane(31587);
			reasonHandle[112] = PackageDesigner.EditDockingPane(31590);
			reasonHandle[113] = PackageDesigner.EditDockingPane(31593);
			reasonHandle[114] = PackageDesigner.EditDockingPane(31596);
			reasonHandle[115] = PackageDesigner.EditDockingPane(31599);
			reasonHandle[116] = PackageDesigner.EditDockingPane(31602);
			reasonHandle[117] = PackageDesigner.EditDockingPane(31605);
			reasonHandle[118] = PackageDesigner.EditDockingPane(31608);
			reasonHandle[119] = PackageDesigner.EditDockingPane(31611);
			reasonHandle[120] = PackageDesigner.EditDockingPane(31614);
			reasonHandle[121] = PackageDesigner.EditDockingPane(31617);
			reasonHandle[122] = PackageDesigner.EditDockingPane(31620);
			reasonHandle[123] = PackageDesigner.EditDockingPane(31623);
			reasonHandle[124] = PackageDesigner.EditDockingPane(31642);
			reasonHandle[125] = PackageDesigner.EditDockingPane(31649);
			reasonHandle[126] = PackageDesigner.EditDockingPane(31670);

			reasonHandle[161] = PackageDesigner.EditDockingPane(31691);
			reasonHandle[162] = PackageDesigner.EditDockingPane(31712);
			reasonHandle[163] = PackageDesigner.EditDockingPane(31721);
			reasonHandle[164] = PackageDesigner.EditDockingPane(31738);
			reasonHandle[165] = PackageDesigner.EditDockingPane(31755);
			reasonHandle[166] = PackageDesigner.EditDockingPane(31762);
			reasonHandle[167] = PackageDesigner.EditDockingPane(31775);
			reasonHandle[168] = PackageDesigner.EditDockingPane(44713);
			reasonHandle[169] = PackageDesigner.EditDockingPane(31807);
			reasonHandle[170] = PackageDesigner.EditDockingPane(31830);
			reasonHandle[171] = PackageDesigner.EditDockingPane(31855);
			reasonHandle[172] = PackageDesigner.EditDockingPane(31882);
			reasonHandle[173] = PackageDesigner.EditDockingPane(31909);
			reasonHandle[174] = PackageDesigner.EditDockingPane(31938);
			reasonHandle[175] = PackageDesigner.EditDockingPane(31943);
			reasonHandle[177] = PackageDesigner.EditDockingPane(31948);
			reasonHandle[178] = PackageDesigner.EditDockingPane(31961);
			reasonHandle[179] = PackageDesigner.EditDockingPane(31974);
			reasonHandle[180] = PackageDesigner.EditDockingPane(31993);
			reasonHandle[182] = PackageDesigner.EditDockingPane(32022);
			reasonHandle[183] = PackageDesigner.EditDockingPane(32041);
			reasonHandle[184] = PackageDesigner.EditDockingPane(32054);
			reasonHandle[185] = PackageDesigner.EditDockingPane(32083);
			reasonHandle[186] = PackageDesigner.EditDockingPane(32108);
			reasonHandle[187] = PackageDesigner.EditDockingPane(32135);
			reasonHandle[188] = PackageDesigner.EditDockingPane(32164);
			reasonHandle[189] = PackageDesigner.EditDockingPane(32181);
			reasonHandle[191] = PackageDesigner.EditDockingPane(32204);
			reasonHandle[193] = PackageDesigner.EditDockingPane(32229);
			reasonHandle[194] = PackageDesigner.EditDockingPane(32240);
			reasonHandle[195] = PackageDesigner.EditDockingPane(32251);
			reasonHandle[196] = PackageDesigner.EditDockingPane(32272);
			reasonHandle[197] = PackageDesigner.EditDockingPane(32283);
			reasonHandle[198] = PackageDesigner.EditDockingPane(32296);
			reasonHandle[199] = PackageDesigner.EditDockingPane(32307);
			reasonHandle[200] = PackageDesigner.EditDockingPane(32326);
			reasonHandle[202] = PackageDesigner.EditDockingPane(32343);
			reasonHandle[203] = PackageDesigner.EditDockingPane(32352);
			reasonHandle[205] = PackageDesigner.EditDockingPane(32367);
			reasonHandle[206] = PackageDesigner.EditDockingPane(32392);
			reasonHandle[207] = PackageDesigner.EditDockingPane(32405);
			reasonHandle[208] = PackageDesigner.EditDockingPane(32416);
			reasonHandle[225] = PackageDesigner.EditDockingPane(32429);
			reasonHandle[227] = PackageDesigner.EditDockingPane(32434);
			reasonHandle[232] = PackageDesigner.EditDockingPane(32457);
			reasonHandle[233] = PackageDesigner.EditDockingPane(32470);
			reasonHandle[234] = PackageDesigner.EditDockingPane(32483);
			reasonHandle[235] = PackageDesigner.EditDockingPane(32488);
			reasonHandle[241] = PackageDesigner.EditDockingPane(32513);
			reasonHandle[245] = PackageDesigner.EditDockingPane(32518);
			reasonHandle[248] = PackageDesigner.EditDockingPane(32535);
			reasonHandle[249] = PackageDesigner.EditDockingPane(32548);
			reasonHandle[250] = PackageDesigner.EditDockingPane(32561);
			reasonHandle[251] = PackageDesigner.EditDockingPane(32566);

		}

		/// <summary>
		/// Identity mapping: a code is returned unchanged.
		/// </summary>
		internal override Int32 ViewTeltanex(Int32 handlerID) {
			return handlerID;
		}
		/// <summary>
		/// Builds a NetworkCollection over this instance and lets it produce the glyph for the
		/// given code and path. The collection can therefore read this object's parsed tables.
		/// </summary>
		protected override GlyphDefinition JoinSymbol(Int32 handlerID, Double wrapperHandle, ExtensibleGraphicPath previousReason) {
			NetworkCollection sfntGD = new NetworkCollection(this);
			GlyphDefinition glyphDef = sfntGD.OpenImage(handlerID, previousReason);
			return glyphDef;
		}

		/// <summary>
		/// Linear search of wrapperInitialized for the first exact string match. If nothing matches
		/// it returns 0, the same result as a match at index 0.
		/// </summary>
		internal override Int32 UpdateDeployment(String handlerID) {
			Int32 num = 0;
			for (Int32 i = 0; i < wrapperInitialized.Length; i++) {
				if (wrapperInitialized[i] == handlerID) {
					num = i;
					break;
				}
			}
			return num;
		}

		/// <summary>
		/// Two-step lookup: the code selects a name in wrapperInitialized, and the name selects an
		/// entry in colorList. It returns null when the code is 256 or more, the name is null, or
		/// no entry has that name.
		/// </summary>
		internal Byte[] AttachMemory(Int32 handlerID) {
			Byte[] buffer = null;
			if (handlerID < 256) {
				String glyphID = wrapperInitialized[handlerID];
				if (glyphID != null) {
					Boolean result = colorList.TryGetValue(glyphID, out buffer);
				}
			}
			return buffer;
		}

		/// <summary>
		/// Same two-step lookup as AttachMemory, except that the name comes from reasonHandle, the
		/// table Publish can fill from the font's own code list.
		/// </summary>
		internal Byte[] DisconnectDisk(Int32 handlerID) {
			Byte[] buffer = null;
			if (handlerID < 256) {
				String glyphID = reasonHandle[handlerID];
				if (glyphID != null) {
					colorList.TryGetValue(glyphID, out buffer);
				}
			}
			return buffer;
		}

		/// <summary>
		/// Returns the entry stored under this id by RebuildActivity, or null when there is none.
		/// </summary>
		internal Byte[] QuoteControl(Int32 handlerID) {
			Byte[] buffer = null;
			Boolean result = uriEnabled.TryGetValue(handlerID, out buffer);
			return buffer;
		}

		/// <summary>
		/// Main load sequence. It reads the clear-text part up to its marker into 16 KB, reads
		/// everything after it into 256000 bytes, and decrypts that second part. Publish then
		/// parses the clear text, and three scans parse the decrypted bytes. DisconnectIcon must
		/// run before ViewDevice and InsertDomain, because they pass syncObjectAvailable as the
		/// number of bytes to drop from each entry.
		/// </summary>
		internal void ReduceActivator(Stream handlerID) {
			Byte[] buffer = new Byte[16384];
			Int32 read = DisablePane(handlerID, buffer);

			Byte[] newBuffer = new Byte[256000];
			Int32 newReadSize = AddWindow(handlerID, newBuffer);

			Int32 startPos = 0;
			// A first byte of 128 followed by a type byte of 1 or 2 marks a 6-byte segment header,
			// so decryption starts after it. Any other start is decrypted from byte 0.
			if (newBuffer[0] == 128) {
				if (newBuffer[1] == 1 || newBuffer[1] == 2) {
					startPos = 6;
				}
			}

			// Decrypts with key 55665 and drops the first 4 plaintext bytes. For example, 1000
			// bytes read with startPos 6 give 994 decrypted bytes, and 990 are kept. newReadSize
			// is then reset to that shorter length.
			newBuffer = ProcessBookmark(newBuffer, startPos, newReadSize, 55665, 4);
			newReadSize = newBuffer.Length;
			Publish(buffer, read);
			DisconnectIcon(newBuffer, newReadSize);
			ViewDevice(newBuffer, newReadSize);
			InsertDomain(newBuffer, newReadSize);

			UnregisterPage = colorList.Count;
			// nextLock is the rounded inverse of the matrix x scale. With M11 = 0.001, 1 / 0.001 +
			// 0.5 = 1000.5 is cast to 1000. The null branch uses 1000 directly.
			if (propStoreCount == null) {
				nextLock = 1000;
			} else {
				nextLock = (UInt16)((1.0d / propStoreCount.M11) + 0.5);
			}

			// Only one encoding record is built, with platform 3, encoding 1 and MacRoman. It is
			// stored both in dataCount and in nextWrapper.
			dataCount = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable record = new OtfEncodingRecordTable();
			record.PlatformID = 3;
			record.EncodingID = 1;
			record.Encoding = PdfFontEncoding.MacRoman;
			dataCount[0] = record;
			nextWrapper = record;
		}

		/// <summary>
		/// Reads the stream one byte at a time into the buffer until the buffer is full or a byte
		/// of 99 completes a 5-byte match with a marker string. The byte of 99 is stored but not
		/// counted, so the returned length is its index. If there is no match the result is the
		/// buffer length. Either way, the stream is left just past the last byte read, which is
		/// where AddWindow continues.
		/// </summary>
		private Int32 DisablePane(Stream handlerID, Byte[] wrapperHandle) {

			Int32 byteCounter = 0;
			while (byteCounter < wrapperHandle.Length) {
				wrapperHandle[byteCounter] = (Byte)handlerID.ReadByte();
				if (wrapperHandle[byteCounter] == 99) {
					String endobj = PackageDesigner.EditDockingPane(44732);
					Int32 j = 4;
					Int32 i = byteCounter;
					Boolean isEndobj = true;
					// Walks backwards in step: marker character 4 is compared with the current
					// byte, character 3 with the byte before it, and so on down to character 0.
					for (; i >= 0 && j >= 0; i--, j--) {
						if (wrapperHandle[i] != endobj[j]) {
							isEndobj = false;
							break;
						}
					}
					// A j above 0 means the walk ran out of buffered bytes before it reached the
					// start of the marker, so the match is rejected.
					if (j > 0) {
						isEndobj = false;
					}
					if (isEndobj) {
						break;
					}
				}
				byteCounter = byteCounter + 1;
			}

			return byteCounter;
		}

		private Int32 AddWindow(Stream handlerID, Byte[] wrapperHandle) {
			// Requires a seekable stream, because it moves Position back and reads Length.
			Int32 readByte = handlerID.ReadByte();

			while (readByte == 32 || readByte == 10 || readByte == 13) {
				Int32 nextByte = handlerID.ReadByte(); // skip spaces, \r, \n, \r\n if any
				readByte = nextByte;
			}
			// Steps back one byte so the first non-whitespace byte, already consumed by the loop,
			// is included in the read.
			handlerID.Position = handlerID.Position - 1;
			Int32 readSize = (Int32)(handlerID.Length - handlerID.Position);
			// A single Read call reads at most the buffer size. Whatever count it returns is
			// passed on as the data length.
			Int32 read = handlerID.Read(wrapperHandle, 0, Math.Min(readSize, wrapperHandle.Length));
			return read;
		}

		/// <summary>
		/// Arguments are the source array, start index, byte count, key and number of plaintext
		/// bytes to drop. The count is first clamped to what the array holds after the start. A
		/// negative drop count means a plain copy. Otherwise each plaintext byte is the cipher byte
		/// XORed with r &gt;&gt; 8, and r then becomes (cipher + r) * c1 + c2.
		/// </summary>
		private Byte[] ProcessBookmark(Byte[] handlerID, Int32 wrapperHandle, Int32 previousReason, Int32 fontHeader, Int32 pathCount){
			Byte[] decryptedArray = null;
			previousReason = Math.Max(0, Math.Min(previousReason, handlerID.Length - wrapperHandle));
			if (pathCount >= 0) {
				// Dropped bytes still advance the key, but they get no slot in the result. For
				// example, a count of 10 with a drop of 4 gives a 6-byte array, and cipher byte 4
				// goes to index 0.
				decryptedArray = new Byte[Math.Max(previousReason - pathCount, 0)];
				Int32 c1 = 52845;
				Int32 c2 = 22719;
				Int64 r = fontHeader;
				for (Int32 i = wrapperHandle; i < (wrapperHandle + previousReason); i++) {
					if (((i - wrapperHandle) >= pathCount)) {
						decryptedArray[(i - wrapperHandle) - pathCount] = (Byte)(handlerID[i] ^ (r >> 8));
					}
					// r is not masked. Only its low 16 bits affect output, and addition and
					// multiplication keep those bits exactly as 16-bit arithmetic would. The Int64
					// therefore needs no reduction, and wraparound on overflow changes nothing.
					r = (((handlerID[i]) + r) * c1) + c2;
				}
			} else {
				decryptedArray = new Byte[previousReason];
				Buffer.BlockCopy(handlerID, wrapperHandle, decryptedArray, 0, previousReason);
			}
			return decryptedArray;
		}

		/// <summary>
		/// Finds the first occurrence of the pattern in the whole array, using a skip table indexed
		/// by byte value, and returns the index where the match starts, or -1. The search covers
		/// handlerID.Length, not the range given by the two integer arguments.
		/// </summary>
		private Int32 DisposeConnection(Byte[] handlerID, Int32 wrapperHandle, Int32 previousReason, String fontHeader) {
			Int32 _id;

			// A byte that does not occur in the pattern allows a shift by the full pattern length.
			for (Int32 i = 0; i < 256; i++) {
				fontDisposed[i] = fontHeader.Length;
			}

			// A character at 1-based position j gets the shift m - j, so the last character gets
			// 0, and a repeated character keeps the value of its last occurrence. For the pattern
			// "ab", 'a' gets 1 and 'b' gets 0.
			for (Int32 j = 1; j <= fontHeader.Length; j++) {
				fontDisposed[fontHeader[j - 1]] = fontHeader.Length - j;
			}

			Int32 m = fontHeader.Length;
			Int32 n = handlerID.Length;

			_id = m;
			Int32 patternIndex = _id;

			// Compares from the right end of the current window. On a mismatch it shifts by the
			// larger of the distance past the compared suffix and the table value, then compares
			// from the pattern's end again. For example, searching "xab" for "ab": 'a' mismatches
			// 'b', _id moves to 3, and then 'b' and 'a' match, leaving _id at 1.
			do {
				if (handlerID[_id - 1] == fontHeader[patternIndex - 1]) {
					_id--;
					patternIndex--;
				} else {
					if (m - (patternIndex - 1) > fontDisposed[handlerID[_id - 1]]) {
						_id += (m - (patternIndex - 1));
					} else {
						_id += fontDisposed[handlerID[_id - 1]];
					}
					patternIndex = m;
				}
			} while (patternIndex >= 1 && _id <= n);
			// Reaching the end of the array without a full match gives -1, which every caller
			// checks before using the position.
			if (_id >= n) {
				return -1;
			}
			return _id;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies the next run of other bytes into the scratch
		/// buffer. It reports the copied length and returns the index just after the token. Bytes
		/// beyond the buffer's capacity are stepped over but not copied. For example, "  /Name 12"
		/// starting at 0 copies "/Name", sets the length to 5 and returns 7.
		/// </summary>
		private Int32 PublishView(Byte[] handlerID, Int32 wrapperHandle, Int32 previousReason, Byte[] fontHeader, out Int32 pathCount) {
			Int32 byteLength = 0;

			for (; wrapperHandle < previousReason && (handlerID[wrapperHandle] == 32 || handlerID[wrapperHandle] == 13 || handlerID[wrapperHandle] == 10); wrapperHandle++) {
			}

			for (; wrapperHandle < previousReason && ((handlerID[wrapperHandle] != 32) && (handlerID[wrapperHandle] != 13) && (handlerID[wrapperHandle] != 10)); wrapperHandle++) {
				if (byteLength < fontHeader.Length) {
					fontHeader[byteLength] = handlerID[wrapperHandle];
					byteLength++;
				}
			}

			pathCount = byteLength;

			return wrapperHandle;
		}

		/// <summary>
		/// Reads a token as PublishView does, then turns it into a decimal number. Each byte
		/// contributes (byte - 48) times its place value, so "12" gives 2*1 + 1*10 = 12. There is
		/// no sign or digit check, and an empty token gives 0.
		/// </summary>
		private Int32 ShowEditor(Byte[] handlerID, Int32 wrapperHandle, Int32 previousReason, Byte[] fontHeader, out Int32 pathCount) {
			Int32 byteLength = 0;

			for (; wrapperHandle < previousReason && (handlerID[wrapperHandle] == 32 || handlerID[wrapperHandle] == 13 || handlerID[wrapperHandle] == 10); wrapperHandle++) {
			}

			for (; wrapperHandle < previousReason && handlerID[wrapperHandle] != 32 && handlerID[wrapperHandle] != 13 && handlerID[wrapperHandle] != 10; wrapperHandle++) {
				if (byteLength < fontHeader.Length) {
					fontHeader[byteLength] = handlerID[wrapperHandle];
					byteLength++;
				}
			}

			pathCount = 0;

			byteLength = byteLength - 1;
			Int32 exp = 1;
			for (; byteLength >= 0; byteLength--) {
				pathCount = pathCount + ((fontHeader[byteLength] - 48) * exp);
				exp = exp * 10;
			}

			return wrapperHandle;
		}

		/// <summary>
		/// Parses a list of numbers between an open character and a close character, one token per
		/// number. For example, "[0.001 0 0 0.001 0 0]" gives six values. The close character may
		/// be attached to the last number or stand alone.
		/// </summary>
		private Double[] CloseWindow(Byte[] handlerID, Int32 wrapperHandle, Int32 previousReason, Char fontHeader, Char pathCount) {

			List<Double> doubles = new List<Double>();
			Int32 byteLength = 0;
			Double d;
			Boolean done = false;

			for (; wrapperHandle < previousReason && (handlerID[wrapperHandle] == 32 || handlerID[wrapperHandle] == 13 || handlerID[wrapperHandle] == 10); wrapperHandle++) {
			}

			if (wrapperHandle < previousReason) {
				// The open character is optional and is skipped when present, so "[0.001" and
				// "0.001" both start the first number.
				if (handlerID[wrapperHandle] == (Byte)fontHeader) {
					wrapperHandle++;
				}
				do {
					wrapperHandle = PublishView(handlerID, wrapperHandle, previousReason, this.handlerID, out byteLength);

					if (byteLength == 0) {
						break;
					}

					// A token that reaches the end of the data stops the loop before it is parsed,
					// so that token is never added.
					if (wrapperHandle >= previousReason) {
						break;
					}

					// A token ending in the close character is the last one. A close character
					// standing alone adds nothing, while one attached to a number leaves that
					// number to be parsed.
					if (this.handlerID[byteLength - 1] == (Byte)pathCount) {
						byteLength--;
						if (byteLength == 0) {
							break;
						}
						done = true;

					}

					// A token that does not parse still adds a value, because TryParse leaves d at
					// 0.
					Boolean result = Double.TryParse(Encoding.UTF8.GetString(this.handlerID, 0, byteLength), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
					doubles.Add(d);
				} while (done == false);
			}
			return doubles.ToArray();
		}

		/// <summary>
		/// True only when the first wrapperHandle bytes of the buffer equal the string character by
		/// character and the lengths are the same.
		/// </summary>
		private Boolean ClearAssistant(Byte[] handlerID, Int32 wrapperHandle, String previousReason) {
			if (wrapperHandle != previousReason.Length) {
				return false;
			}

			for (Int32 i = 0; i < wrapperHandle; i++) {
				if (handlerID[i] != previousReason[i]) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Parses the clear-text part by finding three markers. The first is followed by a
		/// six-number matrix and the second by a four-number bounding box. The token after the
		/// third either equals a fixed string, which sets parentCategory, or gives an entry count
		/// followed by a code-to-name list.
		/// </summary>
		private void Publish(Byte[] handlerID, Int32 wrapperHandle) {
			Int32 byteLength = 0;
			Int32 newPos = 0;

			// Each search covers the whole header, so the three markers may appear in any order. A
			// missing one leaves its field at its earlier value.
			Int32 pos = DisposeConnection(handlerID, 0, wrapperHandle, PackageDesigner.EditDockingPane(44743));
			if (pos != -1) {
				Double[] doubleMatrix = CloseWindow(handlerID, pos + PackageDesigner.EditDockingPane(44743).Length, wrapperHandle, '[', ']');
				// Fewer than six numbers leave the existing matrix in place rather than building a
				// partial one.
				if (doubleMatrix.Length >= 6) {
					propStoreCount = new PdfMatrix(doubleMatrix[0], doubleMatrix[1], doubleMatrix[2], doubleMatrix[3], doubleMatrix[4], doubleMatrix[5]);
				}
			}

			pos = DisposeConnection(handlerID, 0, wrapperHandle, PackageDesigner.EditDockingPane(44766));
			if (pos != -1) {
				Double[] doubleMatrix = CloseWindow(handlerID, pos + PackageDesigner.EditDockingPane(44766).Length, wrapperHandle, '[', ']');
				if (doubleMatrix.Length >= 4) {
					categoryInitialized = new BoundingBox(doubleMatrix[0], doubleMatrix[1], doubleMatrix[2], doubleMatrix[3]);
				}
			}

			pos = DisposeConnection(handlerID, 0, wrapperHandle, PackageDesigner.EditDockingPane(44785));

			if (pos != -1) {
				newPos = PublishView(handlerID, pos + PackageDesigner.EditDockingPane(44785).Length, wrapperHandle, this.handlerID, out byteLength);

				Boolean earlierEncoding = false;
				Boolean getEncodings = false;
				Int32 newByteLength = -1;
				Boolean getNextCode = false;
				Int32 code = 0;

				parentCategory = ClearAssistant(this.handlerID, byteLength, PackageDesigner.EditDockingPane(44804));
				if (!parentCategory) {

					String glyphName;

					Int32 numOfEntries = 0;
					Boolean result = Int32.TryParse(Encoding.UTF8.GetString(this.handlerID, 0, byteLength), NumberStyles.Float, CultureInfo.InvariantCulture, out numOfEntries);

					// The entry count only has to be positive. The loop does not count entries; it
					// runs until a terminating token, an empty token or the end of the data.
					if (numOfEntries > 0) {
						// A small state machine: -1 waits for the entry marker, 1 expects a
						// numeric code, and 2 expects the name. For example, the marker, then
						// "65", then a name token stores the name minus its first character at
						// index 65 of both tables.
						for (; ; ) {
							newPos = PublishView(handlerID, newPos, wrapperHandle, this.handlerID, out byteLength);
							if (byteLength == 0) {
								break;
							}

							if (newPos >= wrapperHandle) {
								break;
							}

							earlierEncoding = ClearAssistant(this.handlerID, byteLength, PackageDesigner.EditDockingPane(44837));
							if (earlierEncoding) {
								newByteLength = 1;
							} else {
								if (newByteLength == 1) {
									// If the code does not parse, the state stays 1, so the next
									// token is tried as the code.
									getNextCode = Int32.TryParse(Encoding.UTF8.GetString(this.handlerID, 0, byteLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code);
									if (getNextCode == true) {
										newByteLength = 2;
									}
								} else if (newByteLength == 2) {
									glyphName = Encoding.UTF8.GetString(this.handlerID, 0, byteLength);
									// Codes outside 0 to 255 are read but not stored, and the
									// state still returns to -1.
									if (code >= 0 && code < messageID.Length && code < reasonHandle.Length) {
										messageID[code] = glyphName.Substring(1);
										reasonHandle[code] = glyphName.Substring(1);
									}
									newByteLength = -1;
								} else {
									// The terminating token is checked only while waiting for a
									// marker, so a name token that matches it is still stored as a
									// name.
									getEncodings = ClearAssistant(this.handlerID, byteLength, PackageDesigner.EditDockingPane(44844));
									if (getEncodings) {
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds its marker, moves 6 bytes past the match start, and parses the next token into
		/// syncObjectAvailable. A token that does not parse sets the field to 0, because TryParse
		/// writes straight into it. No match keeps the default of 4.
		/// </summary>
		private void DisconnectIcon(Byte[] handlerID, Int32 wrapperHandle) {
			Int32 byteLength = 0;

			Int32 pos = DisposeConnection(handlerID, 0, wrapperHandle, PackageDesigner.EditDockingPane(44861));
			if (pos == -1) {
				return;
			}

			pos = pos + 6;

			Int32 newPos = PublishView(handlerID, pos, wrapperHandle, this.handlerID, out byteLength);
			if (byteLength > 0) {
				Boolean result = Int32.TryParse(Encoding.UTF8.GetString(this.handlerID, 0, byteLength), NumberStyles.Float, CultureInfo.InvariantCulture, out syncObjectAvailable);
			}
		}

		/// <summary>
		/// Finds its marker, moves 6 bytes past the match start, and reads the entry count. It then
		/// skips tokens until one equals the entry marker, and calls RebuildActivity once for each
		/// counted entry.
		/// </summary>
		private void ViewDevice(Byte[] handlerID, Int32 wrapperHandle) {
			Int32 byteLength = 0;

			Int32 pos = DisposeConnection(handlerID, 0, wrapperHandle, PackageDesigner.EditDockingPane(44874));
			if (pos == -1) {
				return;
			}

			pos = pos + 6;

			Int32 newPos = ShowEditor(handlerID, pos, wrapperHandle, this.handlerID, out byteLength);

			Int32 numWords = 0;
			Boolean numWordsFound = false;

			do {
				newPos = PublishView(handlerID, newPos, wrapperHandle, this.handlerID, out numWords);

				if (numWords == 0) {
					break;
				}

				if (newPos >= wrapperHandle) {
					break;
				}

				numWordsFound = ClearAssistant(this.handlerID, numWords, PackageDesigner.EditDockingPane(44837));
			} while (numWordsFound == false);

			if (numWordsFound) {
				// Moves back 3 bytes from the end of the matched marker token so that
				// RebuildActivity, which first expects that marker, reads it again.
				newPos = newPos - 3;
				// An entry that RebuildActivity rejects still counts toward the loop, and the loop
				// also stops at the end of the data.
				for (Int32 i = 0; i < byteLength && newPos < wrapperHandle; i++) {
					RebuildActivity(handlerID, wrapperHandle, ref newPos);
				}
			}
		}

		/// <summary>
		/// Reads one entry at the given position and advances it. The entry is the marker, a
		/// numeric id, a byte length, one more token, one separator byte, then the encrypted bytes.
		/// They are decrypted with key 4330, with syncObjectAvailable leading bytes dropped, and
		/// stored in uriEnabled under the id. Any mismatch returns early, leaving the position
		/// where reading stopped.
		/// </summary>
		private void RebuildActivity(Byte[] handlerID, Int32 wrapperHandle, ref Int32 previousReason) {
			Int32 byteLength = 0;

			previousReason = PublishView(handlerID, previousReason, wrapperHandle, this.handlerID, out byteLength);
			if (byteLength == 0) {
				return;
			}
			if (previousReason >= wrapperHandle) {
				return;
			}
			if (!ClearAssistant(this.handlerID, byteLength, PackageDesigner.EditDockingPane(44837))) {
				return;
			}

			Int32 objId = 0;
			previousReason = ShowEditor(handlerID, previousReason, wrapperHandle, this.handlerID, out objId);
			if (objId >= 0) {

				Int32 streamLen = 0;
				previousReason = ShowEditor(handlerID, previousReason, wrapperHandle, this.handlerID, out streamLen);
				if (streamLen > 0) {
					previousReason = PublishView(handlerID, previousReason, wrapperHandle, this.handlerID, out byteLength);

					// Steps over the single byte that separates the token before the data from the
					// data itself.
					previousReason = previousReason + 1;
					// The stated length must fit in what remains. With 100 bytes left, a length of
					// 120 stops the entry without storing anything.
					if (streamLen > wrapperHandle - previousReason) {
						return;
					}

					Byte[] fontProgram = ProcessBookmark(handlerID, previousReason, streamLen, 4330, syncObjectAvailable);
					uriEnabled[objId] = fontProgram;

					previousReason = previousReason + streamLen;

					// Skips to the end of the line so the next entry starts on a fresh line.
					for (; previousReason < wrapperHandle && handlerID[previousReason] != 10 && handlerID[previousReason] != 13; previousReason++) {
					}
				}
			}
		}

		/// <summary>
		/// Finds its marker, moves 12 bytes past the match start, reads the entry count, and then
		/// parses that many named entries with ReduceProject.
		/// </summary>
		private void InsertDomain(Byte[] handlerID, Int32 wrapperHandle) {
			Int32 byteLength = 0;

			Int32 pos = DisposeConnection(handlerID, 0, wrapperHandle, PackageDesigner.EditDockingPane(44887));
			if (pos == -1) {
				return;
			}

			pos = pos + 12;

			Int32 newPos = ShowEditor(handlerID, pos, wrapperHandle, this.handlerID, out byteLength);

			// skip to the first / character
			for (; newPos < wrapperHandle && handlerID[newPos] != 47; newPos++) {
			}

			for (Int32 i = 0; i < byteLength && newPos < wrapperHandle; i++) {
				ReduceProject(handlerID, wrapperHandle, ref newPos);
			}
		}

		/// <summary>
		/// Reads one named entry. A token starting with '/' gives the key, without its first
		/// character. Then come a numeric length, one more token, one separator byte and the
		/// encrypted bytes, which are decrypted as in RebuildActivity and stored in colorList. A
		/// repeated name overwrites the earlier entry.
		/// </summary>
		private void ReduceProject(Byte[] handlerID, Int32 wrapperHandle, ref Int32 previousReason) {
			Int32 byteLength = 0;

			// If the position is past the array or not at a '/', the entry is not read and the
			// position does not move. The caller's remaining iterations then do nothing.
			if (previousReason >= handlerID.Length) {
				return;
			}
			if (handlerID[previousReason] != 47) {
				return;
			}

			previousReason = PublishView(handlerID, previousReason, wrapperHandle, this.handlerID, out byteLength);

			String unicode = Encoding.UTF8.GetString(this.handlerID, 0, byteLength);
			unicode = unicode.Substring(1);

			Int32 streamLen = 0;
			previousReason = ShowEditor(handlerID, previousReason, wrapperHandle, this.handlerID, out streamLen);
			previousReason = PublishView(handlerID, previousReason, wrapperHandle, this.handlerID, out byteLength);
			previousReason = previousReason + 1;
			// A negative length or one longer than the remaining data stops the entry before
			// anything is decrypted.
			if (streamLen < 0 || streamLen > wrapperHandle - previousReason) {
				return;
			}

			Byte[] fontProgram = ProcessBookmark(handlerID, previousReason, streamLen, 4330, syncObjectAvailable);
			colorList[unicode] = fontProgram;

			previousReason = previousReason + streamLen;

			// Reads and discards the token after the data so the next entry begins at its '/'.
			previousReason = PublishView(handlerID, previousReason, wrapperHandle, this.handlerID, out byteLength);

			// move to next line
			for (; previousReason < wrapperHandle && (handlerID[previousReason] == 32 || handlerID[previousReason] == 13 || handlerID[previousReason] == 10); previousReason++) {
			}
		}

	}
}
