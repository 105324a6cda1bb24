/*
 * Reads an ID from a stream and builds one of three ReferenceConverter builders' results to handle
 * it, linking it to a given ProjectDesigner. The factory stores the ID and next handler on the
 * result, and returns null when the stream is unsupported or the ID falls outside the three cases.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class ReferenceConverter : ServerEventArgs
	{
		/// <summary>
		/// Holds the ID that QuotePackage read, exposed through AddWindow.
		/// </summary>
		protected UInt16 lastQuery;

		#region [.ctor]

		public ReferenceConverter() : base()
		{
		}

		#endregion

		#region [Methods]

		internal UInt16 AddWindow
		{
			get { return this.lastQuery; }
			set { this.lastQuery = value; }
		}

		/// <summary>
		/// Next handler in the chain, set by QuotePackage.
		/// </summary>
		private ProjectDesigner nextHandler;

		protected ProjectDesigner FormatPlugin
		{
			get { return this.nextHandler; }
			set { this.nextHandler = value; }
		}

		internal static ReferenceConverter QuotePackage(Stream inputStream, ProjectDesigner nextHandler)
		{
			long originalInputStreamPosition = inputStream.Position;

			ReferenceConverter inspectorStreamHandler = null;

			// UpdateAddin may change this flag through the ref argument; only a true value
			// afterwards leads to a handler being built.
			Boolean isStreamHandlerSupported = PaneManagerContextEditor.SaveLine(1629383) != 0;
			UInt16 streamHandlerID = ViewCollection.UpdateAddin(inputStream, ref isStreamHandlerSupported);

			if (isStreamHandlerSupported == true)
			{
				// Repositions the stream before the chosen builder reads it.
				inputStream.Seek(PaneManagerContextEditor.SaveLine(1629387), (SeekOrigin)PaneManagerContextEditor.SaveLine(1629391));

				// Subtracting the base value maps the first supported ID to case 0; any other
				// difference leaves the handler null.
				switch (streamHandlerID - PaneManagerContextEditor.SaveLine(1629395))
				{
					case 0:
						inspectorStreamHandler = OutlineStack.RebuildDevice(inputStream);
						break;
					case 1:
						inspectorStreamHandler = StreamLoader.UnregisterDomain(inputStream);
						break;
					case 2:
						inspectorStreamHandler = PathService.ViewActivity(inputStream);
						break;
				}
			}

			// Only a built handler gets the chain link and ID.
			if (inspectorStreamHandler != null)
			{
				inspectorStreamHandler.nextHandler = nextHandler;
				inspectorStreamHandler.lastQuery = streamHandlerID;
			}

			return inspectorStreamHandler;
		}

		internal override UInt16[] RebuildTreeNode(params UInt16[] values)
		{
			// Returns null for any values in this class.
			return null;
		}

		#endregion

		#region [Debugger Display]

		public override String ToString()
		{
			return IconConverterContextEditor.NavigateXmlFile(179780);
		}

		#endregion
	}
}
