/*
 * Reads a wrapper subtable that names an inner type code and an offset. It then parses the inner
 * subtable at that offset, using the same type-to-reader dispatch that ActionConverter uses.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class DiskList : ControlOptions
	{
		/// <summary>
		/// The inner type code is handed back through uriMap, and ActionConverter stores it as the
		/// entry's OrderDomain. The offset is measured from the wrapper's own start, not from the
		/// enclosing record.
		/// </summary>
		internal static ControlOptions ViewDrive(Stream handlerHeader, WindowFactory timerID, out ushort uriMap)
		{
			long encoderName = handlerHeader.Position;
			bool descriptor = true;
			var span = OtfTable.IncreaseCommand(handlerHeader, ref descriptor);
			uriMap = OtfTable.IncreaseCommand(handlerHeader, ref descriptor);
			var command = OtfTable.LoadSolution(handlerHeader, ref descriptor);
			var manager = handlerHeader.Seek(encoderName + command, SeekOrigin.Begin);
			switch (uriMap)
			{
				case XmlFileCollection.handlerHeader:
					return XmlFileConverter.ViewDrive(handlerHeader);
				case XmlFileCollection.timerID:
					return LineEventArgs.ViewDrive(handlerHeader);
				case XmlFileCollection.uriMap:
					return RegistryType.ViewDrive(handlerHeader);
				case XmlFileCollection.reasonHeader:
					return PaneScope.ViewDrive(handlerHeader);
				case XmlFileCollection.messageToken:
					return WindowOptions.ViewDrive(handlerHeader, timerID);
				case XmlFileCollection.firstVersion:
					return DeviceQueue.ViewDrive(handlerHeader, timerID);
				// A wrapper that wraps another wrapper, or an unknown type, yields null, and type
				// 8 throws NotImplementedException.
				case XmlFileCollection.outputInstance:
					return null;
				case XmlFileCollection.variableInstance:
					throw new NotImplementedException();
				default:
					return null;
			}
		}

		public override String ToString()
		{
			return MemoryInfo.BatchBuildMethod(132076);
		}
	}
}
