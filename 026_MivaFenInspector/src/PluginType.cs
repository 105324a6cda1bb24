/*
 * Manages one rectangular region of a larger surface. Its on-screen position is the owning
 * versionToken's offset plus local offsets (valuesPosition, nameSet), and its size is outputLength
 * by colorMap. It keeps one DatabaseType dictionary per index in the inherited lastColor array.
 * CheckTeltanex sizes and places the region. EditStub splits the region into a grid, keeps the
 * cells that SaveActivator accepts, and merges them into lastColor. SortDisk and ReplaceTemplate
 * draw those cells' images, and RebuildNetwork runs the full clear-and-rebuild sequence. TestQueue
 * picks the concrete subtype from the container's ExitConnection value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MivaFen.Inspector
{
	internal class PluginType : TemplateConverter
	{
		/// <summary>
		/// Written from a looked-up value in the constructor, in DisposeMenuItem and in
		/// RebuildNetwork.
		/// </summary>
		private bool lastTimer;

		protected BookmarkStack versionToken;
		
		protected WindowService reasonInstance;
		
		/// <summary>
		/// Set once in the constructor as the quotient of FreeCommand's SplitBookmark and Join, and
		/// exposed read-only through FreeDisk.
		/// </summary>
		private double userDataCount;
		
		/// <summary>
		/// Width at the last resize. EnableDisk divides the current width by it to get the
		/// horizontal scale.
		/// </summary>
		private int reasonHeader;
		
		/// <summary>
		/// Height at the last resize. It is the divisor for the vertical scale in EnableDisk.
		/// </summary>
		private int childId;
		
		/// <summary>
		/// Horizontal scale factor. Only the scaled branch of ReplaceTemplate uses it.
		/// </summary>
		private double variableInstance;
		
		/// <summary>
		/// Vertical scale factor, the counterpart of variableInstance.
		/// </summary>
		private double log;
		
		private bool rootUserData;
		
		private bool timerID;
		
		private object lockDisposed;
		
		protected PluginType(WindowService firstContainer, BookmarkStack activeAddress)
		{
			this.versionToken = activeAddress;
			this.reasonInstance = firstContainer;
			// Both scale factors start from the same looked-up value.
			this.variableInstance = (this.log = (double)PaneScopeAspectDesigner.ReduceAspect(13964));
			this.lastTimer = (PaneScopeAspectDesigner.HideSolution(13972) != 0);
			this.userDataCount = firstContainer.FreeCommand.SplitBookmark / firstContainer.FreeCommand.Join;
		}
		
		internal BookmarkStack JoinRegistry
		{
			get
			{
				return this.versionToken;
			}
			set
			{
				this.versionToken = value;
			}
		}
		
		internal WindowService ReduceDockingPane
		{
			get
			{
				return this.reasonInstance;
			}
			set
			{
				this.reasonInstance = value;
			}
		}
		
		internal double FreeDisk
		{
			get
			{
				return this.userDataCount;
			}
		}
		
		/// <summary>
		/// Absolute X of the region, as the owner's PrintResource plus the local offset. Hit tests
		/// and cell placement repeat this same sum inline.
		/// </summary>
		internal int PrintEmulator
		{
			get
			{
				return this.valuesPosition + this.versionToken.PrintResource;
			}
		}
		
		/// <summary>
		/// Absolute Y of the region, built the same way from ProcessImage and nameSet.
		/// </summary>
		internal int OpenControl
		{
			get
			{
				return this.nameSet + this.versionToken.ProcessImage;
			}
		}
		
		/// <summary>
		/// Keeps the width and height of the rectangle returned by disposeCondition.EnableDisk,
		/// computed as edge differences. It replaces the origin with two looked-up values, so only
		/// the extent of the original is carried over.
		/// </summary>
		internal override DialogDictionary QuoteView
		{
			get
			{
				XmlFileInvoker disposeCondition = this.reasonInstance.OpenDeployment.DisposeCondition;
				DialogDictionary dialogDictionary = disposeCondition.EnableDisk(this.reasonInstance.OpenDeployment.InsertContext);
				dialogDictionary = new DialogDictionary((float)PaneScopeAspectDesigner.ReduceAspect(13588), (float)PaneScopeAspectDesigner.ReduceAspect(13596), dialogDictionary.ReduceAspect - dialogDictionary.HideSolution, dialogDictionary.SplitBookmark - dialogDictionary.OrderPackage);
				return dialogDictionary;
			}
		}
		
		internal override int DisposeActivator
		{
			get
			{
				return this.reasonInstance.OpenDeployment.DisposeCondition.JoinFile;
			}
		}
		
		internal bool OrderAction
		{
			get
			{
				return this.rootUserData;
			}
			set
			{
				this.rootUserData = value;
			}
		}
		
		internal bool ExitStub
		{
			get
			{
				return this.timerID;
			}
			set
			{
				this.timerID = value;
			}
		}
		
		internal object ViewDeployment
		{
			get
			{
				return this.lockDisposed;
			}
			set
			{
				this.lockDisposed = value;
			}
		}
		
		/// <summary>
		/// Each scale factor is the current size divided by the stored size. For example, a width
		/// of 300 after a stored 200 gives 1.5. Passing true then stores the current size, so the
		/// next call yields 1.0 until the size changes again. Because the division is in double, a
		/// stored size of zero gives an infinite or NaN factor rather than an exception.
		/// </summary>
		internal void EnableDisk(bool firstContainer)
		{
			this.variableInstance = (double)this.outputLength / (double)this.reasonHeader;
			this.log = (double)this.colorMap / (double)this.childId;
			if (firstContainer)
			{
				this.reasonHeader = this.outputLength;
				this.childId = this.colorMap;
			}
		}
		
		internal void DisposeMenuItem()
		{
			this.lastTimer = (PaneScopeAspectDesigner.HideSolution(13604) != 0);
		}
		
		/// <summary>
		/// Tests the point against this region's absolute rectangle by forwarding both to the
		/// eight-argument SaveActivator, with two looked-up values in the size slots that follow
		/// the rectangle.
		/// </summary>
		internal override bool SaveActivator(int firstContainer, int activeAddress)
		{
			return this.SaveActivator(this.versionToken.PrintResource + this.valuesPosition, this.versionToken.ProcessImage + this.nameSet, this.outputLength, this.colorMap, PaneScopeAspectDesigner.HideSolution(13608), PaneScopeAspectDesigner.HideSolution(13612), firstContainer, activeAddress);
		}
		
		/// <summary>
		/// Returns early when handler matches a looked-up flag. Otherwise it draws every cell of
		/// the dictionary chosen by DeployRegistry at its natural size, then adds the overlay
		/// through DisablePane when rootUserData is set.
		/// </summary>
		internal override void SortDisk(System.Drawing.Graphics firstContainer)
		{
			if ((this.handler ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(13616))
			{
				return;
			}
			int num = this.DeployRegistry();
			foreach (KeyValuePair<long, DatabaseType> keyValuePair in this.lastColor[num])
			{
				DatabaseType value = keyValuePair.Value;
				// Cells with no EditStub have no image and are skipped.
				if (keyValuePair.Value.EditStub != null)
				{
					firstContainer.DrawImageUnscaled(keyValuePair.Value.EditStub.SplitBookmark, this.versionToken.PrintResource + this.PrintResource + (int)value.FindBuilder, this.versionToken.ProcessImage + this.ProcessImage + (int)value.PublishServer);
				}
			}
			if (this.rootUserData)
			{
				this.DisablePane(firstContainer, this.ExitStub);
			}
		}
		
		/// <summary>
		/// Clip-aware version of SortDisk. Only cells whose rectangle meets activeAddress are
		/// drawn. userDataDisposed chooses between drawing cells stretched by the scale factors and
		/// drawing them at their stored size.
		/// </summary>
		internal void ReplaceTemplate(System.Drawing.Graphics firstContainer, Rectangle activeAddress, bool userDataDisposed)
		{
			if ((this.handler ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(13672))
			{
				return;
			}
			int num = this.DeployRegistry();
			if (userDataDisposed)
			{
				foreach (KeyValuePair<long, DatabaseType> keyValuePair in this.lastColor[num])
				{
					// Scaled placement: a cell at FindBuilder 40 with variableInstance 1.5 lands
					// 60 units in, plus a looked-up offset, truncated by the int cast. The same
					// scaling applies to Y, width and height.
					int x = this.versionToken.PrintResource + this.valuesPosition + (int)(this.variableInstance * keyValuePair.Value.FindBuilder + PaneScopeAspectDesigner.ReduceAspect(13676));
					int y = this.versionToken.ProcessImage + this.nameSet + (int)(this.log * keyValuePair.Value.PublishServer + PaneScopeAspectDesigner.ReduceAspect(13684));
					int num2 = (int)(this.variableInstance * keyValuePair.Value.GenerateResource + PaneScopeAspectDesigner.ReduceAspect(13692));
					int num3 = (int)(this.log * keyValuePair.Value.SearchAction + PaneScopeAspectDesigner.ReduceAspect(13700));
					bool flag;
					// The clip test uses the scaled rectangle, so it matches where the image is
					// actually drawn.
					if (activeAddress.IntersectsWith(new Rectangle(x, y, num2, num3)))
					{
						flag = (keyValuePair.Value.EditStub != null);
					}
					else
					{
						flag = (PaneScopeAspectDesigner.HideSolution(13708) != 0);
					}
					if (flag)
					{
						firstContainer.DrawImage(keyValuePair.Value.EditStub.SplitBookmark, x, y, num2, num3);
					}
				}
			}
			else
			{
				// Unscaled branch. The stored cell extents are used both for the clip test and for
				// the position.
				foreach (KeyValuePair<long, DatabaseType> keyValuePair2 in this.lastColor[num])
				{
					bool flag2;
					if (activeAddress.IntersectsWith(new Rectangle(this.versionToken.PrintResource + this.valuesPosition + (int)keyValuePair2.Value.FindBuilder, this.versionToken.ProcessImage + this.nameSet + (int)keyValuePair2.Value.PublishServer, (int)keyValuePair2.Value.GenerateResource, (int)keyValuePair2.Value.SearchAction)))
					{
						flag2 = (keyValuePair2.Value.EditStub != null);
					}
					else
					{
						flag2 = (PaneScopeAspectDesigner.HideSolution(13712) != 0);
					}
					if (flag2)
					{
						firstContainer.DrawImageUnscaled(keyValuePair2.Value.EditStub.SplitBookmark, this.versionToken.PrintResource + this.valuesPosition + (int)keyValuePair2.Value.FindBuilder, this.versionToken.ProcessImage + this.nameSet + (int)keyValuePair2.Value.PublishServer);
					}
				}
			}
			if (this.rootUserData)
			{
				this.DisablePane(firstContainer, this.ExitStub);
			}
		}
		
		/// <summary>
		/// Picks a pane index, from DisposeDirectory when timerID is set and a fixed looked-up
		/// value otherwise. It gets that ToolbarList from lockAvailable and has it draw over the
		/// region's full rectangle.
		/// </summary>
		protected virtual void DisablePane(System.Drawing.Graphics firstContainer, bool activeAddress)
		{
			if ((this.handler ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(13716))
			{
				return;
			}
			int num = this.timerID ? this.DisposeDirectory() : PaneScopeAspectDesigner.HideSolution(13720);
			ToolbarList toolbarList = this.lockAvailable.ShowPane(num);
			toolbarList.DeployProject(firstContainer, new Rectangle(this.versionToken.PrintResource + this.PrintResource, this.versionToken.ProcessImage + this.ProcessImage, this.outputLength, this.colorMap), this.lockAvailable.EnableDisk);
		}
		
		/// <summary>
		/// Does nothing here. Being virtual, it can be overridden by derived types.
		/// </summary>
		protected virtual void CopyAddin(IEnumerable<DatabaseType> firstContainer)
		{
		}
		
		/// <summary>
		/// Lays out the region. It bumps queryMap, records the index, and asks
		/// DiskAttribute.FormatPackage for bounds. The same factor, DisposeAspect times
		/// activeAddress, is passed for both axes, so the scaling is uniform.
		/// </summary>
		internal override void CheckTeltanex(int firstContainer, double activeAddress)
		{
			this.queryMap += PaneScopeAspectDesigner.HideSolution(13724);
			this.userDataID = firstContainer;
			XmlFileInvoker disposeCondition = this.reasonInstance.OpenDeployment.DisposeCondition;
			PackageStack insertContext = this.reasonInstance.OpenDeployment.InsertContext;
			DialogDictionary dialogDictionary = disposeCondition.EnableDisk(insertContext);
			int[] array = DiskAttribute.FormatPackage(dialogDictionary, disposeCondition.JoinFile, disposeCondition.DisposeAspect * activeAddress, disposeCondition.DisposeAspect * activeAddress);
			// Width and height are differences of entries in the returned array.
			this.outputLength = array[PaneScopeAspectDesigner.HideSolution(13728)] - array[PaneScopeAspectDesigner.HideSolution(13732)];
			// Storing the new size as the previous size makes the next EnableDisk produce factors
			// of 1.0 for this layout.
			this.reasonHeader = this.outputLength;
			this.colorMap = array[PaneScopeAspectDesigner.HideSolution(13736)] - array[PaneScopeAspectDesigner.HideSolution(13740)];
			this.childId = this.colorMap;
			this.parentFont = array[PaneScopeAspectDesigner.HideSolution(13744)];
			this.colorSet = array[PaneScopeAspectDesigner.HideSolution(13748)];
			// The local offset comes from the owner's mapping of the context's position.
			Point point = this.versionToken.DisconnectDirectory(insertContext.Publish, insertContext.ReduceAspect);
			this.valuesPosition = point.X;
			this.nameSet = point.Y;
			// Both scale factors are reset to the same value the constructor starts them at.
			this.variableInstance = (this.log = (double)PaneScopeAspectDesigner.ReduceAspect(13752));
		}

		/// <summary>
		/// Half-open hit test: left and top edges are inside, right and bottom edges are not. With
		/// an absolute X of 100 and a width of 50, x = 149 hits and x = 150 misses.
		/// </summary>
		internal override bool ExitReference(int firstContainer, int activeAddress)
		{
			bool flag;
			if (firstContainer >= this.versionToken.PrintResource + this.valuesPosition && firstContainer < this.versionToken.PrintResource + this.valuesPosition + this.outputLength && activeAddress >= this.versionToken.ProcessImage + this.nameSet)
			{
				flag = (activeAddress < this.versionToken.ProcessImage + this.nameSet + this.colorMap);
			}
			else
			{
				flag = (PaneScopeAspectDesigner.HideSolution(13760) != 0);
			}
			return flag;
		}
		
		/// <summary>
		/// Passes the argument rectangle first and the region second, the reverse of the other
		/// SaveActivator calls in this class.
		/// </summary>
		internal virtual bool OpenDeployment(Rectangle firstContainer)
		{
			return this.SaveActivator(firstContainer.Left, firstContainer.Top, firstContainer.Width, firstContainer.Height, this.versionToken.PrintResource + this.valuesPosition, this.versionToken.ProcessImage + this.nameSet, this.outputLength, this.colorMap);
		}
		
		/// <summary>
		/// Rebuilds the cell set for dictionary index firstContainer. Row and column counts are
		/// derived from the height and width through looked-up constants. Each cell is offset by
		/// its index times a step, and cells at the far edges shrink to the remaining length. For
		/// example, a cell starting 44 units before the right edge is 44 wide whenever the cap is
		/// larger.
		/// </summary>
		internal override void EditStub(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
		{
			TemplateDesigner detachDisk = this.versionToken.DetachDisk;
			Dictionary<long, DatabaseType> dictionary = new Dictionary<long, DatabaseType>();
			int num = (this.colorMap + PaneScopeAspectDesigner.HideSolution(13764) - PaneScopeAspectDesigner.HideSolution(13768)) / PaneScopeAspectDesigner.HideSolution(13772);
			int num2 = (this.outputLength + PaneScopeAspectDesigner.HideSolution(13776) - PaneScopeAspectDesigner.HideSolution(13780)) / PaneScopeAspectDesigner.HideSolution(13784);
			int i = PaneScopeAspectDesigner.HideSolution(13788);
			while (i < num)
			{
				int j = PaneScopeAspectDesigner.HideSolution(13792);
				while (j < num2)
				{
					int num3 = j * PaneScopeAspectDesigner.HideSolution(13796);
					int num4 = i * PaneScopeAspectDesigner.HideSolution(13800);
					int num5 = Math.Min(this.outputLength - num3, PaneScopeAspectDesigner.HideSolution(13804));
					int num6 = Math.Min(this.colorMap - num4, PaneScopeAspectDesigner.HideSolution(13808));
					if (this.SaveActivator(this.versionToken.PrintResource + this.valuesPosition + num3, this.versionToken.ProcessImage + this.nameSet + num4, num5, num6, PaneScopeAspectDesigner.HideSolution(13812), PaneScopeAspectDesigner.HideSolution(13816), userDataDisposed, currentNode))
					{
						// A cell is kept only when SaveActivator accepts it. It is keyed by
						// SearchConnection, and Dictionary.Add throws if two cells produce the
						// same key.
						DatabaseType databaseType = new DatabaseType(this, firstContainer, activeAddress, i, j, num5, num6);
						dictionary.Add(databaseType.SearchConnection, databaseType);
					}
					j += PaneScopeAspectDesigner.HideSolution(13820);
				}
				i += PaneScopeAspectDesigner.HideSolution(13824);
			}
			// Sized for the larger of the old and new key sets so that one array serves both key
			// copies below.
			long[] array = new long[Math.Max(this.lastColor[firstContainer].Count, dictionary.Count)];
			this.lastColor[firstContainer].Keys.CopyTo(array, PaneScopeAspectDesigner.HideSolution(13828));
			// Old keys are copied out first because removing from a Dictionary while enumerating
			// its Keys throws. Old cells absent from the new set are passed to SplitBookmark.Join
			// and then dropped.
			for (int k = this.lastColor[firstContainer].Count - PaneScopeAspectDesigner.HideSolution(13832); (k < PaneScopeAspectDesigner.HideSolution(13844)) == (PaneScopeAspectDesigner.HideSolution(13848) != 0); k -= PaneScopeAspectDesigner.HideSolution(13840))
			{
				if (dictionary.ContainsKey(array[k]) == (PaneScopeAspectDesigner.HideSolution(13836) != 0))
				{
					detachDisk.LoadOptions.SplitBookmark.Join(this.lastColor[firstContainer][array[k]]);
					bool flag = this.lastColor[firstContainer].Remove(array[k]);
				}
			}
			dictionary.Keys.CopyTo(array, PaneScopeAspectDesigner.HideSolution(13852));
			// New cells already held in lastColor are removed, so only fresh cells reach
			// ReplaceConnection.
			for (int l = dictionary.Count - PaneScopeAspectDesigner.HideSolution(13856); (l < PaneScopeAspectDesigner.HideSolution(13864)) == (PaneScopeAspectDesigner.HideSolution(13868) != 0); l -= PaneScopeAspectDesigner.HideSolution(13860))
			{
				if (this.lastColor[firstContainer].ContainsKey(array[l]))
				{
					dictionary.Remove(array[l]);
				}
			}
			// Both factors combine detachDisk's DetachCondition and FindProject in the same shape,
			// differing only in the looked-up divisors.
			double num7 = detachDisk.DetachCondition / PaneScopeAspectDesigner.ReduceAspect(13872) * detachDisk.FindProject / PaneScopeAspectDesigner.ReduceAspect(13880);
			double num8 = detachDisk.DetachCondition / PaneScopeAspectDesigner.ReduceAspect(13888) * detachDisk.FindProject / PaneScopeAspectDesigner.ReduceAspect(13896);
			Dictionary<long, DatabaseType> dictionary2 = detachDisk.LoadOptions.ReplaceConnection(dictionary, this.managerLength, firstContainer, num7, num8);
			foreach (KeyValuePair<long, DatabaseType> keyValuePair in dictionary2)
			{
				// The indexer overwrites any existing entry with the same key instead of throwing.
				this.lastColor[firstContainer][keyValuePair.Key] = keyValuePair.Value;
			}
		}
	
		/// <summary>
		/// Hands every cell of every index to SplitBookmark.Join, then empties each dictionary and
		/// managerLength.
		/// </summary>
		internal override void ListConfig()
		{
			TemplateDesigner detachDisk = this.versionToken.DetachDisk;
			for (int i = PaneScopeAspectDesigner.HideSolution(13904); i < this.lastColor.Length; i += PaneScopeAspectDesigner.HideSolution(13908))
			{
				foreach (KeyValuePair<long, DatabaseType> keyValuePair in this.lastColor[i])
				{
					detachDisk.LoadOptions.SplitBookmark.Join(keyValuePair.Value);
				}
				this.lastColor[i].Clear();
			}
			this.managerLength.Clear();
		}
		
		/// <summary>
		/// Hit-tests one cell by converting its stored offsets to absolute coordinates, the same
		/// way EditStub places cells.
		/// </summary>
		internal override bool CleanPage(DatabaseType firstContainer, int activeAddress, int userDataDisposed)
		{
			return this.SaveActivator(firstContainer.FindBuilder + this.valuesPosition + this.versionToken.PrintResource, firstContainer.PublishServer + this.nameSet + this.versionToken.ProcessImage, firstContainer.GenerateResource, firstContainer.SearchAction, PaneScopeAspectDesigner.HideSolution(13912), PaneScopeAspectDesigner.HideSolution(13916), activeAddress, userDataDisposed);
		}
		
		/// <summary>
		/// Runs only while managerLength holds more than a threshold count. It drops from
		/// managerLength each given cell whose NavigateDevice equals QuoteLine, and counts how many
		/// given cells are present in lastColor at the chosen index. If that count equals the
		/// dictionary's size, managerLength is cleared.
		/// </summary>
		protected override void UpdateIcon(IEnumerable<DatabaseType> firstContainer, bool activeAddress, int userDataDisposed)
		{
			if (this.managerLength.Count > PaneScopeAspectDesigner.HideSolution(13920))
			{
				int num = PaneScopeAspectDesigner.HideSolution(13924);
				foreach (DatabaseType databaseType in firstContainer)
				{
					if (databaseType.NavigateDevice == this.QuoteLine)
					{
						bool flag = this.managerLength.Remove(databaseType.SearchConnection);
					}
					if (this.lastColor[userDataDisposed].ContainsKey(databaseType.SearchConnection))
					{
						num += PaneScopeAspectDesigner.HideSolution(13928);
					}
				}
				if (num == this.lastColor[userDataDisposed].Count)
				{
					this.managerLength.Clear();
				}
			}
		}
		
		internal void CopyAssembly()
		{
		}
		
		internal void OrderCondition()
		{
		}
		
		/// <summary>
		/// Full rebuild, in order: update the scale factors, release all cells, refresh
		/// lockAvailable's options from reasonInstance.CheckDisk, then regenerate. ListConfig runs
		/// before EditStub, so the dictionaries are empty and no new cell is treated as already
		/// present.
		/// </summary>
		internal void RebuildNetwork(int firstContainer)
		{
			this.queryMap += PaneScopeAspectDesigner.HideSolution(13936);
			this.EnableDisk(PaneScopeAspectDesigner.HideSolution(13940) != 0);
			this.ListConfig();
			this.lockAvailable.LoadOptions.IncreaseDatabase(this.reasonInstance.CheckDisk);
			this.lastTimer = (PaneScopeAspectDesigner.HideSolution(13944) != 0);
			this.EditStub(firstContainer, this.lockAvailable.DetachCondition, this.lockAvailable.DisableOutline.Width, this.lockAvailable.DisableOutline.Height);
		}
		
		/// <summary>
		/// Pane index used by DisablePane when timerID is set and by CheckDisk. Derived types can
		/// override it to choose another pane.
		/// </summary>
		protected virtual int DisposeDirectory()
		{
			return PaneScopeAspectDesigner.HideSolution(13948);
		}
		
		/// <summary>
		/// Delegates to the pane that DisposeDirectory selects and returns its IncreaseDatabase
		/// result.
		/// </summary>
		internal virtual Teltanex CheckDisk(int firstContainer, int activeAddress, Rectangle userDataDisposed)
		{
			return this.lockAvailable.ShowPane(this.DisposeDirectory()).IncreaseDatabase(firstContainer, activeAddress, userDataDisposed);
		}
		
		/// <summary>
		/// Returns null unless a derived type overrides it.
		/// </summary>
		internal virtual PackageTree ShowBookmark(object firstContainer)
		{
			return null;
		}
		
		/// <summary>
		/// Factory that chooses the subtype from the container's ExitConnection. Since the
		/// constructor is protected, this is how code outside the hierarchy obtains an instance.
		/// Each as cast passes null when the container's runtime type does not match. Several enum
		/// values share one subtype, and unlisted values get a plain PluginType.
		/// </summary>
		internal static PluginType TestQueue(WindowService firstContainer, BookmarkStack activeAddress)
		{
			PluginType result = null;
			EmulatorList openDeployment = firstContainer.OpenDeployment.ExitConnection;
			switch (openDeployment)
			{
			case EmulatorList.PackageEditor:
				result = new AssemblyOptions(firstContainer as FileEventArgs, activeAddress);
				break;
			case EmulatorList.EmulatorEditor:
				result = new ToolboxScope(firstContainer as ClientProvider, activeAddress);
				break;
			case EmulatorList.ActivityConfig:
				result = new ActivityService(firstContainer as CommandList, activeAddress);
				break;
			case EmulatorList.SolutionEditor:
			case EmulatorList.PaneEditor:
				result = new NetworkEventArgs(firstContainer as ActivitySerializer, activeAddress);
				break;
			case EmulatorList.AssetEditor:
				result = new PackageEditor(firstContainer as AspectFactory, activeAddress);
				break;
			case EmulatorList.NetworkConfig:
				result = new ActivityList(firstContainer as TreeNode, activeAddress);
				break;
			case EmulatorList.PartitionEditor:
				result = new EmulatorEditor(firstContainer as NodeScope, activeAddress);
				break;
			case EmulatorList.ActivityEditor:
				result = new BitmapLayout(firstContainer as TemplateQueue, activeAddress);
				break;
			case EmulatorList.EmulatorConfig:
			case EmulatorList.EmulatorTracker:
			case EmulatorList.PackageConfig:
				result = new ResourceConverter(firstContainer as EditorResolver, activeAddress);
				break;
			case EmulatorList.ActivityTracker:
				result = new SymbolProvider(firstContainer as SolutionSerializer, activeAddress);
				break;
			case EmulatorList.PackageList:
				result = new QueueSerializer(firstContainer as FileConverter, activeAddress);
				break;
			case EmulatorList.PaneConfig:
				{
					PartitionHelper partitionHelper = firstContainer as PartitionHelper;
					ToolbarResolver listConfig = partitionHelper.QuoteView.DeleteResource.ListConfig;
					ToolbarResolver toolbarResolver = listConfig;
					// Inclusive range check on the resolver's integer value relative to a
					// looked-up base. Values below the base give a negative difference and fall to
					// GroupContext.
					int resolverOffset = (int)toolbarResolver - PaneScopeAspectDesigner.HideSolution(13956);
					if (resolverOffset >= 0 && resolverOffset <= PaneScopeAspectDesigner.HideSolution(13960))
					{
						result = new IconSite(partitionHelper as Builder, activeAddress);
					}
					else
					{
						result = new GroupContext(partitionHelper, activeAddress);
					}
					break;
				}
			default:
				result = new PluginType(firstContainer, activeAddress);
				break;
			}
			return result;
		}
	}
}
