/*
 * Mutable pair of doubles, read and written through the SaveLine and RebuildAddin properties.
 */
namespace MivaFen.Inspector
{
	internal class ReferenceQueue
	{
		private double lineAvailable;
		private double managerInitialized;
		/// <summary>
		/// Leaves both values at the double default of zero.
		/// </summary>
		internal ReferenceQueue()
		{
			
		}
		internal ReferenceQueue(double lineAvailable, double managerInitialized)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
		}
		internal double SaveLine
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}
		internal double RebuildAddin
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}
	}
}
