/*
 * Reads three uints and then follows the third one as an offset from a caller-given base to a
 * TeltanexManager block. The parsed values and the block are exposed through settable properties.
 * Because of the seek, the stream ends up after the referenced block, not after the three uints.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class PageAttribute : OtfTable
	{
		private uint urlInstance;

		private uint node;

		private uint timerLength;

		private TeltanexManager lockList;

		internal uint ReduceQueue
		{
			get
			{
				return urlInstance;
			}
			set
			{
				urlInstance = value;
			}
		}

		internal uint SortDeployment
		{
			get
			{
				return node;
			}
			set
			{
				node = value;
			}
		}

		internal uint CloseStore
		{
			get
			{
				return timerLength;
			}
			set
			{
				timerLength = value;
			}
		}

		internal TeltanexManager ProcessControl
		{
			get
			{
				return lockList;
			}
			set
			{
				lockList = value;
			}
		}

		internal PageAttribute()
		{
		}

		/// <summary>
		/// nodeInstance is the absolute position that timerLength is added to. Example: a base of
		/// 1000 and an offset of 40 put the nested block at 1040.
		/// </summary>
		internal static PageAttribute AllocateMenu(Stream syncObjectHandle, int firstNode, long nodeInstance)
		{
			PageAttribute pageAttribute = new PageAttribute();
			if (firstNode > 0)
			{
				pageAttribute.IsValid = syncObjectHandle.Position + firstNode <= syncObjectHandle.Length;
			}
			pageAttribute.urlInstance = DisableControl(syncObjectHandle, ref pageAttribute.isValid);
			pageAttribute.node = DisableControl(syncObjectHandle, ref pageAttribute.isValid);
			pageAttribute.timerLength = DisableControl(syncObjectHandle, ref pageAttribute.isValid);
			syncObjectHandle.Seek(nodeInstance + pageAttribute.timerLength, SeekOrigin.Begin);
			// Passing 0 skips the nested block's up-front length check; its own clamping still
			// applies.
			pageAttribute.lockList = TeltanexManager.AllocateMenu(syncObjectHandle, 0);
			return pageAttribute;
		}
	}
}
