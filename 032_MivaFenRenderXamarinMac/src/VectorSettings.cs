/*
 * Holds two long values and a long array behind plain get/set properties with no validation. The
 * public constructor sets nothing, so the numbers start at zero and the array starts null.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class VectorSettings
	{
		/// <summary>
		/// The use right hand
		/// </summary>
		private long lineInstance;

		/// <summary>
		/// The force vertexes
		/// </summary>
		private long sessionMap;

		/// <summary>
		/// The plane original normal
		/// </summary>
		private long[] versionInitialized;

		/// <summary>
		/// Initializes a new instance of the <see cref="VectorSettings"/> class.
		/// </summary>
		public VectorSettings()
		{
		}

		/// <summary>
		/// Gets or sets the use right hand.
		/// </summary>
		/// <value>The use right hand.</value>
		internal long LoadBitmap
		{
			get
			{
				return this.lineInstance;
			}

			set
			{
				this.lineInstance = value;
			}
		}

		/// <summary>
		/// Gets or sets the force vertexes.
		/// </summary>
		/// <value>The force vertexes.</value>
		internal long CleanControl
		{
			get
			{
				return this.sessionMap;
			}

			set
			{
				this.sessionMap = value;
			}
		}

		/// <summary>
		/// Gets or sets the plane original normal.
		/// </summary>
		/// <value>The plane original normal.</value>
		internal long[] BuildTemplate
		{
			get
			{
				return this.versionInitialized;
			}

			set
			{
				// The setter stores the array reference itself, so later changes the caller makes
				// to that array show through the getter.
				this.versionInitialized = value;
			}
		}
	}
}
