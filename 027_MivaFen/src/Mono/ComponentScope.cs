/*
 * Declares an empty ActivityProvider subclass with only a parameterless constructor.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
	internal class ComponentScope : ActivityProvider
	{
		public ComponentScope()
		{
		}
	}
}
