/*
 * Parses the other metrics form into the same DirectoryHelper shape that BitmapInvoker produces.
 * It reads a fixed header from the start of the stream, then seeks to offsets held in that header
 * to read a second table, the face name and the width table. The remaining descriptor values are
 * derived from those numbers. All reads share one reader, so each seek sets where the next helper
 * starts.
 */
using System;
using System.Linq.Expressions;
using System.IO;
using MivaFen.Win;

namespace MivaFen.Win
{
	internal class DriveType
	{
		/// <summary>
		/// Used only to derive a face name when the stream holds none.
		/// </summary>
		protected String lastFont;
		internal DriveType(String lastFont)
		{
			this.lastFont = lastFont;
		}

		internal DirectoryHelper ConnectActivity(Stream lastFont)
		{
			BookmarkFactory reader = new BookmarkFactory(lastFont);
			RegistrySettings metrics = RegisterClient(reader);
			RegistryType offsets = OrderDockingPane(reader, (Int64)metrics.url);

			String faceName = SelectSolution(reader, (Int64)metrics.versionCache);
			if (faceName == "")
			{
				// The fallback name is the text after the last occurrence of one marker and before
				// the last occurrence of another. The start or end of the string is used when a
				// marker is missing.
				Int32 startIndex = this.lastFont.LastIndexOf(ActivatorEditor.ConnectActivity(72022));
				startIndex = (startIndex == -1 ? 0 : startIndex + 1);
				Int32 endIndex = this.lastFont.LastIndexOf(ActivatorEditor.ConnectActivity(25428));
				endIndex = (endIndex == -1 ? this.lastFont.Length : endIndex);
				faceName = this.lastFont.Substring(startIndex, (endIndex - startIndex));
			}

			Int32[] charWidths = DisconnectMemory(reader, (Int64)metrics.urlPosition, metrics.idID, metrics.syncObject);

			// Fixed pitch is assumed when bit 0 of fontInitialized is clear or when currentReason
			// equals lineHandle. It picks a bounding-box left edge of -20 instead of -100.
			bool fixedPitch = (metrics.fontInitialized & 0x01) == 0 || metrics.currentReason == metrics.lineHandle;
			// With wrapperMap 200, lineHandle 1000 and urlHandle 900, the box is {-20 or -100,
			// -205, 1010, 905}. SortSolution is rootUrl / 10, so 120 gives 12, and DeleteOptions
			// is always 80.
			DirectoryHelper metricsDictionary = new DirectoryHelper
			{
				FindSolution = faceName,
				AttachStream = fixedPitch,
				GenerateSelection = metrics.urlHandle, 
				DisconnectPartition = offsets.wrapperCount,
				SearchMenu = offsets.wrapperMap,
				ListComponent = new double[] { fixedPitch ? -20 : -100, -(offsets.wrapperMap + 5), metrics.lineHandle + 10, metrics.urlHandle + 5 },
				SortSolution = offsets.rootUrl / 10f,
				DeleteOptions = 80,
				LoadOptions = offsets.propStoreHeader,
				OrderTemplate = metrics.idID,
				FreeFile = metrics.syncObject
			};
			Double charWidth = 0;
			// Width i belongs to code idID + i, so with idID 32, code 65 reads index 33. Code 32's
			// width becomes the AllocateAssistant default, which stays 0 when 32 is outside the
			// range.
			for (int charCode = metrics.idID; charCode <= metrics.syncObject; charCode++)
			{
				metricsDictionary.CleanDialog[charCode] = charWidths[charCode - metrics.idID];
				if (charCode == 32) { charWidth = charWidths[charCode - metrics.idID]; }
			}
			metricsDictionary.AllocateAssistant = charWidth;
			return metricsDictionary;
		}

		/// <summary>
		/// Object initializers run in written order, so fields are read from the stream in exactly
		/// this sequence. Reordering, adding or removing a line shifts every later value.
		/// </summary>
		private RegistrySettings RegisterClient(PackageDictionary reader)
		{
            return new RegistrySettings
            {
                lastFont = reader.OrderDockingPane(),
                lastPath = reader.DisconnectMemory(),
                wrapperCount = reader.SelectDisk(60),
                propStoreHeader = reader.OrderDockingPane(),
                handlerHandle = reader.OrderDockingPane(),
                wrapperMap = reader.OrderDockingPane(),
                rootUrl = reader.OrderDockingPane(),
                urlHandle = reader.OrderDockingPane(),
                previousNode = reader.OrderDockingPane(),
                handlerInstance = reader.OrderDockingPane(),
                nameHandle = (Byte)reader.GenerateToolbar(),
                pathSet = (Byte)reader.GenerateToolbar(),
                lockEnabled = (Byte)reader.GenerateToolbar(),
                versionEnabled = reader.OrderDockingPane(),
                userDataCollection = (Byte)reader.GenerateToolbar(),
                lastManager = reader.OrderDockingPane(),
                sessionPosition = reader.OrderDockingPane(),
                fontInitialized = (Byte)reader.GenerateToolbar(),
                currentReason = reader.OrderDockingPane(),
                lineHandle = reader.OrderDockingPane(),
                idID = (Byte)reader.GenerateToolbar(),
                syncObject = (Byte)reader.GenerateToolbar(),
                parentId = (Byte)reader.GenerateToolbar(),
                queryToken = (Byte)reader.GenerateToolbar(),
                messageSet = reader.OrderDockingPane(),
                versionHandle = reader.DisconnectMemory(),
                cancelList = reader.DisconnectMemory(),
                nextNames = reader.DisconnectMemory(),
                userData = reader.DisconnectMemory(),
                outputAvailable = reader.OrderDockingPane(),
                url = reader.DisconnectMemory(),
                urlPosition = reader.DisconnectMemory(),
                namesCount = reader.DisconnectMemory(),
                childNames = reader.DisconnectMemory(),
                windowMap = reader.DisconnectMemory(),
                versionCache = reader.DisconnectMemory()
            };
		}
		/// <summary>
		/// Seeks to the header's offset first, so the reader's earlier position does not matter;
		/// fields again arrive in initializer order.
		/// </summary>
		private RegistryType OrderDockingPane(PackageDictionary reader, Int64 lastPath)
		{
			reader.FindTemplate.Seek(lastPath, SeekOrigin.Begin);
			return new RegistryType
			{
                lastFont = reader.OrderDockingPane(),
                lastPath = reader.SelectDisk(12),
                wrapperCount = reader.OrderDockingPane(),
                propStoreHeader = reader.OrderDockingPane(),
                handlerHandle = reader.OrderDockingPane(),
                wrapperMap = reader.OrderDockingPane(),
                rootUrl = reader.RegisterClient(),
                urlHandle = reader.RegisterClient(),
                previousNode = reader.RegisterClient(),
                handlerInstance = reader.RegisterClient(),
                nameHandle = reader.RegisterClient(),
                pathSet = reader.RegisterClient(),
                lockEnabled = reader.RegisterClient()
            };
		}

		private String SelectSolution(PackageDictionary reader, Int64 lastPath)
		{
			// Reads a fixed 256-byte block and converts the bytes before the first zero through
			// MemoryEditor.RemoveAssistant. With no zero byte, all 256 bytes are used.
			Int64 pos = reader.FindTemplate.Seek(lastPath, SeekOrigin.Begin);
			Byte[] tmpstr = reader.SelectDisk(256);
			Int32 index = 0;
			for (; index < 256; index++)
			{
				if (tmpstr[index] == 0) { break; }
			}

			return MemoryEditor.RemoveAssistant.EditDatabase(tmpstr, 0, index);
		}

		private Int32[] DisconnectMemory(PackageDictionary reader, Int64 lastPath, Byte wrapperCount, Byte propStoreHeader)
		{
			// One entry per code from wrapperCount to propStoreHeader inclusive; for example, 32
			// to 255 gives 224 widths read in sequence.
			Int32[] widths = new Int32[propStoreHeader - wrapperCount + 1];
			Int64 pos = reader.FindTemplate.Seek(lastPath, SeekOrigin.Begin);
			for (int i = 0; i < widths.Length; i++)
			{
				widths[i] = reader.OrderDockingPane();
			}
			return widths;
		}
	}
}
