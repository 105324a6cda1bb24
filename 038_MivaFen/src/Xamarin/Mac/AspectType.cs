/*
 * Parses a five-value byte record from a stream into read-only fields, with the tag fixed in the
 * constructor.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class AspectType : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		byte handlerSet;
		byte wrapperCollection;
		sbyte userDataInitialized;
		sbyte windowHandle;
		byte cancelHandle;

		internal AspectType()
		{
			tag = 0x43424C43;
		}

		internal byte SaveDevice
		{
			get { return handlerSet; }
		}

		internal byte ClearResource
		{
			get { return wrapperCollection; }
		}

		internal sbyte ListFunction
		{
			get { return userDataInitialized; }
		}

		internal sbyte SearchFunction
		{
			get { return windowHandle; }
		}

		internal byte ClearDisk
		{
			get { return cancelHandle; }
		}

		/// <summary>
		/// Reads the values in field order, and each call shares the isValid flag by reference.
		/// </summary>
		internal static AspectType FreeComponent(Stream activeContainer, uint versionToken)
		{
			long activeWrapper = activeContainer.Position;
			AspectType keywordsLength = new AspectType();
			if (versionToken > 0)
			{
				// A zero versionToken skips this bounds check, and IsValid is not set here.
				keywordsLength.IsValid = activeWrapper + versionToken <= activeContainer.Length;
			}

			keywordsLength.handlerSet = ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.wrapperCollection = ResolveAddin(activeContainer, ref keywordsLength.isValid);
			// The third and fourth values are reinterpreted as signed, so a stored 0xFF becomes -1
			// while 0x7F stays 127. The other three stay unsigned.
			keywordsLength.userDataInitialized = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.windowHandle = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.cancelHandle = ResolveAddin(activeContainer, ref keywordsLength.isValid);

			return keywordsLength;
		}
	}
}
