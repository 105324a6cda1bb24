/*
 * Reads a binary header from a stream, then seeks to offsets the header names to read a record, a
 * zero-terminated name and a run of integer values, and packs them all into an EmulatorType.
 * SortAddin must run first, because the other readers take their seek offsets from its fields.
 * When the stored name is empty, a name is cut from the string given at construction.
 */
using System;
using System.IO;

namespace MivaFen.Wpf {
	internal class EditorType {
		#region Private methods
		/// <summary>
		/// Serves only as the fallback name source in SearchEditor, where the Stream parameter of
		/// the same name shadows it, hence the explicit this.
		/// </summary>
		protected string logPosition;

		internal EditorType (string logPosition) {
			this.logPosition = logPosition;
		}

		/// <summary>
		/// The record, name and value readers each seek to an absolute offset from the start, so
		/// what they read depends only on the header values and not on where the previous read
		/// stopped.
		/// </summary>
		internal EmulatorType SearchEditor (Stream logPosition) {
			ToolbarSerializer toolbarSerializer = new ToolbarSerializer (logPosition);
			PartitionToken revisionGenerator = SortAddin (toolbarSerializer);
			ConditionResolver controlTestcase = CopyAddin (toolbarSerializer, revisionGenerator.outputHandle);
			string findText = ProcessSelection (toolbarSerializer, revisionGenerator.nameEnabled);
			// The fallback name is the text after the last occurrence of the first FunctionContext
			// string and before the last occurrence of the second. A missing first string starts
			// the cut at 0, and a missing second string runs it to the end.
			if (findText == "") {
				int startIndex = this.logPosition.LastIndexOf(FunctionContext.SearchEditor(71720));
				startIndex = startIndex == -1 ? 0 : startIndex + 1;
				int endIndex = this.logPosition.LastIndexOf(FunctionContext.SearchEditor(23964));
				endIndex = endIndex == -1 ? this.logPosition.Length : endIndex;
				findText = this.logPosition.Substring (startIndex, endIndex - startIndex);
			}
			int[] findArray = ShowCondition (toolbarSerializer, revisionGenerator.nextLog, revisionGenerator.syncObjectList, revisionGenerator.firstId);
			// ViewXmlFile is true when bit 0 of uriHeader is set or when messageEnabled equals
			// handlerPosition.
			EmulatorType controlDictionary = new EmulatorType {FindPage = findText, ViewXmlFile = ((revisionGenerator.uriHeader & 1) == 1 || revisionGenerator.messageEnabled == revisionGenerator.handlerPosition) ? true : false, RebuildTeltanex = revisionGenerator.addressInstance,
				UncheckMethod = controlTestcase.pathHeader, HideAddin = controlTestcase.generatorDisposed
			};
			// The first entry depends on ViewXmlFile, -20 when set and -100 otherwise, and the
			// rest are offset from the read values. For example, a generatorDisposed of 3 gives a
			// second entry of -8.
			controlDictionary.FindSymbol = new double[] {controlDictionary.ViewXmlFile ? -20 : -100, -(controlTestcase.generatorDisposed + 5), revisionGenerator.handlerPosition + 10, revisionGenerator.addressInstance + 5};
			controlDictionary.PrintDrive = controlTestcase.nextPath / 10f;
			controlDictionary.AttachBitmap = 80;
			controlDictionary.ToggleToolbar = controlTestcase.firstWindow;
			controlDictionary.NavigateReference = revisionGenerator.syncObjectList;
			controlDictionary.RebuildOptions = revisionGenerator.firstId;
			double findByte = 0;
			// findArray holds one value per index from syncObjectList to firstId inclusive, so x -
			// syncObjectList maps back into it. With syncObjectList 30 and firstId 35, six values
			// fill ChangeVector[30..35] and SelectSolution takes findArray[2]. If 32 is outside
			// the range, SelectSolution stays 0.
			for (int x = revisionGenerator.syncObjectList; x <= revisionGenerator.firstId; x++) {
				controlDictionary.ChangeVector [x] = findArray [x - revisionGenerator.syncObjectList];
				if (x == 32) {
					findByte = findArray [x - revisionGenerator.syncObjectList];
				}
			}
			controlDictionary.SelectSolution = findByte;
			return controlDictionary;
		}

		/// <summary>
		/// Each reader call consumes the next value from the current stream position, so the
		/// initializer order is the file layout, and reordering it would shift every later field.
		/// </summary>
		PartitionToken SortAddin (ActionHelper logPosition) {
			return new PartitionToken {
				logPosition = logPosition.CopyAddin(), managerInitialized = logPosition.ShowCondition(), pathHeader = logPosition.BatchBuildPage(60),
				firstWindow = logPosition.CopyAddin(), lockMap = logPosition.CopyAddin(), generatorDisposed = logPosition.CopyAddin(), nextPath = logPosition.CopyAddin(), addressInstance = logPosition.CopyAddin(),
				filterMap = logPosition.CopyAddin(), nextReason = logPosition.CopyAddin(), nextHandler = (byte)logPosition.ProcessAssistant(), keywordsList = (byte)logPosition.ProcessAssistant(), currentNames = (byte)logPosition.ProcessAssistant(),
				valuesDisposed = logPosition.CopyAddin(), caption = (byte)logPosition.ProcessAssistant(), pathHandle = logPosition.CopyAddin(), lineSet = logPosition.CopyAddin(), uriHeader = (byte)logPosition.ProcessAssistant(),
				messageEnabled = logPosition.CopyAddin(), handlerPosition = logPosition.CopyAddin(), syncObjectList = (byte)logPosition.ProcessAssistant(), firstId = (byte)logPosition.ProcessAssistant(), nameMap = (byte)logPosition.ProcessAssistant(),
				currentNode = (byte)logPosition.ProcessAssistant(), versionEnabled = logPosition.CopyAddin(), variableSet = logPosition.ShowCondition(), activeCaption = logPosition.ShowCondition(), variableCache = logPosition.ShowCondition(), namesLength = logPosition.ShowCondition(),
				queryEnabled = logPosition.CopyAddin(), outputHandle = logPosition.ShowCondition(), nextLog = logPosition.ShowCondition(), reasonToken = logPosition.ShowCondition(), timerHandle = logPosition.ShowCondition(), firstVersion = logPosition.ShowCondition(), nameEnabled = logPosition.ShowCondition()
			};
		}

		/// <summary>
		/// Seeks to the absolute offset taken from the header's outputHandle, then reads the record
		/// fields in order.
		/// </summary>
		ConditionResolver CopyAddin (ActionHelper logPosition, long managerInitialized) {
			long position = logPosition.PublishComponent.Seek (managerInitialized, SeekOrigin.Begin);
			return new ConditionResolver {
				logPosition = logPosition.CopyAddin(), managerInitialized = logPosition.BatchBuildPage(12), pathHeader = logPosition.CopyAddin(), firstWindow = logPosition.CopyAddin(),
				lockMap = logPosition.CopyAddin(), generatorDisposed = logPosition.CopyAddin(), nextPath = logPosition.SortAddin(), addressInstance = logPosition.SortAddin(), filterMap = logPosition.SortAddin(),
				nextReason = logPosition.SortAddin(), nextHandler = logPosition.SortAddin(), keywordsList = logPosition.SortAddin(), currentNames = logPosition.SortAddin()
			};
		}

		/// <summary>
		/// The name is a fixed 256-byte field that ends at the first zero byte, or covers all 256
		/// bytes when no zero byte is present.
		/// </summary>
		string ProcessSelection (ActionHelper logPosition, long managerInitialized) {
			long position = logPosition.PublishComponent.Seek (managerInitialized, SeekOrigin.Begin);
			byte[] stringBytes = logPosition.BatchBuildPage (256);
			int length = 0;
			for (; length < 256; length++) {
				if (stringBytes [length] == 0)
					break;
			}
			return XmlFileSite.ViewXmlFile.CleanContext (stringBytes, 0, length);
		}

		/// <summary>
		/// Reads firstWindow - pathHeader + 1 values starting at the given offset, one for each
		/// index in the inclusive range, so equal bounds read one value.
		/// </summary>
		int[] ShowCondition (ActionHelper logPosition, long managerInitialized, byte pathHeader, byte firstWindow) {
			int[] int32Array = new int [firstWindow - pathHeader + 1];
			long position = logPosition.PublishComponent.Seek (managerInitialized, SeekOrigin.Begin);
			for (int x = 0; x < int32Array.Length; x++) {
				int32Array [x] = logPosition.CopyAddin();
			}
			return int32Array;
		}
		#endregion
	}
}
