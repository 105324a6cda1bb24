/*
 * Carries one render request between the caller and TextFileManager's worker thread: the
 * SynchronizationContext the result is posted to, the page, an annotation that narrows the work
 * when non-null, and the DeviceDictionary the render lists go into. The worker records a rendering
 * failure in ReduceGroup, and the active flag starts true.
 */
using System;
using System.Threading;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	internal class FileManager
	{
		private SynchronizationContext syncContext;
		private PdfPage page;
		private PdfAnnotation annotation;
		private DeviceDictionary data;
		private Exception error;
		private bool isActive;

		internal FileManager(SynchronizationContext syncContext, PdfPage page, PdfAnnotation annotation, DeviceDictionary data)
		{
			this.syncContext = syncContext;
			this.page = page;
			this.annotation = annotation;
			this.data = data;
			this.isActive = true;
		}



		internal SynchronizationContext GenerateToolbar
		{
			get
			{
				return this.syncContext;
			}
		}



		internal PdfPage FindTemplate
		{
			get
			{
				return this.page;
			}
		}



		internal PdfAnnotation SelectDisk
		{
			get
			{
				return this.annotation;
			}
		}



		internal DeviceDictionary FindComponent
		{
			get
			{
				return this.data;
			}
		}



		internal Exception ReduceGroup
		{
			get
			{
				return this.error;
			}
			set
			{
				this.error = value;
			}
		}



		internal bool BatchBuildDatabase
		{
			get
			{
				return this.isActive;
			}
			set
			{
				this.isActive = value;
			}
		}
	}
}
