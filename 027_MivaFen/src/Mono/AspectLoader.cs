namespace MivaFen.Mono
{
	using System;
	using System.IO;

	/// <summary>
	/// Parses a binary font metrics file.
	/// </summary>
	internal class AspectLoader
	{
		#region Variables

		/// <summary>
		/// Font file name.
		/// </summary>
		protected string fileName;

		#endregion

		/// <summary>
		/// Initializes a new instance of the AspectLoader class.
		/// </summary>
		/// <param name="fileName">Font file name.</param>
		internal AspectLoader(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>
		/// Parses font metrics file stream.
		/// </summary>
		/// <param name="stream">Font metrics file stream.</param>
		/// <returns>Returns parsed data from font metrics file.</returns>
		internal PartitionStack OrderToolbar(Stream stream)
		{
			BookmarkCollection fontBuffer = new BookmarkCollection(stream);
			// The header holds the offsets of the extension, face name and widths. Each later read
			// seeks absolutely, so their order among themselves does not matter.
			ContextService header = ReadHeader(fontBuffer);

			SelectionType extension = ReadExtension(fontBuffer, header.nextColor);

			string name = ReadFaceName(fontBuffer, header.windowToken);
			if (name == "")
			{
				// An empty face name falls back to the file name between the last separator and
				// the last extension mark. If either mark is missing, the start or end of the
				// string is used.
				int startIndex = fileName.LastIndexOf(TeltanexType.OrderToolbar(69765));
				startIndex = startIndex == -1 ? 0 : startIndex + 1;
				int endIndex = fileName.LastIndexOf(TeltanexType.OrderToolbar(24159));
				endIndex = endIndex == -1 ? fileName.Length : endIndex;
				name = fileName.Substring(startIndex, endIndex - startIndex);
			}

			int[] widths = ReadWidths(fontBuffer, header.previousMessage, header.outputCache, header.firstVariable);

			PartitionStack result = new PartitionStack();
			result.BuildDrive = name;
			// The flag is set from the low bit of pathInitialized, or when the two header values
			// are equal.
			result.OrderDirectory = ((header.pathInitialized & 1) == 0) || (header.parentWindow == header.urlCache);
			result.IncreaseDockingPane = header.wrapperDisposed;
			result.ListDrive = extension.variableCache;
			result.FormatActivity = extension.reasonCount;
			// Each bound is a header or extension value with a fixed margin. For example,
			// reasonCount 700 gives -705.
			result.GenerateControl = new double[] { result.OrderDirectory ? -20 : -100, -(extension.reasonCount + 5), header.urlCache + 10, header.wrapperDisposed + 5 };
			// The stored value is scaled by a tenth, e.g. 123 becomes 12.3.
			result.DisconnectPackage = extension.parentAddress / 10f;
			result.BuildConnection = 80;
			result.RebuildView = extension.dataHeader;
			result.CopyTreeNode = header.outputCache;
			result.ChangeStore = header.firstVariable;

			double spaceWidth = 0;

			// Widths are copied to indices firstChar..lastChar, with widths[0] belonging to
			// firstChar. The space width stays 0 when 32 lies outside that range.
			for (int i = header.outputCache; i <= header.firstVariable; i++)
			{
				result.UncheckDeployment[i] = widths[i - header.outputCache];

				// Space ' '
				if (i == 32)
				{
					spaceWidth = widths[i - header.outputCache];
				}
			}

			result.DetachTreeNode = spaceWidth;

			return result;
		}

		/// <summary>
		/// Gets font metrics header data.
		/// </summary>
		/// <param name="buffer">Font buffer.</param>
		/// <returns>Returns collection of properties and their values in font metrics file.</returns>
		private ContextService ReadHeader(SolutionType buffer)
		{
			ContextService result = new ContextService();

			result.previousName = buffer.OpenToolbar();
			result.idInstance = buffer.GenerateRegistry();
			// The header fields must be read in file order, since every call advances the stream.
			// This block is a fixed 60 bytes.
			result.variableCache = buffer.UpdateCommand(60);
			result.dataHeader = buffer.OpenToolbar();
			result.pathToken = buffer.OpenToolbar();
			result.reasonCount = buffer.OpenToolbar();
			result.parentAddress = buffer.OpenToolbar();
			result.wrapperDisposed = buffer.OpenToolbar();
			result.childQuery = buffer.OpenToolbar();
			result.captionMap = buffer.OpenToolbar();
			result.handlerCollection = (byte)buffer.Uncheck();
			result.parentReason = (byte)buffer.Uncheck();
			result.timerLength = (byte)buffer.Uncheck();
			result.fontLength = buffer.OpenToolbar();
			result.lineInitialized = (byte)buffer.Uncheck();
			result.activeUrl = buffer.OpenToolbar();
			result.addressHeader = buffer.OpenToolbar();
			result.pathInitialized = (byte)buffer.Uncheck();
			result.parentWindow = buffer.OpenToolbar();
			result.urlCache = buffer.OpenToolbar();
			result.outputCache = (byte)buffer.Uncheck();
			result.firstVariable = (byte)buffer.Uncheck();
			result.urlToken = (byte)buffer.Uncheck();
			result.linePosition = (byte)buffer.Uncheck();
			result.lastWrapper = buffer.OpenToolbar();
			result.syncObjectCache = buffer.GenerateRegistry();
			result.reasonInstance = buffer.GenerateRegistry();
			result.colorMap = buffer.GenerateRegistry();
			result.reason = buffer.GenerateRegistry();
			result.timerSet = buffer.OpenToolbar();
			result.nextColor = buffer.GenerateRegistry();
			result.previousMessage = buffer.GenerateRegistry();
			result.nameToken = buffer.GenerateRegistry();
			result.propStoreDisposed = buffer.GenerateRegistry();
			result.addressDisposed = buffer.GenerateRegistry();
			result.windowToken = buffer.GenerateRegistry();

			return result;
		}

		/// <summary>
		/// Gets extended font metrics data.
		/// </summary>
		/// <param name="buffer">Font buffer.</param>
		/// <param name="position">Start position.</param>
		/// <returns>Returns collection of extended properties and their values in font metrics file.</returns>
		private SelectionType ReadExtension(SolutionType buffer, long position)
		{
			SelectionType extension = new SelectionType();
			long newPosition = buffer.CopyActivity.Seek(position, SeekOrigin.Begin);

			extension.previousName = buffer.OpenToolbar();
			extension.idInstance = buffer.UpdateCommand(12);
			extension.variableCache = buffer.OpenToolbar();
			extension.dataHeader = buffer.OpenToolbar();
			extension.pathToken = buffer.OpenToolbar();
			extension.reasonCount = buffer.OpenToolbar();
			extension.parentAddress = buffer.BatchBuildTemplate();
			extension.wrapperDisposed = buffer.BatchBuildTemplate();
			extension.childQuery = buffer.BatchBuildTemplate();
			extension.captionMap = buffer.BatchBuildTemplate();
			extension.handlerCollection = buffer.BatchBuildTemplate();
			extension.parentReason = buffer.BatchBuildTemplate();
			extension.timerLength = buffer.BatchBuildTemplate();

			return extension;
		}

		/// <summary>
		/// Gets font name from font metrics file.
		/// </summary>
		/// <param name="buffer">Font buffer.</param>
		/// <param name="position">Position of font name.</param>
		/// <returns>Returns font name.</returns>
		private string ReadFaceName(SolutionType buffer, long position)
		{
			buffer.CopyActivity.Seek(position, SeekOrigin.Begin);

			byte[] buffSrc = buffer.UpdateCommand(256);

			int dstCount = 0;
			// The name ends at the first zero byte, or after all 256 bytes if none occurs.
			for (; dstCount < 256; dstCount++)
			{
				if (buffSrc[dstCount] == 0)
				{
					break;
				}
			}

			return AssemblyManager.AllocateTextFile.CloneConfig(buffSrc, 0, dstCount);
		}

		/// <summary>
		/// Gets character widths from font metrics file.
		/// </summary>
		/// <param name="buffer">Font buffer.</param>
		/// <param name="position">Position of widths.</param>
		/// <param name="firstChar">First character code.</param>
		/// <param name="lastChar">Last character code.</param>
		/// <returns>Returns widths.</returns>
		private int[] ReadWidths(SolutionType buffer, long position, byte firstChar, byte lastChar)
		{
			// There is one width per character code, both ends inclusive. For example, 32..255
			// gives 224 entries.
			int[] result = new int[lastChar - firstChar + 1];
			long newPosition = buffer.CopyActivity.Seek(position, SeekOrigin.Begin);

			for (int i = 0; i < result.Length; i++)
			{
				result[i] = buffer.OpenToolbar();
			}

			return result;
		}
	}
}
