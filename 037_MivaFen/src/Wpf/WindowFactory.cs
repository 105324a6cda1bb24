/*
 * Parses a table whose five-ushort header holds offsets, relative to the table's start, to three
 * subtables, then builds index lists for each feature the caller enables. ViewDrive parses
 * ActionInfo and PartitionEventArgs first, because FormatForm scans the PartitionEventArgs entries
 * to fill the lists, and parses ConfigType last, passing the table itself. The RebuildPath family
 * later applies the ToggleGroup entries named in one list, in ascending order, feeding each result
 * into the next. The constructor creates every list, so a list is empty rather than null when its
 * feature is off.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
	internal class WindowFactory : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private ushort handlerHeader;

		private ushort timerID;

		private ushort uriMap;

		private ushort reasonHeader;

		private ushort messageToken;

		private ActionInfo firstVersion;

		private PartitionEventArgs outputInstance;

		private ConfigType variableInstance;

		/// <summary>
		/// Index lists into ConfigType.ToggleGroup, one per feature; FormatForm fills them sorted
		/// and deduplicated, and the mapping methods read them.
		/// </summary>
		private List<int> wrapperSet;

		private List<int> urlLength;

		private List<int> childOutput;

		private List<int> managerCache;

		private List<int> lastManager;

		private List<int> timerDisposed;

		private List<int> addressList;

		private List<int> currentReason;

		internal WindowFactory()
		{
			tag = 1196643650u;
			wrapperSet = new List<int>();
			urlLength = new List<int>();
			childOutput = new List<int>();
			managerCache = new List<int>();
			lastManager = new List<int>();
			timerDisposed = new List<int>();
			addressList = new List<int>();
			currentReason = new List<int>();
		}

		internal ushort GeneratePath
		{
			get
			{
				return handlerHeader;
			}
			set
			{
				handlerHeader = value;
			}
		}

		internal ushort GenerateBuilder
		{
			get
			{
				return timerID;
			}
			set
			{
				timerID = value;
			}
		}

		internal ushort SplitFile
		{
			get
			{
				return uriMap;
			}
			set
			{
				uriMap = value;
			}
		}

		internal ushort SearchMemory
		{
			get
			{
				return reasonHeader;
			}
			set
			{
				reasonHeader = value;
			}
		}

		internal ushort SelectView
		{
			get
			{
				return messageToken;
			}
			set
			{
				messageToken = value;
			}
		}

		internal ActionInfo DeleteIcon
		{
			get
			{
				return firstVersion;
			}
			set
			{
				firstVersion = value;
			}
		}

		internal PartitionEventArgs PublishFunction
		{
			get
			{
				return outputInstance;
			}
			set
			{
				outputInstance = value;
			}
		}

		internal ConfigType FindView
		{
			get
			{
				return variableInstance;
			}
			set
			{
				variableInstance = value;
			}
		}

		/// <summary>
		/// The stream must be at the table's first byte, since every offset is added to position.
		/// uriMap is the feature selection that picks which lists are filled; timerID is the
		/// declared length, and zero skips the bounds check.
		/// </summary>
		internal static WindowFactory ViewDrive(System.IO.Stream handlerHeader, uint timerID, MivaFen.Graphics.PdfTrueTypeFontFeatures uriMap)
		{
			long position = handlerHeader.Position;
			WindowFactory windowFactory = new WindowFactory();
			if (timerID > 0)
			{
				windowFactory.IsValid = position + timerID <= handlerHeader.Length;
			}
			windowFactory.handlerHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref windowFactory.isValid);
			windowFactory.timerID = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref windowFactory.isValid);
			windowFactory.uriMap = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref windowFactory.isValid);
			windowFactory.reasonHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref windowFactory.isValid);
			windowFactory.messageToken = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref windowFactory.isValid);
			// The third, fourth and fifth header values point to ActionInfo, PartitionEventArgs
			// and ConfigType; each seek is absolute from the table start, so the parse order here
			// does not depend on where the previous subtable ended.
			long offset = handlerHeader.Seek(position + windowFactory.uriMap, System.IO.SeekOrigin.Begin);
			windowFactory.firstVersion = ActionInfo.ViewDrive(handlerHeader, 0);
			long offset2 = handlerHeader.Seek(position + windowFactory.reasonHeader, System.IO.SeekOrigin.Begin);
			windowFactory.outputInstance = PartitionEventArgs.ViewDrive(handlerHeader, 0u, uriMap);
			// Each enabled flag collects the indices tagged with its NetworkHelper value into its
			// own list; disabled features leave the list empty, so the matching mapping method
			// returns its input unchanged.
			if (uriMap.EnableVerticalGlyphs)
			{
				windowFactory.FormatForm(windowFactory.wrapperSet, NetworkHelper.lockAvailable);
			}
			if (uriMap.EnableSmallCapsForUppercase)
			{
				windowFactory.FormatForm(windowFactory.urlLength, NetworkHelper.cancelAvailable);
			}
			if (uriMap.EnableSmallCapsForLowercase)
			{
				windowFactory.FormatForm(windowFactory.childOutput, NetworkHelper.childSession);
			}
			if (uriMap.EnableOldStyleFigures)
			{
				windowFactory.FormatForm(windowFactory.managerCache, NetworkHelper.previousNames);
			}
			if (uriMap.EnableStandardLigatures)
			{
				windowFactory.FormatForm(windowFactory.addressList, NetworkHelper.lockDisposed);
			}
			long offset3 = handlerHeader.Seek(position + windowFactory.messageToken, System.IO.SeekOrigin.Begin);
			// Parsed only after the lists are filled, and given this table; ToggleGroup is set
			// only from this point on.
			windowFactory.variableInstance = ConfigType.ViewDrive(handlerHeader, 0, windowFactory, null);
			return windowFactory;
		}

		/// <summary>
		/// Appends every PartitionEventArgs entry whose FindAction equals timerID, in array order
		/// and without deduplication; entries already in the list stay.
		/// </summary>
		internal void RegisterAssembly(List<AssistantProvider> handlerHeader, NetworkHelper timerID)
		{
			int num = 0;
			while (num < outputInstance.ReplaceTemplate.Length)
			{
				if (outputInstance.ReplaceTemplate[num].FindAction == timerID)
				{
					handlerHeader.Add(outputInstance.ReplaceTemplate[num]);
				}
				num++;
			}
		}

		/// <summary>
		/// Example: two matching entries with groups [3, 1] and [1, 5] add 1, 3 and 5 once each,
		/// then sort. The HashSet removes duplicates only within one call, and AddRange appends to
		/// what the list already holds, so a second call on the same list would repeat indices;
		/// ViewDrive calls it at most once per list.
		/// </summary>
		internal void FormatForm(List<int> handlerHeader, NetworkHelper timerID)
		{
			HashSet<int> hashSet = new HashSet<int>();
			for (int i = 0; i < outputInstance.ReplaceTemplate.Length; i++)
			{
				if (outputInstance.ReplaceTemplate[i].FindAction != timerID)
				{
					continue;
				}
				for (int j = 0; j < outputInstance.ReplaceTemplate[i].BatchBuildControl.BatchBuildGroup.Length; j++)
				{
					hashSet.Add(outputInstance.ReplaceTemplate[i].BatchBuildControl.BatchBuildGroup[j]);
				}
			}
			handlerHeader.AddRange(hashSet);
			handlerHeader.Sort();
		}

		/// <summary>
		/// Passes the value through each ToggleGroup entry listed in wrapperSet: with indices [1,
		/// 4], the result is entry 4's SortVector applied to entry 1's SortVector of the input.
		/// Indices outside ToggleGroup are skipped, and an empty list returns the input.
		/// </summary>
		internal int RebuildPath(int handlerHeader)
		{
			int num = handlerHeader;
			for (int i = 0; i < wrapperSet.Count; i++)
			{
				int num2 = wrapperSet[i];
				if (num2 >= 0 && num2 < variableInstance.ToggleGroup.Length)
				{
					num = ((object)variableInstance.ToggleGroup[num2] as ActionConverter).SortVector(num);
				}
			}
			return num;
		}

		internal int Build(int handlerHeader)
		{
			int num = handlerHeader;
			for (int i = 0; i < urlLength.Count; i++)
			{
				int num2 = urlLength[i];
				if (num2 >= 0 && num2 < variableInstance.ToggleGroup.Length)
				{
					num = ((object)variableInstance.ToggleGroup[num2] as ActionConverter).SortVector(num);
				}
			}
			return num;
		}

		internal int EditStore(int handlerHeader)
		{
			int num = handlerHeader;
			for (int i = 0; i < childOutput.Count; i++)
			{
				int num2 = childOutput[i];
				if (num2 >= 0 && num2 < variableInstance.ToggleGroup.Length)
				{
					num = ((object)variableInstance.ToggleGroup[num2] as ActionConverter).SortVector(num);
				}
			}
			return num;
		}

		internal int AllocateToolbar(int handlerHeader)
		{
			int num = handlerHeader;
			for (int i = 0; i < managerCache.Count; i++)
			{
				int num2 = managerCache[i];
				if (num2 >= 0 && num2 < variableInstance.ToggleGroup.Length)
				{
					num = ((object)variableInstance.ToggleGroup[num2] as ActionConverter).SortVector(num);
				}
			}
			return num;
		}

		internal int BatchBuildStub(int handlerHeader)
		{
			int num = handlerHeader;
			for (int i = 0; i < lastManager.Count; i++)
			{
				int num2 = lastManager[i];
				if (num2 >= 0 && num2 < variableInstance.ToggleGroup.Length)
				{
					num = ((object)variableInstance.ToggleGroup[num2] as ActionConverter).SortVector(num);
				}
			}
			return num;
		}

		internal int NavigateSolution(int handlerHeader)
		{
			int num = handlerHeader;
			for (int i = 0; i < timerDisposed.Count; i++)
			{
				int num2 = timerDisposed[i];
				if (num2 >= 0 && num2 < variableInstance.ToggleGroup.Length)
				{
					num = ((object)variableInstance.ToggleGroup[num2] as ActionConverter).SortVector(num);
				}
			}
			return num;
		}

		/// <summary>
		/// Array version of the same chaining: each listed entry's CheckCondition receives the
		/// previous result, and the last array returned is the result; with no valid indices, the
		/// input array itself comes back.
		/// </summary>
		internal ushort[] DeployTreeNode(ushort[] handlerHeader)
		{
			ushort[] result = handlerHeader;
			for (int i = 0; i < addressList.Count; i++)
			{
				int num = addressList[i];
				if (num >= 0 && num < variableInstance.ToggleGroup.Length)
				{
					result = ((object)variableInstance.ToggleGroup[num] as ActionConverter).CheckCondition(result);
				}
			}
			return result;
		}

		internal ushort[] CheckStream(ushort[] handlerHeader)
		{
			ushort[] result = handlerHeader;
			for (int i = 0; i < currentReason.Count; i++)
			{
				int num = currentReason[i];
				if (num >= 0 && num < variableInstance.ToggleGroup.Length)
				{
					result = ((object)variableInstance.ToggleGroup[num] as ActionConverter).CheckCondition(result);
				}
			}
			return result;
		}
	}
}
