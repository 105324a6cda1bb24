/*
 * Keeps a PDF dictionary that is written as a numbered indirect object, with its object number,
 * sequence number, original number and file offset. Three context IDs hold the GroupSet.Allocate
 * value of the last pass that visited, numbered and wrote the object, so within one pass each of
 * these happens at most once. A pass with a new Allocate value starts fresh without any reset
 * call. Numbering through CheckEditor has to come before writing, because WriteNoCheck emits the
 * stored number and records the output position under it in SelectBitmap.
 */
using MivaFen.Uwp;
namespace MivaFen.Core.Cos
{
	public class PdfCosDictionaryContainer : PdfCosDictionary, DockingPaneList
	{
		/// <summary>
		/// Object number emitted before the body; read through Number and RemoveDomain and set by
		/// the numbering methods.
		/// </summary>
		private long lastData;
		private long colorInitialized;
		/// <summary>
		/// An earlier object number, exposed as EnableProject. When it is nonzero and the context
		/// has BatchBuildDrive set, CheckEditor reuses it instead of consuming a new number.
		/// </summary>
		private long nextVersion;
		private long childUri;
		private long wrapperToken;
		/// <summary>
		/// Allocate value of the last ProcessObject call; TestDomain compares against it.
		/// </summary>
		protected int processContextID;
		protected int setObjectNumberContextID;
		protected int saveContextID;
		public PdfCosDictionaryContainer()
		{
			nextVersion = 0L;
			uriList = PdfCosObjectType.Cos;
		}
		
		internal PdfCosDictionaryContainer(System.Collections.Generic.Dictionary<PdfCosName, PdfCosObject> versionID)
			: base(versionID)
		{
			nextVersion = 0L;
			uriList = PdfCosObjectType.Cos;
		}
		
		internal PdfCosDictionaryContainer(params PdfCosObject[] versionID)
			: base(versionID)
		{
			nextVersion = 0L;
			uriList = PdfCosObjectType.Cos;
		}
		
		public PdfCosDictionaryContainer(PdfCosDictionary dictionary)
		{
			nextVersion = 0L;
			uriList = PdfCosObjectType.Cos;
			foreach (string current in dictionary.Keys)
			{
				base[current] = dictionary[current];
			}
			// With this flag false, SelectView may skip output when the assigned number equals
			// EnableProject under BatchBuildDrive.
			IncreaseAssistant = false;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long Number
		{
			get
			{
				return lastData;
			}
			set
			{
			}
		}
		
		internal long RemoveDomain
		{
			get
			{
				return lastData;
			}
			set
			{
				lastData = value;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long SequenceNumber
		{
			get
			{
				return colorInitialized;
			}
			internal set
			{
				colorInitialized = value;
			}
		}
		
		internal long EnableProject
		{
			get
			{
				return nextVersion;
			}
			set
			{
				nextVersion = value;
			}
		}
		public long OriginalObjectNumber
		{
			get
			{
				return childUri;
			}
			internal set
			{
				childUri = value;
			}
		}
		public long FileOffset
		{
			get
			{
				return wrapperToken;
			}
			internal set
			{
				wrapperToken = value;
			}
		}
		internal override void UncheckConnection()
		{
			JoinResource.Clear();
		}
		/// <summary>
		/// Assigns the number at most once per context. lastData is the next free number, and the
		/// return value is the next free number after the call. Example: with counter 7 in a new
		/// context without BatchBuildDrive, the object gets 7 and the call returns 8. Under
		/// BatchBuildDrive with EnableProject 3, the object gets 3 and 7 is returned unchanged. A
		/// second call in the same context changes nothing and returns 7.
		/// </summary>
		internal virtual long CheckEditor(GroupSet versionID, long lastData)
		{
			if (versionID.Allocate != setObjectNumberContextID)
			{
				setObjectNumberContextID = versionID.Allocate;
				if (!versionID.BatchBuildDrive)
				{
					this.lastData = lastData;
					lastData += 1L;
				}
				else
				{
					if (nextVersion != 0L)
					{
						this.lastData = nextVersion;
					}
					else
					{
						this.lastData = lastData;
						lastData += 1L;
					}
				}
			}
			return lastData;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool ProcessObject(object saveContext)
		{
			GroupSet groupSet = saveContext as GroupSet;
			bool result = processContextID != groupSet.Allocate;
			processContextID = groupSet.Allocate;
			return result;
		}
		
		internal bool TestDomain(int versionID)
		{
			return processContextID == versionID;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return CheckEditor(saveContext as GroupSet, objectNumber);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			// Unlike AssignObjectNumber, this overwrites the number even when one was already
			// assigned in this context.
			setObjectNumberContextID = (saveContext as GroupSet).Allocate;
			lastData = objectNumber;
			return objectNumber += 1L;
		}
		internal override void SelectView(GroupSet versionID, long lastData)
		{
			// Skips output when the flag is off, BatchBuildDrive is set and the assigned number
			// equals EnableProject.
			if (!IncreaseAssistant && versionID.BatchBuildDrive && EnableProject == RemoveDomain)
			{
				return;
			}
			// Writes at most once per context.
			if (versionID.Allocate != saveContextID)
			{
				WriteNoCheck(versionID, lastData);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			SelectView(saveContext as GroupSet, objectNumber);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			GroupSet groupSet = saveContextObj as GroupSet;
			saveContextID = groupSet.Allocate;
			// Records where the object starts in the output, keyed by its number, before anything
			// is written.
			groupSet.SelectBitmap[lastData] = groupSet.RemoveProject.Position;
			ControlFactory.ToggleView(groupSet.RemoveProject, new long[]
			{
				lastData
			});
			groupSet.RemoveProject.Write(PdfCosObject.currentCaption, 0, PdfCosObject.currentGenerator);
			// Body comes from the base dictionary, between the opening and closing markers.
			base.SelectView(groupSet, lastData);
			groupSet.RemoveProject.Write(PdfCosObject.userDataHandle, 0, PdfCosObject.propStoreCount);
		}
		
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			return objectToMatch is PdfCosDictionaryContainer && base.IsLogicalMatch(objectToMatch);
		}
	}
}
