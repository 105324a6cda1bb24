namespace MivaFen.Inspector
{
    /// <summary>
    /// Wraps any object. ToString returns a fixed text, and FormatTeltanex writes nothing.
    /// </summary>
    internal class ComponentProvider : OptionsConverter
    {
		private object activeManager;

		internal ComponentProvider() 
		{
		}

		internal ComponentProvider(object lineAvailable)
		{
			activeManager = lineAvailable;
		}

		internal object ProcessControl
		{
			get
			{
				return activeManager;
			}
			set
			{
				activeManager = value;
			}
		}

		public override string ToString()
		{
			return IconConverterContextEditor.NavigateXmlFile(650236);
		}

		internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized)
		{
		}
	}
}
