/*
 * Builds a point list after a fixed head node and reuses nodes from earlier passes. CopyPackage
 * moves the cursor back to the head, and CheckVector then overwrites the following nodes in place,
 * allocating a new node only when the chain runs out.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Represents list of points
	/// </summary>
	internal class PartitionEditor
	{
// constructors

		internal PartitionEditor()
		{
			DisconnectWindow();
		}

// methods

		internal DiskAttribute CheckVector(double activeValues, double urlDisposed, int keywordsMap)
		{
			DiskAttribute newpoint = this.urlDisposed.nextData;
			if (newpoint == null)
			{
				newpoint = new DiskAttribute(activeValues, urlDisposed, keywordsMap);
				this.urlDisposed.nextData = newpoint;
			}
			else
			{
				newpoint.urlDisposed = activeValues;
				newpoint.keywordsMap = urlDisposed;
				newpoint.valuesLength = keywordsMap;
			}
			this.urlDisposed = this.urlDisposed.nextData;
			return newpoint;
		}

		internal void CopyPackage()
		{
			urlDisposed = activeValues;
		}

		internal void DisconnectWindow()
		{
			// Head and cursor share one fresh (0, 0, 0) node, which detaches any earlier chain.
			activeValues = urlDisposed = new DiskAttribute(0.0, 0.0, 0);
		}

		private DiskAttribute activeValues;
		private DiskAttribute urlDisposed;
	};
}
