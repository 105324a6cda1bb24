using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represent dictionary object that could be indirect.
	/// </summary>
	public class PdfCosDictionaryContainer : PdfCosDictionary, IWritableObject
	{
		private long m_number;
		private long m_generationNumber;
		private long m_createNumber;
		private long m_originalObjectNumber = 0;

		#region Data

		// used to detect if object is processed multiple times.
		protected int processContextID;
		// used to detect if object number was already assigned.
		protected int setObjectNumberContextID;
		// used to detect if object is saved multiple times.
		protected int saveContextID;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosDictionaryContainer"/> class.
		/// </summary>
		public PdfCosDictionaryContainer()
		{
			m_createNumber = 0;
			objectType = PdfCosObjectType.Cos;
		}


		internal PdfCosDictionaryContainer(Dictionary<PdfCosName, PdfCosObject> objects)
			: base(objects)
		{
			m_createNumber = 0;
			objectType = PdfCosObjectType.Cos;
		}

		internal PdfCosDictionaryContainer(params PdfCosObject[] objects)
			: base(objects)
		{
			m_createNumber = 0;
			objectType = PdfCosObjectType.Cos;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosDictionaryContainer"/> class.
		/// </summary>
		public PdfCosDictionaryContainer(PdfCosDictionary dictionary)
		{
			m_createNumber = 0;
			objectType = PdfCosObjectType.Cos;

			foreach (string key in dictionary.Keys)
			{
				this[key] = dictionary[key];
			}

			// Copying keys sets the flag through the indexer, so it is cleared to mark this as
			// unchanged.
			MayContainReferences = false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the object number.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long Number
		{
			get
			{
				return m_number;
			}
			// Writes are ignored; numbers come from ObjectNumber or the assignment methods.
			set
			{
			}
		}

		internal long ObjectNumber
		{
			get
			{
				return m_number;
			}
			set
			{
				m_number = value;
			}
		}

		internal long GenerationNumber
		{
			get
			{
				return m_generationNumber;
			}
			set
			{
				m_generationNumber = value;
			}
		}

		internal long CreatedFlag
		{
			get
			{
				return m_createNumber;
			}
			set
			{
				m_createNumber = value;
			}
		}

		/// <summary>
		/// Gets the original object number.
		/// </summary>
		public long OriginalObjectNumber
		{
			get
			{
				return this.m_originalObjectNumber;
			}
			internal set
			{
				this.m_originalObjectNumber = value;
			}
		}
		#endregion

		#region Methods

		internal override void ClearContents()
		{
			items.Clear();
		}

		/// <summary>
		/// Assigns at most once per save context, so repeated visits keep the first number and the
		/// counter.
		/// </summary>
		internal virtual long AssignObjNum(SaveContext saveContext, long objectNumber)
		{
			if (setObjectNumberContextID != saveContext.Id)
			{
				setObjectNumberContextID = saveContext.Id;

				if (!saveContext.Incremental)
				{
					ObjectNumber = objectNumber;
					objectNumber++;
				}
				else
				{
					// In incremental mode a nonzero CreatedFlag is reused as the number and the counter
					// does not move.
					if (m_createNumber == 0)
					{
						ObjectNumber = objectNumber;
						objectNumber++;
					}
					else
					{
						ObjectNumber = m_createNumber;
					}
				}
			}

			return objectNumber;
		}

		public bool ProcessObject(object saveContext)
		{
			int id = (saveContext as SaveContext).Id;
			// True only on the first call in a save context; the call itself marks the object as
			// processed.
			bool result = processContextID != id;
			processContextID = id;
			return result;
		}

		internal bool HaveSaved(int saveContextId)
		{
			// Compares against the save ID, not processContextID.
			return saveContextID == saveContextId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return AssignObjNum(saveContext as SaveContext, objectNumber);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			// Always takes the next number and records the context, so a later AssignObjNum in
			// this context makes no change.
			setObjectNumberContextID = (saveContext as SaveContext).Id;
			ObjectNumber = objectNumber;
			return ++objectNumber;
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			// In incremental mode an unmodified object whose number equals CreatedFlag is skipped.
			if (MayContainReferences || !saveContext.Incremental || CreatedFlag != ObjectNumber)
			{
				// Writes once per save context.
				if (saveContext.Id != saveContextID)
				{
					WriteNoCheck(saveContext, objectNumber);
				}
			}
		}

		/// <summary>
		/// Saves current dictionary to the Stream.
		/// </summary>
		/// <param name="saveContext">Save context.</param>
		/// <param name="objectNumber">Object Number assigned to the object.</param>
		/// <remarks>
		/// Saving occurs only if this object was not saved yet in this save context.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			Save(saveContext as SaveContext, objectNumber);
		}

		/// <summary>
		/// Saves current dictionary to the Stream as indirect object.
		/// </summary>
		/// <param name="saveContextObj">Save context.</param>
		/// <param name="objectNumber">Object Number assigned to the object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			SaveContext saveContext = saveContextObj as SaveContext;

			// Marked as saved before writing, so a reference cycle back to this object does not
			// write it again.
			saveContextID = saveContext.Id;
			// The cross-reference offset must be taken before the "N 0 obj" header is written.
			saveContext.Offsets[m_number] = saveContext.Stream.Position;

			ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[] { m_number });
			saveContext.Stream.Write(objBytes, 0, objBytes.Length);

			// Encrypts nested strings with this object's own number, not the passed one.
			base.Save(saveContext, m_number);

			saveContext.Stream.Write(endObjBytes, 0, endObjBytes.Length);
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			return objectToMatch is PdfCosDictionaryContainer && base.IsLogicalMatch(objectToMatch);
		}
		#endregion
	}
}
