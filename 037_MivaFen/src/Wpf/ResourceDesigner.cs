/*
 * Subclass of TemplateQueue that adds only a public parameterless constructor.
 */
namespace MivaFen.Wpf
{
	internal class ResourceDesigner : TemplateQueue
	{
		public ResourceDesigner()
		{
		}
	}
}
