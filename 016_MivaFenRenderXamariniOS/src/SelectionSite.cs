/*
 * Loads a font program from a stream that has an unencrypted leading part followed by an encrypted
 * body, and keeps the parsed pieces for later lookup. EditCommand drives the load in order:
 * ProcessPage collects the leading part up to a marker, DeleteClient reads the rest,
 * AllocateDatabase decrypts it, and ExtractOutline, NavigateConfig, PublishBuilder and
 * UnregisterResource scan the results. The scanning is built from a substring search
 * (FormatDockingPane) and whitespace-separated token readers (TogglePane, EnableImage,
 * PublishAddin). All token readers share the 1024-byte activeValues buffer, so each token must be
 * converted before the next read. Decrypted blocks end up in captionPosition, keyed by number, and
 * in firstOutput, keyed by name. They are read back through ViewOptions, HideStub and TestConfig,
 * using the two 256-entry name tables built in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.Globalization;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Defines a font  format.
	/// </summary>
	internal class SelectionSite : OptionsLoader
	{
		/// <summary>
		/// Set by ExtractOutline when the token after the third header key equals the string from
		/// TestLine(44804), and read through SplitActivity; when true, the per-code name overrides
		/// are not read.
		/// </summary>
		private bool childUrl;

		/// <summary>
		/// Filled from the six numbers after the first header key; EditCommand derives parentName
		/// from its M11. Keeps the default matrix when the key is absent or fewer than six numbers
		/// follow it.
		/// </summary>
		private PdfMatrix generatorAvailable = new PdfMatrix();

		/// <summary>
		/// Scratch buffer for one token, shared by every token reader. Each read overwrites it, so
		/// callers turn the bytes into a string or number before the next read; tokens longer than
		/// 1024 bytes are cut short.
		/// </summary>
		private byte[] activeValues = new byte[1024];

		/// <summary>
		/// Code-to-name table used by TestConfig to find a block in firstOutput; it must hold the
		/// same names as queryInstance.
		/// </summary>
		private string[] parentUserData;

		/// <summary>
		/// Code-to-name table exposed through GenerateWindow; ExtractOutline updates it together
		/// with parentUserData so the two stay equal.
		/// </summary>
		private string[] queryInstance;

		/// <summary>
		/// Number of leading bytes dropped from each decrypted block in PublishActivator and
		/// EditBitmap. NavigateConfig may overwrite the default 4, and a failed parse there leaves
		/// 0 because int.TryParse writes 0 on failure.
		/// </summary>
		private int currentWindow = 4;

		/// <summary>
		/// Per-byte shift table for FormatDockingPane, rebuilt on every call.
		/// </summary>
		private int[] valuesHeader = new int[256];

		/// <summary>
		/// Decrypted blocks keyed by the number read in PublishActivator; a repeated number
		/// replaces the earlier block.
		/// </summary>
		private Dictionary<int, byte[]> captionPosition = new Dictionary<int, byte[]>();

		/// <summary>
		/// Decrypted blocks keyed by the name read in EditBitmap, without its first character; its
		/// Count becomes RemoveComponent.
		/// </summary>
		private Dictionary<string, byte[]> firstOutput = new Dictionary<string, byte[]>();

		/// <summary>
		/// Holds the single encoding record created at the end of EditCommand; null until then.
		/// </summary>
		private OtfEncodingRecordTable[] timerID;

		internal SelectionSite()
		{
			// Both code tables are built here, so they hold their default names before any load;
			// ExtractOutline may later override entries.
			keywordsID = MemoryOptions.urlDisposed;
			DisableConnection();
			AddToolbar();
		}

		internal bool SplitActivity => childUrl;

		internal override string[] GenerateWindow => queryInstance;

		internal override OtfEncodingRecordTable[] RemoveDevice => timerID;

		/// <summary>
		/// Reads the first 24 bytes and reports whether either of two marker strings appears in
		/// them. Those bytes are consumed, so a caller that loads the font afterwards must
		/// reposition the stream; a shorter stream leaves the unread tail of the header as zero
		/// bytes.
		/// </summary>
		internal static bool RebuildResource(Stream activeValues)
		{
			byte[] header = new byte[24];
			int bytesRead = activeValues.Read(header, 0, header.Length);
			string headerText = System.Text.Encoding.UTF8.GetString(header, 0, header.Length);

			return (headerText.IndexOf(ActivitySettings.TestLine(44663)) != -1) || (headerText.IndexOf(ActivitySettings.TestLine(44684)) != -1);
		}

		/// <summary>
		/// Fills all 256 slots with one default name, then gives selected codes between 32 and 251
		/// their own names. Codes not listed, such as 0 to 31 and 127 to 160, keep the default.
		/// AddToolbar builds an identical table, so editing one list without the other makes
		/// GenerateWindow and TestConfig disagree.
		/// </summary>
		private void DisableConnection()
		{
			queryInstance = new string[256];
			for (int y = 0; y < queryInstance.Length; y++)
			{
				queryInstance[y] = ActivitySettings.TestLine(30907);
			}
			queryInstance[(int)(32)] = ActivitySettings.TestLine(30922);
			queryInstance[(int)(33)] = ActivitySettings.TestLine(30933);
			queryInstance[(int)(34)] = ActivitySettings.TestLine(30946);
			queryInstance[(int)(35)] = ActivitySettings.TestLine(30963);
			queryInstance[(int)(36)] = ActivitySettings.TestLine(30984);
			queryInstance[(int)(37)] = ActivitySettings.TestLine(30997);
			queryInstance[(int)(38)] = ActivitySettings.TestLine(31012);
			queryInstance[(int)(39)] = ActivitySettings.TestLine(31031);
			queryInstance[(int)(40)] = ActivitySettings.TestLine(31052);
			queryInstance[(int)(41)] = ActivitySettings.TestLine(31071);
			queryInstance[(int)(42)] = ActivitySettings.TestLine(31092);
			queryInstance[(int)(43)] = ActivitySettings.TestLine(31109);
			queryInstance[(int)(44)] = ActivitySettings.TestLine(31118);
			queryInstance[(int)(45)] = ActivitySettings.TestLine(31129);
			queryInstance[(int)(46)] = ActivitySettings.TestLine(31142);
			queryInstance[(int)(47)] = ActivitySettings.TestLine(31155);
			queryInstance[(int)(48)] = ActivitySettings.TestLine(31166);
			queryInstance[(int)(49)] = ActivitySettings.TestLine(31175);
			queryInstance[(int)(50)] = ActivitySettings.TestLine(31182);
			queryInstance[(int)(51)] = ActivitySettings.TestLine(31189);
			queryInstance[(int)(52)] = ActivitySettings.TestLine(31200);
			queryInstance[(int)(53)] = ActivitySettings.TestLine(31209);
			queryInstance[(int)(54)] = ActivitySettings.TestLine(31218);
			queryInstance[(int)(55)] = ActivitySettings.TestLine(31225);
			queryInstance[(int)(56)] = ActivitySettings.TestLine(31236);
			queryInstance[(int)(57)] = ActivitySettings.TestLine(31247);
			queryInstance[(int)(58)] = ActivitySettings.TestLine(31256);
			queryInstance[(int)(59)] = ActivitySettings.TestLine(31267);
			queryInstance[(int)(60)] = ActivitySettings.TestLine(31286);
			queryInstance[(int)(61)] = ActivitySettings.TestLine(31295);
			queryInstance[(int)(62)] = ActivitySettings.TestLine(31306);
			queryInstance[(int)(63)] = ActivitySettings.TestLine(31321);
			queryInstance[(int)(64)] = ActivitySettings.TestLine(31338);
			queryInstance[(int)(65)] = ActivitySettings.TestLine(31343);
			queryInstance[(int)(66)] = ActivitySettings.TestLine(31346);
			queryInstance[(int)(67)] = ActivitySettings.TestLine(31349);
			queryInstance[(int)(68)] = ActivitySettings.TestLine(31352);
			queryInstance[(int)(69)] = ActivitySettings.TestLine(31355);
			queryInstance[(int)(70)] = ActivitySettings.TestLine(31358);
			queryInstance[(int)(71)] = ActivitySettings.TestLine(31361);
			queryInstance[(int)(72)] = ActivitySettings.TestLine(166);
			queryInstance[(int)(73)] = ActivitySettings.TestLine(31364);
			queryInstance[(int)(74)] = ActivitySettings.TestLine(31367);
			queryInstance[(int)(75)] = ActivitySettings.TestLine(31370);
			queryInstance[(int)(76)] = ActivitySettings.TestLine(31373);
			queryInstance[(int)(77)] = ActivitySettings.TestLine(31376);
			queryInstance[(int)(78)] = ActivitySettings.TestLine(31379);
			queryInstance[(int)(79)] = ActivitySettings.TestLine(31382);
			queryInstance[(int)(80)] = ActivitySettings.TestLine(31385);
			queryInstance[(int)(81)] = ActivitySettings.TestLine(31388);
			queryInstance[(int)(82)] = ActivitySettings.TestLine(31391);
			queryInstance[(int)(83)] = ActivitySettings.TestLine(31394);
			queryInstance[(int)(84)] = ActivitySettings.TestLine(31397);
			queryInstance[(int)(85)] = ActivitySettings.TestLine(31400);
			queryInstance[(int)(86)] = ActivitySettings.TestLine(163);
			queryInstance[(int)(87)] = ActivitySettings.TestLine(31403);
			queryInstance[(int)(88)] = ActivitySettings.TestLine(31406);
			queryInstance[(int)(89)] = ActivitySettings.TestLine(31409);
			queryInstance[(int)(90)] = ActivitySettings.TestLine(31412);
			queryInstance[(int)(91)] = ActivitySettings.TestLine(31415);
			queryInstance[(int)(92)] = ActivitySettings.TestLine(31438);
			queryInstance[(int)(93)] = ActivitySettings.TestLine(31457);
			queryInstance[(int)(94)] = ActivitySettings.TestLine(31482);
			queryInstance[(int)(95)] = ActivitySettings.TestLine(31505);
			queryInstance[(int)(96)] = ActivitySettings.TestLine(31526);
			queryInstance[(int)(97)] = ActivitySettings.TestLine(31545);
			queryInstance[(int)(98)] = ActivitySettings.TestLine(31548);
			queryInstance[(int)(99)] = ActivitySettings.TestLine(31551);
			queryInstance[(int)(100)] = ActivitySettings.TestLine(31554);
			queryInstance[(int)(101)] = ActivitySettings.TestLine(31557);
			queryInstance[(int)(102)] = ActivitySettings.TestLine(31560);
			queryInstance[(int)(103)] = ActivitySettings.TestLine(31563);
			queryInstance[(int)(104)] = ActivitySettings.TestLine(31566);
			queryInstance[(int)(105)] = ActivitySettings.TestLine(31569);
			queryInstance[(int)(106)] = ActivitySettings.TestLine(31572);
			queryInstance[(int)(107)] = ActivitySettings.TestLine(31575);
			queryInstance[(int)(108)] = ActivitySettings.TestLine(31578);
			queryInstance[(int)(109)] = ActivitySettings.TestLine(31581);
			queryInstance[(int)(110)] = ActivitySettings.TestLine(31584);
			queryInstance[(int)(111)] = ActivitySettings.TestLine(31587);
			queryInstance[(int)(112)] = ActivitySettings.TestLine(31590);
			queryInstance[(int)(113)] = ActivitySettings.TestLine(31593);
			queryInstance[(int)(114)] = ActivitySettings.TestLine(31596);
			queryInstance[(int)(115)] = ActivitySettings.TestLine(31599);
			queryInstance[(int)(116)] = ActivitySettings.TestLine(31602);
			queryInstance[(int)(117)] = ActivitySettings.TestLine(31605);
			queryInstance[(int)(118)] = ActivitySettings.TestLine(31608);
			queryInstance[(int)(119)] = ActivitySettings.TestLine(31611);
			queryInstance[(int)(120)] = ActivitySettings.TestLine(31614);
			queryInstance[(int)(121)] = ActivitySettings.TestLine(31617);
			queryInstance[(int)(122)] = ActivitySettings.TestLine(31620);
			queryInstance[(int)(123)] = ActivitySettings.TestLine(31623);
			queryInstance[(int)(124)] = ActivitySettings.TestLine(31642);
			queryInstance[(int)(125)] = ActivitySettings.TestLine(31649);
			queryInstance[(int)(126)] = ActivitySettings.TestLine(31670);
			queryInstance[(int)(161)] = ActivitySettings.TestLine(31691);
			queryInstance[(int)(162)] = ActivitySettings.TestLine(31712);
			queryInstance[(int)(163)] = ActivitySettings.TestLine(31721);
			queryInstance[(int)(164)] = ActivitySettings.TestLine(31738);
			queryInstance[(int)(165)] = ActivitySettings.TestLine(31755);
			queryInstance[(int)(166)] = ActivitySettings.TestLine(31762);
			queryInstance[(int)(167)] = ActivitySettings.TestLine(31775);
			queryInstance[(int)(168)] = ActivitySettings.TestLine(44713);
			queryInstance[(int)(169)] = ActivitySettings.TestLine(31807);
			queryInstance[(int)(170)] = ActivitySettings.TestLine(31830);
			queryInstance[(int)(171)] = ActivitySettings.TestLine(31855);
			queryInstance[(int)(172)] = ActivitySettings.TestLine(31882);
			queryInstance[(int)(173)] = ActivitySettings.TestLine(31909);
			queryInstance[(int)(174)] = ActivitySettings.TestLine(31938);
			queryInstance[(int)(175)] = ActivitySettings.TestLine(31943);
			queryInstance[(int)(177)] = ActivitySettings.TestLine(31948);
			queryInstance[(int)(178)] = ActivitySettings.TestLine(31961);
			queryInstance[(int)(179)] = ActivitySettings.TestLine(31974);
			queryInstance[(int)(180)] = ActivitySettings.TestLine(31993);
			queryInstance[(int)(182)] = ActivitySettings.TestLine(32022);
			queryInstance[(int)(183)] = ActivitySettings.TestLine(32041);
			queryInstance[(int)(184)] = ActivitySettings.TestLine(32054);
			queryInstance[(int)(185)] = ActivitySettings.TestLine(32083);
			queryInstance[(int)(186)] = ActivitySettings.TestLine(32108);
			queryInstance[(int)(187)] = ActivitySettings.TestLine(32135);
			queryInstance[(int)(188)] = ActivitySettings.TestLine(32164);
			queryInstance[(int)(189)] = ActivitySettings.TestLine(32181);
			queryInstance[(int)(191)] = ActivitySettings.TestLine(32204);
			queryInstance[(int)(193)] = ActivitySettings.TestLine(32229);
			queryInstance[(int)(194)] = ActivitySettings.TestLine(32240);
			queryInstance[(int)(195)] = ActivitySettings.TestLine(32251);
			queryInstance[(int)(196)] = ActivitySettings.TestLine(32272);
			queryInstance[(int)(197)] = ActivitySettings.TestLine(32283);
			queryInstance[(int)(198)] = ActivitySettings.TestLine(32296);
			queryInstance[(int)(199)] = ActivitySettings.TestLine(32307);
			queryInstance[(int)(200)] = ActivitySettings.TestLine(32326);
			queryInstance[(int)(202)] = ActivitySettings.TestLine(32343);
			queryInstance[(int)(203)] = ActivitySettings.TestLine(32352);
			queryInstance[(int)(205)] = ActivitySettings.TestLine(32367);
			queryInstance[(int)(206)] = ActivitySettings.TestLine(32392);
			queryInstance[(int)(207)] = ActivitySettings.TestLine(32405);
			queryInstance[(int)(208)] = ActivitySettings.TestLine(32416);
			queryInstance[(int)(225)] = ActivitySettings.TestLine(32429);
			queryInstance[(int)(227)] = ActivitySettings.TestLine(32434);
			queryInstance[(int)(232)] = ActivitySettings.TestLine(32457);
			queryInstance[(int)(233)] = ActivitySettings.TestLine(32470);
			queryInstance[(int)(234)] = ActivitySettings.TestLine(32483);
			queryInstance[(int)(235)] = ActivitySettings.TestLine(32488);
			queryInstance[(int)(241)] = ActivitySettings.TestLine(32513);
			queryInstance[(int)(245)] = ActivitySettings.TestLine(32518);
			queryInstance[(int)(248)] = ActivitySettings.TestLine(32535);
			queryInstance[(int)(249)] = ActivitySettings.TestLine(32548);
			queryInstance[(int)(250)] = ActivitySettings.TestLine(32561);
			queryInstance[(int)(251)] = ActivitySettings.TestLine(32566);
		}

		/// <summary>
		/// Builds parentUserData with the same default and the same per-code names as
		/// queryInstance.
		/// </summary>
		private void AddToolbar()
		{
			parentUserData = new string[256];
			for (int u = 0; u < parentUserData.Length; u++)
			{
				parentUserData[u] = ActivitySettings.TestLine(30907);
			}
			parentUserData[(int)(32)] = ActivitySettings.TestLine(30922);
			parentUserData[(int)(33)] = ActivitySettings.TestLine(30933);
			parentUserData[(int)(34)] = ActivitySettings.TestLine(30946);
			parentUserData[(int)(35)] = ActivitySettings.TestLine(30963);
			parentUserData[(int)(36)] = ActivitySettings.TestLine(30984);
			parentUserData[(int)(37)] = ActivitySettings.TestLine(30997);
			parentUserData[(int)(38)] = ActivitySettings.TestLine(31012);
			parentUserData[(int)(39)] = ActivitySettings.TestLine(31031);
			parentUserData[(int)(40)] = ActivitySettings.TestLine(31052);
			parentUserData[(int)(41)] = ActivitySettings.TestLine(31071);
			parentUserData[(int)(42)] = ActivitySettings.TestLine(31092);
			parentUserData[(int)(43)] = ActivitySettings.TestLine(31109);
			parentUserData[(int)(44)] = ActivitySettings.TestLine(31118);
			parentUserData[(int)(45)] = ActivitySettings.TestLine(31129);
			parentUserData[(int)(46)] = ActivitySettings.TestLine(31142);
			parentUserData[(int)(47)] = ActivitySettings.TestLine(31155);
			parentUserData[(int)(48)] = ActivitySettings.TestLine(31166);
			parentUserData[(int)(49)] = ActivitySettings.TestLine(31175);
			parentUserData[(int)(50)] = ActivitySettings.TestLine(31182);
			parentUserData[(int)(51)] = ActivitySettings.TestLine(31189);
			parentUserData[(int)(52)] = ActivitySettings.TestLine(31200);
			parentUserData[(int)(53)] = ActivitySettings.TestLine(31209);
			parentUserData[(int)(54)] = ActivitySettings.TestLine(31218);
			parentUserData[(int)(55)] = ActivitySettings.TestLine(31225);
			parentUserData[(int)(56)] = ActivitySettings.TestLine(31236);
			parentUserData[(int)(57)] = ActivitySettings.TestLine(31247);
			parentUserData[(int)(58)] = ActivitySettings.TestLine(31256);
			parentUserData[(int)(59)] = ActivitySettings.TestLine(31267);
			parentUserData[(int)(60)] = ActivitySettings.TestLine(31286);
			parentUserData[(int)(61)] = ActivitySettings.TestLine(31295);
			parentUserData[(int)(62)] = ActivitySettings.TestLine(31306);
			parentUserData[(int)(63)] = ActivitySettings.TestLine(31321);
			parentUserData[(int)(64)] = ActivitySettings.TestLine(31338);
			parentUserData[(int)(65)] = ActivitySettings.TestLine(31343);
			parentUserData[(int)(66)] = ActivitySettings.TestLine(31346);
			parentUserData[(int)(67)] = ActivitySettings.TestLine(31349);
			parentUserData[(int)(68)] = ActivitySettings.TestLine(31352);
			parentUserData[(int)(69)] = ActivitySettings.TestLine(31355);
			parentUserData[(int)(70)] = ActivitySettings.TestLine(31358);
			parentUserData[(int)(71)] = ActivitySettings.TestLine(31361);
			parentUserData[(int)(72)] = ActivitySettings.TestLine(166);
			parentUserData[(int)(73)] = ActivitySettings.TestLine(31364);
			parentUserData[(int)(74)] = ActivitySettings.TestLine(31367);
			parentUserData[(int)(75)] = ActivitySettings.TestLine(31370);
			parentUserData[(int)(76)] = ActivitySettings.TestLine(31373);
			parentUserData[(int)(77)] = ActivitySettings.TestLine(31376);
			parentUserData[(int)(78)] = ActivitySettings.TestLine(31379);
			parentUserData[(int)(79)] = ActivitySettings.TestLine(31382);
			parentUserData[(int)(80)] = ActivitySettings.TestLine(31385);
			parentUserData[(int)(81)] = ActivitySettings.TestLine(31388);
			parentUserData[(int)(82)] = ActivitySettings.TestLine(31391);
			parentUserData[(int)(83)] = ActivitySettings.TestLine(31394);
			parentUserData[(int)(84)] = ActivitySettings.TestLine(31397);
			parentUserData[(int)(85)] = ActivitySettings.TestLine(31400);
			parentUserData[(int)(86)] = ActivitySettings.TestLine(163);
			parentUserData[(int)(87)] = ActivitySettings.TestLine(31403);
			parentUserData[(int)(88)] = ActivitySettings.TestLine(31406);
			parentUserData[(int)(89)] = ActivitySettings.TestLine(31409);
			parentUserData[(int)(90)] = ActivitySettings.TestLine(31412);
			parentUserData[(int)(91)] = ActivitySettings.TestLine(31415);
			parentUserData[(int)(92)] = ActivitySettings.TestLine(31438);
			parentUserData[(int)(93)] = ActivitySettings.TestLine(31457);
			parentUserData[(int)(94)] = ActivitySettings.TestLine(31482);
			parentUserData[(int)(95)] = ActivitySettings.TestLine(31505);
			parentUserData[(int)(96)] = ActivitySettings.TestLine(31526);
			parentUserData[(int)(97)] = ActivitySettings.TestLine(31545);
			parentUserData[(int)(98)] = ActivitySettings.TestLine(31548);
			parentUserData[(int)(99)] = ActivitySettings.TestLine(31551);
			parentUserData[(int)(100)] = ActivitySettings.TestLine(31554);
			parentUserData[(int)(101)] = ActivitySettings.TestLine(31557);
			parentUserData[(int)(102)] = ActivitySettings.TestLine(31560);
			parentUserData[(int)(103)] = ActivitySettings.TestLine(31563);
			parentUserData[(int)(104)] = ActivitySettings.TestLine(31566);
			parentUserData[(int)(105)] = ActivitySettings.TestLine(31569);
			parentUserData[(int)(106)] = ActivitySettings.TestLine(31572);
			parentUserData[(int)(107)] = ActivitySettings.TestLine(31575);
			parentUserData[(int)(108)] = ActivitySettings.TestLine(31578);
			parentUserData[(int)(109)] = ActivitySettings.TestLine(31581);
			parentUserData[(int)(110)] = ActivitySettings.TestLine(31584);
			parentUserData[(int)(111)] = ActivitySettings.TestLine(31587);
			parentUserData[(int)(112)] = ActivitySettings.TestLine(31590);
			parentUserData[(int)(113)] = ActivitySettings.TestLine(31593);
			parentUserData[(int)(114)] = ActivitySettings.TestLine(31596);
			parentUserData[(int)(115)] = ActivitySettings.TestLine(31599);
			parentUserData[(int)(116)] = ActivitySettings.TestLine(31602);
			parentUserData[(int)(117)] = ActivitySettings.TestLine(31605);
			parentUserData[(int)(118)] = ActivitySettings.TestLine(31608);
			parentUserData[(int)(119)] = ActivitySettings.TestLine(31611);
			parentUserData[(int)(120)] = ActivitySettings.TestLine(31614);
			parentUserData[(int)(121)] = ActivitySettings.TestLine(31617);
			parentUserData[(int)(122)] = ActivitySettings.TestLine(31620);
			parentUserData[(int)(123)] = ActivitySettings.TestLine(31623);
			parentUserData[(int)(124)] = ActivitySettings.TestLine(31642);
			parentUserData[(int)(125)] = ActivitySettings.TestLine(31649);
			parentUserData[(int)(126)] = ActivitySettings.TestLine(31670);
			parentUserData[(int)(161)] = ActivitySettings.TestLine(31691);
			parentUserData[(int)(162)] = ActivitySettings.TestLine(31712);
			parentUserData[(int)(163)] = ActivitySettings.TestLine(31721);
			parentUserData[(int)(164)] = ActivitySettings.TestLine(31738);
			parentUserData[(int)(165)] = ActivitySettings.TestLine(31755);
			parentUserData[(int)(166)] = ActivitySettings.TestLine(31762);
			parentUserData[(int)(167)] = ActivitySettings.TestLine(31775);
			parentUserData[(int)(168)] = ActivitySettings.TestLine(44713);
			parentUserData[(int)(169)] = ActivitySettings.TestLine(31807);
			parentUserData[(int)(170)] = ActivitySettings.TestLine(31830);
			parentUserData[(int)(171)] = ActivitySettings.TestLine(31855);
			parentUserData[(int)(172)] = ActivitySettings.TestLine(31882);
			parentUserData[(int)(173)] = ActivitySettings.TestLine(31909);
			parentUserData[(int)(174)] = ActivitySettings.TestLine(31938);
			parentUserData[(int)(175)] = ActivitySettings.TestLine(31943);
			parentUserData[(int)(177)] = ActivitySettings.TestLine(31948);
			parentUserData[(int)(178)] = ActivitySettings.TestLine(31961);
			parentUserData[(int)(179)] = ActivitySettings.TestLine(31974);
			parentUserData[(int)(180)] = ActivitySettings.TestLine(31993);
			parentUserData[(int)(182)] = ActivitySettings.TestLine(32022);
			parentUserData[(int)(183)] = ActivitySettings.TestLine(32041);
			parentUserData[(int)(184)] = ActivitySettings.TestLine(32054);
			parentUserData[(int)(185)] = ActivitySettings.TestLine(32083);
			parentUserData[(int)(186)] = ActivitySettings.TestLine(32108);
			parentUserData[(int)(187)] = ActivitySettings.TestLine(32135);
			parentUserData[(int)(188)] = ActivitySettings.TestLine(32164);
			parentUserData[(int)(189)] = ActivitySettings.TestLine(32181);
			parentUserData[(int)(191)] = ActivitySettings.TestLine(32204);
			parentUserData[(int)(193)] = ActivitySettings.TestLine(32229);
			parentUserData[(int)(194)] = ActivitySettings.TestLine(32240);
			parentUserData[(int)(195)] = ActivitySettings.TestLine(32251);
			parentUserData[(int)(196)] = ActivitySettings.TestLine(32272);
			parentUserData[(int)(197)] = ActivitySettings.TestLine(32283);
			parentUserData[(int)(198)] = ActivitySettings.TestLine(32296);
			parentUserData[(int)(199)] = ActivitySettings.TestLine(32307);
			parentUserData[(int)(200)] = ActivitySettings.TestLine(32326);
			parentUserData[(int)(202)] = ActivitySettings.TestLine(32343);
			parentUserData[(int)(203)] = ActivitySettings.TestLine(32352);
			parentUserData[(int)(205)] = ActivitySettings.TestLine(32367);
			parentUserData[(int)(206)] = ActivitySettings.TestLine(32392);
			parentUserData[(int)(207)] = ActivitySettings.TestLine(32405);
			parentUserData[(int)(208)] = ActivitySettings.TestLine(32416);
			parentUserData[(int)(225)] = ActivitySettings.TestLine(32429);
			parentUserData[(int)(227)] = ActivitySettings.TestLine(32434);
			parentUserData[(int)(232)] = ActivitySettings.TestLine(32457);
			parentUserData[(int)(233)] = ActivitySettings.TestLine(32470);
			parentUserData[(int)(234)] = ActivitySettings.TestLine(32483);
			parentUserData[(int)(235)] = ActivitySettings.TestLine(32488);
			parentUserData[(int)(241)] = ActivitySettings.TestLine(32513);
			parentUserData[(int)(245)] = ActivitySettings.TestLine(32518);
			parentUserData[(int)(248)] = ActivitySettings.TestLine(32535);
			parentUserData[(int)(249)] = ActivitySettings.TestLine(32548);
			parentUserData[(int)(250)] = ActivitySettings.TestLine(32561);
			parentUserData[(int)(251)] = ActivitySettings.TestLine(32566);
		}

		/// <summary>
		/// Maps a code to itself unchanged.
		/// </summary>
		internal override int RebuildControl(int activeValues)
		{
			return activeValues;
		}

		/// <summary>
		/// Builds a glyph by handing the index and path to a new DeviceLayout bound to this font;
		/// the double argument is not used here.
		/// </summary>
		protected override GlyphDefinition DisconnectComponent(int activeValues, double urlDisposed, ExtensibleGraphicPath keywordsMap)
		{
			DeviceLayout parentDockId = new DeviceLayout(this);
			return parentDockId.OpenContext(activeValues, keywordsMap);
		}

		/// <summary>
		/// Linear search of reasonHeader for an exact string match, returning the first matching
		/// index. A name that is not found also returns 0, so callers cannot tell it from a match
		/// at index 0.
		/// </summary>
		internal override int GenerateSelection(string activeValues)
		{
			int urlDisposed = 0;
			for (int keywordsMap = 0; keywordsMap < reasonHeader.Length; keywordsMap++)
			{
				if (reasonHeader[keywordsMap] == activeValues)
				{
					urlDisposed = keywordsMap;
					break;
				}
			}
			return urlDisposed;
		}

		/// <summary>
		/// Looks up the name at a code in reasonHeader and returns its block from firstOutput. A
		/// code outside 0 to 255, a null name or a name without a block gives null.
		/// </summary>
		internal byte[] HideStub(int activeValues)
		{
			byte[] urlDisposed = null;
			if (activeValues >= 0 && activeValues < 256)
			{
				string keywordsMap = reasonHeader[activeValues];
				if (keywordsMap != null)
				{
					bool versionSet = firstOutput.TryGetValue(keywordsMap, out urlDisposed);
				}
			}
			return urlDisposed;
		}

		/// <summary>
		/// Same lookup as HideStub, but the name comes from parentUserData.
		/// </summary>
		internal byte[] TestConfig(int activeValues)
		{
			byte[] urlDisposed = null;
			if (activeValues >= 0 && activeValues < 256)
			{
				string keywordsMap = parentUserData[activeValues];
				if (keywordsMap != null)
				{
					bool versionSet = firstOutput.TryGetValue(keywordsMap, out urlDisposed);
				}
			}
			return urlDisposed;
		}

		/// <summary>
		/// Returns the block stored under that number in captionPosition, or null when none was
		/// stored.
		/// </summary>
		internal byte[] ViewOptions(int activeValues)
		{
			byte[] urlDisposed = null;
			bool versionSet = captionPosition.TryGetValue(activeValues, out urlDisposed);
			return urlDisposed;
		}

		/// <summary>
		/// Loads the font program from a stream.
		/// </summary>
		/// <param name="activeValues">The <see cref="T:System.IO.Stream" /> to load the font program from.</param>
		internal void EditCommand(Stream activeValues)
		{
			// The unencrypted leading part: at most 16384 bytes, ending just before the marker
			// byte found by ProcessPage.
			byte[] urlDisposed = new byte[16384];
			int versionSet = ProcessPage(activeValues, urlDisposed);

			// The rest of the stream, up to 256000 bytes, starting at the first byte that is not a
			// space, CR or LF.
			byte[] keywordsMap = new byte[256000];
			int valuesLength = DeleteClient(activeValues, keywordsMap);
			int valuesHeader = 0;
			// When the data starts with byte 128 followed by 1 or 2, the first six bytes are left
			// out of the decryption.
			if (keywordsMap[0] == (127 + 1) && (keywordsMap[1] == 1 || keywordsMap[1] == 2))
			{
				valuesHeader = 6;
			}
			// Decrypts with seed 55665 and drops the first four decrypted bytes; keywordsMap is
			// replaced by the shorter result, and valuesLength then counts only those bytes.
			keywordsMap = AllocateDatabase(keywordsMap, valuesHeader, valuesLength, 55665, 4);
			valuesLength = keywordsMap.Length;

			// The leading part is parsed on its own and does not depend on the decrypted body.
			ExtractOutline(urlDisposed, versionSet);

			// NavigateConfig must run first, because PublishBuilder and UnregisterResource decrypt
			// each block using the drop count it stores in currentWindow.
			NavigateConfig(keywordsMap, valuesLength);
			PublishBuilder(keywordsMap, valuesLength);
			UnregisterResource(keywordsMap, valuesLength);

			// The count of named blocks read by UnregisterResource.
			RemoveComponent = firstOutput.Count;
			if (generatorAvailable == null)
			{
				parentName = 1000;
			}
			else
			{
				// Rounds 1/M11 to the nearest whole number. With M11 = 0.001, 1/0.001 + 0.5 =
				// 1000.5, which the ushort cast truncates to 1000.
				parentName = (ushort)((1 / generatorAvailable.M11) + 0.5);
			}

			// Exactly one encoding record is published, and the same instance is also stored in
			// wrapperToken.
			timerID = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable otfEncodingRecord = new OtfEncodingRecordTable();
			otfEncodingRecord.PlatformID = 3;
			otfEncodingRecord.EncodingID = 1;
			otfEncodingRecord.Encoding = PdfFontEncoding.UnicodeEncoding;
			timerID[0] = otfEncodingRecord;
			wrapperToken = otfEncodingRecord;
		}

		/// <summary>
		/// Copies bytes into the buffer until the stream ends, the buffer is full, or a byte 'c'
		/// completes a match, together with the bytes before it, with the first five characters of
		/// the string from TestLine(44732). The return value is the index of that last byte, so the
		/// count excludes it even though the stream has already consumed it. Without a match it is
		/// the number of bytes read.
		/// </summary>
		private int ProcessPage(Stream activeValues, byte[] urlDisposed)
		{
			int eventIndex = 0;
			while (eventIndex < urlDisposed.Length)
			{
				int nextByte = activeValues.ReadByte();
				if (nextByte == -1)
				{
					break;
				}
				urlDisposed[eventIndex] = (byte)nextByte;

				// The backward comparison runs only when the current byte is 'c', so most bytes
				// skip it.
				if (urlDisposed[eventIndex] == ((byte)'c'))
				{
					string keywordsMap = ActivitySettings.TestLine(44732);
					int valuesLength = 4;
					int imageReadablePosition = eventIndex;
					bool versionSet = true;
					// Compares backwards: position eventIndex against character 4, eventIndex - 1
					// against character 3, and so on down to character 0.
					for (; imageReadablePosition >= 0 && valuesLength >= 0; imageReadablePosition--, valuesLength--)
					{
						if (urlDisposed[imageReadablePosition] != keywordsMap[valuesLength])
						{
							versionSet = false;
							break;
						}
					}
					// Near the start of the buffer the walk can stop before every character is
					// compared; a count still above zero means the marker was cut off and is not a
					// match.
					if (valuesLength > 0)
					{
						versionSet = false;
					}
					if (versionSet)
					{
						break;
					}
				}
				eventIndex++;
			}

			return eventIndex;
		}

		/// <summary>
		/// Skips spaces, LF and CR, steps back one byte so the first other byte is read again, and
		/// fills the buffer with what remains. The step back needs a seekable stream. The return
		/// value is the count actually read, which can be less than the buffer size.
		/// </summary>
		private int DeleteClient(Stream activeValues, byte[] urlDisposed)
		{
			int keywordsMap = activeValues.ReadByte();
			while (keywordsMap == 32 || keywordsMap == 10 || keywordsMap == 13)
			{
				int valuesLength = activeValues.ReadByte();
				keywordsMap = valuesLength;
			}

			activeValues.Position = activeValues.Position - 1;
			// Bytes left in the stream; Math.Min keeps the read within the buffer.
			int versionSet = (int)(activeValues.Length - activeValues.Position);

			return activeValues.Read(urlDisposed, 0, System.Math.Min(versionSet, urlDisposed.Length));
		}

		/// <summary>
		/// Decrypts keywordsMap bytes starting at urlDisposed with a running key seeded from
		/// versionSet, and drops the first valuesLength plain bytes. Each plain byte is the cipher
		/// byte XOR bits 8 to 15 of the key, and the key then becomes (cipher + key) × 52845 +
		/// 22719. A negative drop count copies the bytes unchanged instead.
		/// </summary>
		private byte[] AllocateDatabase(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			byte[] valuesHeader = null;
			// Clamps start and length so the loop never reads past the array; a start beyond the
			// array gives an empty result.
			urlDisposed = Math.Max(0, Math.Min(urlDisposed, activeValues.Length));
			keywordsMap = Math.Max(0, Math.Min(keywordsMap, activeValues.Length - urlDisposed));
			if (valuesLength >= 0)
			{
				// The result is the region minus the dropped bytes, never below 0. A 10-byte
				// region with drop count 4 yields 6 bytes, and a 3-byte region yields none.
				valuesHeader = new byte[Math.Max(0, keywordsMap - valuesLength)];
				// These locals are plain numbers and hide the dictionary fields that have the same
				// names.
				int captionPosition = 52845;
				int firstOutput = 22719;

				// The key is a long that is never masked. Only its low 16 bits affect the output
				// and the next key's low 16 bits, so its growth and wraparound do not change the
				// results.
				long timerId = versionSet;
				for (int restorationId = urlDisposed; restorationId < urlDisposed + keywordsMap; restorationId++)
				{
					// Dropped bytes still advance the key, so they cannot be skipped simply by
					// starting the loop later.
					if (restorationId - urlDisposed >= valuesLength)
					{
						valuesHeader[(restorationId - urlDisposed) - valuesLength] = ((byte)((ulong)activeValues[restorationId] ^ (ulong)(timerId >> 8)));
					}
					// The key advances from the cipher byte, not from the decrypted byte.
					timerId = ((activeValues[restorationId] + timerId) * captionPosition) + firstOutput;
				}
			}
			else
			{
				valuesHeader = new byte[keywordsMap];
				Buffer.BlockCopy(activeValues, urlDisposed, valuesHeader, 0, keywordsMap);
			}
			return valuesHeader;
		}

		/// <summary>
		/// Searches activeValues for versionSet and returns the index where the match starts, or -1
		/// when there is none. It compares from the end of the pattern backward and, on a mismatch,
		/// jumps ahead by a per-byte shift. The search runs over the full array length.
		/// </summary>
		private int FormatDockingPane(byte[] activeValues, int urlDisposed, int keywordsMap, string versionSet)
		{
			// Bytes that are not in the pattern shift by the whole pattern length.
			for (int valuesLength = 0; valuesLength < 256; valuesLength++)
			{
				this.valuesHeader[valuesLength] = versionSet.Length;
			}

			// A byte in the pattern shifts by its distance from the pattern's end, taken from its
			// last occurrence. For the pattern "abc", 'a' gets 2, 'b' gets 1 and 'c' gets 0.
			for (int valuesLength = 1; valuesLength <= versionSet.Length; valuesLength++)
			{
				this.valuesHeader[(int)versionSet[valuesLength - 1]] = versionSet.Length - valuesLength;
			}

			int valuesHeader = versionSet.Length;
			int restorationId = activeValues.Length;
			int timerId = valuesHeader;
			int captionPosition = valuesHeader;
			do
			{
				// On a match both positions move back one. Once the whole pattern has matched,
				// timerId is the start index of the match and captionPosition is 0, which ends the
				// loop.
				if (activeValues[timerId - 1] == versionSet[captionPosition - 1])
				{
					timerId--;
					captionPosition--;
				}
				else
				{
					// The shift is the larger of the table value and the number of characters
					// already matched plus one, so the window always moves at least one byte, even
					// when the table gives 0.
					if (valuesHeader - captionPosition + 1 > this.valuesHeader[activeValues[timerId - 1]])
					{
						timerId += valuesHeader - captionPosition + 1;
					}
					else
					{
						timerId += this.valuesHeader[activeValues[timerId - 1]];
					}
					captionPosition = valuesHeader;
				}
			} while (captionPosition >= 1 && timerId <= restorationId);

			// A window moved past the end of the array means no match.
			if (timerId >= restorationId)
			{
				return -1;
			}
			return timerId;
		}

		/// <summary>
		/// Reads one token: skips spaces, CR and LF, then copies bytes until the next such byte,
		/// the limit keywordsMap or a full versionSet. It returns the position just after the
		/// copied bytes and puts the token length in valuesLength, which is 0 at the limit. Tabs
		/// are not treated as separators.
		/// </summary>
		private int TogglePane(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, out int valuesLength)
		{
			int valuesHeader = 0;

			for (; urlDisposed < keywordsMap && (activeValues[urlDisposed] == 32 || activeValues[urlDisposed] == 13 || activeValues[urlDisposed] == 10); urlDisposed++)
			{
			}

			for (; urlDisposed < keywordsMap && valuesHeader < versionSet.Length && activeValues[urlDisposed] != 32 && activeValues[urlDisposed] != 13 && activeValues[urlDisposed] != 10; urlDisposed++)
			{
				versionSet[valuesHeader] = activeValues[urlDisposed];
				valuesHeader++;
			}

			valuesLength = valuesHeader;
			return urlDisposed;
		}

		/// <summary>
		/// Reads a token as TogglePane does and turns it into an integer by weighting each byte
		/// minus 48 by a power of ten from the right: "123" gives 3×1 + 2×10 + 1×100 = 123. The
		/// bytes are not checked to be digits, and an empty token gives 0.
		/// </summary>
		private int EnableImage(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, out int valuesLength)
		{
			int valuesHeader = 0;

			for (; urlDisposed < keywordsMap && (activeValues[urlDisposed] == 32 || activeValues[urlDisposed] == 13 || activeValues[urlDisposed] == 10); urlDisposed++)
			{
			}

			for (; urlDisposed < keywordsMap && valuesHeader < versionSet.Length && activeValues[urlDisposed] != 32 && activeValues[urlDisposed] != 13 && activeValues[urlDisposed] != 10; urlDisposed++)
			{
				versionSet[valuesHeader] = activeValues[urlDisposed];
				valuesHeader++;
			}

			valuesLength = 0;

			// Steps back to the last copied byte so the weights start at 1.
			valuesHeader--;

			int restorationId = 1;

			for (; valuesHeader >= 0; valuesHeader--)
			{
				valuesLength += (versionSet[valuesHeader] - 48) * restorationId;
				restorationId *= 10;
			}

			return urlDisposed;
		}

		/// <summary>
		/// Reads a bracketed list of numbers. An opening versionSet or '{' is consumed, and after
		/// '{' the closing character becomes '}'. Tokens are then parsed until one ends in the
		/// closing character: for "[1 0 0 1 0 0]" the last token "0]" is cut to "0" and six values
		/// are returned.
		/// </summary>
		private double[] PublishAddin(byte[] activeValues, int urlDisposed, int keywordsMap, char versionSet, char valuesLength)
		{
			List<double> valuesHeader = new List<double>();

			int restorationId = 0;
			double timerId = 0;
			bool captionPosition = false;

			for (; urlDisposed < keywordsMap && (activeValues[urlDisposed] == 32 || activeValues[urlDisposed] == 13 || activeValues[urlDisposed] == 10); urlDisposed++)
			{
			}

			if (urlDisposed < keywordsMap)
			{
				if (activeValues[urlDisposed] == versionSet || activeValues[urlDisposed] == '{')
				{
					valuesLength = activeValues[urlDisposed] == '{' ? '}' : valuesLength;
					urlDisposed++;
				}

				do
				{
					urlDisposed = TogglePane(activeValues, urlDisposed, keywordsMap, this.activeValues, out restorationId);

					// Also stops when the token reaches the limit, so a last token ending exactly
					// at keywordsMap is not added.
					if (restorationId == 0 || urlDisposed >= keywordsMap)
					{
						break;
					}

					// A closing character attached to a number is cut off and ends the list after
					// that value; a closing character on its own ends the list without adding a
					// value.
					if (this.activeValues[restorationId - 1] == valuesLength)
					{
						restorationId--;

						if (restorationId == 0)
						{
							break;
						}
						captionPosition = true;
					}

					// The invariant culture keeps '.' as the decimal separator on any device. A
					// token that does not parse is added as 0 because TryParse writes 0 on
					// failure.
					bool firstOutput = double.TryParse(System.Text.Encoding.UTF8.GetString(this.activeValues, 0, restorationId), NumberStyles.Float, CultureInfo.InvariantCulture, out timerId);

					valuesHeader.Add(timerId);
				} while (captionPosition == false);
			}

			return valuesHeader.ToArray();
		}

		/// <summary>
		/// True only when the lengths are equal and each of the first urlDisposed bytes equals the
		/// character at the same index, comparing each byte to one character.
		/// </summary>
		private bool AddSelection(byte[] activeValues, int urlDisposed, string keywordsMap)
		{
			if (urlDisposed != keywordsMap.Length)
			{
				return false;
			}
			for (int versionSet = 0; versionSet < urlDisposed; versionSet++)
			{
				if (activeValues[versionSet] != keywordsMap[versionSet])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Parses the unencrypted part: a six-number list becomes the matrix, a four-number list
		/// becomes the bounding box, and the token after a third key either sets childUrl or gives
		/// a count for per-code name overrides. Each key is searched for from the start, so their
		/// order in the data does not matter.
		/// </summary>
		private void ExtractOutline(byte[] activeValues, int urlDisposed)
		{
			int keywordsMap = 0;
			int versionSet = 0;
			int valuesLength = FormatDockingPane(activeValues, 0, urlDisposed, ActivitySettings.TestLine(44743));
			if (valuesLength != -1)
			{
				// The numbers start right after the key: the match start plus the key length.
				double[] valuesHeader = PublishAddin(activeValues, valuesLength + ActivitySettings.TestLine(44743).Length, urlDisposed, '[', ']');
				if (valuesHeader.Length >= 6)
				{
					generatorAvailable = new PdfMatrix(valuesHeader[0], valuesHeader[1], valuesHeader[2], valuesHeader[3], valuesHeader[4], valuesHeader[5]);
				}
			}

			valuesLength = FormatDockingPane(activeValues, 0, urlDisposed, ActivitySettings.TestLine(44766));
			if (valuesLength != -1)
			{
				double[] valuesHeader = PublishAddin(activeValues, valuesLength + ActivitySettings.TestLine(44766).Length, urlDisposed, '[', ']');
				if (valuesHeader.Length >= 4)
				{
					nameEnabled = new BoundingBox(valuesHeader[0], valuesHeader[1], valuesHeader[2], valuesHeader[3]);
				}
			}

			valuesLength = FormatDockingPane(activeValues, 0, urlDisposed, ActivitySettings.TestLine(44785));
			if (valuesLength != -1)
			{
				versionSet = TogglePane(activeValues, valuesLength + ActivitySettings.TestLine(44785).Length, urlDisposed, this.activeValues, out keywordsMap);

				int restorationId = -1;
				int timerId = 0;
				// A token equal to this string sets childUrl and skips all overrides.
				childUrl = AddSelection(this.activeValues, keywordsMap, ActivitySettings.TestLine(44804));
				if (childUrl == false)
				{
					int captionPosition = 0;
					// Otherwise the token is read as a count. If it does not parse, the count is 0
					// and no overrides are read.
					int.TryParse(System.Text.Encoding.UTF8.GetString(this.activeValues, 0, keywordsMap), NumberStyles.Float, CultureInfo.InvariantCulture, out captionPosition);

					if (captionPosition > 0)
					{
						// Walks tokens with a small state. The string from TestLine(44837) sets
						// state 1, an integer in state 1 becomes the code and sets state 2, and
						// the next token in state 2 becomes that code's name. State 1 keeps
						// waiting while tokens are not integers. The walk ends at the string from
						// TestLine(44844), at the limit, or on an empty token.
						do
						{
							versionSet = TogglePane(activeValues, versionSet, urlDisposed, this.activeValues, out keywordsMap);

							if (keywordsMap == 0 || versionSet >= urlDisposed)
							{
								break;
							}

							if (AddSelection(this.activeValues, keywordsMap, ActivitySettings.TestLine(44837)))
							{
								restorationId = 1;
							}
							else if (restorationId == 1)
							{
								if (int.TryParse(System.Text.Encoding.UTF8.GetString(this.activeValues, 0, keywordsMap), NumberStyles.Float, CultureInfo.InvariantCulture, out timerId))
								{
									restorationId = 2;
								}
							}
							else if (restorationId == 2)
							{
								string firstOutput = System.Text.Encoding.UTF8.GetString(this.activeValues, 0, keywordsMap);
								// Codes outside the tables are ignored. The token's first
								// character is dropped, and both tables get the same name so they
								// stay equal.
								if (timerId >= 0 && timerId < queryInstance.Length && timerId < parentUserData.Length && firstOutput.Length > 0)
								{
									queryInstance[timerId] = firstOutput.Substring(1);
									parentUserData[timerId] = firstOutput.Substring(1);
								}
								restorationId = -1;
							}
							else if (AddSelection(this.activeValues, keywordsMap, ActivitySettings.TestLine(44844)))
							{
								break;
							}
						} while (true);
					}
				}
			}
		}

		/// <summary>
		/// Reads the integer after a key into currentWindow; when the key is absent, the default 4
		/// stays. Reading starts six bytes after the match start, a fixed offset rather than the
		/// key length. A token that does not parse sets currentWindow to 0.
		/// </summary>
		private void NavigateConfig(byte[] activeValues, int urlDisposed)
		{
			int keywordsMap = FormatDockingPane(activeValues, 0, urlDisposed, ActivitySettings.TestLine(44861));
			if (keywordsMap == -1)
			{
				return;
			}

			keywordsMap += 6;

			int versionSet = 0;
			TogglePane(activeValues, keywordsMap, urlDisposed, this.activeValues, out versionSet);

			if (versionSet > 0)
			{
				bool valuesLength = int.TryParse(System.Text.Encoding.UTF8.GetString(this.activeValues, 0, versionSet), NumberStyles.Float, CultureInfo.InvariantCulture, out currentWindow);
			}
		}

		/// <summary>
		/// Finds a key, reads an entry count, skips tokens until one equals the string from
		/// TestLine(44837), then reads up to that many numbered entries with PublishActivator. If
		/// no such token appears, no entries are read.
		/// </summary>
		private void PublishBuilder(byte[] activeValues, int urlDisposed)
		{
			int keywordsMap = FormatDockingPane(activeValues, 0, urlDisposed, ActivitySettings.TestLine(44874));
			if (keywordsMap == -1)
			{
				return;
			}

			keywordsMap += 6;

			int valuesLength = 0;
			keywordsMap = EnableImage(activeValues, keywordsMap, urlDisposed, this.activeValues, out valuesLength);

			int versionSet = 0;
			bool valuesHeader = false;
			do
			{
				keywordsMap = TogglePane(activeValues, keywordsMap, urlDisposed, this.activeValues, out versionSet);

				if (versionSet == 0 || keywordsMap >= urlDisposed)
				{
					break;
				}

				valuesHeader = AddSelection(this.activeValues, versionSet, ActivitySettings.TestLine(44837));
			} while (!valuesHeader);

			if (valuesHeader)
			{
				// Backs up three bytes before the entry loop; PublishActivator expects each entry
				// to begin with that same token.
				keywordsMap -= 3;

				// Stops early once the position reaches the limit; an entry that fails its checks
				// still counts toward the total.
				for (int restorationId = 0; restorationId < valuesLength && keywordsMap < urlDisposed; restorationId++)
				{
					PublishActivator(activeValues, urlDisposed, ref keywordsMap);
				}
			}
		}

		/// <summary>
		/// Reads one numbered entry: the marker token, an index, a byte length, one more token,
		/// then exactly that many data bytes after a single separator byte. The data is decrypted
		/// with seed 4330, dropping currentWindow bytes, and stored under the index. The position
		/// then moves to the next CR or LF, so the following entry starts on a new line.
		/// </summary>
		private void PublishActivator(byte[] activeValues, int urlDisposed, ref int keywordsMap)
		{
			int versionSet = 0;
			keywordsMap = TogglePane(activeValues, keywordsMap, urlDisposed, this.activeValues, out versionSet);

			if (versionSet == 0 || keywordsMap >= urlDisposed)
			{
				return;
			}
			if (!AddSelection(this.activeValues, versionSet, ActivitySettings.TestLine(44837)))
			{
				return;
			}

			int valuesLength = 0;
			keywordsMap = EnableImage(activeValues, keywordsMap, urlDisposed, this.activeValues, out valuesLength);

			// A negative index ends the entry here, leaving the position just after the index.
			if (valuesLength >= 0)
			{
				int valuesHeader = 0;
				keywordsMap = EnableImage(activeValues, keywordsMap, urlDisposed, this.activeValues, out valuesHeader);
				// A length of zero stores nothing and leaves the position after the length.
				if (valuesHeader > 0)
				{
					keywordsMap = TogglePane(activeValues, keywordsMap, urlDisposed, this.activeValues, out versionSet);

					// Skips the one byte between the token and the data. The data is taken by
					// count rather than as a token, so separator bytes inside it are kept.
					keywordsMap = keywordsMap + 1;
					byte[] restorationId = AllocateDatabase(activeValues, keywordsMap, valuesHeader, 4330, currentWindow);

					captionPosition[valuesLength] = restorationId;

					// Moves past the data, clamped to the limit; the long sum cannot overflow.
					keywordsMap = (int)Math.Min((long)keywordsMap + valuesHeader, (long)urlDisposed);

					while (keywordsMap < urlDisposed && activeValues[keywordsMap] != 10 && activeValues[keywordsMap] != 13)
					{
						keywordsMap = keywordsMap + 1;
					}
				}
			}
		}

		/// <summary>
		/// Finds a key and reads an entry count starting twelve bytes after the match start. It
		/// then moves to the first '/' and reads up to that many named entries with EditBitmap.
		/// </summary>
		private void UnregisterResource(byte[] activeValues, int urlDisposed)
		{
			int keywordsMap = FormatDockingPane(activeValues, 0, urlDisposed, ActivitySettings.TestLine(44887));
			if (keywordsMap == -1)
			{
				return;
			}

			keywordsMap += 12;

			int valuesLength = 0;
			keywordsMap = EnableImage(activeValues, keywordsMap, urlDisposed, this.activeValues, out valuesLength);

			for (; keywordsMap < urlDisposed && activeValues[keywordsMap] != 47; keywordsMap++)
			{
			}

			for (int versionSet = 0; versionSet < valuesLength && keywordsMap < urlDisposed; versionSet++)
			{
				EditBitmap(activeValues, urlDisposed, ref keywordsMap);
			}
		}

		/// <summary>
		/// Reads one named entry starting at '/': the name (stored without its first character), a
		/// byte length, one token, a separator byte and the data. The data is decrypted as in
		/// PublishActivator and stored in firstOutput under the name. One trailing token and any
		/// whitespace are then skipped, so the next entry starts at its '/'. When the byte there is
		/// not '/', this and later calls return without moving, so the rest of the count reads
		/// nothing.
		/// </summary>
		private void EditBitmap(byte[] activeValues, int urlDisposed, ref int keywordsMap)
		{
			if (keywordsMap >= urlDisposed || keywordsMap >= activeValues.Length || activeValues[keywordsMap] != 47)
			{
				return;
			}

			int versionSet = 0;
			keywordsMap = TogglePane(activeValues, keywordsMap, urlDisposed, this.activeValues, out versionSet);
			string timerId = System.Text.Encoding.UTF8.GetString(this.activeValues, 0, versionSet);
			timerId = timerId.Substring(1);
			int valuesLength = 0;
			keywordsMap = EnableImage(activeValues, keywordsMap, urlDisposed, this.activeValues, out valuesLength);

			keywordsMap = TogglePane(activeValues, keywordsMap, urlDisposed, this.activeValues, out versionSet);

			keywordsMap = keywordsMap + 1;
			byte[] captionPosition = AllocateDatabase(activeValues, keywordsMap, valuesLength, 4330, currentWindow);

			firstOutput[timerId] = captionPosition;

			// A negative length does not move the position backward.
			keywordsMap = (int)Math.Min((long)keywordsMap + Math.Max(valuesLength, 0), (long)urlDisposed);

			keywordsMap = TogglePane(activeValues, keywordsMap, urlDisposed, this.activeValues, out versionSet);

			while (keywordsMap < urlDisposed && (activeValues[keywordsMap] == 32 || activeValues[keywordsMap] == 13 || activeValues[keywordsMap] == 10))
			{
				keywordsMap = keywordsMap + 1;
			}
		}
	}
}
