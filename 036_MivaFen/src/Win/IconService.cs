/*
 * Holds five settable values: a PartitionFactory, a WindowHelper, a uint of flags, a double scale
 * and an int index. Plain get/set properties expose them, with no other logic.
 */
namespace MivaFen.Win
{
	internal class IconService
	{
		private PartitionFactory partitionFactory;

		private WindowHelper windowHelper;

		private uint flags;

		private double scale;

		private int index;

		internal IconService ()
		{
		}

		internal PartitionFactory SaveNetwork {
			get { return partitionFactory; }
			set { partitionFactory = value; }
		}

		internal WindowHelper HideTreeNode {
			get { return windowHelper; }
			set { windowHelper = value; }
		}

		internal uint DisconnectSolution {
			get { return flags; }
			set { flags = value; }
		}

		internal double EnableNetwork {
			get { return scale; }
			set { scale = value; }
		}

		internal int HideGroup {
			get { return index; }
			set { index = value; }
		}
	}
}
