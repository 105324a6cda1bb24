/*
 * Holds three ushort values and a ConfigSite behind properties, with one derived sum and a
 * comparison by the first value.
 */
namespace MivaFen.Render.Uwp
{
	class ServerContext
	{
		internal ServerContext()
		{

		}

		internal ServerContext(ushort _activeCategory, ushort _nextLine, ConfigSite _manager, ushort _idToken)
		{
			activeCategory = _activeCategory;
			nextLine = _nextLine;
			manager = _manager;
			idToken = _idToken;
		}

		ushort activeCategory;

		ushort nextLine;

		ConfigSite manager;

		ushort idToken;

		internal ushort SaveIcon
		{
			get { return activeCategory; }
			set { activeCategory = value; }
		}

		internal ushort DeleteNetwork
		{
			get { return nextLine; }
			set { nextLine = value; }
		}

		internal ushort NavigateEditor
		{
			// The sum wraps modulo 65536: 65000 + 1000 gives 464.
			get { return (ushort)(activeCategory + nextLine); }
		}

		internal ConfigSite FreeQueue
		{
			get { return manager; }
			set { manager = value; }
		}

		internal ushort JoinToolbox
		{
			get { return idToken; }
			set { idToken = value; }
		}

		internal static int CopyImage(ServerContext first, ServerContext second)
		{
			// Both ushorts widen to int, so the difference cannot overflow and orders by SaveIcon:
			// 3 - 10 gives -7.
			return first.SaveIcon - second.SaveIcon;
		}
	}
}
