/*
 * Holds two ushort tables and an upper bound, and DisposeDomain looks up a code in addressHeader.
 */
namespace MivaFen.Render.Mono;

internal class FileTree
{
	internal uint rootPath;

	internal ushort[] captionCollection;

	internal ushort[] addressHeader;

	internal uint lockHandle;

	public FileTree()
	{
	}

	internal ushort DisposeDomain(ushort code)
	{
		ushort result = 0;
		// Codes above lockHandle return 0 rather than indexing the table.
		if ((uint)code <= lockHandle)
		{
			result = addressHeader[code];
		}
		return result;
	}
}
