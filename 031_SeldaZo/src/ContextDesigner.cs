/*
 * Reads a font program from a stream and turns it into name tables, a font matrix, a bounding box
 * and decrypted per-glyph data for the inherited glyph machinery. RegisterAspect drives the whole
 * pass. UpdateTemplate reads the clear header up to a marker, FormatProject reads the rest, and
 * ProcessToolbox decrypts that rest with a running-key cipher. SearchImage then reads the header,
 * and DeployDockingPane, RebuildEditor and FindBuilder read the decrypted part. All token readers
 * share the 1024-byte scratch buffer lastPropStore, so a token's bytes stay valid only until the
 * next read. The constructor must fill both 256-entry name tables before RegisterAspect runs,
 * because SearchImage overwrites entries in them.
 */
using SModule = SeldaZo.Activity;
using System;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Globalization;

namespace SeldaZo
{
	/// <summary>
	/// Glyphs are built by DiskAttribute from the data this class stores in nextContainer and
	/// lineCache. Character codes map to names through generatorLength, parentMessage and the
	/// inherited idInitialized table.
	/// </summary>
	class ContextDesigner : DatabaseList
	{
		/// <summary>
		/// Set by SearchImage when the header's encoding token equals one fixed name. When it is
		/// true, no per-code names are read from the header and the default tables stay in place.
		/// </summary>
		bool dataCount;
		/// <summary>
		/// Font matrix, created at construction and replaced only when the header yields at least
		/// six numbers. RegisterAspect derives lockSet from its M11 entry.
		/// </summary>
		PdfMatrix timerID;

		/// <summary>
		/// Shared 1024-byte token buffer filled by JoinSelection and DeployCommand. A longer token
		/// is split, because copying stops at this length and the rest is left for the next read.
		/// </summary>
		byte[] lastPropStore;

		/// <summary>
		/// Name per character code 0..255. It is filled the same way as generatorLength and
		/// CloseVector looks names up in it.
		/// </summary>
		string[] parentMessage;
		/// <summary>
		/// Name per character code 0..255, exposed through UncheckContext. SearchImage writes each
		/// header encoding entry into this table and parentMessage alike.
		/// </summary>
		string[] generatorLength;

		/// <summary>
		/// Count of leading decrypted bytes dropped from every glyph and named blob. It defaults to
		/// 4, and DeployDockingPane can replace it with a value read from the data.
		/// </summary>
		int currentUrl;
		/// <summary>
		/// Bad-character shift table rebuilt on every SortWindow call and indexed by character
		/// value, so pattern characters must be below 256.
		/// </summary>
		int[] reasonHeader;

		/// <summary>
		/// Decrypted blobs keyed by the integer index read in OpenOutline; a repeated index
		/// overwrites the earlier blob.
		/// </summary>
		Dictionary<int, byte[]> nextContainer;
		/// <summary>
		/// Decrypted blobs keyed by name with its leading '/' removed. DisableDeployment fills it,
		/// and TestNetwork and CloseVector read it.
		/// </summary>
		Dictionary<string, byte[]> lineCache;

		/// <summary>
		/// One-entry encoding record table built at the end of RegisterAspect; it stays null until
		/// then.
		/// </summary>
		OtfEncodingRecordTable[] activeVariable;

		internal ContextDesigner()
			: base()
		{
			// Default matrix, used when the header has no matrix entry.
			this.timerID = new PdfMatrix();
			this.lastPropStore = new byte[1024];
			this.reasonHeader = new int[256];
			this.currentUrl = 4;

			this.nextContainer = new Dictionary<int, byte[]>();
			this.lineCache = new Dictionary<string, byte[]>();

			this.urlID = ControlInfo.userDataSet;

			// Both name tables must exist before RegisterAspect, since SearchImage indexes into
			// them without null checks.
			this.ResolveDirectory();
			this.AllocateTextFile();
		}

		/// <summary>
		/// True when the stream's encoding was the fixed named one rather than a list of custom
		/// entries.
		/// </summary>
		internal bool CheckStub
		{
			get
			{
				return this.dataCount;
			}
		}

		internal override string[] UncheckContext
		{
			get
			{
				return this.generatorLength;
			}
		}

		internal override OtfEncodingRecordTable[] SearchCommand
		{
			get
			{
				return this.activeVariable;
			}
		}

		/// <summary>
		/// Reads the first 24 bytes and reports whether either of two marker strings appears in
		/// them. A short read leaves the rest of the array zero, which decodes to NUL characters
		/// and cannot supply a match. The stream is left 24 bytes further on, so a caller that
		/// reuses it must rewind first.
		/// </summary>
		internal static bool UnregisterForm(Stream lastPropStore)
		{
			byte[] TestControl = new byte[24];
			lastPropStore.Read(TestControl, 0, TestControl.Length);
			string RebuildBuilder = Encoding.UTF8.GetString(TestControl, 0, TestControl.Length);
			return (RebuildBuilder.IndexOf(SModule.ExtractEditor(45803)) != -1 || RebuildBuilder.IndexOf(SModule.ExtractEditor(45824)) != -1);
		}

		/// <summary>
		/// Fills generatorLength with one default string for every code, then overrides printable
		/// codes 32..126 and a scattered set from 161 to 251. Codes not listed, such as 127..160
		/// and 176, keep the default.
		/// </summary>
		void ResolveDirectory()
		{
			this.generatorLength = new string[256];

			for (int TestControl = 0; TestControl < this.generatorLength.Length; TestControl++)
			{
				this.generatorLength[TestControl] = SModule.ExtractEditor(31876);
			}

			this.generatorLength[32] = SModule.ExtractEditor(31891);
			this.generatorLength[33] = SModule.ExtractEditor(31902);
			this.generatorLength[34] = SModule.ExtractEditor(31915);
			this.generatorLength[35] = SModule.ExtractEditor(31932);
			this.generatorLength[36] = SModule.ExtractEditor(31953);
			this.generatorLength[37] = SModule.ExtractEditor(31966);
			this.generatorLength[38] = SModule.ExtractEditor(31981);
			this.generatorLength[39] = SModule.ExtractEditor(32000);
			this.generatorLength[40] = SModule.ExtractEditor(32021);
			this.generatorLength[41] = SModule.ExtractEditor(32040);
			this.generatorLength[42] = SModule.ExtractEditor(32061);
			this.generatorLength[43] = SModule.ExtractEditor(32078);
			this.generatorLength[44] = SModule.ExtractEditor(32087);
			this.generatorLength[45] = SModule.ExtractEditor(32098);
			this.generatorLength[46] = SModule.ExtractEditor(32111);
			this.generatorLength[47] = SModule.ExtractEditor(32124);
			this.generatorLength[48] = SModule.ExtractEditor(32135);
			this.generatorLength[49] = SModule.ExtractEditor(32144);
			this.generatorLength[50] = SModule.ExtractEditor(32151);
			this.generatorLength[51] = SModule.ExtractEditor(32158);
			this.generatorLength[52] = SModule.ExtractEditor(32169);
			this.generatorLength[53] = SModule.ExtractEditor(32178);
			this.generatorLength[54] = SModule.ExtractEditor(32187);
			this.generatorLength[55] = SModule.ExtractEditor(32194);
			this.generatorLength[56] = SModule.ExtractEditor(32205);
			this.generatorLength[57] = SModule.ExtractEditor(32216);
			this.generatorLength[58] = SModule.ExtractEditor(32225);
			this.generatorLength[59] = SModule.ExtractEditor(32236);
			this.generatorLength[60] = SModule.ExtractEditor(32255);
			this.generatorLength[61] = SModule.ExtractEditor(32264);
			this.generatorLength[62] = SModule.ExtractEditor(32275);
			this.generatorLength[63] = SModule.ExtractEditor(32290);
			this.generatorLength[64] = SModule.ExtractEditor(32307);
			this.generatorLength[65] = SModule.ExtractEditor(32312);
			this.generatorLength[66] = SModule.ExtractEditor(32315);
			this.generatorLength[67] = SModule.ExtractEditor(32318);
			this.generatorLength[68] = SModule.ExtractEditor(32321);
			this.generatorLength[69] = SModule.ExtractEditor(32324);
			this.generatorLength[70] = SModule.ExtractEditor(32327);
			this.generatorLength[71] = SModule.ExtractEditor(32330);
			this.generatorLength[72] = SModule.ExtractEditor(166);
			this.generatorLength[73] = SModule.ExtractEditor(32333);
			this.generatorLength[74] = SModule.ExtractEditor(32336);
			this.generatorLength[75] = SModule.ExtractEditor(32339);
			this.generatorLength[76] = SModule.ExtractEditor(32342);
			this.generatorLength[77] = SModule.ExtractEditor(32345);
			this.generatorLength[78] = SModule.ExtractEditor(32348);
			this.generatorLength[79] = SModule.ExtractEditor(32351);
			this.generatorLength[80] = SModule.ExtractEditor(32354);
			this.generatorLength[81] = SModule.ExtractEditor(32357);
			this.generatorLength[82] = SModule.ExtractEditor(32360);
			this.generatorLength[83] = SModule.ExtractEditor(32363);
			this.generatorLength[84] = SModule.ExtractEditor(32366);
			this.generatorLength[85] = SModule.ExtractEditor(32369);
			this.generatorLength[86] = SModule.ExtractEditor(163);
			this.generatorLength[87] = SModule.ExtractEditor(32372);
			this.generatorLength[88] = SModule.ExtractEditor(32375);
			this.generatorLength[89] = SModule.ExtractEditor(32378);
			this.generatorLength[90] = SModule.ExtractEditor(32381);
			this.generatorLength[91] = SModule.ExtractEditor(32384);
			this.generatorLength[92] = SModule.ExtractEditor(32407);
			this.generatorLength[93] = SModule.ExtractEditor(32426);
			this.generatorLength[94] = SModule.ExtractEditor(32451);
			this.generatorLength[95] = SModule.ExtractEditor(32474);
			this.generatorLength[96] = SModule.ExtractEditor(32495);
			this.generatorLength[97] = SModule.ExtractEditor(32514);
			this.generatorLength[98] = SModule.ExtractEditor(32517);
			this.generatorLength[99] = SModule.ExtractEditor(32520);
			this.generatorLength[100] = SModule.ExtractEditor(30634);
			this.generatorLength[101] = SModule.ExtractEditor(32523);
			this.generatorLength[102] = SModule.ExtractEditor(32526);
			this.generatorLength[103] = SModule.ExtractEditor(31032);
			this.generatorLength[104] = SModule.ExtractEditor(32529);
			this.generatorLength[105] = SModule.ExtractEditor(32532);
			this.generatorLength[106] = SModule.ExtractEditor(32535);
			this.generatorLength[107] = SModule.ExtractEditor(32538);
			this.generatorLength[108] = SModule.ExtractEditor(32541);
			this.generatorLength[109] = SModule.ExtractEditor(32544);
			this.generatorLength[110] = SModule.ExtractEditor(32547);
			this.generatorLength[111] = SModule.ExtractEditor(32550);
			this.generatorLength[112] = SModule.ExtractEditor(32553);
			this.generatorLength[113] = SModule.ExtractEditor(32556);
			this.generatorLength[114] = SModule.ExtractEditor(32559);
			this.generatorLength[115] = SModule.ExtractEditor(32562);
			this.generatorLength[116] = SModule.ExtractEditor(32565);
			this.generatorLength[117] = SModule.ExtractEditor(32568);
			this.generatorLength[118] = SModule.ExtractEditor(32571);
			this.generatorLength[119] = SModule.ExtractEditor(32574);
			this.generatorLength[120] = SModule.ExtractEditor(32577);
			this.generatorLength[121] = SModule.ExtractEditor(32580);
			this.generatorLength[122] = SModule.ExtractEditor(32583);
			this.generatorLength[123] = SModule.ExtractEditor(32586);
			this.generatorLength[124] = SModule.ExtractEditor(32605);
			this.generatorLength[125] = SModule.ExtractEditor(32612);
			this.generatorLength[126] = SModule.ExtractEditor(32633);
			this.generatorLength[161] = SModule.ExtractEditor(32654);
			this.generatorLength[162] = SModule.ExtractEditor(32675);
			this.generatorLength[163] = SModule.ExtractEditor(32684);
			this.generatorLength[164] = SModule.ExtractEditor(32701);
			this.generatorLength[165] = SModule.ExtractEditor(32718);
			this.generatorLength[166] = SModule.ExtractEditor(32725);
			this.generatorLength[167] = SModule.ExtractEditor(32738);
			this.generatorLength[168] = SModule.ExtractEditor(45853);
			this.generatorLength[169] = SModule.ExtractEditor(32770);
			this.generatorLength[170] = SModule.ExtractEditor(32793);
			this.generatorLength[171] = SModule.ExtractEditor(32818);
			this.generatorLength[172] = SModule.ExtractEditor(32845);
			this.generatorLength[173] = SModule.ExtractEditor(32872);
			this.generatorLength[174] = SModule.ExtractEditor(32901);
			this.generatorLength[175] = SModule.ExtractEditor(32906);
			this.generatorLength[177] = SModule.ExtractEditor(32911);
			this.generatorLength[178] = SModule.ExtractEditor(32924);
			this.generatorLength[179] = SModule.ExtractEditor(32937);
			this.generatorLength[180] = SModule.ExtractEditor(32956);
			this.generatorLength[182] = SModule.ExtractEditor(32985);
			this.generatorLength[183] = SModule.ExtractEditor(33004);
			this.generatorLength[184] = SModule.ExtractEditor(33017);
			this.generatorLength[185] = SModule.ExtractEditor(33046);
			this.generatorLength[186] = SModule.ExtractEditor(33071);
			this.generatorLength[187] = SModule.ExtractEditor(33098);
			this.generatorLength[188] = SModule.ExtractEditor(33127);
			this.generatorLength[189] = SModule.ExtractEditor(33144);
			this.generatorLength[191] = SModule.ExtractEditor(33167);
			this.generatorLength[193] = SModule.ExtractEditor(33192);
			this.generatorLength[194] = SModule.ExtractEditor(33203);
			this.generatorLength[195] = SModule.ExtractEditor(33214);
			this.generatorLength[196] = SModule.ExtractEditor(33235);
			this.generatorLength[197] = SModule.ExtractEditor(33246);
			this.generatorLength[198] = SModule.ExtractEditor(33259);
			this.generatorLength[199] = SModule.ExtractEditor(33270);
			this.generatorLength[200] = SModule.ExtractEditor(33289);
			this.generatorLength[202] = SModule.ExtractEditor(33306);
			this.generatorLength[203] = SModule.ExtractEditor(33315);
			this.generatorLength[205] = SModule.ExtractEditor(33330);
			this.generatorLength[206] = SModule.ExtractEditor(33355);
			this.generatorLength[207] = SModule.ExtractEditor(33368);
			this.generatorLength[208] = SModule.ExtractEditor(33379);
			this.generatorLength[225] = SModule.ExtractEditor(33392);
			this.generatorLength[227] = SModule.ExtractEditor(33397);
			this.generatorLength[232] = SModule.ExtractEditor(33420);
			this.generatorLength[233] = SModule.ExtractEditor(33433);
			this.generatorLength[234] = SModule.ExtractEditor(33446);
			this.generatorLength[235] = SModule.ExtractEditor(33451);
			this.generatorLength[241] = SModule.ExtractEditor(33476);
			this.generatorLength[245] = SModule.ExtractEditor(33481);
			this.generatorLength[248] = SModule.ExtractEditor(33498);
			this.generatorLength[249] = SModule.ExtractEditor(33511);
			this.generatorLength[250] = SModule.ExtractEditor(33524);
			this.generatorLength[251] = SModule.ExtractEditor(33529);
		}

		/// <summary>
		/// Builds parentMessage with exactly the same defaults and overrides as ResolveDirectory,
		/// so the two tables start equal and differ only if later code changes one alone.
		/// </summary>
		void AllocateTextFile()
		{
			this.parentMessage = new string[256];

			for (int TestControl = 0; TestControl < this.parentMessage.Length; TestControl++)
			{
				this.parentMessage[TestControl] = SModule.ExtractEditor(31876);
			}

			this.parentMessage[32] = SModule.ExtractEditor(31891);
			this.parentMessage[33] = SModule.ExtractEditor(31902);
			this.parentMessage[34] = SModule.ExtractEditor(31915);
			this.parentMessage[35] = SModule.ExtractEditor(31932);
			this.parentMessage[36] = SModule.ExtractEditor(31953);
			this.parentMessage[37] = SModule.ExtractEditor(31966);
			this.parentMessage[38] = SModule.ExtractEditor(31981);
			this.parentMessage[39] = SModule.ExtractEditor(32000);
			this.parentMessage[40] = SModule.ExtractEditor(32021);
			this.parentMessage[41] = SModule.ExtractEditor(32040);
			this.parentMessage[42] = SModule.ExtractEditor(32061);
			this.parentMessage[43] = SModule.ExtractEditor(32078);
			this.parentMessage[44] = SModule.ExtractEditor(32087);
			this.parentMessage[45] = SModule.ExtractEditor(32098);
			this.parentMessage[46] = SModule.ExtractEditor(32111);
			this.parentMessage[47] = SModule.ExtractEditor(32124);
			this.parentMessage[48] = SModule.ExtractEditor(32135);
			this.parentMessage[49] = SModule.ExtractEditor(32144);
			this.parentMessage[50] = SModule.ExtractEditor(32151);
			this.parentMessage[51] = SModule.ExtractEditor(32158);
			this.parentMessage[52] = SModule.ExtractEditor(32169);
			this.parentMessage[53] = SModule.ExtractEditor(32178);
			this.parentMessage[54] = SModule.ExtractEditor(32187);
			this.parentMessage[55] = SModule.ExtractEditor(32194);
			this.parentMessage[56] = SModule.ExtractEditor(32205);
			this.parentMessage[57] = SModule.ExtractEditor(32216);
			this.parentMessage[58] = SModule.ExtractEditor(32225);
			this.parentMessage[59] = SModule.ExtractEditor(32236);
			this.parentMessage[60] = SModule.ExtractEditor(32255);
			this.parentMessage[61] = SModule.ExtractEditor(32264);
			this.parentMessage[62] = SModule.ExtractEditor(32275);
			this.parentMessage[63] = SModule.ExtractEditor(32290);
			this.parentMessage[64] = SModule.ExtractEditor(32307);
			this.parentMessage[65] = SModule.ExtractEditor(32312);
			this.parentMessage[66] = SModule.ExtractEditor(32315);
			this.parentMessage[67] = SModule.ExtractEditor(32318);
			this.parentMessage[68] = SModule.ExtractEditor(32321);
			this.parentMessage[69] = SModule.ExtractEditor(32324);
			this.parentMessage[70] = SModule.ExtractEditor(32327);
			this.parentMessage[71] = SModule.ExtractEditor(32330);
			this.parentMessage[72] = SModule.ExtractEditor(166);
			this.parentMessage[73] = SModule.ExtractEditor(32333);
			this.parentMessage[74] = SModule.ExtractEditor(32336);
			this.parentMessage[75] = SModule.ExtractEditor(32339);
			this.parentMessage[76] = SModule.ExtractEditor(32342);
			this.parentMessage[77] = SModule.ExtractEditor(32345);
			this.parentMessage[78] = SModule.ExtractEditor(32348);
			this.parentMessage[79] = SModule.ExtractEditor(32351);
			this.parentMessage[80] = SModule.ExtractEditor(32354);
			this.parentMessage[81] = SModule.ExtractEditor(32357);
			this.parentMessage[82] = SModule.ExtractEditor(32360);
			this.parentMessage[83] = SModule.ExtractEditor(32363);
			this.parentMessage[84] = SModule.ExtractEditor(32366);
			this.parentMessage[85] = SModule.ExtractEditor(32369);
			this.parentMessage[86] = SModule.ExtractEditor(163);
			this.parentMessage[87] = SModule.ExtractEditor(32372);
			this.parentMessage[88] = SModule.ExtractEditor(32375);
			this.parentMessage[89] = SModule.ExtractEditor(32378);
			this.parentMessage[90] = SModule.ExtractEditor(32381);
			this.parentMessage[91] = SModule.ExtractEditor(32384);
			this.parentMessage[92] = SModule.ExtractEditor(32407);
			this.parentMessage[93] = SModule.ExtractEditor(32426);
			this.parentMessage[94] = SModule.ExtractEditor(32451);
			this.parentMessage[95] = SModule.ExtractEditor(32474);
			this.parentMessage[96] = SModule.ExtractEditor(32495);
			this.parentMessage[97] = SModule.ExtractEditor(32514);
			this.parentMessage[98] = SModule.ExtractEditor(32517);
			this.parentMessage[99] = SModule.ExtractEditor(32520);
			this.parentMessage[100] = SModule.ExtractEditor(30634);
			this.parentMessage[101] = SModule.ExtractEditor(32523);
			this.parentMessage[102] = SModule.ExtractEditor(32526);
			this.parentMessage[103] = SModule.ExtractEditor(31032);
			this.parentMessage[104] = SModule.ExtractEditor(32529);
			this.parentMessage[105] = SModule.ExtractEditor(32532);
			this.parentMessage[106] = SModule.ExtractEditor(32535);
			this.parentMessage[107] = SModule.ExtractEditor(32538);
			this.parentMessage[108] = SModule.ExtractEditor(32541);
			this.parentMessage[109] = SModule.ExtractEditor(32544);
			this.parentMessage[110] = SModule.ExtractEditor(32547);
			this.parentMessage[111] = SModule.ExtractEditor(32550);
			this.parentMessage[112] = SModule.ExtractEditor(32553);
			this.parentMessage[113] = SModule.ExtractEditor(32556);
			this.parentMessage[114] = SModule.ExtractEditor(32559);
			this.parentMessage[115] = SModule.ExtractEditor(32562);
			this.parentMessage[116] = SModule.ExtractEditor(32565);
			this.parentMessage[117] = SModule.ExtractEditor(32568);
			this.parentMessage[118] = SModule.ExtractEditor(32571);
			this.parentMessage[119] = SModule.ExtractEditor(32574);
			this.parentMessage[120] = SModule.ExtractEditor(32577);
			this.parentMessage[121] = SModule.ExtractEditor(32580);
			this.parentMessage[122] = SModule.ExtractEditor(32583);
			this.parentMessage[123] = SModule.ExtractEditor(32586);
			this.parentMessage[124] = SModule.ExtractEditor(32605);
			this.parentMessage[125] = SModule.ExtractEditor(32612);
			this.parentMessage[126] = SModule.ExtractEditor(32633);
			this.parentMessage[161] = SModule.ExtractEditor(32654);
			this.parentMessage[162] = SModule.ExtractEditor(32675);
			this.parentMessage[163] = SModule.ExtractEditor(32684);
			this.parentMessage[164] = SModule.ExtractEditor(32701);
			this.parentMessage[165] = SModule.ExtractEditor(32718);
			this.parentMessage[166] = SModule.ExtractEditor(32725);
			this.parentMessage[167] = SModule.ExtractEditor(32738);
			this.parentMessage[168] = SModule.ExtractEditor(45853);
			this.parentMessage[169] = SModule.ExtractEditor(32770);
			this.parentMessage[170] = SModule.ExtractEditor(32793);
			this.parentMessage[171] = SModule.ExtractEditor(32818);
			this.parentMessage[172] = SModule.ExtractEditor(32845);
			this.parentMessage[173] = SModule.ExtractEditor(32872);
			this.parentMessage[174] = SModule.ExtractEditor(32901);
			this.parentMessage[175] = SModule.ExtractEditor(32906);
			this.parentMessage[177] = SModule.ExtractEditor(32911);
			this.parentMessage[178] = SModule.ExtractEditor(32924);
			this.parentMessage[179] = SModule.ExtractEditor(32937);
			this.parentMessage[180] = SModule.ExtractEditor(32956);
			this.parentMessage[182] = SModule.ExtractEditor(32985);
			this.parentMessage[183] = SModule.ExtractEditor(33004);
			this.parentMessage[184] = SModule.ExtractEditor(33017);
			this.parentMessage[185] = SModule.ExtractEditor(33046);
			this.parentMessage[186] = SModule.ExtractEditor(33071);
			this.parentMessage[187] = SModule.ExtractEditor(33098);
			this.parentMessage[188] = SModule.ExtractEditor(33127);
			this.parentMessage[189] = SModule.ExtractEditor(33144);
			this.parentMessage[191] = SModule.ExtractEditor(33167);
			this.parentMessage[193] = SModule.ExtractEditor(33192);
			this.parentMessage[194] = SModule.ExtractEditor(33203);
			this.parentMessage[195] = SModule.ExtractEditor(33214);
			this.parentMessage[196] = SModule.ExtractEditor(33235);
			this.parentMessage[197] = SModule.ExtractEditor(33246);
			this.parentMessage[198] = SModule.ExtractEditor(33259);
			this.parentMessage[199] = SModule.ExtractEditor(33270);
			this.parentMessage[200] = SModule.ExtractEditor(33289);
			this.parentMessage[202] = SModule.ExtractEditor(33306);
			this.parentMessage[203] = SModule.ExtractEditor(33315);
			this.parentMessage[205] = SModule.ExtractEditor(33330);
			this.parentMessage[206] = SModule.ExtractEditor(33355);
			this.parentMessage[207] = SModule.ExtractEditor(33368);
			this.parentMessage[208] = SModule.ExtractEditor(33379);
			this.parentMessage[225] = SModule.ExtractEditor(33392);
			this.parentMessage[227] = SModule.ExtractEditor(33397);
			this.parentMessage[232] = SModule.ExtractEditor(33420);
			this.parentMessage[233] = SModule.ExtractEditor(33433);
			this.parentMessage[234] = SModule.ExtractEditor(33446);
			this.parentMessage[235] = SModule.ExtractEditor(33451);
			this.parentMessage[241] = SModule.ExtractEditor(33476);
			this.parentMessage[245] = SModule.ExtractEditor(33481);
			this.parentMessage[248] = SModule.ExtractEditor(33498);
			this.parentMessage[249] = SModule.ExtractEditor(33511);
			this.parentMessage[250] = SModule.ExtractEditor(33524);
			this.parentMessage[251] = SModule.ExtractEditor(33529);
		}

		/// <summary>
		/// Character codes map straight to glyph indexes: 65 stays 65.
		/// </summary>
		internal override int IncreaseBookmark(int lastPropStore)
		{
			return lastPropStore;
		}

		/// <summary>
		/// The glyph is built by a DiskAttribute wrapping this instance, which reads the stored
		/// blobs; the double argument is not passed on.
		/// </summary>
		protected override GlyphDefinition InsertVector(int lastPropStore, double userDataSet, ExtensibleGraphicPath nextFilter)
		{
			DiskAttribute DeployMediaPlayer = new DiskAttribute(this);
			return DeployMediaPlayer.IncreaseConfig(lastPropStore, nextFilter);
		}

		/// <summary>
		/// Linear search of the inherited idInitialized table for an exact name match, returning
		/// the first matching index. A missing name also returns 0, which cannot be told apart from
		/// a match at index 0.
		/// </summary>
		internal override int ExitTextFile(string lastPropStore)
		{
			int selDescriptors = 0;

			for (int TestControl = 0; TestControl < this.idInitialized.Length; TestControl++)
			{
				if (this.idInitialized[TestControl] == lastPropStore)
				{
					selDescriptors = TestControl;
					break;
				}
			}

			return selDescriptors;
		}

		/// <summary>
		/// Looks up code to name through idInitialized, then name to blob through lineCache. It
		/// returns null for a code outside 0..255, an empty slot or an unknown name.
		/// </summary>
		internal byte[] TestNetwork(int lastPropStore)
		{
			byte[] selDescriptors = null;

			if (lastPropStore >= 0 && lastPropStore < 256)
			{
				string HandlerQueue = this.idInitialized[lastPropStore];

				if (HandlerQueue != null)
				{
					this.lineCache.TryGetValue(HandlerQueue, out selDescriptors);
				}
			}

			return selDescriptors;
		}

		/// <summary>
		/// Same lookup as TestNetwork, but it resolves the name through parentMessage instead of
		/// idInitialized.
		/// </summary>
		internal byte[] CloseVector(int lastPropStore)
		{
			byte[] selDescriptors = null;

			if (lastPropStore >= 0 && lastPropStore < 256)
			{
				string HandlerQueue = this.parentMessage[lastPropStore];

				if (HandlerQueue != null)
				{
					this.lineCache.TryGetValue(HandlerQueue, out selDescriptors);
				}
			}

			return selDescriptors;
		}

		/// <summary>
		/// Returns the blob stored under this index by OpenOutline, or null when none was stored.
		/// </summary>
		internal byte[] TestActivator(int lastPropStore)
		{
			byte[] selDescriptors = null;

			this.nextContainer.TryGetValue(lastPropStore, out selDescriptors);

			return selDescriptors;
		}

		/// <summary>
		/// Runs the full parse. The stream is read in two parts: the clear header into 16384 bytes
		/// and the remainder into 256000 bytes, and data past either size is not read.
		/// </summary>
		internal void RegisterAspect(Stream lastPropStore)
		{
			byte[] SetSort = new byte[4096 * 4];

			int TestControl = this.UpdateTemplate(lastPropStore, SetSort);

			// FormatProject continues from where UpdateTemplate left the stream, so the two reads
			// must stay in this order.
			byte[] CanGroup = new byte[256000];

			int HandlerQueue = this.FormatProject(lastPropStore, CanGroup);

			int TeamDescription = 0;

			// A first byte of 128 followed by a type byte of 1 or 2 marks a 6-byte segment header,
			// which is skipped before decryption.
			if (CanGroup[0] == (byte)128)
			{
				if (CanGroup[1] == 1 || CanGroup[1] == 2)
					TeamDescription = 6;
			}

			// Decrypts with key 55665 and drops the first 4 plain bytes. With 1000 bytes read and
			// no segment header, 996 decrypted bytes remain, and their count becomes the new
			// length.
			CanGroup = this.ProcessToolbox(CanGroup, TeamDescription, HandlerQueue, 55665, 4);
			HandlerQueue = CanGroup.Length;

			// The header is read first. The decrypted readers follow, and DeployDockingPane runs
			// before the others because it sets currentUrl, which they use when decrypting blobs.
			this.SearchImage(SetSort, TestControl);
			this.DeployDockingPane(CanGroup, HandlerQueue);
			this.RebuildEditor(CanGroup, HandlerQueue);
			this.FindBuilder(CanGroup, HandlerQueue);

			// The inherited count is the number of named blobs found.
			this.RebuildTreeNode = this.lineCache.Count;

			// lockSet is the reciprocal of M11, rounded by adding 0.5 before truncation. For M11 =
			// 0.001 that gives 1000.5, so 1000, and 1000 is also the fallback when no matrix
			// exists.
			if (this.timerID == null)
			{
				lockSet = 1000;
			}
			else
			{
				lockSet = (ushort)(1.0 / this.timerID.M11 + 0.5);
			}

			// A single encoding record with platform 3, encoding 1 and WinAnsi encoding is
			// offered. The same record is also stored in the inherited rootSyncObject.
			this.activeVariable = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable TeamDescription000 = new OtfEncodingRecordTable();
			TeamDescription000.PlatformID = 3;
			TeamDescription000.EncodingID = 1;
			TeamDescription000.Encoding = PdfFontEncoding.WinAnsiEncoding;
			this.activeVariable[0] = TeamDescription000;

			this.rootSyncObject = TeamDescription000;
		}

		/// <summary>
		/// Copies stream bytes into the buffer one at a time until it is full, the stream ends, or
		/// a byte of 99 completes the five-character marker. The result is the index of that final
		/// byte, so the returned count leaves out the marker's last byte, while the stream sits
		/// just after it.
		/// </summary>
		int UpdateTemplate(Stream lastPropStore, byte[] userDataSet)
		{
			int nextFilter = 0;

			while (nextFilter < userDataSet.Length)
			{
				int TeamDescription = lastPropStore.ReadByte();

				if (TeamDescription == -1)
					break;

				userDataSet[nextFilter] = (byte)TeamDescription;

				if (userDataSet[nextFilter] == 99)
				{
					string generatorID = SModule.ExtractEditor(45872);
					int variableLength = 4;

					int MergeBuilder = nextFilter;
					bool DeployMediaApp = true;

					// Walks backwards from the byte just stored, comparing up to five buffer bytes
					// with marker characters 4 down to 0, and stops at the first mismatch.
					for (; MergeBuilder >= 0 && variableLength >= 0; MergeBuilder--, variableLength--)
					{
						if (userDataSet[MergeBuilder] != generatorID[variableLength])
						{
							DeployMediaApp = false;
							break;
						}
					}

					if (variableLength > 0)
						DeployMediaApp = false;

					if (DeployMediaApp)
						break;
				}

				nextFilter++;
			}

			return nextFilter;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then steps back one byte so the first non-blank byte is
		/// included in the read. The stream must support Position and Length, and a single Read may
		/// return fewer bytes than asked for.
		/// </summary>
		int FormatProject(Stream lastPropStore, byte[] userDataSet)
		{
			int nextFilter = lastPropStore.ReadByte();

			for (; nextFilter == 32 || nextFilter == 10 || nextFilter == 13; nextFilter = lastPropStore.ReadByte())
			{

			}

			lastPropStore.Position = lastPropStore.Position - 1;
			// Bytes left in the stream, capped by the buffer size in the Read below.
			int generatorID = (int)(lastPropStore.Length - lastPropStore.Position);

			return lastPropStore.Read(userDataSet, 0, Math.Min(generatorID, userDataSet.Length));
		}

		/// <summary>
		/// With a non-negative discard count, decrypts a clamped slice. Each plain byte is the
		/// cipher byte XORed with bits 8..15 of the running key r, and r is then advanced from the
		/// cipher byte. The first discard plain bytes are dropped but still advance the key. With a
		/// negative discard count the slice is copied unchanged.
		/// </summary>
		byte[] ProcessToolbox(byte[] lastPropStore, int userDataSet, int nextFilter, int generatorID, int variableLength)
		{
			byte[] selDescriptors = null;

			// The length is clamped to what lies past the offset. For example, a 100-byte array
			// with offset 6 and length 200 gives 94.
			nextFilter = Math.Max(0, Math.Min(nextFilter, lastPropStore.Length - userDataSet));

			if (variableLength >= 0)
			{
				// Output size is the slice length minus the dropped bytes, and never below zero:
				// 10 bytes with 4 dropped give 6.
				selDescriptors = new byte[Math.Max(0, nextFilter - variableLength)];

				int c1 = 52845;
				int c2 = 22719;

				long r = generatorID;

				for (int TestControl = userDataSet; TestControl < userDataSet + nextFilter; TestControl++)
				{
					if (TestControl - userDataSet >= variableLength)
					{
						selDescriptors[TestControl - userDataSet - variableLength] = ((byte)(lastPropStore[TestControl] ^ r >> 8));
					}

					// r is a long that grows without masking. In C#'s default unchecked arithmetic
					// any wrap is modulo 2^64, so the low 16 bits, which are the only bits the XOR
					// uses, still follow the 16-bit key sequence.
					r = ((lastPropStore[TestControl] + r) * c1 + c2);
				}
			}
			else
			{
				selDescriptors = new byte[nextFilter];
				Buffer.BlockCopy(lastPropStore, userDataSet, selDescriptors, 0, nextFilter);
			}

			return selDescriptors;
		}

		/// <summary>
		/// Search in the style of Boyer-Moore-Horspool, returning the 0-based start of the first
		/// match or -1. The two int arguments are not used; the scan covers the whole array length
		/// rather than only the filled part.
		/// </summary>
		int SortWindow(byte[] lastPropStore, int userDataSet, int nextFilter, string generatorID)
		{
			int selDescriptors;

			if (generatorID.Length > lastPropStore.Length)
			{
				return -1;
			}

			int TestControl = 0;

			for (; TestControl < 256; TestControl++)
			{
				// Characters absent from the pattern shift by the full pattern length.
				this.reasonHeader[TestControl] = generatorID.Length;
			}

			TestControl = 1;

			while (TestControl <= generatorID.Length)
			{
				// The character at 1-based position i shifts by length minus i, so the last
				// character gets 0. For "abc", a gets 2, b gets 1 and c gets 0, and a later
				// duplicate overrides an earlier one.
				this.reasonHeader[(int)generatorID[TestControl - 1]] = generatorID.Length - TestControl;
				TestControl++;
			}

			int variableLength = generatorID.Length;
			int MergeBuilder = lastPropStore.Length;

			selDescriptors = variableLength;
			TestControl = selDescriptors;

			// The comparison runs from the pattern's end. On a mismatch the window moves by the
			// larger of the bad-character shift and the distance already matched. Tracing "abc" in
			// "xxabc": position 3 holds 'a', which shifts by 2, and three matches then walk back
			// to start index 2.
			do
			{
				if (lastPropStore[selDescriptors - 1] != generatorID[TestControl - 1])
				{
					if (variableLength - TestControl + 1 > this.reasonHeader[(int)lastPropStore[selDescriptors - 1]])
					{
						selDescriptors += variableLength - TestControl + 1;
					}
					else
					{
						selDescriptors += this.reasonHeader[(int)lastPropStore[selDescriptors - 1]];
					}

					TestControl = variableLength;
				}
				else
				{
					selDescriptors--;
					TestControl--;
				}
			} while (TestControl >= 1 && selDescriptors <= MergeBuilder);

			if (selDescriptors >= MergeBuilder)
			{
				return -1;
			}

			return selDescriptors;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies the next run of other bytes into the given buffer
		/// up to its length. It outputs the token length and returns the position just after it, or
		/// the buffer-end position. Only those three bytes count as separators, so brackets and
		/// tabs stay part of a token.
		/// </summary>
		int JoinSelection(byte[] lastPropStore, int userDataSet, int nextFilter, byte[] generatorID, out int variableLength)
		{
			int MergeBuilder = 0;

			while (userDataSet < nextFilter && (lastPropStore[userDataSet] == 32 || lastPropStore[userDataSet] == 13 || lastPropStore[userDataSet] == 10))
			{
				userDataSet++;
			}

			while (userDataSet < nextFilter && MergeBuilder < generatorID.Length && (lastPropStore[userDataSet] != 32 && lastPropStore[userDataSet] != 13 && lastPropStore[userDataSet] != 10))
			{
				generatorID[MergeBuilder] = lastPropStore[userDataSet];
				userDataSet++;
				MergeBuilder++;
			}

			variableLength = MergeBuilder;

			return userDataSet;
		}

		/// <summary>
		/// Reads a token as JoinSelection does and turns its bytes into a number by place value
		/// from right to left: "123" gives 3 + 20 + 100. Signs and non-digits are not checked, and
		/// an empty token gives 0.
		/// </summary>
		int DeployCommand(byte[] lastPropStore, int userDataSet, int nextFilter, byte[] generatorID, out int variableLength)
		{
			int selDescriptors = 0;

			while (userDataSet < nextFilter && (lastPropStore[userDataSet] == 32 || lastPropStore[userDataSet] == 13 || lastPropStore[userDataSet] == 10))
			{
				userDataSet++;
			}

			while (userDataSet < nextFilter && selDescriptors < generatorID.Length && lastPropStore[userDataSet] != 32 && lastPropStore[userDataSet] != 13 && lastPropStore[userDataSet] != 10)
			{
				generatorID[selDescriptors] = lastPropStore[userDataSet];
				userDataSet++;
				selDescriptors++;
			}

			variableLength = 0;

			selDescriptors--;

			int MergeBuilder = 1;

			for (; selDescriptors >= 0; selDescriptors--)
			{
				variableLength += (generatorID[selDescriptors] - 48) * MergeBuilder;
				MergeBuilder *= 10;
			}

			return userDataSet;
		}

		/// <summary>
		/// Reads a run of numbers, skipping an opening bracket, and stops after the token that ends
		/// in the closing bracket. For "[0.001 0 0 0.001 0 0]" it yields six values, the last one
		/// taken from "0]" with the bracket removed.
		/// </summary>
		double[] AttachSymbol(byte[] lastPropStore, int userDataSet, int nextFilter, char generatorID, char variableLength)
		{
			List<double> TestControl = new List<double>();

			int MergeBuilder = 0;
			double HandlerQueue = 0;

			bool TeamDescription = false;

			for (; userDataSet < nextFilter && (lastPropStore[userDataSet] == 32 || lastPropStore[userDataSet] == 13 || lastPropStore[userDataSet] == 10); userDataSet++)
			{

			}

			if (userDataSet < nextFilter)
			{
				if (lastPropStore[userDataSet] == generatorID)
				{
					userDataSet++;
				}

				do
				{
					userDataSet = this.JoinSelection(lastPropStore, userDataSet, nextFilter, this.lastPropStore, out MergeBuilder);

					// Parsing also stops when a token reaches the end of the data, and that token
					// is dropped. A closing bracket standing alone as a token ends the list
					// without adding a value.
					if (MergeBuilder == 0 || userDataSet >= nextFilter)
					{
						break;
					}

					if (this.lastPropStore[MergeBuilder - 1] == variableLength)
					{
						MergeBuilder--;

						if (MergeBuilder == 0)
							break;

						TeamDescription = true;
					}

					// The TryParse result is ignored, and a failed parse adds 0.
					double.TryParse(Encoding.UTF8.GetString(this.lastPropStore, 0, MergeBuilder), NumberStyles.Float, CultureInfo.InvariantCulture, out HandlerQueue);
					TestControl.Add(HandlerQueue);
				} while (!TeamDescription);
			}

			return TestControl.ToArray();
		}

		/// <summary>
		/// Compares the first count bytes of the buffer with a string one character at a time; the
		/// lengths must match exactly.
		/// </summary>
		bool EnableAssembly(byte[] lastPropStore, int userDataSet, string nextFilter)
		{
			if (userDataSet != nextFilter.Length)
			{
				return false;
			}

			for (int TestControl = 0; TestControl < userDataSet; TestControl++)
			{
				if (lastPropStore[TestControl] != nextFilter[TestControl])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads three header entries. A matrix needs at least six numbers and a bounding box at
		/// least four, and fewer leaves the previous value in place. The encoding is either a fixed
		/// name or a counted list of code and name entries.
		/// </summary>
		void SearchImage(byte[] lastPropStore, int userDataSet)
		{
			int nextFilter = 0;
			int generatorID = 0;

			int variableLength = this.SortWindow(lastPropStore, 0, userDataSet, SModule.ExtractEditor(45883));

			if (variableLength != -1)
			{
				double[] MergeBuilder = this.AttachSymbol(lastPropStore, variableLength + SModule.ExtractEditor(45883).Length, userDataSet, '[', ']');

				if (MergeBuilder.Length >= 6)
				{
					this.timerID = new PdfMatrix(MergeBuilder[0], MergeBuilder[1], MergeBuilder[2], MergeBuilder[3], MergeBuilder[4], MergeBuilder[5]);
				}
			}

			variableLength = this.SortWindow(lastPropStore, 0, userDataSet, SModule.ExtractEditor(45906));

			if (variableLength != -1)
			{
				double[] MergeBuilder = this.AttachSymbol(lastPropStore, variableLength + SModule.ExtractEditor(45906).Length, userDataSet, '[', ']');

				if (MergeBuilder.Length >= 4)
				{
					this.handlerMap = new BoundingBox(MergeBuilder[0], MergeBuilder[1], MergeBuilder[2], MergeBuilder[3]);
				}
			}

			variableLength = this.SortWindow(lastPropStore, 0, userDataSet, SModule.ExtractEditor(45925));

			if (variableLength != -1)
			{
				// Reads the token after the encoding key; the position after it is kept for the
				// entry scan below.
				generatorID = this.JoinSelection(lastPropStore, variableLength + SModule.ExtractEditor(45925).Length, userDataSet, this.lastPropStore, out nextFilter);

				int HandlerQueue = -1;
				int TestControl = 0;

				this.dataCount = this.EnableAssembly(this.lastPropStore, nextFilter, SModule.ExtractEditor(45944));

				if (!this.dataCount)
				{
					int TeamDescription = 0;
					// Only a count above zero starts the entry scan, and a failed parse leaves 0,
					// which skips it. The count sets no limit on how many entries are read.
					int.TryParse(Encoding.UTF8.GetString(this.lastPropStore, 0, nextFilter), NumberStyles.Float, CultureInfo.InvariantCulture, out TeamDescription);

					if (TeamDescription > 0)
					{
						// A small state machine. The entry keyword moves it to state 1, a number
						// moves state 1 to state 2 and keeps the code, and a name in state 2 is
						// stored and resets it to -1. For example, keyword, 65, /A stores "A" at
						// code 65.
						do
						{
							generatorID = this.JoinSelection(lastPropStore, generatorID, userDataSet, this.lastPropStore, out nextFilter);

							if (nextFilter == 0 || generatorID >= userDataSet)
							{
								break;
							}

							// The entry keyword is tested first, so it restarts an entry even
							// partway through one.
							if (this.EnableAssembly(this.lastPropStore, nextFilter, SModule.ExtractEditor(45977)))
							{
								HandlerQueue = 1;
							}
							else if (HandlerQueue == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(this.lastPropStore, 0, nextFilter), NumberStyles.Float, CultureInfo.InvariantCulture, out TestControl))
								{
									HandlerQueue = 2;
								}
							}
							else if (HandlerQueue == 2)
							{
								// The first character of the name token is dropped before storing.
								// Codes outside 0..255 are read but not stored.
								string MergeBuilder = Encoding.UTF8.GetString(this.lastPropStore, 0, nextFilter);

								if (TestControl >= 0 && TestControl < this.generatorLength.Length && TestControl < this.parentMessage.Length)
								{
									this.generatorLength[TestControl] = MergeBuilder.Substring(1);
									this.parentMessage[TestControl] = MergeBuilder.Substring(1);
								}

								HandlerQueue = -1;
							}
							else if (this.EnableAssembly(this.lastPropStore, nextFilter, SModule.ExtractEditor(45984)))
							{
								break;
							}
						} while (true);
					}
				}
			}
		}

		/// <summary>
		/// Finds one key in the decrypted data and reads the number 6 bytes past where the key
		/// starts into currentUrl. A token that fails to parse sets currentUrl to 0, so no
		/// decrypted bytes are then dropped from later blobs.
		/// </summary>
		void DeployDockingPane(byte[] lastPropStore, int userDataSet)
		{
			int nextFilter = this.SortWindow(lastPropStore, 0, userDataSet, SModule.ExtractEditor(46001));

			if (nextFilter == -1)
				return;

			nextFilter += 6;
			int generatorID = 0;

			int variableLength = this.JoinSelection(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out generatorID);

			if (generatorID > 0)
			{
				int.TryParse(Encoding.UTF8.GetString(this.lastPropStore, 0, generatorID), NumberStyles.Float, CultureInfo.InvariantCulture, out this.currentUrl);
			}
		}

		/// <summary>
		/// Finds a key, reads the entry count 6 bytes past it, and skips tokens until the entry
		/// keyword appears. It then calls OpenOutline once per entry while data remains.
		/// </summary>
		void RebuildEditor(byte[] lastPropStore, int userDataSet)
		{
			int nextFilter = this.SortWindow(lastPropStore, 0, userDataSet, SModule.ExtractEditor(46014));

			if (nextFilter == -1)
				return;

			nextFilter += 6;
			int generatorID = 0;

			nextFilter = this.DeployCommand(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out generatorID);
			int TeamDescription = 0;

			bool MergeBuilder = false;

			do
			{
				nextFilter = this.JoinSelection(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out TeamDescription);

				if (TeamDescription == 0 || nextFilter >= userDataSet)
				{
					break;
				}

				MergeBuilder = this.EnableAssembly(this.lastPropStore, TeamDescription, SModule.ExtractEditor(45977));
			} while (!MergeBuilder);

			if (MergeBuilder)
			{
				// Steps back three bytes so that the next token read starts inside the keyword
				// just matched. OpenOutline needs that re-read token to equal the same keyword, so
				// the step must match the keyword's length.
				nextFilter -= 3;

				for (int variableLength = 0; variableLength < generatorID && nextFilter < userDataSet; variableLength++)
				{
					this.OpenOutline(lastPropStore, userDataSet, ref nextFilter);
				}
			}
		}

		/// <summary>
		/// One entry is the keyword, index, byte length, an operator token, one separator byte and
		/// then the raw bytes. Those bytes are decrypted with key 4330, the first currentUrl bytes
		/// are dropped, and the result is stored in nextContainer under the index.
		/// </summary>
		void OpenOutline(byte[] lastPropStore, int userDataSet, ref int nextFilter)
		{
			int generatorID = 0;

			nextFilter = this.JoinSelection(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out generatorID);

			// Returning early still leaves the position past the token just read, so the caller's
			// loop moves on by one token for each failed entry.
			if (generatorID == 0 || nextFilter >= userDataSet)
			{
				return;
			}

			if (!this.EnableAssembly(this.lastPropStore, generatorID, SModule.ExtractEditor(45977)))
			{
				return;
			}

			int variableLength = 0;

			nextFilter = this.DeployCommand(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out variableLength);

			if (variableLength >= 0)
			{
				int MergeBuilder = 0;

				nextFilter = this.DeployCommand(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out MergeBuilder);

				if (MergeBuilder > 0)
				{
					nextFilter = this.JoinSelection(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out generatorID);
					// Moves past the single separator byte that follows the operator token, to
					// where the raw data begins.
					nextFilter = nextFilter + 1;

					// Data running past the end is cut off: a length of 200 with 150 bytes left
					// becomes 150.
					MergeBuilder = Math.Max(0, Math.Min(MergeBuilder, userDataSet - nextFilter));

					byte[] TestControl = this.ProcessToolbox(lastPropStore, nextFilter, MergeBuilder, 4330, this.currentUrl);

					this.nextContainer[variableLength] = TestControl;

					nextFilter = nextFilter + MergeBuilder;

					// Skips the rest of the line after the data so the next entry starts on a
					// fresh token.
					while (nextFilter < userDataSet && lastPropStore[nextFilter] != 10 && lastPropStore[nextFilter] != 13)
					{
						nextFilter = nextFilter + 1;
					}
				}
			}
		}

		/// <summary>
		/// Finds a key, reads the entry count 12 bytes past it, moves to the first '/' byte, then
		/// reads one named entry per count while data remains.
		/// </summary>
		void FindBuilder(byte[] lastPropStore, int userDataSet)
		{
			int nextFilter = this.SortWindow(lastPropStore, 0, userDataSet, SModule.ExtractEditor(46027));

			if (nextFilter == -1)
				return;

			nextFilter += 12;
			int generatorID = 0;

			nextFilter = this.DeployCommand(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out generatorID);

			for (; nextFilter < userDataSet && lastPropStore[nextFilter] != 47; nextFilter++)
			{

			}

			for (int variableLength = 0; variableLength < generatorID && nextFilter < userDataSet; variableLength++)
			{
				this.DisableDeployment(lastPropStore, userDataSet, ref nextFilter);
			}
		}

		/// <summary>
		/// One named entry is a '/' name, byte length, an operator token, one separator byte and
		/// the raw bytes. The bytes are decrypted like glyph blobs and stored in lineCache under
		/// the name without its '/'. If the position is not on '/', nothing is read and the
		/// position stays where it is, so every later call from FindBuilder's loop also returns at
		/// once.
		/// </summary>
		void DisableDeployment(byte[] lastPropStore, int userDataSet, ref int nextFilter)
		{
			if (nextFilter >= lastPropStore.Length || lastPropStore[nextFilter] != 47)
				return;

			int generatorID = 0;

			nextFilter = this.JoinSelection(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out generatorID);

			string variableLength = Encoding.UTF8.GetString(this.lastPropStore, 0, generatorID);
			variableLength = variableLength.Substring(1);

			int MergeBuilder = 0;

			nextFilter = this.DeployCommand(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out MergeBuilder);

			nextFilter = this.JoinSelection(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out generatorID);
			nextFilter = nextFilter + 1;

			MergeBuilder = Math.Max(0, Math.Min(MergeBuilder, userDataSet - nextFilter));

			byte[] HandlerQueue = this.ProcessToolbox(lastPropStore, nextFilter, MergeBuilder, 4330, this.currentUrl);

			// A repeated name overwrites the earlier blob.
			this.lineCache[variableLength] = HandlerQueue;

			nextFilter = nextFilter + MergeBuilder;
			// Reads the token that follows the data, then skips separators so the next call starts
			// on the next '/'.
			nextFilter = this.JoinSelection(lastPropStore, nextFilter, userDataSet, this.lastPropStore, out generatorID);

			while (nextFilter < userDataSet && (lastPropStore[nextFilter] == 32 || lastPropStore[nextFilter] == 13 || lastPropStore[nextFilter] == 10))
			{
				nextFilter = nextFilter + 1;
			}
		}
	}
}
