using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Annotations;
using System.Collections.Generic;

namespace MivaFen.Actions
{
	/// <summary>
	/// Specifies a PDF action that sets the current view of a 3D annotation.
	/// </summary>
	public class PdfGoTo3DViewAction : PdfAction
	{
		/// <summary>
		/// View, ViewIndex and ViewName all write the single V entry, so the last assignment wins.
		/// Clearing one also clears what the others stored.
		/// </summary>
		private Pdf3DView pdfView;

		private Pdf3DAnnotation targetAnnotation;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfGoTo3DViewAction"/> class.
		/// </summary>
		public PdfGoTo3DViewAction() : base(PdfActionType.GoTo3DView)
		{
			this.CosAction[PdfNames.S] = PdfNames.GoTo3DView;
		}

		/// <summary>
		/// The cached view and annotation stay null for loaded actions, even when V or TA exist in
		/// the dictionary.
		/// </summary>
		internal PdfGoTo3DViewAction(PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> rootContainer ): base(PdfActionType.GoTo3DView, dictionary, rootContainer) {}

		/// <summary>
		/// Gets or sets 3D view.
		/// </summary>
		public Pdf3DView View
		{
			get
			{
				return this.pdfView;
			}

			set
			{
				pdfView = value;

				if (value != null)
				{
					this.CosAction[PdfNames.V] = value.RebuildToolbar;
				}
				else
				{
					this.CosAction[PdfNames.V] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets 3D view index.
		/// </summary>
		public int ViewIndex
		{
			get
			{
				// -1 is passed as the fallback for V. It matches the setter, where any negative
				// index clears V.
				return this.CosAction.PublishPartition(PdfNames.V, -1);
			}

			set
			{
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
		/// Returns the name of the 3D view, for referencing in a 3DView action.
		/// </summary>
		public string ViewName
		{
			get
			{
				return this.CosAction.NavigateControl(PdfNames.V, "");
			}
			set
			{
				if (value != null)
				{
					// Only these exact, case-sensitive names are stored as name objects. Any other
					// text, such as "front", is stored as a string.
					if (value == "F" || value == "Default" ||  value == "FRONT" || value == "Front" || value == "FRONT_TOP_LEFT")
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
		/// Gets or sets target annotation.
		/// </summary>
		public Pdf3DAnnotation TargetAnnotation
		{
			get
			{
				return this.targetAnnotation;
			}

			set
			{
				targetAnnotation = value;

				if (value != null)
				{
					// TA is written from the annotation, and the instance is also cached for the
					// getter.
					this.CosAction[PdfNames.TA] = value.GenerateTreeNode;
				}
				else
				{
					this.CosAction[PdfNames.TA] = null;
				}
			}
		}
	}
}
