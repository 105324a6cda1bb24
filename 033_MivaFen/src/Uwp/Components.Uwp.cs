/*
 * Declares an internal class with no fields, methods or other members.
 */
namespace MivaFen.Uwp
{
	internal class ComponentScope
	{
		
	}
}
