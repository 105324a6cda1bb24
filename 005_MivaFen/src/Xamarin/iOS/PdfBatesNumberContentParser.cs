using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Content;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Content parser that either gathers Bates numbers from marked content or, when RebuildContent
	/// is set, writes the content without them to OutputStream.
	/// </summary>
	class PdfBatesNumberContentParser : PdfContentParser
	{
		#region constructors
		/// <summary>
		/// Initialize a new instance of the PdfBatesNumberContentParser class.
		/// </summary>
		internal PdfBatesNumberContentParser(PdfContentStreamContainer container, byte[] buffer)
			: base(container, buffer)
		{
			batesNumbers = new List<string>();
			outputStream = new PdfBlockStream();
			// The copy buffer limits each read when operator bytes are copied in RebuildOperator.
			copyBuffer = new byte[16384]; //data packet size
			markedContentLevel = 0;
			// -1 means no Bates marked content section is open.
			markedContentStart = -1;
		}
		#endregion //constructors

		#region methods
		/// <summary>
		/// Handles a content stream operator, either reading Bates numbers or rebuilding the content without them.
		/// </summary>
		/// <param name="op">Operator type.</param>
		/// <param name="doubleOperands">Numeric operands.</param>
		/// <param name="objectOperands">Object operands.</param>
		/// <param name="ancestors">Form XObjects being processed.</param>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (rebuildContent)
			{
				RebuildOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else
			{
				ReadOperator(op, doubleOperands, objectOperands, ancestors);
			}
		}

		/// <summary>
		/// Collects Bates numbers from the marked content of the stream.
		/// </summary>
		/// <param name="op">Operator type.</param>
		/// <param name="doubleOperands">Numeric operands.</param>
		/// <param name="objectOperands">Object operands.</param>
		/// <param name="ancestors">Form XObjects being processed.</param>
		internal void ReadOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			#region variables
			PdfCosName name;
			PdfCosStream xobject;
			#endregion //variables

			switch (op)
			{
				//Display External object (XObject)
				case PdfContentStreamOperatorType.DisplayXObject:

					//get xobject name
					name = objectOperands[0] as PdfCosName;

					//get xobject
					xobject = PdfContentStreamContainer.CheckFunction(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

					//check xobject is form xobject
					if (xobject != null)
					{
						// Only form XObjects have content streams that can hold stamps; image
						// XObjects are passed over.
						if (xobject.ReplaceContext(PdfNames.Subtype, "") == PdfNames.Form)
						{
							//avoid infinitive recursion
							if (ancestors.Contains(xobject))
								return;
							// The ancestor set stops a form that draws itself, directly or through
							// another form, from looping without end.
							ancestors.Add(xobject);

							//create content provider and target
							PdfBatesNumberContentParser md = new PdfBatesNumberContentParser(contentStreamContainer, workBuffer);

							//set xobject parent for unused resource finder
							xobject[PdfNames.Parent] = context as PdfCosDictionary;
							md.Context = xobject;
							md.RebuildContent = rebuildContent;

							//read content stream of form xobject
							md.ParseContent(xobject.DecodedStream, false, true, ancestors);

							//unset xobject parent for unused resource finder
							xobject[PdfNames.Parent] = null;

							//copy Bates numbers
							for(int i = 0; i < md.BatesNumbers.Count; i++)
							{
								// Numbers found in the form are added where the form is drawn,
								// which keeps the last-found order that ReadBatesNumber uses.
								batesNumbers.Add(md.BatesNumbers[i]);
							}

							//remove xobject from ancestors
							ancestors.Remove(xobject);
						}
					}
					break;

				//Inline image processing begins
				case PdfContentStreamOperatorType.BeginImage:

					//get image dictionary
					PdfCosDictionary dict = cancelDisposed.SplitBookmark(workBuffer, 0, 0);

					//get first character of image data
					int ch = cancelDisposed.ResolveServer.ReadByte();
					// A CR LF after ID counts as one end-of-line, so the LF is not taken as image
					// data.
					if (ch == 13)
					{
						if (cancelDisposed.ResolveServer.Peek() == 10)
							ch = cancelDisposed.ResolveServer.ReadByte();
					}

					//move at image end position
					int prevCharacter = 0;
					while(ch != -1)
					{
						//check whether reading on image end
						if (ch == 'E')
						{
							//backup char
							ch = cancelDisposed.ResolveServer.ReadByte();

							if (ch == 'I')
							{
								if (ImageSettings.ResolveServer(cancelDisposed.ResolveServer.Peek()))
								{
									if (ImageSettings.ResolveServer(prevCharacter) || (prevCharacter == '>' || prevCharacter == '~'))
										break;
								}
							}
						}
						
						prevCharacter = ch;
						ch = cancelDisposed.ResolveServer.ReadByte();
					}
					break;

				//Designate marked content with property list
				case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
					if (objectOperands.Count > 1)
					{
						PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
						if (properties != null && properties.ReplaceContext(PdfNames.Subtype, "") == PdfNames.Paginagion)
						{
							string batesNumber = properties.ReplaceContext(PdfNames.Contents, "");
							// A property list without Contents gives an empty string, and such
							// entries are not added.
							if (batesNumber != "")
							{
								batesNumbers.Add(batesNumber);
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Copies the content to the output stream, leaving out Bates number marked content.
		/// </summary>
		/// <param name="op">Operator type.</param>
		/// <param name="doubleOperands">Numeric operands.</param>
		/// <param name="objectOperands">Object operands.</param>
		/// <param name="ancestors">Form XObjects being processed.</param>
		internal void RebuildOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The byte range of this operator in the source stream is copied as it is when the
			// operator is kept.
			long length = operatorEndIndex - operatorStartIndex;

			//check marked content start / end
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Inside a Bates section, every nested BMC/BDC adds a level, so the matching EMC
				// that closes the section can be found.
				if (markedContentLevel > 0)
				{
					//nested marked content
					markedContentLevel++;
				}
				else if (objectOperands.Count > 1)
				{
					//get props dictionary
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
					if (properties != null)
					{
						if (properties.ReplaceContext(PdfNames.Subtype, "") == PdfNames.Paginagion)
						{
							//increment marked content level
							markedContentLevel++;

							//label marked content start
							markedContentStart = operatorStartIndex;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (markedContentLevel > 0)
				{
					//nested marked content
					markedContentLevel++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (markedContentLevel > 0)
				{
					//decrement marked content level
					markedContentLevel--;
				}
			}

			// At level 0 the operator is kept unless it is the EMC that closed a Bates section;
			// that EMC is dropped together with its content.
			if (markedContentLevel == 0)
			{
			    //check if end of marked content
				if (op != PdfContentStreamOperatorType.EndMarkedContent || (op == PdfContentStreamOperatorType.EndMarkedContent && markedContentStart < 0))
				{
					//copy operator to buffer
					base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

					//copy content to buffer
					cancelDisposed.ResolveServer.Position = operatorStartIndex;
					while (length > 0)
					{
						int count = (int)Math.Min(length, copyBuffer.Length);
						// Read may give back fewer bytes than asked for, so the amount left goes
						// down by what was actually read.
						count = cancelDisposed.ResolveServer.Read(copyBuffer, 0, count);
						outputStream.Write(copyBuffer, 0, count);
						length -= count;
					}
				}

				//check if end of marked content
				if (op == PdfContentStreamOperatorType.EndMarkedContent && markedContentStart >= 0)
				{
					//reset start position of marked content
					markedContentStart = -1;
				}
			}
		}
		#endregion //methods

		#region fields
		private bool rebuildContent;
		private byte[] copyBuffer; //copy buffer
		private PdfBlockStream outputStream;
		private int markedContentLevel;
		private long markedContentStart;
		private List<string> batesNumbers;
		#endregion //fields

		#region properties
		/// <summary>
		/// Gets or sets value indicating whether rebuild marked content.
		/// </summary>
		internal bool RebuildContent
		{
			get
			{
				return rebuildContent;
			}
			set
			{
				rebuildContent = value;
			}
		}

		/// <summary>
		/// Gets or sets content stream.
		/// </summary>
		internal PdfBlockStream OutputStream
		{
			get
			{
				return outputStream;
			}
			set
			{
				outputStream = value;
			}
		}

		/// <summary>
		/// Gets Bates number list.
		/// </summary>
		internal List<string> BatesNumbers
		{
			get
			{
				return batesNumbers;
			}
		}
		#endregion //properties
	}
}
