/*
 * Wraps a PDF rendition action dictionary. The parameterless constructor builds a new one with
 * Type Action, subtype Rendition, an empty rendition and operation 0, while the other adopts an
 * existing dictionary. Rendition, ScreenAnnotation and Operation write straight into its R, AN and
 * OP entries.
 */
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class OutlineDesigner : PdfAction
	{
		protected DomainInfo rendition;

		internal OutlineDesigner()
			: this(new PdfCosDictionaryContainer())
		{
			CosAction[PdfNames.Type] = PdfNames.Action;
			CosAction[PdfNames.S] = PdfNames.Rendition;

			this.Rendition = new DomainInfo();

			this.Operation = 0;

			CosAction[PdfNames.Next] = null;
		}

		internal OutlineDesigner(PdfCosDictionary cosAction)
			: base(PdfActionType.Rendition, cosAction)
		{
			var obj = cosAction[PdfNames.R] as PdfCosDictionaryContainer;
			// An R entry that is not a dictionary container leaves rendition null.
			if (obj != null)
				this.rendition = new DomainInfo(obj);
		}

		internal DomainInfo Rendition
		{
			get
			{
				return rendition;
			}
			set
			{
				rendition = value;
				// A null value writes null to R, so the previous rendition is not kept.
				if (rendition != null)
					CosAction[PdfNames.R] = rendition.NavigateMenuItem;
				else
					CosAction[PdfNames.R] = null;
			}
		}

		internal PdfScreenAnnotation ScreenAnnotation
		{
			set
			{
				CosAction[PdfNames.AN] = value.GenerateTreeNode;
			}
		}

		internal int Operation
		{
			get
			{
				return CosAction.PublishPartition(FunctionResolver.OpenNode(73798), 0);
			}
			set
			{
				CosAction[PdfNames.OP] = new PdfCosNumber(value);
			}
		}
	}
}
