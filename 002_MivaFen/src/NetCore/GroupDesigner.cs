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
			var reader = new LittleEndianStreamReader(stream);
			var header = ReadHeader(reader);
			var metrics = ReadExtendedMetrics(reader, (long)header.nodeSet);
			var name = ReadFaceName(reader, (long)header.lastWrapper);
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
			var widths = ReadWidths(reader, (long)header.valuesList, header.outputMap, header.propStoreCount);
			// Fixed pitch when the low bit of that header byte is clear or the two header widths are
			// equal.
			var unregisterNode = (header.syncObjectID & 1) == 0 || header.syncObjectCache == header.lastNode;
			var documentInformation = new DatabaseLayout()
			{
				EnableForm = name,
				UnregisterNode = unregisterNode,
				DisposeStore = header.nodeToken,
				IncreaseIcon = metrics.capHeight,
				SearchSolution = metrics.lowerCaseDescent,
				PublishPackage = new double[] { unregisterNode ? -20 : -100, -(metrics.lowerCaseDescent + 5), header.lastNode + 10, header.nodeToken + 5 },
				GenerateStore = metrics.slant / 10f,
				FreeOptions = 80,
				SplitPane = metrics.xHeight,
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
		private DeploymentStream ReadHeader(BinaryStreamReader reader)
		{
			return new DeploymentStream
			{
				syncObjectToken = reader.ReadUInt16(),
				optionsList = reader.ReadUInt32(),
				lockToken = reader.ReadBytes(60),
				timerSet = reader.ReadUInt16(),
				wrapperToken = reader.ReadUInt16(),
				windowToken = reader.ReadUInt16(),
				sessionCollection = reader.ReadUInt16(),
				nodeToken = reader.ReadUInt16(),
				previousColor = reader.ReadUInt16(),
				valuesInstance = reader.ReadUInt16(),
				childMessage = (byte)reader.ReadByte(),
				activeGenerator = (byte)reader.ReadByte(),
				filterCollection = (byte)reader.ReadByte(),
				currentPath = reader.ReadUInt16(),
				propStoreSet = (byte)reader.ReadByte(),
				parentSyncObject = reader.ReadUInt16(),
				reasonPosition = reader.ReadUInt16(),
				syncObjectID = (byte)reader.ReadByte(),
				syncObjectCache = reader.ReadUInt16(),
				lastNode = reader.ReadUInt16(),
				outputMap = (byte)reader.ReadByte(),
				propStoreCount = (byte)reader.ReadByte(),
				nodeList = (byte)reader.ReadByte(),
				currentNames = (byte)reader.ReadByte(),
				sessionAvailable = reader.ReadUInt16(),
				userData = reader.ReadUInt32(),
				wrapperCount = reader.ReadUInt32(),
				lineMap = reader.ReadUInt32(),
				previousUrl = reader.ReadUInt32(),
				handlerPosition = reader.ReadUInt16(),
				nodeSet = reader.ReadUInt32(),
				valuesList = reader.ReadUInt32(),
				sessionHandle = reader.ReadUInt32(),
				firstLog = reader.ReadUInt32(),
				childLog = reader.ReadUInt32(),
				lastWrapper = reader.ReadUInt32()
			};
		}
		private PfmExtendedMetrics ReadExtendedMetrics(BinaryStreamReader reader, long offset)
		{
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			return new PfmExtendedMetrics
			{
				size = reader.ReadUInt16(),
				scaleFields = reader.ReadBytes(12),
				capHeight = reader.ReadUInt16(),
				xHeight = reader.ReadUInt16(),
				lowerCaseAscent = reader.ReadUInt16(),
				lowerCaseDescent = reader.ReadUInt16(),
				slant = reader.ReadInt16(),
				superscript = reader.ReadInt16(),
				subscript = reader.ReadInt16(),
				superscriptSize = reader.ReadInt16(),
				subscriptSize = reader.ReadInt16(),
				underlineOffset = reader.ReadInt16(),
				underlineWidth = reader.ReadInt16()
			};
		}
		private string ReadFaceName(BinaryStreamReader reader, long offset)
		{
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			var stringData = reader.ReadBytes(256);
			int length = 0;
			// The name ends at the first zero byte, at most 256 bytes.
			for (; length < 256; length++)
			{
				if (stringData[length] == 0)
				{
					break;
				}
			}
			return WinAnsiEncoding.Instance.GetString(stringData, 0, length);
		}
		private int[] ReadWidths(BinaryStreamReader reader, long offset, byte firstChar, byte lastChar)
		{
			// lastChar below firstChar gives a negative length and throws.
			var widths = new int[lastChar - firstChar + 1];
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			for (int i = 0; i < widths.Length; i++)
			{
				widths[i] = reader.ReadUInt16();
			}
			return widths;
		}
	}
}
