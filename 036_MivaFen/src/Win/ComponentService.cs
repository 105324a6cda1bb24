/*
 * Holds one record read straight through from the current stream position with no seeks: four
 * count-prefixed integer arrays, which the properties expose unchanged.
 */
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ComponentService : OtfTable
	{
		int[] m_activeManager;
		ushort m_colorInitialized;
		int[] m_lockDisposed;
		int[]	m_urlList;
		int[]	m_rootName;

		public ComponentService()
		{
		}

		internal static ComponentService RemoveDeployment(System.IO.Stream previousMessage)
		{
			ComponentService service = new ComponentService();

			// Each array is preceded by its count, and the fields are read in this fixed order.
			ushort mark1Count = GenerateResource(previousMessage, ref service.isValid);
			service.m_activeManager = new int[mark1Count];
			DeletePartition(previousMessage, service.m_activeManager, ref service.isValid);
			service.m_colorInitialized = GenerateResource(previousMessage, ref service.isValid);
			// This array holds one fewer entry than the stored count; a count of 3 reads 2 values.
			service.m_lockDisposed = new int[service.m_colorInitialized - 1];
			DeletePartition(previousMessage, service.m_lockDisposed, ref service.isValid);

			ushort mark2Count = GenerateResource(previousMessage, ref service.isValid);
			service.m_urlList = new int[mark2Count];
			DeletePartition(previousMessage, service.m_urlList, ref service.isValid);

			ushort substCount = GenerateResource(previousMessage, ref service.isValid);
			// Each entry is a pair of integers, so the array is twice the stored count; a count of
			// 2 reads 4 values.
			service.m_rootName = new int[substCount * 2];
			DeletePartition(previousMessage, service.m_rootName, ref service.isValid);

			return service;
		}

		internal int[] IncreaseActivity
		{
			get { return m_activeManager; }
		}

		internal int[] AttachMemory
		{
			get { return m_lockDisposed; }
		}

		internal int[] QuoteVector
		{
			get { return m_urlList; }
		}

		internal int[] CheckClient
		{
			get { return m_rootName; }
		}
	}
}
