/*
 * Reads a first value, a last value and a uint offset, then seeks to the caller's base plus that
 * offset. There it loads an AssistantConverter sized for the inclusive range, whose TestDirectory
 * later turns a value in that range into an offset.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class MethodAttribute : OtfTable
	{
		 private ushort startValue;
		 private ushort endValue;
		 private AssistantConverter startOffset;

		 public MethodAttribute()
		 {
		 }
		 public ushort StartValue {get{return startValue;} }
		 public ushort EndValue {get{return endValue;} }
		 public AssistantConverter StartOffset {get{return startOffset;} }

		 public static MethodAttribute Load(Stream stream,uint length, uint offset)
		 {
			long baseOffset = stream.Position;

			MethodAttribute table = new MethodAttribute();

			if(length > 0)
			{
				table.IsValid = baseOffset + length <= stream.Length;
			}

			table.startValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.endValue = OtfTable.SortAspect(stream, ref table.isValid);

			uint uiOffset = OtfTable.TestDeployment(stream, ref table.isValid);
			long thisOffset = stream.Seek(offset + uiOffset, SeekOrigin.Begin);

			// The count is inclusive: values 10 through 14 give 14 - 10 + 1 = 5.
			table.startOffset = AssistantConverter.EnableConfig(stream, (uint)table.endValue - (uint)table.startValue + 1u);

			return table;
		 }
	}
}
