/*
 * Base type whose virtual methods all do nothing. GenerateDeployment returns 0 and leaves its ref
 * arguments unchanged unless a subclass overrides it.
 */
namespace MivaFen.Render.Xamarin.iOS
{
/// <summary>
/// Represents pen/shape outline
/// </summary>
	internal class DockingPaneSet
	{
		internal virtual void GeneratePlugin(double activeValues, double urlDisposed, int keywordsMap)
		{
		}

		internal virtual void DeleteBookmark(int activeValues)
		{
		}

		internal virtual int GenerateDeployment(ref double activeValues, ref double urlDisposed)
		{
			return 0;
		}

		internal virtual void InsertOutline()
		{
		}
	};
}
