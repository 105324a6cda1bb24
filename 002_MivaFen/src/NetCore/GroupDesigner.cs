namespace MivaFen.NetCore
{
	using System.IO;
	/// <summary>
	/// Reads printer font metric data: header, extended metrics, face name and width table.
	/// </summary>
	internal class GroupDesigner
	{
		protected string syncObjectToken;
		internal GroupDesigner(string fileName)
		{
			this.syncObjectToken = fileName;
		}
		internal DatabaseLayout OpenDomain(Stream stream)
		{
			var reader = new AssistantProvider(stream);
			var header = ReadHeader(reader);
			var metrics = ReadExtendedMetrics(reader, header.nodeSet);
			var name = ReadFaceName(reader, header.lastWrapper);
			// With no face name, the file name without folder and extension is used, e.g.
			// "C:\f\abc.pfm" gives "abc".
			if (name == "")
			{
				int startIndex = this.syncObjectToken.LastIndexOf(@"\");
				startIndex = startIndex == -1 ? 0 : startIndex + 1;
				int endIndex = this.syncObjectToken.LastIndexOf(".");
				endIndex = endIndex == -1 ? this.syncObjectToken.Length : endIndex;
				name = this.syncObjectToken.Substring(startIndex, endIndex - startIndex);
			}
			var widths = ReadWidths(reader, header.valuesList, header.outputMap, header.propStoreCount);
			// Fixed pitch when the low bit of that header byte is set or the two header widths are
			// equal.
			var unregisterNode = (header.syncObjectID & 1) == 1 || header.syncObjectCache == header.lastNode;
			var documentInformation = new DatabaseLayout()
			{
				EnableForm = name,
				UnregisterNode = unregisterNode,
				DisposeStore = header.nodeToken,
				IncreaseIcon = metrics.lockToken,
				SearchSolution = metrics.windowToken,
				PublishPackage = new double[] { unregisterNode ? -20 : -100, -(metrics.windowToken + 5), header.lastNode + 10, header.nodeToken + 5 },
				GenerateStore = metrics.sessionCollection / 10f,
				FreeOptions = 80,
				SplitPane = metrics.timerSet,
				ToggleTemplate = header.outputMap,
				ResolveTextFile = header.propStoreCount
			};
			var documentSize = 0d;
			// Widths cover only first to last char; the width of code 32 becomes the default
			// width, 0 when the range skips it.
			for (int i = header.outputMap; i <= header.propStoreCount; i++)
			{
				documentInformation.OpenResource[i] = widths[i - header.outputMap];
				if (i == 32)
				{
					documentSize = widths[i - header.outputMap];
				}
			}
			documentInformation.FindAssembly = documentSize;
			return documentInformation;
		}
		private DeploymentStream ReadHeader(IconLoader reader)
		{
			return new DeploymentStream
			{
				syncObjectToken = reader.SelectStore(),
				optionsList = reader.CloseNode(),
				lockToken = reader.ClearConnection(60),
				timerSet = reader.SelectStore(),
				wrapperToken = reader.SelectStore(),
				windowToken = reader.SelectStore(),
				sessionCollection = reader.SelectStore(),
				nodeToken = reader.SelectStore(),
				previousColor = reader.SelectStore(),
				valuesInstance = reader.SelectStore(),
				childMessage = (byte)reader.InsertPath(),
				activeGenerator = (byte)reader.InsertPath(),
				filterCollection = (byte)reader.InsertPath(),
				currentPath = reader.SelectStore(),
				propStoreSet = (byte)reader.InsertPath(),
				parentSyncObject = reader.SelectStore(),
				reasonPosition = reader.SelectStore(),
				syncObjectID = (byte)reader.InsertPath(),
				syncObjectCache = reader.SelectStore(),
				lastNode = reader.SelectStore(),
				outputMap = (byte)reader.InsertPath(),
				propStoreCount = (byte)reader.InsertPath(),
				nodeList = (byte)reader.InsertPath(),
				currentNames = (byte)reader.InsertPath(),
				sessionAvailable = reader.SelectStore(),
				userData = reader.CloseNode(),
				wrapperCount = reader.CloseNode(),
				lineMap = reader.CloseNode(),
				previousUrl = reader.CloseNode(),
				handlerPosition = reader.SelectStore(),
				nodeSet = reader.CloseNode(),
				valuesList = reader.CloseNode(),
				sessionHandle = reader.CloseNode(),
				firstLog = reader.CloseNode(),
				childLog = reader.CloseNode(),
				lastWrapper = reader.CloseNode()
			};
		}
		private PathScope ReadExtendedMetrics(IconLoader reader, long offset)
		{
			reader.ShowFile.Seek(offset, SeekOrigin.Begin);
			return new PathScope
			{
				syncObjectToken = reader.SelectStore(),
				optionsList = reader.ClearConnection(12),
				lockToken = reader.SelectStore(),
				timerSet = reader.SelectStore(),
				wrapperToken = reader.SelectStore(),
				windowToken = reader.SelectStore(),
				sessionCollection = reader.ListSelection(),
				nodeToken = reader.ListSelection(),
				previousColor = reader.ListSelection(),
				valuesInstance = reader.ListSelection(),
				childMessage = reader.ListSelection(),
				activeGenerator = reader.ListSelection(),
				filterCollection = reader.ListSelection()
			};
		}
		private string ReadFaceName(IconLoader reader, long offset)
		{
			reader.ShowFile.Seek(offset, SeekOrigin.Begin);
			var stringData = reader.ClearConnection(256);
			int length = 0;
			// The name ends at the first zero byte, at most 256 bytes.
			for (; length < 256; length++)
			{
				if (stringData[length] == 0)
				{
					break;
				}
			}
			return SymbolTable.BatchBuildMemory.ConnectTemplate(stringData, 0, length);
		}
		private int[] ReadWidths(IconLoader reader, long offset, byte firstChar, byte lastChar)
		{
			// lastChar below firstChar gives a negative length and throws.
			var widths = new int[lastChar - firstChar + 1];
			reader.ShowFile.Seek(offset, SeekOrigin.Begin);
			for (int i = 0; i < widths.Length; i++)
			{
				widths[i] = reader.SelectStore();
			}
			return widths;
		}
	}
}
