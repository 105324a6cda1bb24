/*
 * Four-member enumeration whose members take the default values zero through three.
 */
namespace MivaFen.Render.Win
{
	internal enum ClientHelper
	{
        namesList,
        nextUri,
        nameInstance,
        lineHeader
	}
}
