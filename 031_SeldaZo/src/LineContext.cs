/*
 * A ServerStack point that also carries an int value and a link to the next LineContext, forming
 * the chain that RegistryToken reuses.
 */
namespace SeldaZo
{
	internal class LineContext : ServerStack
	{
		internal int activeSession;
		internal LineContext variableID;

		internal LineContext(double uriInitialized, double generatorDisposed, int childVersion) : base(uriInitialized, generatorDisposed)
		{
			activeSession = childVersion;
		}
	}
}
