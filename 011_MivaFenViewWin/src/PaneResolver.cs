/*
 * Describes one rendering job for the worker thread: the SynchronizationContext its results are
 * posted back to, the page, an optional annotation (null means the whole page), and the
 * PackageStack to fill. The worker writes any failure from page conversion into TestStream.
 */
using System;
using System.Threading;
using MivaFen;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	internal class PaneResolver
	{
		private SynchronizationContext valuesCount;

		private PdfPage handlerCollection;

		private PdfAnnotation userDataLength;

		private PackageStack keywordsID;

		private Exception lastCaption;

		private bool lineAvailable;

		internal SynchronizationContext AttachStream => valuesCount;

		internal PdfPage EditOptions => handlerCollection;

		internal PdfAnnotation JoinPage => userDataLength;

		internal PackageStack QuotePage => keywordsID;

		internal Exception TestStream
		{
			get
			{
				return lastCaption;
			}
			set
			{
				lastCaption = value;
			}
		}

		internal bool ExitNode
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		internal PaneResolver(SynchronizationContext valuesCount, PdfPage handlerCollection, PdfAnnotation userDataLength, PackageStack keywordsID)
		{
			this.valuesCount = valuesCount;
			this.handlerCollection = handlerCollection;
			this.userDataLength = userDataLength;
			this.keywordsID = keywordsID;
			lineAvailable = true;
		}
	}
}
