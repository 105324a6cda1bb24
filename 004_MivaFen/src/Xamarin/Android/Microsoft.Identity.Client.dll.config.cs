/*
 * Holds an int, a FileHelper reference and a bool behind plain internal get/set properties. There
 * is no logic or validation here, so callers read and overwrite each value freely.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ConfigStream
	{
		private int timerPosition;
		private FileHelper parentContainer;
		private bool uriCount;
		public ConfigStream()
		{
		}
		internal int DetachCondition
		{
			get
			{
				return this.timerPosition;
			}
			set
			{
				this.timerPosition = value;
			}
		}
		internal FileHelper BuildCommand
		{
			get
			{
				return this.parentContainer;
			}
			set
			{
				this.parentContainer = value;
			}
		}
		internal bool ResolveProject
		{
			get
			{
				return this.uriCount;
			}
			set
			{
				this.uriCount = value;
			}
		}
	}
}
