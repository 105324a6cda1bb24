using System.Collections.Generic;

using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
	/// <summary>
	/// Represents PDF goto 3d view action.
	/// </summary>
	public class PdfGoTo3DViewAction : PdfAction
	{
		/// <summary>
		/// View and ViewIndex share the V entry, so setting one overwrites the other.
		/// </summary>
		Pdf3DView view;
		Pdf3DAnnotation targetAnnotation;
		
		/// <summary>
		/// Creates new instance of PDF goto 3d view action.
		/// </summary>
		public PdfGoTo3DViewAction()
			: base(PdfActionType.GoTo3DView)
		{
			// set action type.
			CosAction[PdfNames.S] = PdfNames.GoTo3DView;
		}

		// internal contructor used for action construction from document.
		internal PdfGoTo3DViewAction(PdfCosDictionary nodeInitialized, Dictionary<PdfCosDictionary, PdfAction> nextData)
			: base(PdfActionType.GoTo3DView, nodeInitialized, nextData)
		{
		}

		/// <summary>
		/// Gets or sets PDF 3d view i.e. 3d view representation.
		/// </summary>
		public Pdf3DView View
		{
			get
			{
				return view;
			}
			set
			{
				view = value;
				if (view != null)
				{
					// V, the entry View, ViewIndex and ViewName all share, holds whichever was set
					// last, and the cached field can then get out of step with it.
					CosAction[PdfNames.V] = view.SplitBookmark;
				}
				else
				{
					CosAction[PdfNames.V] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets index of the view in the 3d annotation next views list.
		/// </summary>
		public int ViewIndex
		{
			get
			{
				// Returns -1 when V is missing or is not a number.
				return CosAction.ListActivator(PdfNames.V, -1);
			}
			set 
			{
				// A negative index removes V instead of storing it.
				if (value >= 0)
				{
					CosAction[PdfNames.V] = new PdfCosNumber(value);
				}
				else
				{
					CosAction[PdfNames.V] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets value of the PDF 3d view i.e. 3d view representation.
		/// </summary>
		public string ViewName
		{
			get
			{
				return CosAction.ReplaceContext(PdfNames.V, "");
			}
			set 
			{
				if (value != null)
				{
					// external names.
					if (value == PdfNames.Default || value == PdfNames.F || value == PdfNames.B || value == PdfNames.L || value == PdfNames.R)
					{
						CosAction[PdfNames.V] = new PdfCosName(value);
					}
					else
					{
						CosAction[PdfNames.V] = new PdfCosString(value);
					}
				}
				else
				{
					CosAction[PdfNames.V] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets 3d annotation which view would be change.
		/// </summary>
		public Pdf3DAnnotation TargetAnnotation
		{
			get
			{
				return targetAnnotation;
			}
			set 
			{
				targetAnnotation = value;
				if (targetAnnotation != null)
				{
					CosAction[PdfNames.TA] = targetAnnotation.OrderMenu;
				}
				else
				{
					CosAction[PdfNames.TA] = null;
				}
			}
		}
	}
}
