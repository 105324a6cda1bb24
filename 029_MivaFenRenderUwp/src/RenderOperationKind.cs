/*
 * Three-member enum with implicit values 0, 1 and 2, so First is also its default value.
 */
namespace MivaFen.Render.Uwp
{
	internal enum RenderOperationKind
	{
		First,
		Second,
		Third
	}
}
