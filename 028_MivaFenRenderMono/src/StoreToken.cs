/*
 * Keeps a chain of DockingPaneFactory nodes linked through timer, starting at a head node built
 * with (32767, 32767, 0, 0). ExitAssembly hands out the node after a cursor, reusing or appending
 * it. DisposeOptions rewinds the cursor so the chain is reused; CleanMethod replaces it.
 */
namespace MivaFen.Render.Mono
{
	internal class StoreToken
	{
		private DockingPaneFactory parentOptions;
		private DockingPaneFactory valuesPosition;

		internal StoreToken()
		{
			CleanMethod();
		}

		/// <summary>
		/// Reused nodes get all four values and have reasonCache and containerCount cleared; the
		/// cursor then advances.
		/// </summary>
		internal DockingPaneFactory ExitAssembly(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
		{
			DockingPaneFactory result = this.valuesPosition.timer;
			if (result == null)
			{
				result = new DockingPaneFactory(parentOptions, valuesPosition, addressCollection, fontMap);
				this.valuesPosition.timer = result;
			}
			else
			{
				result.parentOptions = parentOptions;
				result.valuesPosition = valuesPosition;
				result.addressCollection = addressCollection;
				result.fontMap = fontMap;
				result.reasonCache = null;
				result.containerCount = null;
			}
			this.valuesPosition = this.valuesPosition.timer;
			return result;
		}

		internal void DisposeOptions()
		{
			this.valuesPosition = parentOptions;
		}

		internal void CleanMethod()
		{
			parentOptions = valuesPosition = new DockingPaneFactory(32767, 32767, 0, 0);
		}
	}
}
