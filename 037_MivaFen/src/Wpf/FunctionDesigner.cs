/*
 * Attaches the current stream entry to an earlier entry found by scanning backwards, and writes
 * the resulting offset into the current entry's ResourceTable. ProcessSelection finds the current
 * entry in BuildOptions, picks a candidate, confirms it in DeployContext, fetches both anchors,
 * and calls the static TestAssembly, which DiskOptions also uses. The scan caches its progress in
 * the event args' PrintDrive and ReduceMenuItem, so a later call resumes instead of restarting.
 */
using System;

namespace MivaFen.Wpf
{
	internal class FunctionDesigner : ViewCollection
	{
        private PartitionManager logPosition;

		internal FunctionDesigner(PartitionManager logPosition) : base(FunctionContext.SearchEditor(82267))
		{
			this.logPosition = logPosition;
		}

		public override bool ProcessSelection(RegistryEventArgs logPosition)
		{
			BuilderStream zoomContent = logPosition.CleanBuilder;
			int createStyle = this.logPosition.BuildOptions.RegisterSolution(zoomContent.ListStream().ListCondition);
			if (createStyle < 0)
			{
				return false;
			}
			ToolboxTree discoveryOperator = logPosition.UncheckEditor;
			discoveryOperator.BatchBuildPage(8);
			// PrintDrive holds how far an earlier scan reached. If it lies beyond the current
			// index the cache no longer applies, so both it and the found index are reset.
			if (logPosition.PrintDrive > zoomContent.DisablePackage)
			{
				logPosition.PrintDrive = 0;
				logPosition.ReduceMenuItem = -1;
			}
			// Scans from the current index down to the cached limit. If this range yields no hit,
			// ReduceMenuItem keeps the hit from an earlier call.
			for (int index = zoomContent.DisablePackage; index > logPosition.PrintDrive; index--)
			{
				ToolboxTree.CommandResolver set = discoveryOperator.ClearDisk(zoomContent.PrintDrive[index - 1]);
				if (set == 0)
				{
					// A matching candidate that DeployOutline rejects still counts if
					// DeployContext covers it. Otherwise it is turned into a non-match, and the
					// scan goes on.
					if (!this.DeployOutline(zoomContent, index - 1))
					{
						if (-1 == this.logPosition.DeployContext.RegisterSolution(zoomContent.PrintDrive[index - 1].ListCondition))
						{
							set = ToolboxTree.CommandResolver.pathHeader;
						}
					}
				}
				if (set == 0)
				{
					logPosition.ReduceMenuItem = index - 1;
					break;
				}
			}
			// Records the scanned position, so the next call with a higher index scans only the
			// new range.
			logPosition.PrintDrive = zoomContent.DisablePackage;
			if (logPosition.ReduceMenuItem == -1)
			{
				zoomContent.CopyXmlFile(0, zoomContent.DisablePackage + 1);
				return false;
			}
			int createDrawing = logPosition.ReduceMenuItem;
			int compositeNode = this.logPosition.DeployContext.RegisterSolution(zoomContent.PrintDrive[createDrawing].ListCondition);
			if (compositeNode == -1)
			{
				zoomContent.CopyXmlFile(createDrawing, zoomContent.DisablePackage + 1);
				return false;
			}
			RegistrySerializer provider = this.logPosition.CloneAddin[createStyle];
			int deviceManager = provider.IncreaseClient;
			StubAttribute assistantValue = this.logPosition.RebuildMenuItem(compositeNode, deviceManager);
			return TestAssembly(logPosition, provider, assistantValue, this.logPosition.EditFunction, createDrawing);
		}

		/// <summary>
		/// Returns false only when every one of these holds: the candidate passes ToggleDevice with
		/// a nonzero FormatDrive and is not at index 0; the entry before it fails AttachBitmap but
		/// passes ToggleDevice; that entry shares its CleanWindow and has a FormatDrive exactly one
		/// lower. Every other case returns true.
		/// </summary>
		private bool DeployOutline(BuilderStream logPosition, int managerInitialized)
		{
			if (logPosition.PrintDrive[managerInitialized].ToggleDevice())
			{
				if (logPosition.PrintDrive[managerInitialized].FormatDrive() == 0)
				{
					return true;
				}
				if (managerInitialized != 0)
				{
					if (!logPosition.PrintDrive[managerInitialized - 1].AttachBitmap())
					{
						if (logPosition.PrintDrive[managerInitialized - 1].ToggleDevice())
						{
							if (logPosition.PrintDrive[managerInitialized].CleanWindow() == logPosition.PrintDrive[managerInitialized - 1].CleanWindow())
							{
								return !(logPosition.PrintDrive[managerInitialized].FormatDrive() == logPosition.PrintDrive[managerInitialized - 1].FormatDrive() + 1);
							}
						}
					}
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Takes the same recording steps as the static overload, but looks up the record in
		/// CloneAddin by index and gets the target anchor through RebuildMenuItem itself.
		/// </summary>
		private bool TestAssembly(RegistryEventArgs logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
		{
			BuilderStream logAttribute = logPosition.CleanBuilder;
            RegistrySerializer assistantValue = this.logPosition.CloneAddin[managerInitialized];
			int editorToken = assistantValue.IncreaseClient;
			StubAttribute positionValue = assistantValue.CheckToolbar;
			StubAttribute startValue = this.logPosition.RebuildMenuItem(pathHeader, editorToken);
			if (startValue == null)
			{
				return false;
			}

			logAttribute.ViewGroup(lockMap, logAttribute.DisablePackage + 1);
			double xMargin, yOutline;
			positionValue.IncreaseNetwork(logPosition.BuildResource, out xMargin, out yOutline);
			double xCommand, yDesigner;
			startValue.IncreaseNetwork(logPosition.BuildResource, out xCommand, out yDesigner);

			ResourceTable identifier = logAttribute.SavePlugin();
			identifier.PrintDisk = (int) Math.Round(xCommand - xMargin);
			identifier.DeployOutline = (int) Math.Round(yDesigner - yOutline);
			identifier.RegisterMemory = 1;
			identifier.TestAssembly = (short) (lockMap - logAttribute.DisablePackage);
			logAttribute.lineSet |= 8;

			logAttribute.DisablePackage++;
			return true;
		}

		/// <summary>
		/// Writes the offset for the entry at DisablePackage against the entry at lockMap, then
		/// advances DisablePackage by one. A null pathHeader means no target anchor was found, so
		/// it returns false before touching the stream.
		/// </summary>
		internal static bool TestAssembly(RegistryEventArgs logPosition, RegistrySerializer managerInitialized, StubAttribute pathHeader, int firstWindow, int lockMap)
		{
			BuilderStream logAttribute = logPosition.CleanBuilder;
			int editorToken = managerInitialized.IncreaseClient;
			StubAttribute positionValue = managerInitialized.CheckToolbar;

			if (pathHeader == null)
			{
				return false;
			}

			logAttribute.ViewGroup(lockMap, logAttribute.DisablePackage + 1);
			double xMargin, yOutline;
			positionValue.IncreaseNetwork(logPosition.BuildResource, out xMargin, out yOutline);
			double xCommand, yDesigner;
			pathHeader.IncreaseNetwork(logPosition.BuildResource, out xCommand, out yDesigner);

			ResourceTable identifier = logAttribute.SavePlugin();
			// Offsets are the rounded differences of the two anchors. An own anchor of (120.4,
			// 300) and a target anchor of (500, 700.6) give 380 and 401.
			identifier.PrintDisk = (int) Math.Round(xCommand - xMargin);
			identifier.DeployOutline = (int) Math.Round(yDesigner - yOutline);
			identifier.RegisterMemory = 1;
			// Stores the link as a negative distance; lockMap 3 with DisablePackage 5 gives -2.
			identifier.TestAssembly = (short) (lockMap - logAttribute.DisablePackage);
			logAttribute.lineSet |= 8;

			logAttribute.DisablePackage++;
			return true;
		}
	}
}
