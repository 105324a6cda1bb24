/*
 * Writes drawing to a page through content streams held as ToolboxTree objects, with ReplaceFile
 * holding the stream that receives current output. ResolveServer and Clear rebuild the page
 * Contents array around one fresh stream, Compress seals the current stream and inserts a new one
 * right after it, and CompressAndClose seals and sets the lock flag. Optional content sections are
 * opened and closed by a Begin/End pair that write their markers into ReplaceFile.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public class PdfPageGraphics : PdfGraphics
	{
		/// <summary>
		/// Set by CompressAndClose and cleared by the constructor and Clear; read through
		/// ConnectDeployment.
		/// </summary>
		private bool canClose;

		internal PdfPageGraphics(PdfPage page, bool firstOption, bool secondOption)
			: base (page)
		{
			cosContentStream.InternalStream = new ToolboxTree(true, firstOption, secondOption);

			canClose = false;
		}

		/// <summary>
		/// Gets the value indicating if graphics is disabled.
		/// </summary>
		internal bool ConnectDeployment
		{
			get
			{
				return canClose;
			}
		}

		internal void NavigateForm(PdfStandardRectangle rectangle)
		{
			// Does nothing once the stream is no longer a ToolboxTree, such as after
			// CompressAndClose replaced it.
			ToolboxTree stream = cosContentStream.InternalStream as ToolboxTree;
			if (stream != null)
			{
				int rotation = (graphicsContainer as PdfPage).Rotation;

				MemoryStream ms = new MemoryStream(128);
				FileManager.BuildFile(ms, rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY, rotation);

				// Only ms.Length bytes are passed because GetBuffer returns the whole backing
				// array, which can be longer than what was written.
				stream.GenerateAspect(ms.GetBuffer(), 0, (int)(ms.Length));
			}
		}

		internal override void ResolveServer()
		{
			(graphicsContainer as PdfPage).PublishToolbox = false;
			(graphicsContainer as PdfPage).SetGraphicsPosition(PdfPageGraphicsPosition.UnderExistingPageContent);

			(graphicsContainer as PdfPage).Graphics = null;

			// Contents must be an array here; every earlier stream in it is dropped and replaced
			// by a single new one.
			PdfCosArray contentStreams = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			contentStreams.Clear();

			ReplaceFile = new PdfCosStream();
			ReplaceFile.InternalStream = new ToolboxTree(true, false, false);

			ReplaceFile.FormatPlugin = true;
			contentStreams.Add(ReplaceFile);
		}

		public void Compress()
		{
			ToolboxTree origStream = ReplaceFile.InternalStream as ToolboxTree;
			// The current stream is sealed: finished, marked FlateDecode and swapped for the
			// ConnectStub result.
			origStream.BatchBuildImage();

			ReplaceFile[PdfNames.Filter] = PdfNames.FlateDecode;
			ReplaceFile.InternalStream = origStream.ConnectStub();

			PdfCosArray contentStreams = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			// The new stream goes directly after the sealed one, so drawing order is kept, and it
			// carries over the old stream's SelectVector setting.
			int index = contentStreams.IndexOf(ReplaceFile);

			ReplaceFile = new PdfCosStream();
			ReplaceFile.InternalStream = new ToolboxTree(false, origStream.SelectVector, false);
			ReplaceFile.FormatPlugin = true;
			contentStreams.Insert(index + 1, ReplaceFile);
		}

		public override void CompressAndClose()
		{
			ToolboxTree origStream = ReplaceFile.InternalStream as ToolboxTree;

			if (origStream != null)
			{
				// The lock flag below is set even when no ToolboxTree was found, so it does not
				// depend on there being anything to compress.
				cosContentStream[PdfNames.Filter] = PdfNames.FlateDecode;
				cosContentStream.InternalStream = origStream.ConnectStub();
			}

			//Lock the graphics to prevent direct usage of underlying cosContentStream
			canClose = true;
		}

		public void Clear()
		{
			// Drops every saved state, so unbalanced saves from earlier drawing do not survive the
			// clear.
			graphicsState.Clear();

			// restore default graphics state
			PdfGraphicsState gs = new PdfGraphicsState();
			gs.DashPhase = 99999999;
			gs.DashPattern = new double[0];
			gs.LineCap = (PdfLineCap)99999;
			gs.LineJoin = (PdfLineJoin)99999;

			mcidCount = 0;

			graphicsState.Push(gs);

			// Contents becomes a new array with one stream and Resources an empty dictionary, so
			// earlier drawing and the resources it named are gone from the page.
			ReplaceFile = new PdfCosStream();
			ReplaceFile.InternalStream = new ToolboxTree(true, false, false);
			ReplaceFile.FormatPlugin = true;

			PdfCosArray array = new PdfCosArray();
			graphicsContainer.ContentStreamContainer[PdfNames.Contents] = array;
			array.Add(ReplaceFile);

			graphicsContainer.ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();

			canClose = false;
		}

		public void BeginOptionalContentGroup(PdfOptionalContentBase optionalContent)
		{
			PdfPage page = graphicsContainer as PdfPage;

			// Groups are registered with the document, so a page not yet added to one throws.
			if (page.Document == null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(76112));
			}

			string directory = graphicsContainer.ExtractDirectory(optionalContent);

			PdfOptionalContentGroup ocg = optionalContent as PdfOptionalContentGroup;
			if (ocg != null)
			{
				page.Document.OptionalContentProperties.BuildPage.Add(ocg);
			}
			else
			{
				// Any value that is not a group is cast to a set and each of its groups
				// registered.
				PdfOptionalContentSet ocs = optionalContent as PdfOptionalContentSet;
				for (int i = 0; i < ocs.OptionalContentGroups.Count; i++)
				{
					page.Document.OptionalContentProperties.BuildPage.Add(ocs.OptionalContentGroups[i] as PdfOptionalContentGroup);
				}
			}

			if (page.OptionalContentGroups.IndexOf(optionalContent) == -1)
			{
				// The flag is raised only around this Add and lowered right after.
				page.OptionalContentGroups.ResolveServer = true;
				page.OptionalContentGroups.Add(optionalContent);
				page.OptionalContentGroups.ResolveServer = false;
			}

			// The marker goes into the current ReplaceFile, so a Compress between Begin and End
			// puts the opening and closing in different streams.
			FileManager.QuoteCondition(ReplaceFile.InternalStream, directory);
		}

		public void EndOptionalContentGroup()
		{
			// Closes the section opened by the last BeginOptionalContentGroup.
			FileManager.ReduceWindow(ReplaceFile.InternalStream);
		}
	}
}
