/*
 * Parses a PDF content stream in one of two modes, chosen by DeleteEmulator. In the default mode,
 * CheckView collects strings from marked-content property lists whose JoinLine(1103) entry equals
 * JoinLine(485442), recurses into matching XObjects and skips inline image data. In the other
 * mode, EditPath copies each operator's raw bytes into QuoteProject but leaves out matched
 * marked-content sections, including the operator that closes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Operators;

namespace MivaFen.Win
{
	class MenuFactory : PdfContentParser
	{
		private bool lineMap;

		private byte[] previousMessage;

		private PdfBlockStream propStoreID;

		/// <summary>
		/// Nesting depth inside a matched marked-content section. 0 means outside one; while it is
		/// above 0, no operator is copied.
		/// </summary>
		private int dataAvailable;

		/// <summary>
		/// Offset where the matched section began, or -1 when none is open. While it is set, the
		/// next depth-0 EndMarkedContent is dropped.
		/// </summary>
		private long keywordsID;

		private List<string> firstVariable;

		internal MenuFactory(PdfContentStreamContainer reasonSet, byte[] wrapperSet)
			: base(reasonSet, wrapperSet)
		{
			firstVariable = new List<string>();
			propStoreID = new PdfBlockStream();
			previousMessage = new byte[16384];
			dataAvailable = 0;
			keywordsID = -1;
		}

		internal bool DeleteEmulator
		{
			get { return lineMap; }
			set { lineMap = value; }
		}

		internal PdfBlockStream QuoteProject
		{
			get { return propStoreID; }
			set { propStoreID = value; }
		}

		internal List<string> EnableDialog
		{
			get { return firstVariable; }
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
			List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (lineMap)
			{
				EditPath(op, doubleOperands, objectOperands, ancestors);
			}
			else
			{
				CheckView(op, doubleOperands, objectOperands, ancestors);
			}
		}

		internal void CheckView(PdfContentStreamOperatorType reasonSet, double[] wrapperSet,
			List<PdfCosObject> queryID, HashSet<PdfCosDictionary> containerHeader)
		{
			if (reasonSet == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName containerName = queryID[0] as PdfCosName;
				PdfCosStream parentSpan = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary,
					PdfNames.XObject, containerName) as PdfCosStream;

				if (parentSpan != null)
				{
					// Only XObjects whose JoinLine(1103) entry equals JoinLine(14802) are parsed.
					// containerHeader holds the streams on the current recursion path, so a stream
					// that refers back to itself is skipped.
					if (parentSpan.CloneRegistry(ProcessAttribute.JoinLine(1103), "") ==
						ProcessAttribute.JoinLine(14802))
					{
						if (containerHeader.Contains(parentSpan))
						{
							return;
						}
						else
						{
							containerHeader.Add(parentSpan);
						}

						MenuFactory parser = new MenuFactory(contentStreamContainer, workBuffer);
						// The child parser shares the container, work buffer and mode. Parent is
						// set only for the nested parse.
						parentSpan[PdfNames.Parent] = context as PdfCosDictionary;
						parser.Context = parentSpan;
						parser.DeleteEmulator = lineMap;
						parser.ParseContent(parentSpan.DecodedStream, false, true, containerHeader);
						parentSpan[PdfNames.Parent] = null;

						for (int counter = 0; counter < parser.EnableDialog.Count; counter++)
						{
							firstVariable.Add(parser.EnableDialog[counter]);
						}

						// Removing the stream once its parse is done lets the same XObject be
						// parsed again from elsewhere, while cycles are still cut.
						bool supportContext = containerHeader.Remove(parentSpan);
					}
				}
			}
			else if (reasonSet == PdfContentStreamOperatorType.BeginImage)
			{
				PdfCosDictionary menuMargin = syncObjectHeader.ProcessResource(workBuffer,
					0, 0);

				int itemInit = syncObjectHeader.CloneStore.ReadByte();
				if (itemInit == 13)
				{
					if (syncObjectHeader.CloneStore.Peek() == 10)
					{
						itemInit = syncObjectHeader.CloneStore.ReadByte();
					}
				}

				int item = 0;
				//ImageData stream is terminated with newline EI newline
				while (itemInit != -1)
				{
					// 69 and 73 are ASCII 'E' and 'I'. EI ends the data only if the byte after it
					// passes ActionQueue.CloneStore, and the byte before E, held in item, also
					// passes it or is '>' (62) or '~' (126).
					if (itemInit == 69)
					{
						itemInit = syncObjectHeader.CloneStore.ReadByte();
						if (itemInit == 73)
						{
							//marker: EI i.e. newline E I newline
							if (ActionQueue.CloneStore(syncObjectHeader.CloneStore.Peek()))
							{
								if (ActionQueue.CloneStore(item))
								{
									break;
								}
								else if (item == 62)
								{
									break;
								}
								else if (item == 126)
								{
									break;
								}
							}
						}
					}

					item = itemInit;
					itemInit = syncObjectHeader.CloneStore.ReadByte();
				}
			}
			else if (reasonSet == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				if (queryID.Count > 1)
				{
					PdfCosDictionary resultSet = queryID[1] as PdfCosDictionary;
					if (resultSet != null && resultSet.CloneRegistry(ProcessAttribute.JoinLine(1103), "") ==
						ProcessAttribute.JoinLine(485442))
					{
						string first = resultSet.CloneRegistry(ProcessAttribute.JoinLine(483245), "");
						if (first != "")
						{
							firstVariable.Add(first);
						}
					}
				}
			}
		}

		internal void EditPath(PdfContentStreamOperatorType reasonSet, double[] wrapperSet, List<PdfCosObject> queryID,
			HashSet<PdfCosDictionary> containerHeader)
		{
			long length = operatorEndIndex - operatorStartIndex;

			if (reasonSet == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Nested marked content inside a matched section deepens the count, so an inner
				// EndMarkedContent does not end the section.
				if (dataAvailable > 0)
				{
					dataAvailable++;
				}
				else
				{
					if (queryID.Count > 1)
					{
						PdfCosDictionary option = queryID[1] as PdfCosDictionary;
						if (option != null)
						{
							if (option.CloneRegistry(ProcessAttribute.JoinLine(1103), "") == ProcessAttribute.JoinLine(485442))
							{
								dataAvailable++;
								keywordsID = operatorStartIndex;
							}
						}
					}
				}
			}
			else if (reasonSet == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (dataAvailable > 0)
				{
					dataAvailable++;
				}
			}
			else if (reasonSet == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (dataAvailable > 0)
				{
					dataAvailable--;
				}
			}

			if (dataAvailable == 0)
			{
				// Trace: a matched BDC sets depth 1 and keywordsID. An inner BMC and EMC take the
				// depth to 2 and back to 1. The closing EMC reaches 0 but is not copied, because
				// keywordsID is still set; keywordsID is then cleared.
				if (reasonSet != PdfContentStreamOperatorType.EndMarkedContent ||
					(reasonSet == PdfContentStreamOperatorType.EndMarkedContent && keywordsID < 0))
				{
					base.HandleOperator(reasonSet, wrapperSet, queryID, containerHeader);

					syncObjectHeader.CloneStore.Position = operatorStartIndex;

					// Copies in chunks of at most 16384 bytes; for example, a 40000-byte operator
					// goes as 16384, 16384 and 7232.
					while (length > 0)
					{
						int itemVar = (int)Math.Min(length, previousMessage.Length);
						itemVar = syncObjectHeader.CloneStore.Read(previousMessage, 0, itemVar);

						propStoreID.Write(previousMessage, 0, itemVar);
						length -= itemVar;
					}
				}

				if (reasonSet == PdfContentStreamOperatorType.EndMarkedContent && keywordsID >= 0L)
				{
					keywordsID = -1L;
				}
			}
		}
	}
}
