/*
 * A PDF content-stream operator with four numeric operands, built on PartitionInfo. Each
 * constructor takes its operator type from a lookup, and the four values are exposed as read-write
 * properties. ProcessControl places the values into a looked-up array layout, writes them with
 * BookmarkLoader.SaveLine and then defers to the base. The structure matches QueueInfo; only the
 * lookup keys and the names of two properties differ.
 */
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
	public class TeltanexInfo : PartitionInfo
	{
		private double addressAvailable;

		private double lockMap;

		private double categoryEnabled;

		private double childAddress;

		public TeltanexInfo() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619533))
		{
		}

		public TeltanexInfo(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619537))
		{
			addressAvailable = lineAvailable;
			lockMap = managerInitialized;
			categoryEnabled = activeMessage;
			childAddress = lastPropStore;
		}

		public double UncheckDirectory
		{
			get
			{
				return addressAvailable;
			}
			set
			{
				addressAvailable = value;
			}
		}

		public double QuoteToolbox
		{
			get
			{
				return lockMap;
			}
			set
			{
				lockMap = value;
			}
		}

		public double AttachConnection
		{
			get
			{
				return categoryEnabled;
			}
			set
			{
				categoryEnabled = value;
			}
		}

		public double SearchControl
		{
			get
			{
				return childAddress;
			}
			set
			{
				childAddress = value;
			}
		}

		internal override void ProcessControl(Stream lineAvailable)
		{
			Stream stream = lineAvailable;
			// The array size and the four slot positions come from PaneManagerContextEditor, so
			// the operand order is decided there rather than by the order of these assignments.
			double[] values = new double[PaneManagerContextEditor.SaveLine(1619513)];
			values[PaneManagerContextEditor.SaveLine(1619517)] = addressAvailable;
			values[PaneManagerContextEditor.SaveLine(1619521)] = lockMap;
			values[PaneManagerContextEditor.SaveLine(1619525)] = categoryEnabled;
			values[PaneManagerContextEditor.SaveLine(1619529)] = childAddress;
			BookmarkLoader.SaveLine(stream, values);
			// The operands are written before the base runs, so they precede anything the base
			// class emits.
			base.ProcessControl(lineAvailable);
		}
	}
}
