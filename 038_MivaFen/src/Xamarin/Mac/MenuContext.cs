/*
 * Models a rendition action dictionary that holds a rendition object, the screen annotation it
 * plays on, and an operation number. The parameterless constructor builds a new dictionary and
 * fills in defaults through the property setters. The other constructor wraps an existing
 * dictionary and rebuilds the rendition wrapper from its entry.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Actions;
using MivaFen.Annotations;

namespace MivaFen.Xamarin.Mac
{
	internal class MenuContext : PdfAction
	{
		protected TeltanexTree lockHeader;

		internal MenuContext()
			: this(new PdfCosDictionaryContainer())
		{
			this.CosAction[PdfNames.Type] = PdfNames.Action;
			this.CosAction[PdfNames.S] = PdfNames.Rendition;
			this.BuildActivity = new TeltanexTree();
			this.DisconnectPlugin = 0;
			this.CosAction[PdfNames.Next] = null;
		}

		internal MenuContext(PdfCosDictionary addressInstance)
			: base(PdfActionType.Rendition, addressInstance)
		{
			PdfCosDictionaryContainer a = addressInstance[PdfNames.R] as PdfCosDictionaryContainer;
			if (a != null)
			{
				this.lockHeader = new TeltanexTree(a);
			}
		}

		internal TeltanexTree BuildActivity
		{
			get { return lockHeader; }
			set
			{
				this.lockHeader = value;

				if (lockHeader != null)
				{
					this.CosAction[PdfNames.R] = this.lockHeader.ExtractWindow;
				}
				else
				{
					this.CosAction[PdfNames.R] = null;
				}
			}
		}

		internal PdfScreenAnnotation DisconnectCommand
		{
			set
			{
				// A null value throws, because it is dereferenced without a check.
				this.CosAction[PdfNames.AN] = value.DetachDialog;
			}
		}

		internal int DisconnectPlugin
		{
			get
			{
				// A missing entry reads as 0, which matches the default the constructor writes.
				return this.CosAction.OrderStub(FileCollection.DetachQueue(74168), 0);
			}
			set
			{
				this.CosAction[PdfNames.OP] = new PdfCosNumber(value);
			}
		}
	}
}
