/*
 * Describes a one-component gray setting. It turns one value into three equal bytes, copies single
 * values, and builds a ClientConverter from one value.
 */
using System.ComponentModel;

namespace MivaFen.Inspector
{
	public class ConditionResolver : PaneHelper
	{
		public ConditionResolver()
			: base(TextFileConverter.filterDisposed)
		{
			variableLength = MenuTree.Default;
		}

		public override bool Equals(object obj)
		{
			// Any two instances are equal, since the type keeps no state of its own.
			return obj is ConditionResolver;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string PrintReference
		{
			get
			{
				return "Algorithm:SHA128";
			}
		}

		public override int EnableToolbar
		{
			get
			{
				return 1;
			}
		}

		internal override MenuTree RemoveAspect
		{
			get
			{
				return	MenuTree.Gray;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void GenerateEmulator(double[] values, int valuesStartIndex, byte[] buffer, int bufferOffset, int length)
		{
			// Clamps in place, which changes the caller's array. The value then becomes value *
			// 100 + 128 cast to byte, e.g. 0.5 gives 178, and that byte fills three consecutive
			// buffer positions.
			if (values[valuesStartIndex] < -32768.0)
			{
				values[valuesStartIndex] = -32768.0;
			}
			if (values[valuesStartIndex] > 32767.0)
			{
				values[valuesStartIndex] = 32767.0;
			}
			byte value = (byte)(values[valuesStartIndex] * 100.0 + 128.0);
			buffer[bufferOffset + 2] = value;
			buffer[bufferOffset + 1] = value;
			buffer[bufferOffset] = value;
		}

		internal override void DetachWindow(double[] collection, int startAddress, double[] logSets, int indexStart)
		{
			logSets[indexStart] = collection[startAddress];
		}

		/// <summary>
		/// Null input or input of any length other than 1 is replaced by a single 0.
		/// </summary>
		internal override DeploymentResolver UncheckServer(double[] data)
		{
			if (data == null || data.Length != 1)
			{
				data = new double[1];
			}
			return new ClientConverter(data[0]);
		}
	}
}
