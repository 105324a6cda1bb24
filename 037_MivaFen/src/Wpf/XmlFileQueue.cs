/*
 * Carries a batch of redaction areas into content parsing: PdfContentRedactor fills the lists with
 * AddRange, where entry i of each list describes the same area, sets the flag, and then gives this
 * object to the parser as its context.
 */
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;


namespace MivaFen.Wpf
{
	class XmlFileQueue : ReferenceEditor
	{
		private List<PdfStandardRectangle> handlerHeader;
		private List<PdfContentRedactType> timerID;
		private List<PdfColor> uriMap; // pixels

		private List<bool> reasonHeader;

		/// <summary>
		/// The DuplicateRedactedImages option for the whole batch; the redactor passes the value
		/// from the last area it added.
		/// </summary>
		private bool messageToken;

		internal XmlFileQueue(PdfCosDictionary handlerHeader)
			: base(handlerHeader)
		{
			this.handlerHeader = new List<PdfStandardRectangle>();
			this.CopyDevice = new PdfEncodingCollection();
			this.timerID = new List<PdfContentRedactType>();
			this.reasonHeader = new List<bool>();
			this.uriMap = new List<PdfColor>();
		}

		internal List<PdfStandardRectangle> GenerateMenuItem
		{
			get
			{
				return this.handlerHeader;
			}
		}

		internal List<PdfContentRedactType> EditToolbar
		{
			get
			{
				return this.timerID;
			}
		}

		internal List<PdfColor> DeletePath
		{
			get
			{
				return this.uriMap;
			}
		}

		internal List<bool> OpenDevice
		{
			get
			{
				return this.reasonHeader;
			}
		}

		internal bool OpenToolbar
		{
			get
			{
				return this.messageToken;
			}
			set
			{
				this.messageToken = value;
			}
		}
	}
}
