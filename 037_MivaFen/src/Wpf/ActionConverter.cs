/*
 * Parses a record holding a type code and a list of subtable offsets, builds one subtable per
 * offset with the reader for that type, and then applies its subtables in order. ViewDrive relies
 * on BookmarkEditor.CopyForm having filled lastPropStore and containerInitialized. Every offset in
 * containerInitialized is added to the stream position saved before that call. SortVector and
 * CheckCondition pass each subtable's result to the next subtable, and OpenTeltanex stops at the
 * first subtable that answers true.
 */
using System;
using System.IO;

namespace MivaFen.Wpf
{
	internal class ActionConverter : BookmarkEditor
	{
		/// <summary>
		/// Holds one subtable for each offset in containerInitialized, in the same order.
		/// OrderDomain on each entry holds that entry's effective type code.
		/// </summary>
		private ControlOptions[] address;

		internal ControlOptions[] SearchDialog
		{
			get { return this.address; }
			set { this.address = value; }
		}

		internal static ActionConverter ViewDrive(Stream handlerHeader, Int32 timerID, WindowFactory uriMap)
		{
			long encoderName = handlerHeader.Position;
			ActionConverter xmlValidator = new ActionConverter();
			// A positive timerID acts as a byte length. The record is valid only if it ends within
			// the stream: base 100 with length 40 in a 130-byte stream gives false.
			if (timerID > 0)
				xmlValidator.IsValid = encoderName + timerID <= handlerHeader.Length;
			BookmarkEditor.CopyForm(xmlValidator, handlerHeader);
			var bridge = new ushort();
			xmlValidator.address = new ControlOptions[xmlValidator.containerInitialized.Length];
			for (int render = 0; render < xmlValidator.containerInitialized.Length; render++)
			{
				var format = handlerHeader.Seek(encoderName + xmlValidator.containerInitialized[render], SeekOrigin.Begin);
				// All entries use the same reader, chosen by the record's type code. Type 8 throws
				// NotImplementedException.
				switch (xmlValidator.lastPropStore)
				{
					case XmlFileCollection.handlerHeader:
						xmlValidator.address[render] = XmlFileConverter.ViewDrive(handlerHeader);
						break;

					case XmlFileCollection.timerID:
						xmlValidator.address[render] = LineEventArgs.ViewDrive(handlerHeader);
						break;

					case XmlFileCollection.uriMap:
						xmlValidator.address[render] = RegistryType.ViewDrive(handlerHeader);
						break;

					case XmlFileCollection.reasonHeader:
						xmlValidator.address[render] = PaneScope.ViewDrive(handlerHeader);
						break;

					case XmlFileCollection.messageToken:
						xmlValidator.address[render] = WindowOptions.ViewDrive(handlerHeader, uriMap);
						break;

					case XmlFileCollection.firstVersion:
						xmlValidator.address[render] = DeviceQueue.ViewDrive(handlerHeader, uriMap);
						break;

					case XmlFileCollection.outputInstance:
						// A type 7 entry wraps another subtable, and DiskList reports the wrapped
						// type code through bridge.
						xmlValidator.address[render] = DiskList.ViewDrive(handlerHeader, uriMap, out bridge);
						break;

					case XmlFileCollection.variableInstance:
						throw new NotImplementedException();
				}

				// A type 7 entry is tagged with the type it wraps, so SearchQueue sees the inner
				// kind. Every other entry keeps the record's own type.
				xmlValidator.address[render].OrderDomain = xmlValidator.lastPropStore == XmlFileCollection.outputInstance ? bridge : xmlValidator.lastPropStore;
			}

			return xmlValidator;
		}

		internal override bool SearchQueue()
		{
			// Returns true for a type 8 record, or for a type 7 record whose first subtable wraps
			// type 8. An empty type 7 record gives false.
			if (this.lastPropStore == XmlFileCollection.outputInstance)
			{
				return this.address.Length > 0 && this.address[0].OrderDomain == XmlFileCollection.variableInstance;
			}
			else
				return this.lastPropStore == XmlFileCollection.variableInstance;
		}

		internal override bool OpenTeltanex(Int32 handlerHeader)
		{
			bool descriptor = false;
			for (int logger = 0; logger < this.address.Length; logger++)
			{
				descriptor = this.address[logger].OpenTeltanex(handlerHeader);
				if (descriptor)
					break;
			}

			return descriptor;
		}

		internal int SortVector(int handlerHeader)
		{
			// The first subtable gets the caller's value, and each later subtable gets the output
			// of the one before it. With no subtables the input comes back unchanged.
			int matchAttr = handlerHeader;
			for (int logger = 0; logger < this.address.Length; logger++)
			{
				matchAttr = this.address[logger].SortVector(matchAttr);
			}

			return matchAttr;
		}

		internal ushort[] CheckCondition(ushort[] handlerHeader)
		{
			// Each subtable rewrites the array made by the one before it. With no subtables the
			// caller's own array is returned.
			ushort[] arcList = handlerHeader;
			for (int logger = 0; logger < this.address.Length; logger++)
			{
				arcList = address[logger].CheckCondition(arcList);
			}

			return arcList;
		}

		public override string ToString()
		{
			// The default text is kept when the type code is outside 1 to 8.
			var command = MemoryInfo.BatchBuildMethod(131004);
			switch (this.lastPropStore)
			{
				case XmlFileCollection.handlerHeader:
					command = MemoryInfo.BatchBuildMethod(132135);
					break;

				case XmlFileCollection.timerID:
					command = MemoryInfo.BatchBuildMethod(132148);
					break;

				case XmlFileCollection.uriMap:
					command = MemoryInfo.BatchBuildMethod(132165);
					break;

				case XmlFileCollection.reasonHeader:
					command = MemoryInfo.BatchBuildMethod(132184);
					break;

				case XmlFileCollection.messageToken:
					command = MemoryInfo.BatchBuildMethod(132201);
					break;

				case XmlFileCollection.firstVersion:
					command = MemoryInfo.BatchBuildMethod(132216);
					break;

				case XmlFileCollection.outputInstance:
					command = MemoryInfo.BatchBuildMethod(132247);
					break;

				case XmlFileCollection.variableInstance:
					command = MemoryInfo.BatchBuildMethod(132290);
					break;
			}

			return command;
		}
	}
}
