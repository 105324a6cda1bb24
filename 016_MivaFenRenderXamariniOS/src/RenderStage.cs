/*
 * Internal enum with twenty-four members, Stage0 to Stage23. Each has the value of its numeric
 * suffix, from 0 to 23.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal enum RenderStage
	{
		Stage0,
		Stage1,
		Stage2,
		Stage3,
		Stage4,
		Stage5,
		Stage6,
		Stage7,
		Stage8,
		Stage9,
		Stage10,
		Stage11,
		Stage12,
		Stage13,
		Stage14,
		Stage15,
		Stage16,
		Stage17,
		Stage18,
		Stage19,
		Stage20,
		Stage21,
		Stage22,
		Stage23
	}
}
