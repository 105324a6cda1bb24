/*
 * Holds a file name, a starting field name and a string array as given to the constructor, plus a
 * ToolbarHelper item that stays null until RemoveStream is set.
 */
namespace MivaFen.Wpf
{
	internal class GroupDictionary
	{
		private string m_fileName;
		private string m_startFieldName;
		private string[] m_columnValues;
		private ToolbarHelper m_item;

		internal GroupDictionary(string fileName, string startFieldName, string[] values)
		{
			m_fileName = fileName;
			m_startFieldName = startFieldName;
			m_columnValues = values;
		}

		internal string FindVector
		{
			get
			{
				return m_fileName;
			}
			set
			{
				m_fileName = value;
			}
		}

		internal string OpenAssistant
		{
			get
			{
				return m_startFieldName;
			}
			set
			{
				m_startFieldName = value;
			}
		}

		internal string[] RegisterSymbol
		{
			get
			{
				return m_columnValues;
			}
			set
			{
				m_columnValues = value;
			}
		}

		internal ToolbarHelper RemoveStream
		{
			get
			{
				return m_item;
			}
			set
			{
				m_item = value;
			}
		}
	}
}
