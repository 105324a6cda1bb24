using System;
using System.ComponentModel;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Wraps a COS object so it is written as an indirect object.
	/// </summary>
	internal class TreeNodeResolver : PdfCosObject, DockingPaneList
	{
		#region Fields

		/// <summary>
		/// Node.
		/// </summary>
		private PdfCosObject _node;

		/// <summary>
		/// Object number.
		/// </summary>
		private long _objectNumber;

		/// <summary>
		/// Generation number.
		/// </summary>
		private long _generationNumber;

		/// <summary>
		/// Document id.
		/// </summary>
		private int _documentId2;

		/// <summary>
		/// Context id.
		/// </summary>
		private int _contextId;

		/// <summary>
		/// Context id.
		/// </summary>
		private int _contextId2;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="node"></param>
		internal TreeNodeResolver(PdfCosObject node)
		{
			uriList = PdfCosObjectType.CosContainer;
			_node = node;
		}

		#endregion  Constructors

		#region Properties

		/// <summary>
		/// Node.
		/// </summary>
		internal PdfCosObject Node
		{
			get
			{
				return _node;
			}
		}

		/// <summary>
		/// Object number.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long Number
		{
			get
			{
				return ObjectNumber;
			}
			set
			{
			}
		}

		/// <summary>
		/// Object number.
		/// </summary>
		internal long ObjectNumber
		{
			get
			{
				return _objectNumber;
			}
			set
			{
				_objectNumber = value;
			}
		}

		/// <summary>
		/// Generation number.
		/// </summary>
		internal long GenerationNumber
		{
			get
			{
				return _generationNumber;
			}
			set
			{
				_generationNumber = value;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Assign object number.
		/// </summary>
		/// <param name="saveContext">Save context.</param>
		/// <param name="objectNumber">Object number.</param>
		/// <returns>Object number.</returns>
		internal long AssignObjectNumber(GroupSet saveContext, long objectNumber)
		{
			// The number is assigned once per save context; a repeat call in the same save returns
			// the counter unchanged so the object keeps one number.
			if (saveContext.Allocate != _contextId)
			{
				_contextId = saveContext.Allocate;

				_objectNumber = objectNumber;
				objectNumber++;
			}

			return objectNumber;
		}

		/// <summary>
		/// True if has changed.
		/// </summary>
		/// <param name="saveContext"></param>
		/// <returns>True if has changed.</returns>
		public bool ProcessObject(object saveContext)
		{
			var context = saveContext as GroupSet;

			// Reports true only on the first call for a given save context and records it, so
			// later calls in that save report false.
			var result = (_documentId2 != context.Allocate);
			_documentId2 = context.Allocate;

			return result;
		}

		/// <summary>
		/// Assign object number.
		/// </summary>
		/// <param name="saveContext">Save context.</param>
		/// <param name="objectNumber">Object number.</param>
		/// <returns>Object number.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return AssignObjectNumber(saveContext as GroupSet, objectNumber);
		}

		/// <summary>
		/// Assign object number without comparing save contexts.
		/// </summary>
		/// <param name="saveContext">Save context.</param>
		/// <param name="objectNumber">Object number.</param>
		/// <returns>Object number.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			var context = saveContext as GroupSet;

			// Always takes the given number and advances the counter, even if a number was already
			// assigned in this save.
			_contextId = context.Allocate;
			_objectNumber = objectNumber;

			return ++objectNumber;
		}

		/// <summary>
		/// Write object.
		/// </summary>
		/// <param name="saveContext">Save context.</param>
		/// <param name="objectNumber">Object number.</param>
		internal override void SelectView(GroupSet saveContext, long objectNumber)
		{
			// Writes the object at most once per save context; the objectNumber argument is
			// ignored in favour of the assigned number.
			if (saveContext.Allocate != _contextId2)
			{
				_contextId2 = saveContext.Allocate;
				// The stream position is recorded before writing so the cross-reference entry
				// points at the object header.
				saveContext.SelectBitmap[_objectNumber] = saveContext.RemoveProject.Position;
				ControlFactory.ToggleView(saveContext.RemoveProject, new[] { _objectNumber });
				saveContext.RemoveProject.Write(currentCaption, 0, currentGenerator);
				// The inner node is written with this wrapper's number so its content is framed by
				// the header above and the trailer below.
				_node.SelectView(saveContext, _objectNumber);
				saveContext.RemoveProject.Write(userDataHandle, 0, propStoreCount);
			}
		}

		/// <summary>
		/// Write object.
		/// </summary>
		/// <param name="saveContext">Save context.</param>
		/// <param name="objectNumber">Object number.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			SelectView(saveContext as GroupSet, objectNumber);
		}

		/// <summary>
		/// Write object without asserting context.
		/// </summary>
		/// <param name="saveContext">Save context.</param>
		/// <param name="objectNumber">Object number.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContext, long objectNumber)
		{
			SelectView(saveContext as GroupSet, objectNumber);
		}

		#endregion Methods
	}
}
