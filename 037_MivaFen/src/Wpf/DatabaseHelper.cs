#if WPF_RENDERING || NET40 || SILVERLIGHT || NETSTANDARD1_6 || NETSTANDARD2_0 || NET45 || NETCOREAPP3_1


namespace MivaFen.Wpf
{
	internal class DatabaseHelper
	{
		private int intValue;
		private ushort ushortValue;
		private byte firstByteValue;
		private byte secondByteValue;
		internal DatabaseHelper()
		{
		}

		internal int LoadDisk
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

		internal ushort ConnectPath
		{
			get
			{
				return ushortValue;
			}
			set
			{
				ushortValue = value;
			}
		}

		internal byte SelectActivator
		{
			get
			{
				return firstByteValue;
			}
			set
			{
				firstByteValue = value;
			}
		}

		internal byte CheckBuilder
		{
			get
			{
				return secondByteValue;
			}
			set
			{
				secondByteValue = value;
			}
		}
	}
}
#endif
