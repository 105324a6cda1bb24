/*
 * Holds four lists, of rectangles, redact types, colors and booleans, plus one flag, on top of
 * what EditorScope keeps from the given dictionary. The lists start empty in the constructor, and
 * the properties hand out those same list objects, so callers fill and read them in place.
 */
using System;
using System.Collections.Generic;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Fonts;
using MivaFen.Core.Fonts.OpenType;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Internal.Cryptography;
using MivaFen.Redaction;

namespace MivaFen.Xamarin.Mac
{
	class ReferenceInvoker  : EditorScope
	{
		private List<PdfStandardRectangle> fontHeader;
		private List<PdfContentRedactType> reasonPosition;
		private List<PdfColor> messageToken;
		private List<Boolean> outputHeader;
		private Boolean dataList;

		/// <summary>
		/// Every list is created here, so none of the list properties ever returns null.
		/// </summary>
		internal ReferenceInvoker(PdfCosDictionary fontHeader) : base(fontHeader)
    {
			this.fontHeader = new List<PdfStandardRectangle>();
			FindVector = new PdfEncodingCollection();
			reasonPosition = new List<PdfContentRedactType>();
			outputHeader = new List<Boolean>();
			messageToken = new List<PdfColor>();
		}

		internal List<PdfStandardRectangle> SelectComponent
    {
			get { return fontHeader; }
		}

		internal List<PdfContentRedactType> ExitDomain
    {
			get { return reasonPosition; }
		}

		internal List<PdfColor> PublishBookmark
    {
			get { return messageToken; }
		}

		internal List<Boolean> ViewTreeNode
    {
			get { return outputHeader; }
		}

		/// <summary>
		/// This flag stays false until a caller sets it.
		/// </summary>
		internal Boolean OpenDisk
    {
			get { return dataList; }
			set { dataList = value; }
		}
	}
}
