/*
 * Shared base for the three rule-based subtables. ViewDrive peeks at their leading value to choose
 * the reader and, after parsing, attaches the WindowFactory that FindLookup uses to resolve lookup
 * indices.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class WindowOptions : ControlOptions
	{
		/// <summary>
		/// The leading value of the subtable, read by each subclass's parser.
		/// </summary>
		protected ushort childHandler;

		private WindowFactory nextFilter;

		internal ushort HideEmulator
		{
			get { return this.childHandler; }
			set { this.childHandler = value; }
		}

		internal WindowFactory ListTeltanex
		{
			get { return this.nextFilter; }
			set { this.nextFilter = value; }
		}

		internal static WindowOptions ViewDrive(Stream handlerHeader, WindowFactory timerID)
		{
			long encoderName = handlerHeader.Position;
			bool descriptor = true;
			WindowOptions xmlValidator = null;
			// If this read fails, no reader runs and null is returned.
			var bridge = OtfTable.IncreaseCommand(handlerHeader, ref descriptor);
			if (descriptor)
			{
				// Rewinds over the 2-byte leading value so the chosen reader reads it again into
				// childHandler.
				var command = handlerHeader.Seek(-2, SeekOrigin.Current);
				// Values 1, 2 and 3 select ReferenceContext, ProcessSerializer and Method. Any
				// other value yields null.
				switch (bridge)
				{
					case XmlFileCollection.handlerHeader:
						xmlValidator = ReferenceContext.RemoveBitmap(handlerHeader);
						break;

					case XmlFileCollection.timerID:
						xmlValidator = ProcessSerializer.GenerateOptions(handlerHeader);
						break;

					case XmlFileCollection.uriMap:
						xmlValidator = Method.CopyToolbar(handlerHeader);
						break;
				}
			}

			if (xmlValidator != null)
				xmlValidator.nextFilter = timerID;
			return xmlValidator;
		}

		internal override ushort[] CheckCondition(params ushort[] handlerHeader)
		{
			return null;
		}

		public override string ToString()
		{
			return MemoryInfo.BatchBuildMethod(131863);
		}
	}
}
