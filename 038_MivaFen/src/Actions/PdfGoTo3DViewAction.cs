/*
 * Wraps an action dictionary that switches a 3D annotation to a chosen view and exposes that view
 * and its target as properties. Each setter writes straight into the dictionary, and the fields
 * keep the last objects assigned. View, ViewIndex and ViewName all write the same entry, so
 * setting one replaces whatever another stored.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Actions
{
	public class PdfGoTo3DViewAction : PdfAction
	{
		private Pdf3DView parentManager;
		private Pdf3DAnnotation logHandle;

		public PdfGoTo3DViewAction()
			: base(PdfActionType.GoTo3DView)
		{
			// Sets the action subtype so readers treat this dictionary as a go-to-3D-view action.
			this.CosAction[PdfNames.S] = PdfNames.GoTo3DView;
		}

		internal PdfGoTo3DViewAction(PdfCosDictionary addressInstance, Dictionary<PdfCosDictionary, PdfAction> queryHeader)
			: base(PdfActionType.GoTo3DView, addressInstance, queryHeader)
		{
		}

		public Pdf3DView View
		{
			get { return parentManager; }
			set
			{
				parentManager = value;

				if (value != null)
				{
					this.CosAction[PdfNames.V] = value.ConnectActivity;
				}
				else
				{
					this.CosAction[PdfNames.V] = null;
				}
			}
		}

		public int ViewIndex
		{
			// -1 is the fallback passed in for when the entry is not found.
			get { return this.CosAction.OrderStub(FileCollection.DetachQueue(26683), -1); }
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

		public string ViewName
		{
			get { return this.CosAction.AddDomain(FileCollection.DetachQueue(26683), ""); }
			set
			{
				if (value != null)
				{
					// A value matching one of five fixed strings is stored as a PDF name. Any
					// other text is stored as a string object.
					if (value == FileCollection.DetachQueue(463) ||
						value == FileCollection.DetachQueue(454307) ||
						value == FileCollection.DetachQueue(16535) ||
						value == FileCollection.DetachQueue(820) ||
						value == FileCollection.DetachQueue(24223))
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

		public Pdf3DAnnotation TargetAnnotation
		{
			get { return logHandle; }
			set
			{
				logHandle = value;

				if (logHandle != null)
				{
					this.CosAction[PdfNames.TA] = logHandle.DetachDialog;
				}
				else
				{
					this.CosAction[PdfNames.TA] = null;
				}
			}
		}
	}
}
