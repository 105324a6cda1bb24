using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents the 'cmap' CmapSubTable containing character code to glyph index mapping info.
	/// </summary>
	internal class NodeManager : GroupScope
	{
		private ushort firstContainer;
		private ushort activeAddress;
		private ushort sessionMap;
		private ushort colorAvailable;
		private ushort lastData;
		private RegistryConverter parentData;
		private MenuCollection fontPosition;
		private StubTree handlerLength;
		private List<Int32> childKeywords;
		private List<Int32> nextColor;
		private List<Int32> firstManager;
		private List<Int32> logSet;
		private List<Int32> urlPosition;
		private List<Int32> query;
		private List<Int32> windowCount;
		private List<Int32> valuesLength;

		/// <summary>
		/// Creates a new instance of the NodeManager class.
		/// </summary>
		internal NodeManager()
		{
			this.currentVersion = PaneScopeAspectDesigner.HideSolution(1626205);

			this.childKeywords = new List<Int32>();
			this.nextColor = new List<Int32>();
			this.firstManager = new List<Int32>();
			this.logSet = new List<Int32>();
			this.urlPosition = new List<Int32>();
			this.query = new List<Int32>();
			this.windowCount = new List<Int32>();
			this.valuesLength = new List<Int32>();
		}

		/// <summary>
		/// Gets the format selector.
		/// </summary>
		internal ushort OpenAssistant { get { return firstContainer; } set { firstContainer = value; } }

		/// <summary>
		/// Gets the platform ID.
		/// </summary>
		internal ushort SelectConfig { get { return activeAddress; } set { activeAddress = value; } }

		/// <summary>
		/// Gets the platform encoding ID.
		/// </summary>
		internal ushort UpdateToolbar { get { return sessionMap; } set { sessionMap = value; } }

		/// <summary>
		/// Gets the offset of the cmap CmapSubTable.
		/// </summary>
		internal ushort SortMenuItem { get { return colorAvailable; } set { colorAvailable = value; } }

		/// <summary>
		/// Gets the language-dependent code of the CmapSubTable, reserved always for 0. \n
		/// Required in the Macintosh platform specific encodings.
		/// </summary>
		internal ushort DeployStub { get { return lastData; } set { lastData = value; } }

		internal RegistryConverter PrintDisk { get { return parentData; } set { parentData = value; } }

		/// <summary>
		/// Gets an enumeration of the cmap CmapSubTable records.
		/// </summary>
		internal MenuCollection SplitAspect { get { return fontPosition; } set { fontPosition = value; } }

		internal StubTree AttachAddin { get { return handlerLength; } set { handlerLength = value; } }

		/// <summary>
		/// Reads an instance of the CmapSubTable class from the specified data stream.
		/// </summary>
		/// <param name="firstContainer">The data stream to read the CmapSubTable from.</param>
		/// <param name="activeAddress">The length of data reserved for the CmapSubTable table.</param>
		/// <param name="userDataDisposed">A boundary settings object that specifies mandatory subtables.</param>
		/// <returns>An instance of the CmapSubTable class.</returns>
		internal static NodeManager DisconnectTeltanex(Stream firstContainer, UInt32 activeAddress, MenuItemSettings userDataDisposed)
		{
			long startOffset = firstContainer.Position;
			NodeManager cmapSubTable = new NodeManager();
#if TRACE
			if (activeAddress > 16)
			{
				cmapSubTable.SelectConnection = (startOffset + activeAddress > firstContainer.Length);
			}
#endif
			cmapSubTable.firstContainer = GroupScope.FindDialog(firstContainer, ref cmapSubTable.lastFont);
			cmapSubTable.activeAddress = GroupScope.FindDialog(firstContainer, ref cmapSubTable.lastFont);
			cmapSubTable.sessionMap = GroupScope.FindDialog(firstContainer, ref cmapSubTable.lastFont);
			cmapSubTable.colorAvailable = GroupScope.FindDialog(firstContainer, ref cmapSubTable.lastFont);
			cmapSubTable.lastData = GroupScope.FindDialog(firstContainer, ref cmapSubTable.lastFont);

			firstContainer.Seek(startOffset + cmapSubTable.sessionMap, SeekOrigin.Begin);
			cmapSubTable.parentData = RegistryConverter.DisconnectTeltanex(firstContainer, 8);
			firstContainer.Seek(startOffset + cmapSubTable.colorAvailable, SeekOrigin.Begin);
			cmapSubTable.fontPosition = MenuCollection.DisconnectTeltanex(firstContainer, 16, userDataDisposed);

			if (userDataDisposed.ToggleResource)
			{
				cmapSubTable.DisconnectCommand(cmapSubTable.childKeywords, QueueService.Mac);
			}
			if (userDataDisposed.ReplaceConnection)
			{
				cmapSubTable.DisconnectCommand(cmapSubTable.nextColor, QueueService.Unknown);
			}
			if (userDataDisposed.DetachControl)
			{
				cmapSubTable.DisconnectCommand(cmapSubTable.firstManager, QueueService.Win);
			}
			if (userDataDisposed.FormatPackage)
			{
				cmapSubTable.DisconnectCommand(cmapSubTable.logSet, QueueService.Custom);
			}
			if (userDataDisposed.CleanEditor)
			{
				cmapSubTable.DisconnectCommand(cmapSubTable.windowCount, QueueService.Reserved);
			}

			firstContainer.Seek(startOffset + cmapSubTable.lastData, SeekOrigin.Begin);
			cmapSubTable.handlerLength = StubTree.DisconnectTeltanex(firstContainer, PaneScopeAspectDesigner.HideSolution(1626049), cmapSubTable, null);

			return cmapSubTable;
		}
		/// <summary>
		/// Filters cmap CmapSubTable records by the specified platform identifier.
		/// </summary>
		/// <param name="firstContainer">The resulting collection of filtered CmapSubTable records.</param>
		/// <param name="activeAddress">The platform identifier to filter by.</param>
		internal void AddMenu(List<DirectorySite> firstContainer, QueueService activeAddress)
		{
			for (var i = 0; i < this.fontPosition.LoadAction.Length; i += 1)
			{
				if (this.fontPosition.LoadAction[i].ReplaceView == activeAddress)
				{
					firstContainer.Add(this.fontPosition.LoadAction[i]);
				}
			}
		}

		internal void DisconnectCommand(List<Int32> firstContainer, QueueService activeAddress)
		{
			HashSet<Int32> hash = new HashSet<Int32>();
			for (var i = 0; i < this.fontPosition.LoadAction.Length; i += 1)
			{
				if (this.fontPosition.LoadAction[i].ReplaceView == activeAddress)
				{
					for (var j = 0; j < this.fontPosition.LoadAction[i].NavigatePlugin.InsertIcon.Length; j += 1)
					{
						hash.Add(this.fontPosition.LoadAction[i].NavigatePlugin.InsertIcon[j]);
					}
				}
			}
			firstContainer.AddRange(hash);
			firstContainer.Sort();
		}

		internal Int32 GenerateQueue(Int32 firstContainer)
		{
			Int32 result = firstContainer;
			for (var i = 0; i < this.childKeywords.Count; i += 1)
			{
				if (((Int32)(this.childKeywords[i])) >= 0 && ((Int32)(this.childKeywords[i])) < this.handlerLength.ChangeTemplate.Length)
				{
					DriveCollection table = (this.handlerLength.ChangeTemplate[((Int32)(this.childKeywords[i]))] as DriveCollection);
					result = table.SelectCommand(result);
				}
			}
			return result;
		}
		internal Int32 BatchBuildToolbox(Int32 firstContainer)
		{
			Int32 result = firstContainer;
			for (var i = 0; i < this.nextColor.Count; i += 1)
			{
				if (((Int32)(this.nextColor[i])) >= 0 && ((Int32)(this.nextColor[i])) < this.handlerLength.ChangeTemplate.Length)
				{
					DriveCollection table = (this.handlerLength.ChangeTemplate[((Int32)(this.nextColor[i]))] as DriveCollection);
					result = table.SelectCommand(result);
				}
			}
			return result;
		}
		internal Int32 AllocateDockingPane(Int32 firstContainer)
		{
			Int32 result = firstContainer;
			for (var i = 0; i < this.firstManager.Count; i += 1)
			{
				if (((Int32)(this.firstManager[i])) >= 0 && ((Int32)(this.firstManager[i])) < this.handlerLength.ChangeTemplate.Length)
				{
					DriveCollection table = (this.handlerLength.ChangeTemplate[((Int32)(this.firstManager[i]))] as DriveCollection);
					result = table.SelectCommand(result);
				}
			}
			return result;
		}
		internal Int32 FormatSymbol(Int32 firstContainer)
		{
			Int32 result = firstContainer;
			for (var i = 0; i < this.logSet.Count; i += 1)
			{
				if (((Int32)(this.logSet[i])) >= 0 && ((Int32)(this.logSet[i])) < this.handlerLength.ChangeTemplate.Length)
				{
					DriveCollection table = (this.handlerLength.ChangeTemplate[((Int32)(this.logSet[i]))] as DriveCollection);
					result = table.SelectCommand(result);
				}
			}
			return result;
		}
		internal Int32 EditDomain(Int32 firstContainer)
		{
			Int32 result = firstContainer;
			for (var i = 0; i < this.urlPosition.Count; i += 1)
			{
				if (((Int32)(this.urlPosition[i])) >= 0 && ((Int32)(this.urlPosition[i])) < this.handlerLength.ChangeTemplate.Length)
				{
					DriveCollection table = (this.handlerLength.ChangeTemplate[((Int32)(this.urlPosition[i]))] as DriveCollection);
					result = table.SelectCommand(result);
				}
			}
			return result;
		}
		internal Int32 SearchContext(Int32 firstContainer)
		{
			Int32 result = firstContainer;
			for (var i = 0; i < this.query.Count; i += 1)
			{
				if (((Int32)(this.query[i])) >= 0 && ((Int32)(this.query[i])) < this.handlerLength.ChangeTemplate.Length)
				{
					DriveCollection table = (this.handlerLength.ChangeTemplate[((Int32)(this.query[i]))] as DriveCollection);
					result = table.SelectCommand(result);
				}
			}
			return result;
		}
		internal UInt16[] ConnectBitmap(UInt16[] firstContainer)
		{
			UInt16[] result = firstContainer;
			for (var i = 0; i < this.windowCount.Count; i += 1)
			{
				if (((Int32)(this.windowCount[i])) >= 0 && ((Int32)(this.windowCount[i])) < this.handlerLength.ChangeTemplate.Length)
				{
					DriveCollection table = (this.handlerLength.ChangeTemplate[((Int32)(this.windowCount[i]))] as DriveCollection);
					result = table.CloneDeployment(result);
				}
			}
			return result;
		}
		internal UInt16[] CleanStream(UInt16[] firstContainer)
		{
			UInt16[] result = firstContainer;
			for (var i = 0; i < this.valuesLength.Count; i += 1)
			{
				if (((Int32)(this.valuesLength[i])) >= 0 && ((Int32)(this.valuesLength[i])) < this.handlerLength.ChangeTemplate.Length)
				{
					DriveCollection table = (this.handlerLength.ChangeTemplate[((Int32)(this.valuesLength[i]))] as DriveCollection);
					result = table.CloneDeployment(result);
				}
			}
			return result;
		}
	}
}
