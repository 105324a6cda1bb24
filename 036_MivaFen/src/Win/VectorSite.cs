namespace MivaFen.Win
{
	/// <summary>
	/// The class represents a single-byte code page.
	/// </summary>
	internal class VectorSite : DatabaseInvoker
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VectorSite"/> class.
		/// </summary>
		internal VectorSite()
		{
			// As in the other single-byte code pages, byte values equal their positions in the
			// loaded string.
			lockEnabled = ActivatorEditor.ConnectActivity(642305);
			for (int i = 0; i < versionEnabled.Length; i++)
			{
				versionEnabled[i] = (byte)i;
			}
		}

		/// <summary>
		/// A single shared instance, created when the type initializes.
		/// </summary>
		private static VectorSite instance = new VectorSite();
		/// <summary>
		/// Gets the shared instance.
		/// </summary>
		internal static VectorSite RemoveAssistant
		{
			get
			{
				return instance;
			}
		}
	}
}
