/*
 * Feeds data read from a stream to the base class's lineAvailable method, one read of up to a
 * SaveLine count of bytes per AttachNetwork. The constructor seeks the stream and makes a first
 * lineAvailable call with a null buffer. When a read returns no more than a SaveLine threshold,
 * the ProcessStackContextEditor is notified, two fixed bytes are written into the buffer and a
 * fixed length replaces the count. EditSymbol sets the rootUri flag, which adds a call to
 * activeManager.activeManager only on such a short read. Every AttachNetwork resets the flag
 * afterward.
 */
using System.IO;

namespace MivaFen.Inspector
{
	internal class DeviceServiceContextEditor : DiskAttributeContextEditor
	{
		#region Static

		#region Fields

		private const int currentName = 4096;

		#endregion

		#endregion

		#region Fields

		private readonly ProcessStackContextEditor activeManager;
		private readonly Stream                    addressAvailable;
		private readonly byte[]                    lockMap;
		private bool                               rootUri;

		#endregion Fields

		#region Constructors

		public DeviceServiceContextEditor(ProcessStackContextEditor lineAvailable, Stream managerInitialized)
		{
			activeManager = lineAvailable;
			lockMap = new byte[PaneManagerContextEditor.SaveLine(2964460)];
			addressAvailable = managerInitialized;

			// Stream.Seek throws NotSupportedException on a non-seekable stream, so the stream
			// passed in must support seeking.
			var _ = addressAvailable.Seek(PaneManagerContextEditor.SaveLine(2964464), (SeekOrigin)PaneManagerContextEditor.SaveLine(2964468));

			this.lineAvailable(null, PaneManagerContextEditor.SaveLine(2964472));
		}
		#endregion

		#region Base methods

		public override void EditSymbol()
		{
			rootUri = PaneManagerContextEditor.SaveLine(2964408) != 0;
		}

		public override bool AttachNetwork()
		{
			int iRead = addressAvailable.Read(lockMap, PaneManagerContextEditor.SaveLine(2964412), PaneManagerContextEditor.SaveLine(2964416));
			if (iRead <= PaneManagerContextEditor.SaveLine(2964420))
			{
				if (rootUri)
				{
					activeManager.activeManager((DiskListContextEditor)PaneManagerContextEditor.SaveLine(2964424));
				}
				activeManager.rootUri((DiskListContextEditor)PaneManagerContextEditor.SaveLine(2964428));

				lockMap[PaneManagerContextEditor.SaveLine(2964432)] = (byte)PaneManagerContextEditor.SaveLine(2964436);
				lockMap[PaneManagerContextEditor.SaveLine(2964440)] = (byte)PaneManagerContextEditor.SaveLine(2964444);
				iRead              = PaneManagerContextEditor.SaveLine(2964448);
			}

			lineAvailable(lockMap, iRead);
			rootUri = PaneManagerContextEditor.SaveLine(2964452) != 0;
			return PaneManagerContextEditor.SaveLine(2964456) != 0;
		}
		#endregion
	}
}
