/*
 * Plain data holder with one byte array and a run of unsigned and signed 16-bit fields, all
 * internal, with no behaviour or checks.
 */
namespace MivaFen.Mono
{
	internal class FunctionResolver
	{
		internal ushort categoryList;
		internal byte[] parentValues;
		internal ushort nodeCache;
		internal ushort variableID;
		internal ushort syncObjectEnabled;
		internal ushort pathCache;
		internal short childAddress;
		internal short reasonInitialized;
		internal short handlerMap;
		internal short syncObjectToken;
		internal short addressInstance;
		internal short propStore;
		internal short syncObjectDisposed;
	}
}
