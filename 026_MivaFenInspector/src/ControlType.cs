/*
 * Holds one int array, created at construction with a length looked up through
 * PaneScopeAspectDesigner.HideSolution and handed out by BuildDomain.
 */
namespace MivaFen.Inspector
{
	internal class ControlType
	{
		private int[] firstContainer;

		internal ControlType()
		{
			this.firstContainer = new int[PaneScopeAspectDesigner.HideSolution(1477199)];
		}

		/// <summary>
		/// Returns the array itself rather than a copy, so callers that write to it change the
		/// array every other holder of this instance sees.
		/// </summary>
		internal int[] BuildDomain
		{
			get
			{
				return this.firstContainer;
			}
		}

	}
}
