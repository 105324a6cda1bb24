/*
 * An immutable pair of a uint and a ClientInvoker, set once in the constructor and exposed
 * read-only through ClearPlugin and OpenPackage.
 */
namespace MivaFen.Mono;

sealed class DialogInvoker
{
	private readonly uint activeUserData;

	private readonly ClientInvoker generatorHandle;

	internal uint ClearPlugin => activeUserData;

	internal ClientInvoker OpenPackage => generatorHandle;

	internal DialogInvoker(uint activeUserData, ClientInvoker generatorHandle)
	{
		this.activeUserData = activeUserData;
		this.generatorHandle = generatorHandle;
	}
}
