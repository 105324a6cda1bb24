/*
 * Handles one lookup case for the current stream entry. It steps back to an earlier entry, checks
 * that the two fit together, and passes both anchors to FunctionDesigner.TestAssembly, which
 * records the offset. Each failed check returns false, and most failures first call CopyXmlFile
 * over the span from the earlier position to one past the current one.
 */
namespace MivaFen.Wpf
{
	internal class DiskOptions : ViewCollection
	{
        private OutlineHelper logPosition;

		internal DiskOptions(OutlineHelper logPosition) : base(FunctionContext.SearchEditor(82308))
		{
			this.logPosition = logPosition;
		}

		public override bool ProcessSelection(RegistryEventArgs logPosition)
		{
			BuilderStream managerAssistant = logPosition.CleanBuilder;
			// RegisterSolution yields -1 when the current entry's ListCondition is not covered.
			// Otherwise the index it returns later selects the record from ReduceEditor.
			int createWindow = this.logPosition.PublishXmlFile.RegisterSolution(managerAssistant.ListStream().ListCondition);
			if (createWindow == -1)
			{
				return false;
			}
			ToolboxTree discoveryOperator = logPosition.UncheckEditor;
			discoveryOperator.TestAssembly(managerAssistant.DisablePackage);
			// ~14 clears bits 2, 4 and 8 of ViewAspect before the mask goes to the iterator.
			int decodeAddin = logPosition.ViewAspect & ~14;
			discoveryOperator.BatchBuildPage(decodeAddin);

			int[] renderAspect = new int[1];
			if (!discoveryOperator.UncheckGroup(renderAspect))
			{
				managerAssistant.CopyXmlFile(renderAspect[0], managerAssistant.DisablePackage + 1);
				return false;
			}

			if (!managerAssistant.PrintDrive[discoveryOperator.PublishComponent].AttachBitmap())
			{
				managerAssistant.CopyXmlFile(discoveryOperator.PublishComponent, managerAssistant.DisablePackage + 1);
				return false;
			}

			bool curveContent = false;
			int allocateSelection = discoveryOperator.PublishComponent;

			int createComponent = managerAssistant.ListStream().CleanWindow();
			int lockTarget = managerAssistant.PrintDrive[allocateSelection].CleanWindow();
			int selectionScheme = managerAssistant.ListStream().FormatDrive();
			int selectionContext = managerAssistant.PrintDrive[allocateSelection].FormatDrive();

			// The pair passes in two cases. Either the CleanWindow values match and are zero or
			// have equal FormatDrive values, or they differ and one side has a positive
			// CleanWindow with FormatDrive 0. For example, 3/2 against 3/2 passes and 3/2 against
			// 3/1 fails.
			if (createComponent == lockTarget)
			{
				if (createComponent == 0)
				{
					curveContent = true;
				}
				else if (selectionScheme == selectionContext)
				{
					curveContent = true;
				}
			}
			else if (createComponent > 0 && selectionScheme == 0 || lockTarget > 0 && selectionContext == 0)
			{
				curveContent = true;
			}

			if (!curveContent)
			{
				managerAssistant.CopyXmlFile(discoveryOperator.PublishComponent, managerAssistant.DisablePackage + 1);
				return false;
			}

			int startActivator = this.logPosition.CloneStore.RegisterSolution(managerAssistant.PrintDrive[allocateSelection].ListCondition);
			if (startActivator == -1)
			{
				managerAssistant.CopyXmlFile(discoveryOperator.PublishComponent, managerAssistant.DisablePackage + 1);
				return false;
			}

			RegistrySerializer designerValue = this.logPosition.ReduceEditor[createWindow];
			int editorToken = designerValue.IncreaseClient;
			StubAttribute createAddin = this.logPosition.AllocateDatabase(startActivator, editorToken);

			// The static method does not read the DeleteBitmap[0].Length argument.
			// allocateSelection is the earlier entry's index, from which the stored relative
			// offset is taken.
			return FunctionDesigner.TestAssembly(logPosition, designerValue, createAddin, this.logPosition.DeleteBitmap[0].Length, allocateSelection);
		}
	}
}
