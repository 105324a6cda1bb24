/*
 * Declares an interface with one bool method taking a TemplateAttribute, an OtfFont and a
 * ToolbarResolver.
 */
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Wpf
{
	internal interface ServerManager
	{
		bool SearchTextFile(TemplateAttribute valuesEnabled, OtfFont optionsCollection, ToolbarResolver currentMessage);
	}
}
