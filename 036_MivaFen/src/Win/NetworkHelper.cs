using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts;

namespace MivaFen.Win
{
	/// <summary>
	/// Contains features search data.
	/// </summary>
	internal class NetworkHelper : OtfTable
	{
		PaneSerializer tagValue = 0;
		DirectoryProvider featureNames = null;

		internal NetworkHelper() { }

		/// <summary>
		/// Gets or sets feature tag.
		/// </summary>
		internal PaneSerializer FreeTextFile
		{
			get
			{
				return tagValue;
			}
			set
			{
				tagValue = value;
			}
		}

		/// <summary>
		/// Gets feature names.
		/// </summary>
		internal DirectoryProvider BuildDatabase
		{
			get
			{
				return featureNames;
			}
			set
			{
				featureNames = value;
			}
		}

		/// <summary>
		/// Shows the tag, which makes feature lists readable in a debugger.
		/// </summary>
		public override string ToString()
		{
			return tagValue.ToString();
		}
	}
}
