namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// A mutable pair of values held on the TreeNodeQueue stack; instances are reused between
	/// pushes.
	/// </summary>
	internal class ProcessService
	{
		private int sessionCount;
		private int activePath;
		internal int UncheckTemplate
		{
			get
			{
				return this.sessionCount;
			}
			set
			{
				this.sessionCount = value;
			}
		}
		internal int AttachServer
		{
			get
			{
				return this.activePath;
			}
			set
			{
				this.activePath = value;
			}
		}
	}
}
