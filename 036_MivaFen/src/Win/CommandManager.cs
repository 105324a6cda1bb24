/*
 * Wraps another COS object so it can be numbered and written as its own indirect object, using the
 * ServerInvoker's ConnectToolbox value as a pass id. AssignNumber, ProcessObject and
 * ReplaceResource each remember the last pass id they acted on, so that numbering, the first-visit
 * check and writing each happen once per pass. The public members cast their object argument to
 * ServerInvoker and forward to the internal ones.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class CommandManager : PdfCosObject, ResourceTable 
	{
		private PdfCosObject containedObject;
		private long number;
		private long originalNumber;
		/// <summary>
		/// Last pass ids seen by numbering, checking and writing. All three start at zero, so a
		/// context whose ConnectToolbox is zero counts as already handled.
		/// </summary>
		private int numberedSaveId;
		private int writtenSaveId;
		private int checkedSaveId;

	 		internal CommandManager(PdfCosObject node)
{
	nextMessage = PdfCosObjectType.CosContainer;
	containedObject = node;
}
		internal PdfCosObject ContainedObject
{
get
{
	return containedObject;
}
}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
// The setter discards its value, so the number changes only through ObjectNumber or the assign
// methods.
get
{
	return ObjectNumber;
}
set
{
}
}
		internal long ObjectNumber
{
get
{
	return number;
}
set
{
	number = value;
}
}
		internal long OriginalNumber
{
get
{
	return originalNumber;
}
set
{
	originalNumber = value;
}
}
		/// <summary>
		/// Example: with counters 5 and a new pass id, number becomes 5 and 6 is returned. A second
		/// call in the same pass returns 5 unchanged.
		/// </summary>
		internal long AssignNumber(ServerInvoker context, long counters)
{
if (context.ConnectToolbox != numberedSaveId)
{
	numberedSaveId = context.ConnectToolbox;
	number = counters;
	counters++;
}
return counters;
}
        public bool ProcessObject(object saveContext)
{
	ServerInvoker context = saveContext as ServerInvoker;
	// True only on the first call for a given pass id.
	bool response = !(checkedSaveId == context.ConnectToolbox);
	checkedSaveId = context.ConnectToolbox;
	return response;
}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
{
return AssignNumber(saveContext as ServerInvoker, objectNumber);
}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
{
// Unlike AssignNumber, this always overwrites the number and pass id, even when this pass already
// numbered the object.
numberedSaveId = (saveContext as ServerInvoker).ConnectToolbox;
number = objectNumber;
return objectNumber += 1;
}
		internal override void ReplaceResource(ServerInvoker context, long objectNumber)
{
if (context.ConnectToolbox != writtenSaveId)
{
writtenSaveId = context.ConnectToolbox;
// Records where this object starts in the output, keyed by its number, before the header is
// written. The number field is used throughout, not the objectNumber argument.
context.ExitStub[number] = context.DisconnectControl.Position;
PackageInvoker.CloseView(context.DisconnectControl, new long[] { number });
context.DisconnectControl.Write(PdfCosObject.parentUri, 0, PdfCosObject.rootMessage);
ContainedObject.ReplaceResource(context, number);
context.DisconnectControl.Write(PdfCosObject.queryToken, 0, PdfCosObject.logMap);
}
}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
{
ReplaceResource(saveContext as ServerInvoker, objectNumber);
}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber)
{
ReplaceResource(saveContext as ServerInvoker, objectNumber);
}
	}
}
