/*
 * DomainOptions subclasses whose HideRegistry acts on the current item from
 * versionID.CleanServer.IncreaseAssistant(). BuilderHelper picks one entry of a ushort table by a
 * bit field of the item, and ProcessHelper passes on zero, one or several values from its table.
 * GroupSettings.SortImage builds one of three subclasses from GenerateFunction, and GroupSettings
 * and MenuList share a match-and-apply path: XmlFileList.ShowPlugin matches a sequence and fills a
 * 64-entry position buffer, GroupSettings adds two further checks through EditToolbar, and the
 * static CleanServer then walks recorded pairs through SelectView while keeping the positions in
 * step as the item count changes. PathDesigner and AspectLoader are the per-position tests placed
 * in a DeploymentStack.
 */
using System;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Picks one value from an EditAssistant row using a bit field of the current item, chosen by
	/// the mask in CloneProcess.
	/// </summary>
	internal class BuilderHelper : DomainOptions
	{
		private TreeNodeSettings colorInitialized;

		internal BuilderHelper(TreeNodeSettings versionID)
		{
			colorInitialized = versionID;
		}

		public override bool HideRegistry(ConnectionLayout versionID)
		{
			bool updateServer = false;
			WindowConverter assistantValue = versionID.CleanServer.IncreaseAssistant();
			int styleBinding = assistantValue.UnregisterStub;
			int currentPosition = colorInitialized.ListDeployment.ExitIcon(assistantValue.UnregisterStub);
			if (currentPosition >= 0)
			{
				if (currentPosition < colorInitialized.EditAssistant.Length)
				{
					ushort[] fieldProt = colorInitialized.EditAssistant[currentPosition];
					int attrLength = fieldProt.Length;
					if (attrLength > 0)
					{
						// Shifting the masked bits down by the mask's trailing-zero count extracts
						// the field; e.g. mask 0x0F00 with SortImage 0x0300 gives shift 8 and
						// attrChar 3.
						int fieldAttr = versionID.CleanServer.IncreaseAssistant().SortImage;
						int fieldWhere = versionID.CloneProcess;
						int byteShift = ReduceComponent(fieldWhere);
						int attrChar = (fieldWhere & fieldAttr) >> byteShift;
						// A field value of 255 becomes a random entry from 1 to attrLength only
						// when ShowContext is set, after SaveConfig(0, CloneProcess); without the
						// flag it passes through unchanged to the range check.
						if (attrChar == 255)
						{
							if (versionID.ShowContext)
							{
								versionID.CleanServer.SaveConfig(0, versionID.CleanServer.CloneProcess);
								attrChar = new Random().Next() % attrLength + 1;
							}
						}
						// attrChar is 1-based: 0 or a value past the row leaves the item alone and
						// returns false.
						if (attrChar > 0 && attrChar <= attrLength)
						{
							versionID.CheckEditor(fieldProt[attrChar - 1]);
							updateServer = true;
						}
					}
				}
			}
			return updateServer;
		}

		/// <summary>
		/// Counts trailing zero bits of k, returning 32 for 0: k &amp; -k keeps only the lowest set
		/// bit, then each mask halves the search range; e.g. 0x0F00 becomes 0x100 and offset goes
		/// 31, 15, 11, 9, 8.
		/// </summary>
		private int ReduceComponent(int k)
		{
			int offset = 32;
			k &= -k;
			if (k != 0)
			{
				offset--;
			}
			if ((k & 0x0000ffff) != 0)
			{
				offset -= 16;
			}
			if ((k & 0x00ff00ff) != 0)
			{
				offset -= 8;
			}
			if ((k & 0x0f0f0f0f) != 0)
			{
				offset -= 4;
			}
			if ((k & 0x33333333) != 0)
			{
				offset -= 2;
			}
			if ((k & 0x55555555) != 0)
			{
				offset--;
			}
			return offset;
		}
	}

	internal class GroupSettings : DomainOptions
	{
		/// <summary>
		/// Shared by the match and apply steps: XmlFileList.ShowPlugin writes positions into it and
		/// CleanServer rebases and resizes them in place, refusing to grow past 64 entries.
		/// </summary>
		protected int[] reasonHeader = new int[64];

		public GroupSettings() : base()
		{
		}

		/// <summary>
		/// Returns null for a GenerateFunction other than 1, 2 or 3; each cast throws if the object
		/// lacks the type its value implies.
		/// </summary>
		internal static GroupSettings SortImage(XmlFileSettings versionID)
		{
			GroupSettings temp = null;
			switch (versionID.GenerateFunction)
			{
				case 1:
					temp = new ServerScope((ProjectList) versionID);
					break;

				case 2:
					temp = new ConfigScope((LineType) versionID);
					break;

				case 3:
					temp = new ControlProvider((ConnectionSite) versionID);
					break;
			}
			return temp;
		}

		protected bool UncheckAssembly(TextFile versionID, int lastData, int[] colorInitialized, int reasonHeader, int currentData, int pathInstance, int[] firstOptions, DeploymentStack userDataAvailable)
		{
			// With the TextFile's RemoveProject flag set, the check proceeds only when both extra
			// sequence lengths are zero; otherwise it always defers to
			// XmlFileList.RebuildAssembly.
			if (versionID.RemoveProject ? (currentData == 0 && pathInstance == 0) : true)
			{
				return XmlFileList.RebuildAssembly(versionID, lastData, colorInitialized, reasonHeader, userDataAvailable.Allocate, userDataAvailable.RemoveProject);
			}
			return false;
		}

		/// <summary>
		/// Runs three stages and stops at the first failure: XmlFileList.ShowPlugin for the main
		/// sequence, whose end goes to tempControlTag, then the instance ShowPlugin from
		/// tempControlTag - 1, then RemoveProject from EditView.
		/// </summary>
		protected bool RebuildAssembly(ConnectionLayout versionID, int lastData, int[] colorInitialized, int reasonHeader, int[] currentData, int pathInstance, int[] firstOptions, int userDataAvailable, int[] childContainer, DeploymentStack variable)
		{
			int tempSetting = versionID.CleanServer.SortWindow;
			int tempControlTag = 0;
			// tempSetting starts at SortWindow so a first-stage failure reports that value; a zero
			// end also fails, and the second stage overwrites tempSetting with the index where it
			// stopped or its end plus one.
			if (!XmlFileList.ShowPlugin(versionID, lastData, colorInitialized, reasonHeader, variable.Allocate, variable.RemoveProject, ref tempControlTag, this.reasonHeader, null) || (tempSetting = tempControlTag) == 0 || !ShowPlugin(versionID, variable, firstOptions, userDataAvailable, tempControlTag, ref tempSetting))
			{
				versionID.CleanServer.TestDomain(versionID.CleanServer.SortWindow, tempSetting);
				return false;
			}
			int lastOption = versionID.CleanServer.Deploy;
			// lastOption ends as either the end index or the index where matching failed. Either
			// way it is the first argument to AddConfig or ResolveTeltanex.
			if (!RemoveProject(versionID, variable, currentData, pathInstance, ref lastOption))
			{
				versionID.CleanServer.AddConfig(lastOption, tempSetting);
				return false;
			}
			// Only after every stage succeeds is this.reasonHeader applied, with lastData + 1 as
			// the number of recorded positions and childContainer as the pair list.
			versionID.CleanServer.ResolveTeltanex(lastOption, tempSetting);
			CleanServer(versionID, lastData + 1, this.reasonHeader, childContainer, tempControlTag);
			return true;
		}

		/// <summary>
		/// The base versions return null; ControlProvider overrides all three with PathDesigner
		/// wrappers.
		/// </summary>
		protected virtual XmlFileList.ActivityCollection RegisterView()
		{
			return null;
		}

		protected virtual XmlFileList.ActivityCollection ExtractResource()
		{
			return null;
		}

		protected virtual XmlFileList.ActivityCollection Allocate()
		{
			return null;
		}

		/// <summary>
		/// Moves the cursor to currentData - 1 and steps SortImage reasonHeader times; pathInstance
		/// receives the failing index from the one-element buffer, or ExtractResource + 1 on
		/// success.
		/// </summary>
		protected bool ShowPlugin(ConnectionLayout versionID, DeploymentStack lastData, int[] colorInitialized, int reasonHeader, int currentData, ref int pathInstance)
		{
			DirectoryDesigner editMenu = versionID.EditToolbar;
			editMenu.SelectBitmap(currentData - 1);
			editMenu.RemoveProject(lastData.ClearStub, lastData.SelectBitmap);
			editMenu.ClearStub(colorInitialized, 0);
			int[] tempControlIndex = new int[1];
			for (int k = 0; k < reasonHeader; ++k)
			{
				if (!editMenu.SortImage(tempControlIndex))
				{
					pathInstance = tempControlIndex[0];
					return false;
				}
			}
			pathInstance = editMenu.ExtractResource + 1;
			return true;
		}

		/// <summary>
		/// Same pattern as ShowPlugin but started at EditView with UncheckAssembly steps, and on
		/// success currentData is ExtractResource itself, without the + 1.
		/// </summary>
		protected virtual bool RemoveProject(ConnectionLayout versionID, DeploymentStack lastData, int[] colorInitialized, int reasonHeader, ref int currentData)
		{
			DirectoryDesigner editMenu = versionID.EditToolbar;
			editMenu.SelectBitmap(versionID.CleanServer.EditView);
			editMenu.RemoveProject(lastData.RegisterView, lastData.ExtractResource);
			editMenu.ClearStub(colorInitialized, 0);
			int[] tempControlIndex = new int[1];
			for (int k = 0; k < reasonHeader; ++k)
			{
				if (!editMenu.UncheckAssembly(tempControlIndex))
				{
					currentData = tempControlIndex[0];
					return false;
				}
			}
			currentData = editMenu.ExtractResource;
			return true;
		}

		/// <summary>
		/// colorInitialized holds lastData positions and reasonHeader holds pairs whose low 16 bits
		/// are a position index and a value for SelectView; positions are rebased by EditView -
		/// SortWindow, and k tracks the range end in the same base.
		/// </summary>
		internal static void CleanServer(ConnectionLayout versionID, int lastData, int[] colorInitialized, int[] reasonHeader, int currentData)
		{
			ActivityScope cleanServer = versionID.CleanServer;
			int config = cleanServer.EditView;
			int k = config + currentData - cleanServer.SortWindow;
			int offset = config - cleanServer.SortWindow;
			for (int i = 0; i < lastData; ++i)
			{
				colorInitialized[i] += offset;
			}
			for ( int i = 0; i < reasonHeader.Length; i += 2 )
			{
				int fieldWhere = reasonHeader[i] & 0xffff;
				if (fieldWhere < lastData)
				{
					// currentSetting snapshots EditView + CheckEditor; after SelectView the change
					// in that sum is the number of items added or removed, which later positions
					// must follow.
					int currentSetting = cleanServer.EditView + cleanServer.CheckEditor;
					if (colorInitialized[fieldWhere] < currentSetting)
					{
						// If UncheckToolbox refuses the position, all remaining pairs are skipped.
						if (!cleanServer.UncheckToolbox(colorInitialized[fieldWhere]))
						{
							break;
						}
						if (versionID.SelectView(reasonHeader[i+1] & 0xffff))
						{
							int fieldLength = cleanServer.EditView + cleanServer.CheckEditor - currentSetting;
							if (fieldLength != 0)
							{
								k += fieldLength;
								// If the end has fallen before this position, the change is
								// widened so the end moves up to the position itself.
								if (k < colorInitialized[fieldWhere])
								{
									fieldLength += colorInitialized[fieldWhere] - k;
									k = colorInitialized[fieldWhere];
								}
								int nextFieldWhere = fieldWhere + 1;
								if (fieldLength > 0)
								{
									//make room
									if (fieldLength + lastData > 64)
									{
										// Growing past the 64-entry buffer stops processing of all
										// further pairs.
										break;
									}
								}
								else
								{
									//remove space
									fieldLength = Math.Max(fieldLength, nextFieldWhere - lastData);
									// Clamping to nextFieldWhere - lastData keeps the removal
									// within the entries after this one, and the copy source then
									// starts that many entries later.
									nextFieldWhere -= fieldLength;
								}
								// Array.Copy is safe for overlapping ranges, so entries that are
								// still unread stay intact whether the tail grows or shrinks.
								Array.Copy(colorInitialized, nextFieldWhere, colorInitialized, nextFieldWhere + fieldLength, lastData - nextFieldWhere);
								nextFieldWhere += fieldLength;
								lastData += fieldLength;
								// Entries opened by growth get consecutive positions and every
								// later entry shifts by the change; e.g. positions 10, 11, 12 with
								// index 0 and a change of +2 become 10, 11, 12, 13, 14, while -1
								// gives 10, 11.
								for (int nextField = fieldWhere + 1; nextField < nextFieldWhere; nextField++)
								{
									colorInitialized[nextField] = colorInitialized[nextField - 1] + 1;
								}
								for (; nextFieldWhere < lastData; nextFieldWhere++)
								{
									colorInitialized[nextFieldWhere] += fieldLength;
								}
							}
						}
					}
				}
			}
			// The final end k, in the rebased numbering, goes to UncheckToolbox once every pair is
			// handled.
			bool needUpdateSetting = cleanServer.UncheckToolbox(k);
		}

		/// <summary>
		/// Match test over an ActivatorTree array: ToggleView is the identity index list 0 to n -
		/// 1, and EnableClient checks the item's UnregisterStub against the element at the given
		/// index.
		/// </summary>
		internal class PathDesigner : XmlFileList.ActivityCollection
		{
			private ActivatorTree[] versionID;
			private int[] lastData;

			internal PathDesigner(ActivatorTree[] versionID)
			{
				this.versionID = versionID;
				lastData = new int[versionID.Length];
				for (int i = 0; i < lastData.Length; i++)
				{
					lastData[i] = i;
				}
			}

			internal int[] ToggleView
			{
				get { return lastData; }
			}

			internal override bool EnableClient(WindowConverter versionID, int lastData, object colorInitialized)
			{
				return this.versionID[lastData].DisconnectProcess(versionID.UnregisterStub);
			}
		}

		internal class AspectLoader : XmlFileList.ActivityCollection
		{
			internal AspectLoader()
			{
			}

			/// <summary>
			/// Passes when the ProcessOptions given as the extra argument maps the item's
			/// UnregisterStub to exactly the expected value; any other argument type makes the cast
			/// throw.
			/// </summary>
			internal override bool EnableClient(WindowConverter versionID, int lastData, object colorInitialized)
			{
				return ((ProcessOptions) colorInitialized).RemoveVector(versionID.UnregisterStub) == lastData;
			}
		}
		private enum ReferenceEditor : int
		{
			versionID = 0,
			lastData = 1,
			colorInitialized = 2,
		}
	}

	internal class ServerScope : GroupSettings
	{
		private ProjectList colorInitialized;

		internal ServerScope(ProjectList versionID) : base()
		{
			colorInitialized = versionID;
		}

		public override bool HideRegistry(ConnectionLayout versionID)
		{
			WindowConverter assistantValue = versionID.CleanServer.IncreaseAssistant();
			int currentPosition = colorInitialized.ListDeployment.ExitIcon(assistantValue.UnregisterStub);
			if (currentPosition == -1)
			{
				return false;
			}
			XmlFileList.Selection temp = new XmlFileList.Selection();
			// One Selection instance fills the three test slots of the DeploymentStack, with null
			// in the other three.
			DeploymentStack activityData = new DeploymentStack(temp, null, temp, null, temp, null);
			// The index from ListDeployment must also fit NavigateDockingPane; a shorter table
			// returns false.
			if (currentPosition >= colorInitialized.NavigateDockingPane.Length)
			{
				return false;
			}
			Deployment[] optionRef = colorInitialized.NavigateDockingPane[currentPosition];
			return BuildAction(optionRef, versionID, activityData);
		}

		/// <summary>
		/// Candidates are tried in table order and the first successful RebuildAssembly wins; these
		/// pass 0 as the start, where ControlProvider passes 1.
		/// </summary>
		private bool BuildAction(Deployment[] versionID, ConnectionLayout lastData, DeploymentStack colorInitialized)
		{
			for (int i = 0; i < versionID.Length; i++)
			{
				if (RebuildAssembly(lastData, versionID[i].CheckQueue.Length, versionID[i].CheckQueue, 0, versionID[i].AllocateDomain, versionID[i].AllocateDomain.Length, versionID[i].TestAssistant, versionID[i].TestAssistant.Length, versionID[i].AddDatabase, colorInitialized))
				{
					return true;
				}
			}
			return false;
		}
	}

	internal class ControlProvider : GroupSettings
	{
		private ConnectionSite colorInitialized;

		internal ControlProvider(ConnectionSite versionID) : base()
		{
			colorInitialized = versionID;
		}

		/// <summary>
		/// The ChangeReference wrapper's indexes form the main sequence, with Length - 1 entries
		/// from start 1, while PrintPackage and ExitWindow wrappers go into the stack as tests.
		/// </summary>
		public override bool RebuildActivity(TextFile versionID)
		{
			PathDesigner options = new PathDesigner(colorInitialized.ChangeReference);
			DeploymentStack items = new DeploymentStack(new PathDesigner(colorInitialized.PrintPackage), null, options, null, new PathDesigner(colorInitialized.ExitWindow), null);
			return UncheckAssembly(versionID, colorInitialized.ChangeReference.Length - 1, options.ToggleView, 1, colorInitialized.PrintPackage.Length, colorInitialized.ExitWindow.Length, colorInitialized.AddDatabase, items);
		}

		public override bool HideRegistry(ConnectionLayout versionID)
		{
			WindowConverter assistantValue = versionID.CleanServer.IncreaseAssistant();
			// Returns false unless the ConnectionSite's DisconnectProcess accepts the current
			// item.
			if (!colorInitialized.DisconnectProcess(assistantValue.UnregisterStub))
			{
				return false;
			}
			PathDesigner optionRef = new PathDesigner(colorInitialized.ChangeReference);
			PathDesigner tagRef = new PathDesigner(colorInitialized.PrintPackage);
			PathDesigner valueRef = new PathDesigner(colorInitialized.ExitWindow);
			DeploymentStack activityData = new DeploymentStack(tagRef, null, optionRef, null, valueRef, null);
			return RebuildAssembly(versionID, colorInitialized.ChangeReference.Length - 1, optionRef.ToggleView, 1, tagRef.ToggleView, colorInitialized.PrintPackage.Length, valueRef.ToggleView, colorInitialized.ExitWindow.Length, colorInitialized.AddDatabase, activityData);
		}

		protected override XmlFileList.ActivityCollection RegisterView()
		{
			return new PathDesigner(colorInitialized.ChangeReference);
		}

		protected override XmlFileList.ActivityCollection ExtractResource()
		{
			return new PathDesigner(colorInitialized.ExitWindow);
		}

		protected override XmlFileList.ActivityCollection Allocate()
		{
			return new PathDesigner(colorInitialized.PrintPackage);
		}
	}

	/// <summary>
	/// Dispatches by GenerateFunction to three variants that each match through EditToolbar,
	/// without the extra sequence checks GroupSettings adds.
	/// </summary>
	internal class MenuList : DomainOptions
	{
		private ToolboxResolver colorInitialized;
		protected int[] reasonHeader = new int[64];

		internal MenuList(ToolboxResolver versionID)
		{
			colorInitialized = versionID;
		}

		public override bool HideRegistry(ConnectionLayout versionID)
		{
			switch ( colorInitialized.GenerateFunction )
			{
				case 1:
					return BatchBuildDrive(versionID, (StoreDesigner) colorInitialized);

				case 2:
					return UnregisterStub(versionID, (SymbolTable) colorInitialized);

				case 3:
					return EnableXmlFile(versionID, (NodeDesigner) colorInitialized);

				default:
					return false;
			}
		}

		private bool BatchBuildDrive(ConnectionLayout versionID, StoreDesigner lastData)
		{
			WindowConverter assistantValue = versionID.CleanServer.IncreaseAssistant();
			int currentPosition = lastData.ListDeployment.ExitIcon(assistantValue.UnregisterStub);
			if (currentPosition == -1)
			{
				return false;
			}
			ControlStack[] tireData = lastData.AddOptions[currentPosition];
			DeploymentStack cleanData = new DeploymentStack(null, null, new XmlFileList.Selection(), null, null, null);
			return BuildAction(tireData, versionID, cleanData);
		}

		/// <summary>
		/// Returns true for the first candidate that matches and false when none do.
		/// </summary>
		private bool BuildAction(ControlStack[] versionID, ConnectionLayout lastData, DeploymentStack colorInitialized)
		{
			bool temp = false;
			for (int i = 0; i < versionID.Length; i++)
			{
				if (GenerateServer(versionID[i], lastData, colorInitialized))
				{
					return true;
				}
			}
			return temp;
		}

		private bool GenerateServer(ControlStack versionID, ConnectionLayout lastData, DeploymentStack colorInitialized)
		{
			return EditToolbar(lastData, versionID.CheckQueue.Length, versionID.CheckQueue, 0, versionID.AddDatabase, colorInitialized);
		}

		private bool UnregisterStub(ConnectionLayout versionID, SymbolTable lastData)
		{
			WindowConverter assistantValue = versionID.CleanServer.IncreaseAssistant();
			if (!colorInitialized.DisconnectProcess(assistantValue.UnregisterStub))
			{
				return false;
			}
			ProcessOptions optionRef = lastData.FreeTeltanex;
			int currentPosition = optionRef.RemoveVector(versionID.CleanServer.IncreaseAssistant().UnregisterStub);
			// The item's RemoveVector value selects the AddOptions row; a value at or past the row
			// count returns false.
			if (currentPosition >= lastData.AddOptions.Length)
			{
				return false;
			}
			ControlStack[] tireData = lastData.AddOptions[currentPosition];
			// AspectLoader compares each later item through optionRef, which travels in the stack
			// slot beside it.
			DeploymentStack cleanData = new DeploymentStack(null, null, new GroupSettings.AspectLoader(), optionRef, null, null);
			return BuildAction(tireData, versionID, cleanData);
		}

		private bool EnableXmlFile(ConnectionLayout versionID, NodeDesigner lastData)
		{
			// Only CleanOptions[0] is tested against the current item here; the other Length - 1
			// entries are matched from start 1 through the PathDesigner.
			if (lastData.CleanOptions[0].ExitIcon(versionID.CleanServer.IncreaseAssistant().UnregisterStub) == -1)
			{
				return false;
			}
			int[] optRef = lastData.AddDatabase;
			GroupSettings.PathDesigner tagRef = new GroupSettings.PathDesigner(lastData.CleanOptions);
			DeploymentStack valueRef = new DeploymentStack(null, null, tagRef, tagRef.ToggleView, null, null);
			return EditToolbar(versionID, lastData.CleanOptions.Length - 1, tagRef.ToggleView, 1, optRef, valueRef);
		}

		private bool EditToolbar(ConnectionLayout versionID, int lastData, int[] colorInitialized, int reasonHeader, int[] currentData, DeploymentStack pathInstance)
		{
			int tempSetting = 0;
			// On success the pair of SortWindow and the matched end goes to SaveConfig before
			// CleanServer applies the recorded positions; on failure TestDomain receives the same
			// pair.
			if (XmlFileList.ShowPlugin(versionID, lastData, colorInitialized, reasonHeader, pathInstance.Allocate, pathInstance.RemoveProject, ref tempSetting, this.reasonHeader, null))
			{
				versionID.CleanServer.SaveConfig(versionID.CleanServer.SortWindow, tempSetting);
				GroupSettings.CleanServer(versionID, lastData + 1, this.reasonHeader, currentData, tempSetting);
				return true;
			}
			versionID.CleanServer.TestDomain(versionID.CleanServer.SortWindow, tempSetting);
			return false;
		}
	}

	internal class ProcessHelper : DomainOptions
	{
		private TeltanexConverter colorInitialized;

		internal ProcessHelper(TeltanexConverter versionID)
		{
			colorInitialized = versionID;
		}

		/// <summary>
		/// Applies only to a TextFile whose Allocate count is 1, testing its first RegisterView
		/// entry against ListDeployment.
		/// </summary>
		public override bool RebuildActivity(TextFile versionID)
		{
			if (versionID.Allocate == 1)
			{
				return colorInitialized.ListDeployment.DisconnectProcess(versionID.RegisterView[0]);
			}
			return false;
		}

		public override bool HideRegistry(ConnectionLayout versionID)
		{
			WindowConverter assistantValue = versionID.CleanServer.IncreaseAssistant();
			int currentPosition = colorInitialized.ListDeployment.ExitIcon(assistantValue.UnregisterStub);
			if (currentPosition == -1)
			{
				return false;
			}
			return Deploy(versionID, colorInitialized.DetachConnection[currentPosition]);
		}

		/// <summary>
		/// One value goes to CheckEditor and an empty list calls FindBuilder; longer lists are
		/// published in order with a flag of 2 when RebuildAction is true, else 0, then
		/// QuoteMenuItem runs.
		/// </summary>
		private bool Deploy(ConnectionLayout versionID, int[] lastData)
		{
			int tempTransform = lastData.Length;
			if (tempTransform == 1)
			{
				versionID.CheckEditor(lastData[0]);
				return true;
			}
			else if (tempTransform == 0)
			{
				versionID.CleanServer.FindBuilder();
				return true;
			}
			int currentPosition = versionID.CleanServer.IncreaseAssistant().RebuildAction() ? 2 : 0;
			int styleBinding = versionID.CleanServer.IncreaseAssistant().JoinResource();
			for (int i = 0; i < tempTransform; i++)
			{
				// When the JoinResource read before the loop is 0, ShowReference(i) receives each
				// value's position; IncreaseAssistant() is read again on every pass.
				if (styleBinding == 0)
				{
					versionID.CleanServer.IncreaseAssistant().ShowReference(i);
				}
				versionID.PublishActivity(lastData[i], currentPosition);
			}
			versionID.CleanServer.QuoteMenuItem();
			return true;
		}
	}
}
