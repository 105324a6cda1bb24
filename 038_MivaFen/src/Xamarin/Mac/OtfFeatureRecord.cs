/*
 * Pairs a feature tag with the feature table it selects, as filled in by OtfFeatureList.Load,
 * where several records may hold the same table.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class OtfFeatureRecord : OtfTable
	{
		#region Private fields
		private ReferenceType tag;
		private OtfFeatureTable feature;
		#endregion

		#region Constructors
		internal OtfFeatureRecord()
		{
		}
		#endregion

		#region Members
		internal ReferenceType Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}
		internal OtfFeatureTable Feature
		{
			get
			{
				return feature;
			}
			set
			{
				feature = value;
			}
		}
		#endregion

		/// <summary>
		/// Shows the tag's enum name.
		/// </summary>
		public override string ToString()
		{
			return tag.ToString();
		}
	}
}
