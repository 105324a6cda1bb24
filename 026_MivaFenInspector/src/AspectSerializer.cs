using System.ComponentModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents application configuration data.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AspectSerializer
	{
		/// <summary>
		/// The constructor assigns no field, so this is null and the numbers and index are zero
		/// until set.
		/// </summary>
		private QueueSite formOptionsQueue;
		private FormAttribute formAttribute;
		private double firstValue;
		private double secondValue;
		private int imageIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="AspectSerializer"/> class.
		/// </summary>
		public AspectSerializer()
		{
		}

		/// <summary>
		/// Gets or sets the list of form options.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public QueueSite AttachDrive
		{
			get
			{
				return formOptionsQueue;
			}
			set
			{
				// Stored by reference; later changes to the QueueSite's list are seen through this
				// object.
				formOptionsQueue = value;
			}
		}

		/// <summary>
		/// Gets or sets the form attribute.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FormAttribute ToggleDatabase
		{
			get
			{
				return formAttribute;
			}
			set
			{
				formAttribute = value;
			}
		}

		/// <summary>
		/// Plain storage with no range check; any double, including NaN or infinity, is accepted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double EditConfig
		{
			get
			{
				return firstValue;
			}
			set
			{
				firstValue = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double RemoveProcess
		{
			get
			{
				return secondValue;
			}
			set
			{
				secondValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the node image index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DisposeMethod
		{
			// Nothing checks this against an image list, so a negative or too-large index is kept
			// as given.
			get
			{
				return imageIndex;
			}
			set
			{
				imageIndex = value;
			}
		}
	}
}
