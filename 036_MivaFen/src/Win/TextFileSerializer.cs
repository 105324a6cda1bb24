/*
 * Links to another instance through SplitDockingPane, so instances can form a chain, and carries
 * one PartitionLayout through IncreaseXmlFile; both start null.
 */
namespace MivaFen.Win
{
	internal class TextFileSerializer
	{
		private TextFileSerializer versionAvailable;
		private PartitionLayout generator;


		internal TextFileSerializer()
		{
			this.versionAvailable = null;
			this.generator = null;
		}


		internal TextFileSerializer SplitDockingPane
		{
			get
			{
				return this.versionAvailable;
			}
			set
			{
				this.versionAvailable = value;
			}
		}


		internal PartitionLayout IncreaseXmlFile
		{
			get
			{
				return this.generator;
			}
			set
			{
				this.generator = value;
			}
		}
	}
}
