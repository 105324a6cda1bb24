/*
 * Holds a fixed pair of PageInfo values set at construction and hands them back unchanged:
 * CheckVector returns the first and CopyPackage the second.
 */
namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Simply encapsulates two <see cref="MivaFen.Xamarin.iOS.PageInfo"/> objects
	/// </summary>
	internal sealed class AddinHelper
	{
		private PageInfo pointA;
		private PageInfo pointB;

		/// <summary>
		/// creates a wrapper
		/// </summary>
		/// <param name="pointA">one point</param>
		/// <param name="pointB">two point</param>
		internal AddinHelper(PageInfo pointA, PageInfo pointB)
		{
			// Nothing is checked, so null points are stored as given.
			this.pointA = pointA;
			this.pointB = pointB;
		}
		
		/// <returns> the first point
		/// </returns>
		internal PageInfo CheckVector()
		{
			return pointA;
		}
		
		/// <returns> the second point
		/// </returns>
		internal PageInfo CopyPackage()
		{
			return pointB;
		}
	}
}
