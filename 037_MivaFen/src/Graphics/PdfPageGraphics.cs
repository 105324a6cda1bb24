/*
 * Writes a page's drawing into its content streams and manages those streams. The constructor sets
 * up the first stream with the given inversion and flip flags. AttachToPage and Clear replace the
 * page's Contents array with one fresh pending stream, and Compress Flate-encodes the current
 * stream and opens a new one after it. CompressAndClose marks the graphics as pending until Clear
 * resets it. BeginOptionalContentGroup and EndOptionalContentGroup write to the current stream and
 * are meant to be called in pairs.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	public class PdfPageGraphics : PdfGraphics
	{
		/// <summary>
		/// Set to true by CompressAndClose and back to false by Clear.
		/// </summary>
		private bool m_pending;

		internal PdfPageGraphics(PdfPage page, bool isInverted, bool isFlipped) : base(page)
		{
			cosContentStream.InternalStream = new PdfCosContentStream(true, isInverted, isFlipped);
			m_pending = false;
		}

		internal bool IsPending
		{
			get
			{
				return m_pending;
			}
		}

		internal void AppendContent(PdfStandardRectangle clipBox)
		{
			PdfCosContentStream pageContentStream = cosContentStream.InternalStream as PdfCosContentStream;
			if (pageContentStream != null)
			{
				int rotation = (graphicsContainer as PdfPage).Rotation;
				MemoryStream stream = new MemoryStream(128);
				// The clip box is written using the page rotation. Only Length bytes are appended
				// because GetBuffer returns the whole backing array, which can be longer than the
				// data written.
				PathManager.DrawRectangle(stream, clipBox.LLX, clipBox.LLY, clipBox.URX, clipBox.URY, rotation);
				pageContentStream.AppendContent(stream.GetBuffer(), 0, (int)stream.Length);
			}
		}

		internal override void AttachToPage()
		{
			(graphicsContainer as PdfPage).ReuseGraphics = false;
			(graphicsContainer as PdfPage).SetGraphicsPosition(PdfPageGraphicsPosition.UnderExistingPageContent);
			(graphicsContainer as PdfPage).Graphics = null;

			// Any existing content streams are dropped, so the page then holds only the new
			// pending stream.
			PdfCosArray contents = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			contents.Clear();
			CurrentStream = new PdfCosStream();
			CurrentStream.InternalStream = new PdfCosContentStream(true, false, false);
			CurrentStream.IsPendingBuild = true;
			contents.Add(CurrentStream);
		}

		public void Compress()
		{
			PdfCosContentStream pageContentStream = CurrentStream.InternalStream as PdfCosContentStream;
			pageContentStream.CopyContentStream();

			CurrentStream[PdfNames.Filter] = PdfNames.FlateDecode;
			CurrentStream.InternalStream = pageContentStream.FlateEncode();

			PdfCosArray contents = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			// Inserting at index + 1 keeps the new stream right after the compressed one, so later
			// drawing stays in order in Contents. The new stream keeps the inversion flag but not
			// the flip flag.
			int index = contents.IndexOf(CurrentStream);

			CurrentStream = new PdfCosStream();
			CurrentStream.InternalStream = new PdfCosContentStream(false, pageContentStream.IsInverted, false);
			CurrentStream.IsPendingBuild = true;
			contents.Insert(index + 1, CurrentStream);
		}

		public override void CompressAndClose()
		{
			PdfCosContentStream pageContentStream = CurrentStream.InternalStream as PdfCosContentStream;
			if (pageContentStream != null)
			{
				// flatedecode content
				cosContentStream[PdfNames.Filter] = PdfNames.FlateDecode;
				cosContentStream.InternalStream = pageContentStream.FlateEncode();
			}

			m_pending = true;
		}

		public void Clear()
		{
			graphicsState.Clear();

			PdfGraphicsState st = new PdfGraphicsState();
			st.DashPhase = 99999999;
			st.DashPattern = new double[0];
			st.LineCap = (PdfLineCap)99999;
			st.LineJoin = (PdfLineJoin)99999;

			// Resets marked-content numbering and then replaces Contents and Resources, so all
			// earlier drawing and resources of the page are discarded.
			mcidCount = 0;
			graphicsState.Push(st);

			CurrentStream = new PdfCosStream();
			CurrentStream.InternalStream = new PdfCosContentStream(true, false, false);
			CurrentStream.IsPendingBuild = true;

			PdfCosArray contentArray = new PdfCosArray();

			graphicsContainer.ContentStreamContainer[PdfNames.Contents] = contentArray;
			contentArray.Add(CurrentStream);
			graphicsContainer.ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();

			m_pending = false;
		}

		public void BeginOptionalContentGroup(PdfOptionalContentBase optionalContent)
		{
			PdfPage page = graphicsContainer as PdfPage;

			if (page.Document == null)
			{
				throw new InvalidOperationException("Document must be set!");
			}

			// The resource name returned here is the property name used by the marked-content
			// operator below.
			string propertyName = graphicsContainer.AddResource(optionalContent);

			PdfOptionalContentGroup optionalContentGroup = optionalContent as PdfOptionalContentGroup;
			if (optionalContentGroup != null)
			{
				page.Document.OptionalContentProperties.InternalGroups.Add(optionalContentGroup);
			}
			else
			{
				PdfOptionalContentSet optionalContentSet = optionalContent as PdfOptionalContentSet;

				for (int i = 0; i < optionalContentSet.OptionalContentGroups.Count; i++)
				{
					page.Document.OptionalContentProperties.InternalGroups.Add(optionalContentSet.OptionalContentGroups[i] as PdfOptionalContentGroup);
				}
			}

			// A group is added to the page list only once, and IsDisabled is turned on around Add
			// and set back to false afterwards.
			if (page.OptionalContentGroups.IndexOf(optionalContent) == -1)
			{
				page.OptionalContentGroups.IsDisabled = true;
				page.OptionalContentGroups.Add(optionalContent);
				page.OptionalContentGroups.IsDisabled = false;
			}

			PathManager.BeginMarkedContent(CurrentStream.InternalStream, propertyName);
		}

		public void EndOptionalContentGroup()
		{
			PathManager.EndMarkedContent(CurrentStream.InternalStream);
		}
	}
}
