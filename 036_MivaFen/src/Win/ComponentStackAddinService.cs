/*
 * Builds a SymbolListAddinService from a binary font-metrics stream. EditPlugin wraps the stream
 * in a reader and reads a fixed header with QuoteMenu. It then uses three offsets from that header
 * to seek to a second record (DisconnectForm), a zero-terminated name (AddAddin) and a run of
 * widths (ConnectPane). Those three helpers seek absolutely, so their order among themselves does
 * not matter, but QuoteMenu must run first, at the stream's starting position.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
	internal class ComponentStackAddinService
	{
		/// <summary>
		/// Holds the path passed to the constructor; it is read only when the stream gives an empty
		/// name.
		/// </summary>
		protected string uriHeader;

		internal ComponentStackAddinService(string fontPath)
		{
			this.uriHeader = fontPath;
		}

		internal SymbolListAddinService EditPlugin(Stream stream)
		{
			DockingPaneConverterAddinService dockingPaneConverterAddinService = new DockingPaneConverterAddinService(stream);
			ActionTreeAddinService actionTreeAddinService = this.QuoteMenu(dockingPaneConverterAddinService);
			EmulatorManagerAddinService emulatorManagerAddinService = this.DisconnectForm(dockingPaneConverterAddinService, (long)actionTreeAddinService.containerMap);
			string fontName = this.AddAddin(dockingPaneConverterAddinService, (long)actionTreeAddinService.fontInstance);
			// An empty name is replaced by the part of the path after the last occurrence of the
			// first marker and before the last occurrence of the second. If neither marker is
			// found, start is 0 and end is the path length, so the whole path is used. A first
			// marker found at index 5 moves start to 6.
			if (fontName == "")
			{
				int start = this.uriHeader.LastIndexOf(VectorSiteAddinService.EditPlugin(128665));
				start = start == -1 ? 0 : start + 1;
				int end = this.uriHeader.LastIndexOf(VectorSiteAddinService.EditPlugin(120344));
				end = end == -1 ? this.uriHeader.Length : end;
				fontName = this.uriHeader.Substring(start, end - start);
			}
			int[] widths = this.ConnectPane(dockingPaneConverterAddinService, (long)actionTreeAddinService.categoryCollection, actionTreeAddinService.currentId, actionTreeAddinService.nextSession);
			// DeleteDisk is true when bit 0 of lastKeywords is on, or when pathInitialized equals
			// currentHandler.
			SymbolListAddinService pdfDataExportSettings = new SymbolListAddinService()
			{
				AllocateVector = fontName,
				DeleteDisk = ((actionTreeAddinService.lastKeywords & 1) == 1 || actionTreeAddinService.pathInitialized == actionTreeAddinService.currentHandler ? true : false),
				BatchBuildConnection = actionTreeAddinService.parentOutput,
				SaveStore = emulatorManagerAddinService.versionToken,
				RegisterLine = emulatorManagerAddinService.namesInstance
			};
			// Builds four values from header fields plus fixed margins. For example, namesInstance
			// 200, currentHandler 700 and parentOutput 750 give { -20 or -100, -205, 710, 755 },
			// where the first value depends on DeleteDisk.
			pdfDataExportSettings.DetachDockingPane = new double[] { (pdfDataExportSettings.DeleteDisk ? -20 : -100), (double)-(emulatorManagerAddinService.namesInstance + 5), (double)(actionTreeAddinService.currentHandler + 10), (double)(actionTreeAddinService.parentOutput + 5) };
			// currentName is divided by ten, so 120 becomes 12.
			pdfDataExportSettings.HideRegistry = emulatorManagerAddinService.currentName / 10f;
			pdfDataExportSettings.EditCommand = 80;
			pdfDataExportSettings.UnregisterEditor = (double)emulatorManagerAddinService.dataHeader;
			pdfDataExportSettings.ProcessQueue = actionTreeAddinService.currentId;
			pdfDataExportSettings.ClearBuilder = actionTreeAddinService.nextSession;
			double spaceWidth = 0;
			// Copies widths into OpenDrive, indexed by character code. With currentId 32 and
			// nextSession 126, widths[0] lands in OpenDrive[32] and widths[94] in OpenDrive[126].
			// The width at code 32 becomes SplitDeployment, which stays 0 when 32 is outside the
			// range.
			for (int i = actionTreeAddinService.currentId; i <= actionTreeAddinService.nextSession; i++)
			{
				pdfDataExportSettings.OpenDrive[i] = (double)widths[i - actionTreeAddinService.currentId];
				if (i == 32)
				{
					spaceWidth = (double)widths[i - actionTreeAddinService.currentId];
				}
			}
			pdfDataExportSettings.SplitDeployment = spaceWidth;
			return pdfDataExportSettings;
		}

		/// <summary>
		/// Reads the header field by field, in declaration order, from the reader's current
		/// position; reordering any line shifts every field read after it.
		/// </summary>
		private ActionTreeAddinService QuoteMenu(DirectorySetAddinService reader)
		{
			ActionTreeAddinService actionTreeAddinService = new ActionTreeAddinService();
			actionTreeAddinService.uriHeader = reader.AddAddin();
			actionTreeAddinService.keywordsCollection = reader.FormatConfig();
			actionTreeAddinService.versionToken = reader.ChangeIcon(60);
			actionTreeAddinService.dataHeader = reader.AddAddin();
			actionTreeAddinService.currentCaption = reader.AddAddin();
			actionTreeAddinService.namesInstance = reader.AddAddin();
			actionTreeAddinService.currentName = reader.AddAddin();
			actionTreeAddinService.parentOutput = reader.AddAddin();
			actionTreeAddinService.variableEnabled = reader.AddAddin();
			actionTreeAddinService.currentOutput = reader.AddAddin();
			actionTreeAddinService.propStoreInitialized = (byte)reader.QuoteMenu();
			actionTreeAddinService.activeManager = (byte)reader.QuoteMenu();
			actionTreeAddinService.parentCaption = (byte)reader.QuoteMenu();
			actionTreeAddinService.containerHandle = reader.AddAddin();
			actionTreeAddinService.handlerPosition = (byte)reader.QuoteMenu();
			actionTreeAddinService.activeCaption = reader.AddAddin();
			actionTreeAddinService.timerCount = reader.AddAddin();
			actionTreeAddinService.lastKeywords = (byte)reader.QuoteMenu();
			actionTreeAddinService.pathInitialized = reader.AddAddin();
			actionTreeAddinService.currentHandler = reader.AddAddin();
			actionTreeAddinService.currentId = (byte)reader.QuoteMenu();
			actionTreeAddinService.nextSession = (byte)reader.QuoteMenu();
			actionTreeAddinService.syncObjectAvailable = (byte)reader.QuoteMenu();
			actionTreeAddinService.nextValues = (byte)reader.QuoteMenu();
			actionTreeAddinService.handlerList = reader.AddAddin();
			actionTreeAddinService.idInitialized = reader.FormatConfig();
			actionTreeAddinService.captionCount = reader.FormatConfig();
			actionTreeAddinService.firstFilter = reader.FormatConfig();
			actionTreeAddinService.versionList = reader.FormatConfig();
			actionTreeAddinService.sessionSet = reader.AddAddin();
			actionTreeAddinService.containerMap = reader.FormatConfig();
			actionTreeAddinService.categoryCollection = reader.FormatConfig();
			actionTreeAddinService.nameLength = reader.FormatConfig();
			actionTreeAddinService.childId = reader.FormatConfig();
			actionTreeAddinService.childLock = reader.FormatConfig();
			actionTreeAddinService.fontInstance = reader.FormatConfig();
			return actionTreeAddinService;
		}

		private EmulatorManagerAddinService DisconnectForm(DirectorySetAddinService reader, long offset)
		{
			// Seeks absolutely to the offset taken from the header, so the reader's earlier
			// position does not matter.
			reader.EditNetwork.Seek(offset, SeekOrigin.Begin);
			return new EmulatorManagerAddinService()
			{
				uriHeader = reader.AddAddin(),
				keywordsCollection = reader.ChangeIcon(12),
				versionToken = reader.AddAddin(),
				dataHeader = reader.AddAddin(),
				currentCaption = reader.AddAddin(),
				namesInstance = reader.AddAddin(),
				currentName = reader.DisconnectForm(),
				parentOutput = reader.DisconnectForm(),
				variableEnabled = reader.DisconnectForm(),
				currentOutput = reader.DisconnectForm(),
				propStoreInitialized = reader.DisconnectForm(),
				activeManager = reader.DisconnectForm(),
				parentCaption = reader.DisconnectForm()
			};
		}

		/// <summary>
		/// Reads a fixed 256-byte block at the offset and keeps only the bytes before the first
		/// zero (all 256 if none is zero), then decodes them into a string.
		/// </summary>
		private string AddAddin(DirectorySetAddinService reader, long offset)
		{
			reader.EditNetwork.Seek(offset, SeekOrigin.Begin);
			byte[] buffer = reader.ChangeIcon(256);
			int length = 0;
			while (length < 256 && buffer[length] != 0)
			{
				length++;
			}
			string name = AddinEventArgsAddinService.UnregisterCondition.Unregister(buffer, 0, length);
			return name;
		}

		private int[] ConnectPane(DirectorySetAddinService reader, long offset, byte firstChar, byte lastChar)
		{
			// Makes one slot per code from firstChar to lastChar inclusive: 32 and 126 give 95
			// slots, and equal values give one.
			int[] widths = new int[lastChar - firstChar + 1];
			reader.EditNetwork.Seek(offset, SeekOrigin.Begin);
			for (int i = 0; i < widths.Length; i++)
			{
				widths[i] = reader.AddAddin();
			}
			return widths;
		}
	}
}
