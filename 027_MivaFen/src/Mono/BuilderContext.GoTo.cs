/*
 * Builds a rendition action on a dictionary container, setting Type to Action and S to Rendition,
 * with an R entry kept in step with the DriveType field. When loading, R is wrapped in a DriveType
 * only if it is a PdfCosDictionaryContainer; otherwise the field stays null. The default
 * constructor also writes a fresh DriveType to R and 0 to OP.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Annotations;

namespace MivaFen.Mono
{
	internal class BuilderContext : PdfAction
	{
		protected DriveType dtype;

		internal BuilderContext ()
			: this (new PdfCosDictionaryContainer ())
		{
			this.CosAction [PdfNames.Type] = PdfNames.Action;
			this.CosAction [PdfNames.S] = PdfNames.Rendition;
			this.SelectTreeNode = new DriveType ();
			this.DeleteNode = 0;
			this.CosAction [PdfNames.Next] = null;
		}

		internal BuilderContext (PdfCosDictionary dictionary)
			: base (PdfActionType.Rendition, dictionary)
		{
			var pdfCosRegister = dictionary [PdfNames.R] as PdfCosDictionaryContainer;
			if (pdfCosRegister != null) 
			{
				this.dtype = new DriveType (pdfCosRegister);
			}
		}

		internal DriveType SelectTreeNode
		{
			get
			{
				return this.dtype;
			}
			set
			{
				this.dtype = value;
				if (this.dtype != null) 
				{
					this.CosAction [PdfNames.R] = this.dtype.Register;
				} 
				else 
				{
					this.CosAction [PdfNames.R] = (PdfCosObject)null;
				}
			}
		}

		internal PdfScreenAnnotation UncheckNode
		{
			set
			{
				this.CosAction [PdfNames.AN] = value.DetachIcon;
			}
		}

		internal int DeleteNode
		{
			get
			{
				return this.CosAction.ChangeConnection ("OP", 0);
			}
			set
			{
				// OP is written as a number built from the int converted to double and is read
				// back through ChangeConnection.
				this.CosAction [PdfNames.OP] = new PdfCosNumber ((double)value);
			}
		}
	}
}
