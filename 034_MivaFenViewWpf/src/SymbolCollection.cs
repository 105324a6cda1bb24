/*
 * Per-annotation handler for a square annotation, whose ProcessPlugin returns 255 while unlocked
 * and 0 once locked.
 */
using System.Windows;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Editor;
namespace MivaFen.View.Wpf
{
	class SymbolCollection : ActionEventArgs
	{
		internal SymbolCollection(PdfVisualSquareAnnotation item, XmlFileQueue list)
			: base(item, list)
		{
		}
		internal override int ProcessPlugin()
		{
			if (!managerDisposed.Annotation.Locked)
				return 255;
			return 0;
		}
	}
}
