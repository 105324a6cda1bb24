/*
 * A PDF content-stream operator with four numeric operands. The operator type comes from a lookup
 * in each constructor. ProcessControl packs the four stored values into an array in a fixed order
 * and writes it to the stream through BookmarkLoader.SaveLine, and then lets PartitionInfo write
 * its part.
 */
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
	public class QueueInfo : PartitionInfo
	{
		private double rootUri;

		private double currentName;

		private double categoryEnabled;

		private double childAddress;

		/// <summary>
		/// The four operands keep their default of zero until they are set through the properties.
		/// </summary>
		public QueueInfo() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619505))
		{
		}

		public QueueInfo(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1619509))
		{
			rootUri = lineAvailable;
			currentName = managerInitialized;
			categoryEnabled = activeMessage;
			childAddress = lastPropStore;
		}

		public double UnregisterWindow
		{
			get
			{
				return rootUri;
			}
			set
			{
				rootUri = value;
			}
		}

		public double SaveStub
		{
			get
			{
				return currentName;
			}
			set
			{
				currentName = value;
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
			// The array length and every slot index are lookups. The assignments below fix which
			// stored value goes into which operand position.
			double[] values = new double[PaneManagerContextEditor.SaveLine(1619485)];
			values[PaneManagerContextEditor.SaveLine(1619489)] = rootUri;
			values[PaneManagerContextEditor.SaveLine(1619493)] = currentName;
			values[PaneManagerContextEditor.SaveLine(1619497)] = categoryEnabled;
			values[PaneManagerContextEditor.SaveLine(1619501)] = childAddress;
			BookmarkLoader.SaveLine(stream, values);
			// The base call comes after the operands, so they reach the stream before anything
			// PartitionInfo writes.
			base.ProcessControl(lineAvailable);
		}
	}
}
