/*
 * Holds a plugin resolver plus flags, points and boxes for one loaded item, which DisableDevice
 * builds from a stream. FindPlugin returns the stored points transformed by a matrix.
 */
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Mono {
	class ProjectTree {
		PluginResolver syncObjectHandle;
		bool firstNode;
		bool nodeInstance;
		bool handlerID;
		double[] nodeID;
		bool lastCaption;
		BoundingBox[] optionsLength;
		int[] outputList;

		public ProjectTree() {
		}

		internal PluginResolver DisposeMethod {
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}

		internal bool SelectTreeNode {
			get { return firstNode; }
			set { firstNode = value; }
		}

		internal bool UncheckNode {
			get { return nodeInstance; }
			set { nodeInstance = value;
			}
		}

		internal bool DeleteNode {
			get { return handlerID; }
			set { handlerID = value;
			}
		}

		internal double[] CloneTextFile {
			get { return nodeID; }
			set { nodeID = value; }
		}

		internal bool ReplaceGroup {
			get { return lastCaption; }
			set { lastCaption = value;
			}
		}

		internal BoundingBox[] ResolveActivity {
			get { return optionsLength; }
			set { optionsLength = value;
			}
		}

		internal int[] UncheckGroup {
			get { return outputList; }
			set { outputList = value; }
		}

		internal double[] FindPlugin(int index, MivaFen.Graphics.PdfMatrix matrix, double[] points) {
			// The incoming points array is ignored and the stored array is cloned, so the
			// transform works on a new array and nodeID keeps its values; nodeID must be set
			// first.
			points = (double[])nodeID.Clone();
			matrix.TransformPoints(points);
			return points;
		}

		internal static ProjectTree DisableDevice(System.IO.Stream stream, string name,
		 string encoding, int index, bool replaceGroup, bool firstOption, bool secondOption) {
			ProjectTree tree = new ProjectTree();
			// If DisconnectTeltanex throws, the exception is dropped and DisposeMethod stays null,
			// which makes PartitionResolver.ConnectIcon return codes unchanged; replaceGroup is
			// stored either way.
			try {
				tree.DisposeMethod = PluginResolver.DisconnectTeltanex(stream, name,
				 encoding, index, firstOption, secondOption);
			} catch { }
			tree.ReplaceGroup = replaceGroup;
			return tree;
		}
	}
}
