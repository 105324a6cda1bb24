using System.Windows.Forms;
using System.Diagnostics;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
namespace MivaFen.Inspector
{
	public partial class BookmarkInvoker : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Fills the detailTree tree with one top-level node per section, in this order: common
		/// features, advanced operations, test outline, an optional process command, then
		/// SelectProcess and the two encryption flags. Returns the scope built from
		/// lineAvailable.DetachRegistry so the caller can reuse it.
		/// </summary>
		NetworkScope ShowFormDetails(OptionsToken lineAvailable)
		{
			// Every AppendNode below runs between BeginUnboundLoad and EndUnboundLoad, so the tree
			// is not refreshed once per node. An exception before EndUnboundLoad leaves the load
			// unfinished, because there is no try/finally.
			detailTree.BeginUnboundLoad();

			// retVal is computed before any node is built because both the common features and the
			// "RebuildAddin operations" branch read from it.
			NetworkScope retVal = GetPointsBounds(lineAvailable.DetachRegistry);

			ResourceTree commonFeatures = MapToPage(retVal);

			TreeListNode basicOperations = detailTree.AppendNode(new object[] { "Common features", "Advanced operations information" }, null);
			string commonFeaturesText = string.Format("SaveLine: {0}\r\nRebuildAddin: {1}\r\nAttachDrive: {2}\r\nToggleDatabase: {3}", commonFeatures.SaveLine, commonFeatures.RebuildAddin, commonFeatures.AttachDrive, commonFeatures.ToggleDatabase);
			TreeListNode commonFeaturesNode = detailTree.AppendNode(new object[] { "Common features information", commonFeaturesText }, basicOperations, null);
			TreeListNode saveLineNode = detailTree.AppendNode(new object[] { "SaveLine", string.Format("IsEnabled: {0}", commonFeatures.SaveLine) }, commonFeaturesNode, null);
			TreeListNode rebuildAddinNode = detailTree.AppendNode(new object[] { "RebuildAddin", string.Format("IsEnabled: {0}", commonFeatures.RebuildAddin) }, commonFeaturesNode, null);
			TreeListNode attachDriveNode = detailTree.AppendNode(new object[] { "AttachDrive", string.Format("IsEnabled: {0}", commonFeatures.AttachDrive) }, commonFeaturesNode, null);
			TreeListNode toggleDatabaseNode = detailTree.AppendNode(new object[] { "ToggleDatabase", string.Format("IsEnabled: {0}", commonFeatures.ToggleDatabase) }, commonFeaturesNode, null);

			// The labels in this text do not match the properties they print. The "SaveLine" label
			// shows ReplaceComponent, "RebuildAddin" shows AttachDrive, "AttachDrive" shows
			// ToggleDatabase and "ToggleDatabase" shows EditConfig. The child nodes below pair
			// them the same way, so the summary and the children agree.
			string rebuildAddinOperationsText = string.Format("SaveLine: {0}\r\nRebuildAddin: {1}\r\nAttachDrive: {2}\r\nToggleDatabase: {3}", retVal.ReplaceComponent, retVal.AttachDrive, retVal.ToggleDatabase, retVal.EditConfig);
			TreeListNode rebuildAddinOperations = detailTree.AppendNode(new object[] { "RebuildAddin operations", rebuildAddinOperationsText }, basicOperations, null);


			TreeListNode saveLineOperations = detailTree.AppendNode(new object[] { "SaveLine", string.Format("IsEnabled: {0}", retVal.ReplaceComponent) }, rebuildAddinOperations, null);
			TreeListNode rebuildAddinSOperations = detailTree.AppendNode(new object[] { "RebuildAddin", string.Format("IsEnabled: {0}", retVal.AttachDrive) }, rebuildAddinOperations, null);
			TreeListNode attachDriveOperations = detailTree.AppendNode(new object[] { "AttachDrive", string.Format("IsEnabled: {0}", retVal.ToggleDatabase) }, rebuildAddinOperations, null);
			TreeListNode toggleDatabaseOperations = detailTree.AppendNode(new object[] { "ToggleDatabase", string.Format("IsEnabled: {0}", retVal.EditConfig) }, rebuildAddinOperations, null);

			basicOperations.Expanded = true;

			// The code indexes entries 0 to 3 with no length check, so DetachRegistry needs at
			// least four entries or the next lines throw IndexOutOfRangeException. Any entry past
			// the fourth is never shown individually.
			ActionList[] changeAvailable = lineAvailable.DetachRegistry;
			// These four ReduceOptions calls go through this.page, the field, and not the
			// parameter lineAvailable. Their inputs still come from the parameter's registry.
			ActionList availableWindow = this.page.ReduceOptions(changeAvailable[0]);
			ActionList indentAppearance = this.page.ReduceOptions(changeAvailable[1]);
			ActionList argErrorActive = this.page.ReduceOptions(changeAvailable[2]);
			ActionList viewLeave = this.page.ReduceOptions(changeAvailable[3]);

			TreeListNode advancedOperations = detailTree.AppendNode(new object[] { "Advanced operations", "Advanced operations information" }, null);
			// This text shows the reduced values, while initialDisplayText further down prints the
			// raw registry entries under the same labels. Showing both lets the two be compared
			// side by side.
			string advancedOperationsText = string.Format("newScope.SaveLine: {0}\r\nnewScope.RebuildAddin: {1}\r\nselectedPipe.SaveLine: {2}\r\nselectedPipe.RebuildAddin: {3}\r\ncurrentScope.SaveLine: {4}\r\ncurrentScope.RebuildAddin: {5}\r\nnewCommand.SaveLine: {6}\r\nnewCommand.RebuildAddin: {7}", availableWindow.SaveLine, availableWindow.RebuildAddin, indentAppearance.SaveLine, indentAppearance.RebuildAddin, argErrorActive.SaveLine, argErrorActive.RebuildAddin, viewLeave.SaveLine, viewLeave.RebuildAddin);
			// The tag carries the whole array, and each child node below carries the single entry
			// at its own index. Code that reads a node's tag needs to accept both shapes.
			TreeListNode advancedOperationsNode = detailTree.AppendNode(new object[] { "Common features information", advancedOperationsText }, advancedOperations, new ProcessDictionary(changeAvailable));

			TreeListNode newScopeOperationsNode = detailTree.AppendNode(new object[] { "newScope", string.Format("IsEnabled: {0}; IsVisible: {1}", availableWindow.SaveLine, availableWindow.RebuildAddin) }, advancedOperationsNode, new ProcessDictionary(changeAvailable[0]));
			TreeListNode selectedPipeOperationsNode = detailTree.AppendNode(new object[] { "selectedPipe", string.Format("IsEnabled: {0}; IsVisible: {1}", indentAppearance.SaveLine, indentAppearance.RebuildAddin) }, advancedOperationsNode, new ProcessDictionary(changeAvailable[1]));
			TreeListNode currentScopeOperationsNode = detailTree.AppendNode(new object[] { "currentScope", string.Format("IsEnabled: {0}; IsVisible: {1}", argErrorActive.SaveLine, argErrorActive.RebuildAddin) }, advancedOperationsNode, new ProcessDictionary(changeAvailable[2]));
			TreeListNode newCommandOperationsNode = detailTree.AppendNode(new object[] { "newCommand", string.Format("IsEnabled: {0}; IsVisible: {1}", viewLeave.SaveLine, viewLeave.RebuildAddin) }, advancedOperationsNode, new ProcessDictionary(changeAvailable[3]));

			// Reads SaveLine and RebuildAddin straight from the unreduced entries, unlike
			// advancedOperationsText above.
			string initialDisplayText = string.Format("newScope.SaveLine: {0}\r\nnewScope.RebuildAddin: {1}\r\nselectedPipe.SaveLine: {2}\r\nselectedPipe.RebuildAddin: {3}\r\ncurrentScope.SaveLine: {4}\r\ncurrentScope.RebuildAddin: {5}\r\nnewCommand.SaveLine: {6}\r\nnewCommand.RebuildAddin: {7}", changeAvailable[0].SaveLine, changeAvailable[0].RebuildAddin, changeAvailable[1].SaveLine, changeAvailable[1].RebuildAddin, changeAvailable[2].SaveLine, changeAvailable[2].RebuildAddin, changeAvailable[3].SaveLine, changeAvailable[3].RebuildAddin);
			TreeListNode lineAbortButton = detailTree.AppendNode(new object[] { "RebuildAddin operations", initialDisplayText }, advancedOperations, new ProcessDictionary(changeAvailable));

			TreeListNode newScopeButton = detailTree.AppendNode(new object[] { "newScope", string.Format("IsEnabled: {0}; IsVisible: {1}", changeAvailable[0].SaveLine, changeAvailable[0].RebuildAddin) }, lineAbortButton, new ProcessDictionary(changeAvailable[0]));
			TreeListNode resizeButton = detailTree.AppendNode(new object[] { "selectedPipe", string.Format("IsEnabled: {0}; IsVisible: {1}", changeAvailable[1].SaveLine, changeAvailable[1].RebuildAddin) }, lineAbortButton, new ProcessDictionary(changeAvailable[1]));
			TreeListNode renameButton = detailTree.AppendNode(new object[] { "currentScope", string.Format("IsEnabled: {0}; IsVisible: {1}", changeAvailable[2].SaveLine, changeAvailable[2].RebuildAddin) }, lineAbortButton, new ProcessDictionary(changeAvailable[2]));
			TreeListNode unbindButton = detailTree.AppendNode(new object[] { "newCommand", string.Format("IsEnabled: {0}; IsVisible: {1}", changeAvailable[3].SaveLine, changeAvailable[3].RebuildAddin) }, lineAbortButton, new ProcessDictionary(changeAvailable[3]));
			advancedOperations.Expanded = true;

			string testItemText = string.Format("ToggleDatabase: {0}\r\nEditConfig: {1}\r\nRemoveProcess: {2}\r\nDisposeMethod: {3}\r\nExitAssistant: {4}\r\nEditSymbol: {5}", lineAvailable.TestOutline.ToggleDatabase, lineAvailable.TestOutline.EditConfig, lineAvailable.TestOutline.RemoveProcess, lineAvailable.TestOutline.DisposeMethod, lineAvailable.TestOutline.ExitAssistant, lineAvailable.TestOutline.EditSymbol);
			TreeListNode testItem = detailTree.AppendNode(new object[] { "Test Outline", testItemText }, null);

			TreeListNode testToggleDatabase = detailTree.AppendNode(new object[] { "ToggleDatabase", string.Format("IsEnabled: {0}", lineAvailable.TestOutline.ToggleDatabase) }, testItem, null);
			TreeListNode testEditConfig = detailTree.AppendNode(new object[] { "EditConfig", string.Format("IsEnabled: {0}", lineAvailable.TestOutline.EditConfig) }, testItem, null);
			TreeListNode testRemoveProcess = detailTree.AppendNode(new object[] { "RemoveProcess", string.Format("IsEnabled: {0}", lineAvailable.TestOutline.RemoveProcess) }, testItem, null);
			TreeListNode testDisposeMethod = detailTree.AppendNode(new object[] { "DisposeMethod", string.Format("IsEnabled: {0}", lineAvailable.TestOutline.DisposeMethod) }, testItem, null);
			TreeListNode testExitAssistant = detailTree.AppendNode(new object[] { "ExitAssistant", string.Format("IsEnabled: {0}", lineAvailable.TestOutline.ExitAssistant) }, testItem, null);
			TreeListNode testEditSymbol = detailTree.AppendNode(new object[] { "EditSymbol", string.Format("IsEnabled: {0}", lineAvailable.TestOutline.EditSymbol) }, testItem, null);

			// The process command node is added only when ReduceDialog is non-empty. A null
			// ReduceDialog is not equal to "", so null still reaches this branch and gets a node.
			if (lineAvailable.ExtractOutline.ReduceDialog != "")
			{
				TreeListNode customPdfPropertyLabel = detailTree.AppendNode(new object[] { "Process command", lineAvailable.ExtractOutline.ReduceDialog }, null, "This is root node for the custom pdf properties.");
			}

			// Added without a condition, so this node appears even when SelectProcess is empty.
			TreeListNode customProcessLabels = detailTree.AppendNode(new object[] { "SelectProcess", lineAvailable.SelectProcess }, null, "This is root node for the custom custom process properties.");
			// The label "AttachDrive" sits over DetachVector, and "ToggleDatabase" on the next
			// line sits over BuildBitmap. Both are displayed under the text "PDF Encrypted".
			TreeListNode customPasswordOperations = detailTree.AppendNode(new object[] { "AttachDrive", string.Format("PDF Encrypted: {0}", lineAvailable.DetachVector) }, null);
			TreeListNode userPasswordOperations = detailTree.AppendNode(new object[] { "ToggleDatabase", string.Format("PDF Encrypted: {0}", lineAvailable.BuildBitmap) }, null);

			detailTree.EndUnboundLoad();
			return retVal;

		}
	}
}
