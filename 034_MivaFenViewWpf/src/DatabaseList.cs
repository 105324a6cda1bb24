/*
 * Per-annotation handler for a rubber stamp: ProcessPlugin gives 0 when locked, otherwise 170 if
 * OpenDockingPane is set, else 255.
 */
using System.Windows;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Editor;
namespace MivaFen.View.Wpf
{
	class DatabaseList : ActionEventArgs
	{
		internal DatabaseList(PdfVisualRubberStampAnnotation item, XmlFileQueue list)
			: base(item, list)
		{
		}
		internal override int ProcessPlugin()
		{
			var cursor = 255;
			if (managerDisposed.OpenDockingPane)
				cursor = 170;
			if (!managerDisposed.Annotation.Locked)
				return cursor;
			return 0;
		}
	}
}
