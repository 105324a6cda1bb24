/*
 * Models an action that changes the view of a 3D annotation, backed by the action's COS dictionary
 * with S set to GoTo3DView. View, ViewIndex and ViewName all write the same V entry, so whichever
 * setter runs last decides what is stored. The View getter returns only the cached object and does
 * not follow later index or name writes. TargetAnnotation writes the TA entry in the same way.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using MivaFen.Annotations;

namespace MivaFen.Actions
{
	public class PdfGoTo3DViewAction : PdfAction
	{
		Pdf3DView pdf3DView;
		Pdf3DAnnotation pdf3DAnnotation;

		public PdfGoTo3DViewAction ()
			: base (PdfActionType.GoTo3DView)
		{
			this.CosAction [PdfNames.S] = PdfNames.GoTo3DView;
		}

		/// <summary>
		/// For an action read from a dictionary, View and TargetAnnotation start as null, since
		/// only their setters fill the backing fields.
		/// </summary>
		internal PdfGoTo3DViewAction (PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfAction> loadedActions)
			: base (PdfActionType.GoTo3DView, dictionary, loadedActions)
		{
		}

		public Pdf3DView View
		{
			get
			{
				return this.pdf3DView;
			}
			set
			{
				this.pdf3DView = value;
				if (value != null) 
				{
					this.CosAction [PdfNames.V] = value.DisconnectFile;
				} 
				else 
				{
					this.CosAction [PdfNames.V] = (PdfCosObject)null;
				}
			}
		}

		public int ViewIndex
		{
			get
			{
				return this.CosAction.ChangeConnection ("V", -1);
			}
			set
			{
				// A negative index removes V instead of storing a number.
				if (value >= 0) 
				{
					this.CosAction [PdfNames.V] = new PdfCosNumber (value);
				} 
				else 
				{
					this.CosAction [PdfNames.V] = (PdfCosObject)null;
				}
			}
		}

		public string ViewName
		{
			get
			{
				return this.CosAction.ViewCommand ("V", "");
			}
			set
			{
				if (value != null) 
				{
					// The five single-letter values are stored as names, so "F" becomes a
					// PdfCosName while "Front" becomes a PdfCosString.
					if (value == "F" || value == "L" || value == "N" || value == "P" || value == "D") 
					{
						this.CosAction [PdfNames.V] = new PdfCosName (value);
						return;
					}
						
					this.CosAction [PdfNames.V] = new PdfCosString (value);
					return;
				}
				this.CosAction [PdfNames.V] = (PdfCosObject)null;
			}
		}

		public Pdf3DAnnotation TargetAnnotation
		{
			get
			{
				return this.pdf3DAnnotation;
			}
			set
			{
				this.pdf3DAnnotation = value;
				if (this.pdf3DAnnotation != null) 
				{
					this.CosAction [PdfNames.TA] = this.pdf3DAnnotation.DetachIcon;
				} 
				else 
				{
					this.CosAction [PdfNames.TA] = (PdfCosObject)null;
				}
			}
		}
	}
}
