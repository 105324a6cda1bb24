/*
 * Delegate type for methods that take a CommandList and return an int.
 */
namespace MivaFen.Mono {
	internal delegate int ConnectionTree(CommandList context);
}
