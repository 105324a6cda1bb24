/*
 * Per-annotation handler for a text annotation, whose ProcessPlugin always returns 0, locked or
 * not.
 */
using System.Windows;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Editor;
namespace MivaFen.View.Wpf
{
	class WindowQueue : ActionEventArgs
	{
		internal WindowQueue(PdfVisualTextAnnotation item, XmlFileQueue list)
			: base(item, list)
		{
		}
		internal override int ProcessPlugin()
		{
			return 0;
		}

	}
}
