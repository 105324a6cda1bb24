using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents an action that changes the current view of a 3D annotation.
	/// </summary>
	public class PdfGoTo3DViewAction : PdfAction
	{
		private Pdf3DView _pdf3DView;
		private Pdf3DAnnotation _pdf3DAnnotation;

		/// <summary>
		/// Creates new PdfGoTo3DViewAction object.
		/// </summary>
		public PdfGoTo3DViewAction()
			: base(PdfActionType.GoTo3DView)
		{
			this.CosAction[PdfNames.S] = PdfNames.GoTo3DView;
		}

		internal PdfGoTo3DViewAction(PdfCosDictionary action, Dictionary<PdfCosDictionary, PdfAction> processedActions)
			: base(PdfActionType.GoTo3DView, action, processedActions)
		{
		}

		/// <summary>
		/// Gets or sets an annotation view to jump.
		/// </summary>
		public Pdf3DView View
		{
			get
			{
				return this._pdf3DView;
			}
			// View, ViewIndex and ViewName all write the same V entry, so the last setter called
			// wins. The cached view is not cleared when the other setters change V.
			set
			{
				this._pdf3DView = value;

				// Stores the view's own dictionary, so later edits to that view show up in the
				// action.
				if (value != null)
				{
					this.CosAction[PdfNames.V] = value._cosDictionary;
				}
				else
				{
					this.CosAction[PdfNames.V] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets index of the view to which to jump in the view array of the target 3D annotation.
		/// Value -1 means invalid index.
		/// </summary>
		public int ViewIndex
		{
			get
			{
				return this.CosAction.GetInteger(PdfNames.V, -1);
			}
			set
			{
				// A negative index removes the V entry instead of storing it.
				if (value >= 0)
				{
					this.CosAction[PdfNames.V] = new PdfCosNumber(value);
				}
				else
				{
					this.CosAction[PdfNames.V] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets name of the view to which to jump. If null specified, the target annotation view is relative.
		/// </summary>
		public string ViewName
		{
			get
			{
				// Returns an empty string when V is absent.
				return this.CosAction.GetString(PdfNames.V, "");
			}
			set
			{
				if (value != null)
				{
					// These single letters are stored as names rather than strings; any other text
					// is written as a string.
					if (value == "F" || value == "P" || value == "R" || value == "L" || value == "A")
					{
						this.CosAction[PdfNames.V] = new PdfCosName(value);
					}
					else
					{
						this.CosAction[PdfNames.V] = new PdfCosString(value);
					}
				}
				else
				{
					this.CosAction[PdfNames.V] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the 3D annotation whose view is set by the action. If null, the action is applied to all 3D annotations on that page.
		/// </summary>
		public Pdf3DAnnotation TargetAnnotation
		{
			get
			{
				return this._pdf3DAnnotation;
			}
			set
			{
				this._pdf3DAnnotation = value;

				if (this._pdf3DAnnotation != null)
				{
					// Stores the annotation's indirect reference, so TA points at the existing
					// annotation object.
					this.CosAction[PdfNames.TA] = this._pdf3DAnnotation.DictionaryIndirect;
				}
				else
				{
					this.CosAction[PdfNames.TA] = null;
				}
			}
		}
	}
}
