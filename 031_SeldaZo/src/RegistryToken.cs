/*
 * Pool of LineContext nodes chained from a zero head. UnregisterPane fills the node after the
 * cursor, creating one only at the end of the chain, and then advances the cursor. DisposeMemory
 * rewinds the cursor so later calls overwrite existing nodes, while CloseDomain starts a new
 * chain.
 */
namespace SeldaZo
{
	internal class RegistryToken
	{
		private LineContext uriInitialized;
		private LineContext generatorDisposed;

		internal RegistryToken()
		{
			CloseDomain();
		}

		internal LineContext UnregisterPane(double uriInitialized, double generatorDisposed, int childVersion)
		{
			LineContext va = this.generatorDisposed.variableID;

			if (va == null)
			{
				va = new LineContext(uriInitialized, generatorDisposed, childVersion);
				this.generatorDisposed.variableID = va;
			}
			else
			{
				// A reused node gets new coordinates and a new count, but keeps its previously
				// stored distance.
				va.generatorDisposed = uriInitialized;
				va.childVersion = generatorDisposed;
				va.activeSession = childVersion;
			}

			this.generatorDisposed = this.generatorDisposed.variableID;
			return va;
		}

		internal void DisposeMemory()
		{
			this.generatorDisposed = this.uriInitialized;
		}

		internal void CloseDomain()
		{
			this.uriInitialized = this.generatorDisposed = new LineContext(0, 0, 0);
		}
	}
}
