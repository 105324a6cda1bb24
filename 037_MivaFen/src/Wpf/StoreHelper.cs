/*
 * Wraps a PDF action dictionary of subtype Rendition. A Toolbox is kept in a field, and each
 * assignment through AllocateStub is mirrored into the dictionary's R entry. The parameterless
 * constructor chains to the dictionary constructor with a new container and then fills in Type, S,
 * R, OP and Next. The dictionary constructor instead rebuilds the Toolbox from an existing R
 * dictionary.
 */
using System;
using MivaFen.Actions;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Represents a rendition action that controls the playing of multimedia content.
	/// </summary>
	internal class StoreHelper : PdfAction
	{
		/// <summary>
		/// Backing field for AllocateStub. Writing to it directly leaves the R entry of CosAction
		/// unchanged.
		/// </summary>
		protected Toolbox keywordsPosition;

		internal StoreHelper()
			: this(new PdfCosDictionaryContainer())
		{
			CosAction[Core.PdfNames.Type] = Core.PdfNames.Action;
			CosAction[Core.PdfNames.S] = Core.PdfNames.Rendition;
			// Setting the property instead of the field also stores the new Toolbox's NavigateForm
			// under R.
			AllocateStub = new Toolbox();
			QuoteMethod = 0;
			CosAction[Core.PdfNames.Next] = null;
		}

		internal StoreHelper(PdfCosDictionary actionDictionary)
			: base(PdfActionType.Rendition, actionDictionary)
		{
			// The as cast gives null when R is not a PdfCosDictionaryContainer, and in that case
			// keywordsPosition stays null.
			PdfCosDictionaryContainer renditionDictionary = actionDictionary[Core.PdfNames.R] as PdfCosDictionaryContainer;
			if (renditionDictionary != null)
			{
				keywordsPosition = new Toolbox(renditionDictionary);
			}
		}

		internal Toolbox AllocateStub
		{
			get { return keywordsPosition; }
			set
			{
				keywordsPosition = value;
				if (keywordsPosition != null)
				{
					CosAction[Core.PdfNames.R] = keywordsPosition.NavigateForm;
				}
				else
				{
					// When a null Toolbox is assigned, null is stored under R rather than leaving
					// the earlier Toolbox's entry in place.
					CosAction[Core.PdfNames.R] = null;
				}
			}
		}

		internal Annotations.PdfScreenAnnotation UncheckPlugin
		{
			// This property is write-only and reads value.NavigateAction, so assigning null throws
			// a NullReferenceException.
			set { CosAction[Core.PdfNames.AN] = value.NavigateAction; }
		}

		internal int QuoteMethod
		{
			get { return CosAction.OpenXmlFile(CommanselneNoer.TestPartition(77106), 0); }
			set { CosAction[Core.PdfNames.OP] = new PdfCosNumber(value); }
		}
	}
}
