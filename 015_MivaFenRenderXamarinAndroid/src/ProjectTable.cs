/*
 * Holds a protected double read through CleanDisk; UpdateDisk returns its input unless overridden.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ProjectTable
	{
		protected double userDataList;
		public ProjectTable()
		{
		}
		internal double CleanDisk
		{
			get
			{
				return this.userDataList;
			}
		}
		internal virtual double UpdateDisk(double value)
		{
			return value;
		}
	}
}
