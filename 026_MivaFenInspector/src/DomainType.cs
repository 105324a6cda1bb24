/*
 * Parses an array of unsigned 32-bit values whose size is lastPropStore plus a SaveLine constant,
 * with activeMessage choosing how the array is filled. When it is 0, 16-bit values are read and
 * scaled up. When it matches either of two other SaveLine values, 32-bit values are read straight
 * into the array. Any other value leaves every entry 0.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DomainType : ViewCollection
	{
		private uint[] rootOutput;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint[] JoinActivity {
 get {
 return rootOutput;
 }
			set
			{
				rootOutput = value;
			}
		}

		internal DomainType()
		{
			dataLength = PaneManagerContextEditor.SaveLine(1626866);
		}

		internal static DomainType QuotePackage(Stream lineAvailable, uint managerInitialized, int activeMessage, int lastPropStore)
		{
			long position = lineAvailable.Position;
			DomainType domainType = new DomainType();
			if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine(1626814))
			{
				domainType.BatchBuild = ((position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626818);
			}
			domainType.rootOutput = new uint[lastPropStore + PaneManagerContextEditor.SaveLine(1626822)];
			int num = activeMessage;
			if (num == 0)
			{
				// Reads only as many 16-bit values as both the array length and managerInitialized
				// / SaveLine(1626834) allow; entries past that count stay 0.
				ushort[] array = new ushort[Math.Min((long)domainType.rootOutput.Length, (long)(managerInitialized / (uint)PaneManagerContextEditor.SaveLine(1626834)))];
				// If uriToken was false, it becomes SaveLine(1626838) != 0; if it was true, it
				// stays true only when the 16-bit read covers the whole array.
				domainType.uriToken = ((!domainType.uriToken) ? PaneManagerContextEditor.SaveLine(1626838) : ((domainType.rootOutput.Length == array.Length) ? 1 : 0)) != 0;
				ReplaceVector(lineAvailable, array, ref domainType.uriToken);
				for (int j = PaneManagerContextEditor.SaveLine(1626842); j < array.Length; j += PaneManagerContextEditor.SaveLine(1626850))
				{
					// The product is computed in int and then cast to uint.
					domainType.rootOutput[j] = (uint)(array[j] * PaneManagerContextEditor.SaveLine(1626846));
				}
			}
			else if (num == PaneManagerContextEditor.SaveLine(1626826) || num == PaneManagerContextEditor.SaveLine(1626830))
			{
				// The flag is saved before CleanAssembly so the check below can compare its state
				// before and after the read.
				bool sourceIgnore = domainType.uriToken;
				CleanAssembly(lineAvailable, domainType.rootOutput, ref domainType.uriToken);
				if ((byte)((!sourceIgnore) ? PaneManagerContextEditor.SaveLine(1626858) : (((domainType.uriToken ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626854)) ? 1 : 0)) != 0)
				{
					domainType.uriToken = PaneManagerContextEditor.SaveLine(1626862) != 0;
				}
			}
			return domainType;
		}
	}
}
