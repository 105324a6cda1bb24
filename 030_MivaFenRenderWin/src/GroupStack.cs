/*
 * Five-member enumeration with default values zero through four; its first four names match
 * ClientHelper.
 */
namespace MivaFen.Render.Win
{
	internal enum GroupStack
	{
        namesList,
        nextUri,
        nameInstance,
        lineHeader,
        outputID
	}
}
