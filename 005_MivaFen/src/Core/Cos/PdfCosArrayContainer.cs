/*
 * Wraps a PDF array as a numbered indirect object and carries it through a save. A save context
 * passes through it in order: Deploy or AssignObjectNumber gives the array its object number,
 * ProcessObject reports the first visit in that context, and Write emits the object body. Each
 * step stores the context's ReplaceFile value in its own field, so repeating a step within one
 * save does nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Cos
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfCosArrayContainer : PdfCosArray, PartitionTable
	{
		#region Private fields

		// indicates object number
		private long mNumber;

		private long mSequenceNumber;

        // indicates object number read from the source document
        private long mParsedNumber;

        private long mOriginalObjectNumber;

        private long mFileOffset;

		protected int processContextID;
		protected int setObjectNumberContextID;
		protected int saveContextID;

		#endregion

		#region Constructors

		/// <summary>
		/// The base constructor keeps this list as is rather than copying it, and the new object
		/// starts marked modified.
		/// </summary>
		internal PdfCosArrayContainer(List<PdfCosObject> items)
			: base(items)
		{
		}


		#endregion

		#region Properties

        [EditorBrowsable(EditorBrowsableState.Never)]
		public long Number { get { return mNumber; } set { } }

		internal long ObjectNumber
		{
			get { return mNumber; }
			set { mNumber = value; }
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public long SequenceNumber
		{
			get { return mSequenceNumber; }
			internal set { mSequenceNumber = value; }
		}

		internal long ParsedObjectNumber
		{
			get { return mParsedNumber; }
			set { mParsedNumber = value; }
		}

		public long OriginalObjectNumber
		{
			get { return mOriginalObjectNumber; }
			internal set { mOriginalObjectNumber = value; }
		}

		public long FileOffset
		{
			get { return mFileOffset; }
			internal set { mFileOffset = value; }
		}

		#endregion

		#region Method

        [EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return Deploy(saveContext as NodeInvoker, objectNumber);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			NodeInvoker nodeInvoker = saveContext as NodeInvoker;

			// Unlike Deploy, this sets the number even when this context was already seen. It
			// returns the next free number, so 7 gives 8.
			this.setObjectNumberContextID = nodeInvoker.ReplaceFile;
			this.mNumber = objectNumber;
			return ++objectNumber;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ProcessObject(object saveContext)
		{
			NodeInvoker nodeInvoker = saveContext as NodeInvoker;

			if (processContextID != nodeInvoker.ReplaceFile)
			{
				processContextID = nodeInvoker.ReplaceFile;
				return true;
			}
			else
			{
				return false;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			ExtractDockingPane(saveContext as NodeInvoker, objectNumber);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			NodeInvoker saveContext = saveContextObj as NodeInvoker;

			saveContextID = saveContext.ReplaceFile;
			// The output position is stored under this object's number in the context's
			// DisableDrive map before anything is written. The number header and the fixed byte
			// sequences then enclose the items.
			saveContext.DisableDrive[this.mNumber] = saveContext.BatchBuildTreeNode.Position;
            NodeEditor.ResolveServer(saveContext.BatchBuildTreeNode, new long[] { mNumber });
            saveContext.BatchBuildTreeNode.Write(PdfCosObject.lockSet, 0, PdfCosObject.cancelHeader);
			
			base.ExtractDockingPane(saveContext, this.mNumber);

            saveContext.BatchBuildTreeNode.Write(PdfCosObject.queryHeader, 0, PdfCosObject.addressToken);
		}
        
		internal virtual long Deploy(NodeInvoker nodeInvoker, long number)
		{
			// Numbers are handed out once per save context. When CloseMenuItem is false, each
			// array gets a fresh number. When it is true, an array with a parsed number keeps that
			// number and uses none up, so a call with 12 and a parsed number of 5 sets 5 and
			// returns 12.
			if (nodeInvoker.ReplaceFile != setObjectNumberContextID)
			{
				setObjectNumberContextID = nodeInvoker.ReplaceFile;
				if (!nodeInvoker.CloseMenuItem)
				{
					mNumber = number;
					number++;
				}
				else if (mParsedNumber == 0)
				{
					mNumber = number;
					number++;
				}
				else
				{
					mNumber = mParsedNumber;
				}
			}

			return number;
		}

		internal override void ExtractDockingPane(NodeInvoker nodeInvoker, long dictStreamLength)
		{
			// The body is written only if the array or a nested item changed, if CloseMenuItem is
			// false, or if the number differs from the parsed one.
			if (IsModified || !nodeInvoker.CloseMenuItem || ParsedObjectNumber != ObjectNumber)
			{
				if (nodeInvoker.ReplaceFile != saveContextID)
				{
					WriteNoCheck(nodeInvoker, dictStreamLength);
				}
			}
		}

		#endregion
	}
}
