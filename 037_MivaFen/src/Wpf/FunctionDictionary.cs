/*
 * Parses a content stream in one of two modes, chosen by UpdateConnection before parsing starts.
 * In the default mode it collects names from marked-content property lists and recurses into
 * nested XObject streams, appending their names after its own. In the strip mode it copies the raw
 * bytes of each operator into GenerateXmlFile, but leaves out whole marked-content sections whose
 * property dictionary has a matching type. HandleOperator sends each operator to EditDrive or
 * LoadServer, and the fields below hold only that mode's per-parse state.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Content parser that collects names of marked content sections or copies the content without them.
	/// </summary>
	internal class FunctionDictionary : PdfContentParser
	{
		/// <summary>
		/// Selects the mode: false sends operators to EditDrive, true to LoadServer. Nested parsers
		/// inherit the value.
		/// </summary>
		private bool           stripMarkedContent;
		/// <summary>
		/// Scratch buffer for copying operator bytes. A long operator is copied in chunks of at
		/// most this size.
		/// </summary>
		private byte[]                          copyBuffer;
		/// <summary>
		/// Receives the copied bytes in strip mode. It starts as an empty PdfBlockStream and can be
		/// swapped through GenerateXmlFile before parsing.
		/// </summary>
		private PdfBlockStream outputStream;
		/// <summary>
		/// Nesting depth inside a section being removed. It is zero outside one and counts every
		/// BDC or BMC opened inside it, so the section ends only at its own EMC.
		/// </summary>
		private          int markedContentDepth;
		/// <summary>
		/// Offset of the BDC that opened the section being removed, or -1 when none is open.
		/// LoadServer uses it to drop that section's closing EMC as well.
		/// </summary>
		private long markedContentStart;

		/// <summary>
		/// Collected names in stream order, duplicates kept; nested XObject results are appended as
		/// each one finishes.
		/// </summary>
		private readonly List<string> names;

		/// <summary>
		/// Creates instance of FunctionDictionary.
		/// </summary>
		/// <param name="container">Content Stream Container</param>
		/// <param name="buffer">Buffer for reading from content stream.</param>
		internal FunctionDictionary(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
		{
			names = new List<string>();
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[16384];
			markedContentDepth = 0;
			markedContentStart = -1;
		} // FunctionDictionary


		internal bool UpdateConnection
		{
			get
			{
				return stripMarkedContent;
			}
			set
			{
				stripMarkedContent = value;
			}
		} // UpdateConnection


		internal PdfBlockStream GenerateXmlFile
		{
			get
			{
				return outputStream;
			}
			set
			{
				outputStream = value;
			}
		} // GenerateXmlFile


		/// <summary>
		/// Gets analyze result.
		/// </summary>
		internal List<string> ClearMemory
		{
			get
			{
				return names;
			}
		} // ClearMemory


		/// <summary>
		/// Handles content stream operator.
		/// </summary>
		/// <param name="op">Operator type.</param>
		/// <param name="doubleOperands">Double operands.</param>
		/// <param name="objectOperands">Object operands.</param>
		/// <param name="ancestors">Ancestors.</param>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (stripMarkedContent)
			{
				LoadServer(op, doubleOperands, objectOperands, ancestors);
			} // if
			else
			{
				EditDrive(op, doubleOperands, objectOperands, ancestors);
			} // else
		} // HandleOperator


		internal void EditDrive(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands,
			HashSet<PdfCosDictionary> ancestors)
		{
			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				var xObjectName = objectOperands[0] as PdfCosName;
				// ReSharper disable once SuspiciousTypeConversion.Global
				var xObjectStream = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;
				// Anything resolved from the XObject resources that is not a stream is ignored.
				if (xObjectStream != null)
				{
					// A missing key yields the empty default, which never matches the compared
					// value, so such XObjects are skipped.
					string subtype = xObjectStream.ReduceStore(FunctionContext.SearchEditor(510), "");
					if (subtype == FunctionContext.SearchEditor(14802))
					{
						// The ancestors set holds the streams currently being parsed up the call
						// chain. A stream that draws itself, directly or through others, is not
						// entered again, which stops endless recursion.
						if (ancestors.Contains(xObjectStream))
						{
							return;
						} // if
						bool decision = ancestors.Add(xObjectStream);
						var analyzer = new FunctionDictionary(contentStreamContainer, workBuffer);
						// Parent is set only while the nested parse runs, so lookups from the
						// XObject can reach the current context, and is cleared afterwards.
						xObjectStream[PdfNames.Parent] = context as PdfCosDictionary;
						analyzer.Context          = xObjectStream;
						analyzer.UpdateConnection = stripMarkedContent;
						analyzer.ParseContent(xObjectStream.DecodedStream, false, true, ancestors);
						xObjectStream[PdfNames.Parent] = null;
						for (int i = 0; i < analyzer.ClearMemory.Count; i++)
						{
							names.Add(analyzer.ClearMemory[i]);
						} // for
						// Removing the stream once it is done lets the same XObject, drawn again
						// elsewhere, be scanned again.
						ancestors.Remove(xObjectStream);
					} // if
				} // if
			} // if
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// search EI keyword
				parentFilter.PublishComponent(workBuffer, 0, 0);
				// Inline image data is binary and cannot be parsed as operators, so it is skipped
				// byte by byte up to its EI. A single CR, or a CR LF pair, after the dictionary is
				// consumed first.
				int c = parentFilter.CopyAddin.ReadByte();
				if (c == '\r') // CR
				{
					if (parentFilter.CopyAddin.Peek() == '\n') // LF
					{
						c = parentFilter.CopyAddin.ReadByte();
					} // if
				} // if
				int c_prev       = 0;
				while (c != -1)
				{
					if (c == 'E') // look for 'EI'
					{
						c = parentFilter.CopyAddin.ReadByte();
						if (c == 'I') // look for 'EI'
						{
							if (SelectionLayout.CopyAddin(parentFilter.CopyAddin.Peek()) && (SelectionLayout.CopyAddin(c_prev) || c_prev == '>' || c_prev == '~'))
							{
								return;
							} // if
						} // if
					} // if
					c_prev = c;
					c      = parentFilter.CopyAddin.ReadByte();
				} // while
			} // else if
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// A property-list BDC needs a tag plus a second operand; a second operand that is
				// a name rather than a dictionary yields an empty type and is ignored.
				if (objectOperands.Count > 1)
				{
					// ReSharper disable once SuspiciousTypeConversion.Global
					var properties = objectOperands[1] as PdfCosDictionary;
					string type    = properties != null ? properties.ReduceStore(FunctionContext.SearchEditor(510), "") : "";
					// Only dictionaries whose type matches contribute, and an empty name is not
					// recorded.
					if (type == FunctionContext.SearchEditor(452285))
					{
						string name = properties.ReduceStore(FunctionContext.SearchEditor(450000), "");
						if (name != "")
						{
							names.Add(name);
						} // if
					} // if
				} // if
			} // else if
		} // EditDrive


		internal void LoadServer(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands,
			HashSet<PdfCosDictionary> ancestors)
		{
	        // Byte length of the current operator with its operands, taken before
	        // base.HandleOperator runs.
	        long operatorLength = operatorEndIndex - operatorStartIndex;
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Inside a removed section every BDC just deepens the nesting. At depth zero, only
				// a BDC whose dictionary type matches opens a new removed section.
				if (markedContentDepth > 0)
				{
					markedContentDepth++;
				} // if
				else if (objectOperands.Count > 1)
				{
					// ReSharper disable once SuspiciousTypeConversion.Global
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
					if (properties != null)
					{
						string type = properties.ReduceStore(FunctionContext.SearchEditor(510), "");
						if (type == FunctionContext.SearchEditor(452285))
						{
							markedContentDepth++;
			                markedContentStart = operatorStartIndex;
						} // if
					} // if
				} // else if
			} // if
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC counts only inside a removed section, so that its EMC is paired there.
				// Outside one it is copied unchanged.
				if (markedContentDepth > 0)
				{
					markedContentDepth++;
				} // if
			} // else if
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// An EMC at depth zero belongs to a section that is kept, so the count stays at
				// zero.
				if (markedContentDepth > 0)
				{
					markedContentDepth--;
				} // if
			} // else if
			// Trace: BDC(match) gives depth 1, then BMC gives 2, EMC gives 1, EMC gives 0. None of
			// these is copied, because the closing EMC reaches this point with markedContentStart
			// still set.
			if (markedContentDepth == 0)
			{
				// Copies every operator at depth zero except the EMC that just closed a removed
				// section.
				if (op != PdfContentStreamOperatorType.EndMarkedContent ||
					op == PdfContentStreamOperatorType.EndMarkedContent && markedContentStart < 0)
				{
					base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
					// Rewinds to the operator's first byte and copies it verbatim. For example,
					// 40000 bytes go out as 16384, 16384 and 7232, each step subtracting the count
					// actually read.
					parentFilter.CopyAddin.Position = operatorStartIndex;
					while (operatorLength > 0)
					{
						var count = (int) Math.Min(operatorLength, copyBuffer.Length);
						count = parentFilter.CopyAddin.Read(copyBuffer, 0, count);
						outputStream.Write(copyBuffer, 0, count);
						operatorLength -= count;
					} // while
				} // if
				// Clearing the start offset makes later EMCs at depth zero copyable again.
				if (op == PdfContentStreamOperatorType.EndMarkedContent && markedContentStart >= 0)
				{
					markedContentStart = -1;
				} // if
			} // if
		} // LoadServer
	} // FunctionDictionary
}
