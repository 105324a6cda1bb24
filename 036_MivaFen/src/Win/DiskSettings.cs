/*
 * Base for parsed lookup subtables. RemoveDeployment reads the format number and hands the stream
 * to the parser for that format. It then stamps the result with the format and with the
 * ConfigAttribute through which nested lookups are later resolved.
 */
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DiskSettings : ConditionAttribute
	{
		protected ushort m_keywordsCollection;

		ConfigAttribute m_nextReason;

		public DiskSettings()
		{
		}

		internal static DiskSettings RemoveDeployment(System.IO.Stream previousMessage, ConfigAttribute wrapperInitialized)
		{
			long startPos = previousMessage.Position;

			DiskSettings lookupList = null;

			bool isValid = true;

			ushort format = GenerateResource(previousMessage, ref isValid);
			if (isValid)
			{
				// Steps back over the two-byte format so the chosen parser starts at the table
				// start, which it uses as the base for its offsets.
				previousMessage.Seek(-2, System.IO.SeekOrigin.Current);
				// A format other than 1 to 3, or a failed read, gives null.
				switch (format)
				{
					case 1:
						lookupList = ControlHelper.ReplacePath(previousMessage);
						break;
					case 2:
						lookupList = SelectionCollection.PublishStore(previousMessage);
						break;
					case 3:
						lookupList = PartitionSerializer.UpdateWindow(previousMessage);
						break;
				}
			}
			if (lookupList != null)
			{
				// The format stored here replaces whatever the parser put in m_keywordsCollection.
				lookupList.m_nextReason = wrapperInitialized;
				lookupList.m_keywordsCollection = format;
			}
			return lookupList;
		}
		internal ushort UpdatePlugin
		{
			get { return m_keywordsCollection; }
			set { m_keywordsCollection = value; }
		}
		/// <summary>
		/// The base applies no substitution and returns null; derived tables override it.
		/// </summary>
		internal override ushort[] CheckStore(params ushort[] previousMessage)
		{
			return null;
		}
		public override string ToString()
		{
			return TreeNodeStream.RebuildEmulator(164298);
		}
		protected ConfigAttribute LoadResource
		{
			get { return m_nextReason; }
			set { m_nextReason = value; }
		}
	}
}
