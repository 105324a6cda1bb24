/*
 * Internal action that stores an R entry as a FileCollection, an AN entry from a screen annotation
 * and an OP number. The parameterless constructor first runs the parsing constructor on an empty
 * container, which finds no R, and then fills in the defaults.
 */
namespace MivaFen.Win
{
	using System;
	using MivaFen.Actions;
	using MivaFen.Annotations;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal class RenditionAction : PdfAction
	{
		protected FileCollection renditions;

		internal RenditionAction() : this(new PdfCosDictionaryContainer())
		{
			CosAction[PdfNames.Type] = PdfNames.Action;
			CosAction[PdfNames.S] = PdfNames.Rendition;

			Renditions = new FileCollection();

			Operation = 0;

			CosAction[PdfNames.Next] = null;
		}

		internal RenditionAction(PdfCosDictionary cosAction) : base(PdfActionType.Rendition, cosAction)
		{
			// R is wrapped only when it is a PdfCosDictionaryContainer. Otherwise renditions stays
			// null.
			PdfCosDictionaryContainer cosRenditions = cosAction[PdfNames.R] as PdfCosDictionaryContainer;

			if (cosRenditions != null)
			{
				renditions = new FileCollection(cosRenditions);
			}
		}

		internal FileCollection Renditions
		{
			get
			{
				return renditions;
			}

			set
			{
				renditions = value;

				if (renditions != null)
				{
					CosAction[PdfNames.R] = renditions.RegisterClient;
				}
				else
				{
					CosAction[PdfNames.R] = null;
				}
			}
		}
		internal PdfScreenAnnotation ScreenAnnotation
		{
			set { CosAction[PdfNames.AN] = value.UnregisterOutline; }
		}

		internal int Operation
		{
			get
			{
				// OP is read through SplitCommand with 0 passed for it, the same value the
				// parameterless constructor writes.
				return CosAction.SplitCommand("OP", 0);
			}

			set
			{
				CosAction[PdfNames.OP] = new PdfCosNumber(value);
			}
		}
	}
}
