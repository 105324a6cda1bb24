/*
 * Reads one record whose fields are optional. A flag mask says which fields are present. They
 * appear in the stream in ascending bit order, and absent ones take no space.
 */
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	///*********************************************************
	/// ValueRecord.
	///********************************************************
	internal class FileEditor : OtfTable
	{
		/// <summary>
		/// Bits 0x01 to 0x08 select signed fields read with FormatDisk; bits 0x10 to 0x80 select
		/// unsigned fields read with GenerateResource.
		/// </summary>
		internal const short m_uriMap = 0x01;
		internal const short m_keywordsInitialized = 0x02;
		internal const short m_activeVersion = 0x04;
		internal const short m_lastManager = 0x08;
		internal const short m_windowDisposed = 0x10;
		internal const short m_cancelCache = 0x20;
		internal const short m_childLine = 0x40;
		internal const short m_managerDisposed = 0x80;
	
		short m_keywordsCollection;
		short m_previousData;
		short m_parentTimer;
		short m_colorHeader;
		short m_parentOptions;
		ushort m_nextHandler;
		ushort m_wrapperHeader;
		ushort m_handlerHandle;
		ushort m_firstLock;

		public FileEditor()
		{
		}

		/// <summary>
		/// Reads the fields whose bits are set, in the order of the checks below; e.g. mask 0x05
		/// reads m_previousData and then m_colorHeader, leaving the other fields zero.
		/// </summary>
		internal static FileEditor ReplaceDeployment(System.IO.Stream previousMessage, short wrapperInitialized)
		{
			FileEditor manager = new FileEditor();
			// The mask is kept and returned by UpdatePlugin, which tells a field that is zero
			// apart from one that was absent.
			manager.m_keywordsCollection = wrapperInitialized;
			if ((wrapperInitialized & m_uriMap) == m_uriMap)
			{
				manager.m_previousData = FormatDisk(previousMessage, ref manager.isValid);
			}
			if ((wrapperInitialized & m_keywordsInitialized) == m_keywordsInitialized)
			{
				manager.m_parentTimer = FormatDisk(previousMessage, ref manager.isValid);
			}
			if ((wrapperInitialized & m_activeVersion) == m_activeVersion)
			{
				manager.m_colorHeader = FormatDisk(previousMessage, ref manager.isValid);
			}
			if ((wrapperInitialized & m_lastManager) == m_lastManager)
			{
				manager.m_parentOptions = FormatDisk(previousMessage, ref manager.isValid);
			}
			if ((wrapperInitialized & m_windowDisposed) == m_windowDisposed)
			{
				manager.m_nextHandler = GenerateResource(previousMessage, ref manager.isValid);
			}
			if ((wrapperInitialized & m_cancelCache) == m_cancelCache)
			{
				manager.m_wrapperHeader = GenerateResource(previousMessage, ref manager.isValid);
			}
			if ((wrapperInitialized & m_childLine) == m_childLine)
			{
				manager.m_handlerHandle = GenerateResource(previousMessage, ref manager.isValid);
			}
			if ((wrapperInitialized & m_managerDisposed) == m_managerDisposed)
			{
				manager.m_firstLock = GenerateResource(previousMessage, ref manager.isValid);
			}
			return manager;
		}

		internal short UpdatePlugin
		{
			get { return m_keywordsCollection; }
		}
		internal short SplitActivator
		{
			get { return m_previousData; }
		}
		internal short UncheckNode
		{
			get { return m_parentTimer; }
		}
		internal short HidePath
		{
			get { return m_colorHeader; }
		}
		internal short FormatPath
		{
			get { return m_parentOptions; }
		}
	}
}
