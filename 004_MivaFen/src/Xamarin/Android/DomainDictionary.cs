/*
 * Reads a grid cell's effective value as a two-element jagged SolutionManager array and derives
 * results from it. It can return the first inner array, the second, the first item's AttachAspect,
 * or whether both arrays agree on ExtractMethod.
 */
namespace MivaFen.Xamarin.Android
{
    internal class DomainDictionary : PageInfo
	{
		internal DomainDictionary(int rowCount, int columnCount, byte initType)
			: base(rowCount, columnCount, initType)
		{
		}

		internal virtual int ConnectRegistry(int row, int column)
		{
			SolutionManager[][] value = (SolutionManager[][])IncreaseIcon(row, column);

			return value[0][0].AttachAspect;
		}

		internal virtual SolutionManager[] ResolveOutline(int row, int column)
		{
			SolutionManager[][] value = (SolutionManager[][])IncreaseIcon(row, column);

			return value[0];
		}

		internal virtual SolutionManager[] FreeSelection(int row, int column)
		{
			SolutionManager[][] value = (SolutionManager[][])IncreaseIcon(row, column);

			return value[1];
		}

		internal virtual bool SortProject(int row, int column)
		{
			SolutionManager[] parameters = ResolveOutline(row, column);
			SolutionManager[] values = FreeSelection(row, column);
			// True only if both arrays have ExtractMethod set at every index of the first array.
			// Empty arrays give true, and a second array shorter than the first throws.
			for (int i = parameters.Length - 1; i >= 0; i--)
			{
				if (!parameters[i].ExtractMethod || !values[i].ExtractMethod)
				{
					return false;
				}
			}
			return true;
		}
    }
}
