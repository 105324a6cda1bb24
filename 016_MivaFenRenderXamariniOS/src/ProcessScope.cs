/*
 * Declares the blending entry points that subclasses override: JoinStream for int[] and byte[]
 * destinations, plus DisableDevice, SaveLine and PrintServer for byte[] destinations. Each comes
 * in two forms, one taking a source array with its own offset, the other a single packed int
 * color; both take a coverage byte array. Each overload here throws NotSupportedException except
 * the packed-color PrintServer, which returns without touching anything.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ProcessScope
	{
		public ProcessScope()
		{
		}

		/// <summary>
		/// Shared parameter order: destination array and start offset, pixel count, source array
		/// and offset, then coverage array and offset.
		/// </summary>
		internal virtual void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// In the packed-color form the source array and offset become one int color, and the
		/// coverage array and its offset move up two slots.
		/// </summary>
		internal virtual void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			throw new NotSupportedException();
		}

		internal virtual void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			throw new NotSupportedException();
		}

		internal virtual void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Base DisableDevice rejects both forms, so a subclass that draws into that layout must
		/// override it.
		/// </summary>
		internal virtual void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			throw new NotSupportedException();
		}

		internal virtual void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			throw new NotSupportedException();
		}

		internal virtual void SaveLine(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			throw new NotSupportedException();
		}

		internal virtual void SaveLine(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{
			throw new NotSupportedException();
		}

		internal virtual void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike the other overloads this body is empty, so a subclass that does not override it
		/// leaves the destination unchanged when drawing a solid color.
		/// </summary>
		internal virtual void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
		{

		}
	}
}
