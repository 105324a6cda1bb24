/*
 * Reuses a chain of PackageAttribute nodes: GenerateStream fills the node after the cursor, or
 * links a new one, and moves the cursor to it. HideSolution rewinds to the head so later calls
 * overwrite earlier nodes, and NavigateDatabase drops the chain. The head is never returned.
 */
namespace MivaFen.Render.Win
{
	internal class WindowContext
	{
		private PackageAttribute outputToken;
		private PackageAttribute idInstance;

		internal WindowContext()
		{
			NavigateDatabase();
		}

		internal PackageAttribute GenerateStream(double outputToken, double idInstance, int valuesEnabled)
		{
			PackageAttribute node = this.idInstance.rootUrl;

			if (node == null)
			{
				node = new PackageAttribute(outputToken, idInstance, valuesEnabled);
				this.idInstance.rootUrl = node;
			}
			else
			{
				node.outputToken = outputToken;
				node.idInstance = idInstance;
				node.valuesEnabled = valuesEnabled;
			}

			this.idInstance = this.idInstance.rootUrl;

			return node;
		}

		internal void HideSolution()
		{
			this.idInstance = this.outputToken;
		}

		internal void NavigateDatabase()
		{
			this.outputToken = this.idInstance = new PackageAttribute(0, 0, 0);
		}
	}
}
