/*
 * Declares a delegate type that takes an EditorScope and returns an int.
 */
namespace MivaFen.Wpf
{
	internal delegate int AssistantAttribute(EditorScope context);
}
