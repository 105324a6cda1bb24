/*
 * Reads three 16-bit values from a stream and exposes them through read-only properties.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class AspectHelper : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		ushort nameInstance;
		ushort filterInstance;
		ushort wrapperHandle;

		internal AspectHelper()
		{
		}
		
		internal ushort ListDomain
		{
			get { return nameInstance; }
		}

		internal ushort AttachDomain
		{
			get { return filterInstance; }
		}

		internal ushort CopyAddin
		{
			get { return wrapperHandle; }
		}

		internal static AspectHelper FreeComponent(Stream activeContainer, uint versionToken)
		{
			AspectHelper activeWrapper = new AspectHelper();
			if (versionToken > 0)
			{
				// With a positive length, the table is invalid if it would run past the stream
				// end: at position 10 with length 6, a 16-byte stream passes (16 <= 16). A zero
				// length skips this check.
				activeWrapper.IsValid = activeContainer.Position + versionToken <= activeContainer.Length;
			}

			activeWrapper.nameInstance = FormatActivity(activeContainer, ref activeWrapper.isValid);
			activeWrapper.filterInstance = FormatActivity(activeContainer, ref activeWrapper.isValid);
			activeWrapper.wrapperHandle = FormatActivity(activeContainer, ref activeWrapper.isValid);

			return activeWrapper;
		}
	}
}
