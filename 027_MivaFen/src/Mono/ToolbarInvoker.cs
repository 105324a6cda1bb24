/*
 * Parses a record holding a lookup-order value, a required feature index and a counted list of
 * feature indices, all read one after another from the current position.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class ToolbarInvoker : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private ushort lookupOrder;

		private ushort requiredFeatureIndex;

		private ushort[] featureIndices;

		internal ushort ProcessAspect
		{
			get
			{
				return this.lookupOrder;
			}
			set
			{
				this.lookupOrder = value;
			}
		}

		internal ushort NavigateStub
		{
			get
			{
				return this.requiredFeatureIndex;
			}
			set
			{
				this.requiredFeatureIndex = value;
			}
		}

		internal ushort[] AddBuilder
		{
			get
			{
				return this.featureIndices;
			}
			set
			{
				this.featureIndices = value;
			}
		}

		internal ToolbarInvoker()
		{
			// 65535 is only the starting value, because AllocateMenu always overwrites it with the
			// value read.
			this.requiredFeatureIndex = 65535;
		}

		internal static ToolbarInvoker AllocateMenu(Stream stream, int length)
		{
			long position = stream.Position;
			ToolbarInvoker toolbarInvoker = new ToolbarInvoker();
			// A positive length checks that the record fits in the stream: position 200, length 50
			// and stream length 240 give IsValid false. A length of 0, as ToolboxLayout passes,
			// skips the check.
			if (length > 0)
			{
				toolbarInvoker.IsValid = (position + (long)length <= stream.Length);
			}
			toolbarInvoker.lookupOrder = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref toolbarInvoker.isValid);
			toolbarInvoker.requiredFeatureIndex = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref toolbarInvoker.isValid);
			ushort num = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref toolbarInvoker.isValid);
			// A count of 0 yields an empty array.
			toolbarInvoker.featureIndices = new ushort[(int)num];
			MivaFen.Graphics.Fonts.Otf.OtfTable.RegisterBitmap(stream, toolbarInvoker.featureIndices, ref toolbarInvoker.isValid);
			return toolbarInvoker;
		}
	}
}
