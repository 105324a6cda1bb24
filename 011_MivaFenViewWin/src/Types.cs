/*
 * Enumerations naming log entry kinds, view message kinds and view operations; ObjectList is the
 * kind that every ObjectListLogEntry takes.
 */
namespace MivaFen.View.Win
{
	internal enum LogEntryType
	{
		General,
		ObjectEvent,
		ObjectList,
	}
	internal enum ViewMessageType
	{
		None,
		DocumentLoaded,
		DocumentClosed,
		PageAdded,
		PageRendered,
		PageRemoved,
		PagesReordered,
		ZoomChanged,
		ScrollChanged,
		SelectionChanged,
		AnnotationsChanged,
		AnnotationSelected,
		FormFieldChanged,
		LayoutChanged,
		Invalidated
	}
	internal enum ViewOperation
	{
		None,
		Render,
		Scroll,
		Zoom,
		Select
	}
}
