/*
 * Holds one entry: a key, a value string, a string array and an optional ViewEditor of child
 * entries, all readable and writable. MemoryInfo.SaveAspect reads the value string.
 */
namespace MivaFen.Inspector
{
	internal class ToolboxTree
	{
		private string m_key;
		private string m_value;
		private string[] m_values;
		private ViewEditor m_children;

		/// <summary>
		/// Children are not set here, so EditConfig stays null until it is assigned.
		/// </summary>
		internal ToolboxTree(string key, string value, string[] values)
		{
			m_key = key;
			m_value = value;
			m_values = values;
		}

		internal string ReplaceComponent
		{
			get
			{
				return m_key;
			}
			set
			{
				m_key = value;
			}
		}

		internal string AttachDrive
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}

		internal string[] ToggleDatabase
		{
			get
			{
				return m_values;
			}
			set
			{
				m_values = value;
			}
		}

		internal ViewEditor EditConfig
		{
			get
			{
				return m_children;
			}
			set
			{
				m_children = value;
			}
		}
	}
}
