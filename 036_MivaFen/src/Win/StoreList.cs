/*
 * Wraps another COS object so that it can be numbered and written as its own top-level object. It
 * keeps the BuildSelection value of the FileManager's last session for each step, so that
 * numbering, processing and writing each happen at most once per session. A save first takes a
 * number through OpenDomain or AssignObjectNumber. It then calls PublishComponent, or Write, to
 * record the stream offset and emit the wrapped object under that number.
 */
#region Uses

using MivaFen.Core.Cos;
using MivaFen.Core;
using System.ComponentModel;

#endregion

namespace MivaFen.Win
{
	internal class StoreList : PdfCosObject, BitmapStream
	{
		/// <summary>
		/// The wrapped object, exposed as CloseDisk and written between this container's opening
		/// and closing bytes.
		/// </summary>
		private PdfCosObject innerObject;
		private long assignedNumber;
		private long auxiliaryNumber;
		/// <summary>
		/// Each of these holds the BuildSelection of the last session in which numbering, writing
		/// or ProcessObject ran; all start at zero.
		/// </summary>
		int numberedSessionId;
		int writtenSessionId;
		int processedSessionId;

		internal StoreList(PdfCosObject innerObject)
		{
			captionDisposed = PdfCosObjectType.CosContainer;
			this.innerObject = innerObject;
		}

		internal PdfCosObject CloseDisk { get { return innerObject; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long Number { get { return OrderResource; } set { } }
		internal long OrderResource { get { return assignedNumber; } set { assignedNumber = value; } }
		internal long InsertEditor { get { return auxiliaryNumber; } set { auxiliaryNumber = value; } }
		/// <summary>
		/// Takes nextNumber only once per session. With nextNumber 5 in a new session, this object
		/// gets 5 and 6 is returned; a second call in the same session returns its argument
		/// unchanged and keeps 5.
		/// </summary>
		internal long OpenDomain(FileManager manager, long nextNumber)
		{
			if (manager.BuildSelection != numberedSessionId)
			{
				numberedSessionId = manager.BuildSelection;
				assignedNumber = nextNumber;
				nextNumber++;
			}
			return nextNumber;
		}
		
		/// <summary>
		/// Returns true only on the first call in a session, so a caller visits this object once
		/// per save.
		/// </summary>
		public bool ProcessObject(object saveContext)
		{
			FileManager manager = saveContext as FileManager;
			bool changed = this.processedSessionId != manager.BuildSelection;
			this.processedSessionId = manager.BuildSelection;
			return changed; 
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return this.OpenDomain(saveContext as FileManager, objectNumber);
		}

		/// <summary>
		/// Unlike OpenDomain, this always takes the given number and re-marks the session, even if
		/// a number was already assigned in it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			numberedSessionId = (saveContext as FileManager).BuildSelection;
			assignedNumber = objectNumber;
			return ++objectNumber;
		}

		/// <summary>
		/// Writes at most once per session. The objectNumber argument is ignored; assignedNumber
		/// must already be set by numbering, because it keys the offset table and the header.
		/// </summary>
		internal override void PublishComponent(FileManager manager, long objectNumber)
		{
			if (manager.BuildSelection != writtenSessionId)
			{
				writtenSessionId = manager.BuildSelection;
				// The offset is recorded before any bytes are emitted, so the table entry points
				// at the start of this object.
				manager.TestEditor[this.assignedNumber] = manager.QuoteRegistry.Position;
				AssemblySerializer.CopyEmulator(manager.QuoteRegistry, new long[] { this.assignedNumber });
				manager.QuoteRegistry.Write(PdfCosObject.lastOutput, 0, PdfCosObject.previousContainer);
				this.CloseDisk.PublishComponent(manager, this.assignedNumber);
				manager.QuoteRegistry.Write(PdfCosObject.optionsInstance, 0, PdfCosObject.previousSession);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			PublishComponent(saveContext as FileManager, objectNumber); 
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContext, long objectNumber)
		{
			PublishComponent(saveContext as FileManager, objectNumber);
		}

	}
}
