/*
 * Holds five independent values (an icon token, a command manager, an unsigned integer, a double
 * and an integer), each read and written through a property that stores the value as given,
 * without checks.
 */
namespace MivaFen.Uwp
{
	internal class CommandSettings
	{
		private IconToken icon;
		private CommandManager manager;
		private uint unsignedValue;
		private double doubleValue;
		private int intValue;

		/// <summary>
		/// Every field keeps its default of null or zero until a setter runs.
		/// </summary>
		internal CommandSettings()
		{

		}

		internal IconToken ListAspect
		{
			get
			{
				return icon;
			}
			set
			{
				icon = value;
			}
		}

		internal CommandManager ToggleControl
		{
			get
			{
				return manager;
			}
			set
			{
				manager = value;
			}
		}

		internal uint ConnectEditor
		{
			get
			{
				return unsignedValue;
			}
			set
			{
				unsignedValue = value;
			}
		}

		internal double PublishFunction
		{
			get
			{
				return doubleValue;
			}
			set
			{
				doubleValue = value;
			}
		}

		internal int ProcessXmlFile
		{
			get
			{
				return intValue;
			}
			set
			{
				intValue = value;
			}
		}
	}
}
