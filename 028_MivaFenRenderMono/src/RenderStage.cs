/*
 * Defines an int-backed enum whose five stages take values 0 through 4.
 */
namespace MivaFen.Render.Mono
{
	internal enum RenderStage
	{
		Stage0,
		Stage1,
		Stage2,
		Stage3,
		Stage4,
	}
}
