/*
 * Scans PDF content stream operators in one of two modes chosen by CheckWindow. With it off,
 * FindDisk gathers the names of optional content groups from marked-content property lists into
 * IncreaseSolution, recurses into form XObjects, and reads past inline image data. With it on,
 * ToggleVector copies the raw bytes of each operator into BuildLine, except for any section opened
 * by an optional-content-group BDC, which is dropped through its matching EMC. The mode must be
 * set before ParseContent runs, because HandleOperator checks it for every operator.
 */
using MivaFen.Core;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using MivaFen.Content.Xobjects;
using System;

namespace MivaFen.Mono
{
	internal class OutlineEventArgs : PdfContentParser
	{
        /// <summary>
        /// Selects the mode: true means filter and copy (ToggleVector), false means collect names
        /// (FindDisk).
        /// </summary>
        bool nextLock;
        List<string> uriInstance;

        /// <summary>
        /// Reusable 16 KB (0x4000) buffer for copying operator bytes from the source stream to
        /// timerHandle.
        /// </summary>
        byte[] queryHandle;


        PdfBlockStream timerHandle;

        /// <summary>
        /// Marked-content nesting depth inside a dropped optional-content section. While it is
        /// above zero, operators are not written.
        /// </summary>
        int outputHandle;
        /// <summary>
        /// Source offset of the BDC that opened the current dropped section, or -1 when there is
        /// none. It marks the closing EMC to be dropped too.
        /// </summary>
        long nameCount;

		internal OutlineEventArgs(PdfContentStreamContainer rootPath, byte[] captionCollection)
			: base(rootPath, captionCollection)
		{
            uriInstance = new List<string>();
            timerHandle = new PdfBlockStream();
            queryHandle = new byte[0x4000];

            outputHandle = 0;
            nameCount = -1;
        }

        
		internal bool CheckWindow
		{
			get { return nextLock; }
			set { nextLock = value; }
		}

		internal PdfBlockStream BuildLine
		{
			get { return timerHandle; }
			set { timerHandle = value; }
		}

		internal List<string> IncreaseSolution
		{
			get { return uriInstance; }
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (nextLock)
			{
				ToggleVector(op, doubleOperands, objectOperands, ancestors);
			}
			else
			{
				FindDisk(op, doubleOperands, objectOperands, ancestors);
			}
		}

		internal void FindDisk(PdfContentStreamOperatorType rootPath, double[] captionCollection, System.Collections.Generic.List<PdfCosObject> addressHeader, HashSet<PdfCosDictionary> lockHandle)
		{
			if (rootPath == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName name0 = (addressHeader[0]) as PdfCosName; // first operand - XObject resource name
				PdfCosStream xobject = PdfContentStreamContainer.CloneDomain(context as PdfCosDictionary, PdfNames.XObject, name0) as PdfCosStream;

				if (xobject != null)
				{
					if (xobject.FormatFunction(ResourceList.FindBuilder(439), "") == ResourceList.FindBuilder(14729))
					{
						// The set holds the forms currently being parsed up the call chain, so a
						// form that draws itself is not parsed again.
						if (lockHandle.Contains(xobject)) return;

						bool doRecursion = lockHandle.Add(xobject);

						// recursively parse Form XObject content
						OutlineEventArgs formParser = new OutlineEventArgs(contentStreamContainer, workBuffer);

						// Parent is set only for the child parse and cleared right after, so the
						// form's dictionary is left as it was.
						xobject[PdfNames.Parent] = context as PdfCosDictionary;
						formParser.Context = xobject;
						formParser.CheckWindow = nextLock;
						formParser.ParseContent(xobject.DecodedStream, false, true, lockHandle);

						xobject[PdfNames.Parent] = null;

						// Only the collected names are merged from the child. The child's
						// BuildLine is not copied.
						for (int i = 0; i < formParser.IncreaseSolution.Count; i++)
						{
							uriInstance.Add(formParser.IncreaseSolution[i]);
						}

						bool cleared = lockHandle.Remove(xobject);
					}
				}
			}
			else if (rootPath == PdfContentStreamOperatorType.BeginImage)
			{
				// inline image
				PdfCosDictionary inlineImageDictionary = queryList.NavigateImage(workBuffer, 0, 0);

				// Skips the single CR, or CR LF pair, that follows the inline image's ID operator
				// before scanning the data.
				int prev = queryList.ProcessDrive.ReadByte();

				if (prev == '\r')
				{
					if (queryList.ProcessDrive.Peek() == '\n')
					{
						prev = queryList.ProcessDrive.ReadByte();
					}
				}

				int current = 0;

				// Stops after an 'E','I' pair only if the next byte passes
				// OptionsFactory.ProcessDrive and the byte before 'E' passes it too or is '>' or
				// '~'. Other EI sequences are treated as image data.
				while (prev != -1)
				{
					if (prev == 'E')
					{
						prev = queryList.ProcessDrive.ReadByte();

						if (prev == 'I')
						{
							if (OptionsFactory.ProcessDrive(queryList.ProcessDrive.Peek()))
							{
								if (OptionsFactory.ProcessDrive(current) || current == '>' || current == '~')
								{
									break;
								}
							}
						}
					}

					current = prev;
					prev = queryList.ProcessDrive.ReadByte();
				}
			}
			else if (rootPath == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				if (addressHeader.Count > 1)
				{
					PdfCosDictionary dict1 = addressHeader[1] as PdfCosDictionary;

					if (dict1 != null && dict1.FormatFunction(ResourceList.FindBuilder(439), "") == ResourceList.FindBuilder(450420)) // OPTIONAL CONTENT GROUP
					{
						string ocGroupName = dict1.FormatFunction(ResourceList.FindBuilder(451928), "");

						if (ocGroupName != "")
						{
							uriInstance.Add(ocGroupName);
						}
					}
				}
			}
		}


		internal void ToggleVector(PdfContentStreamOperatorType rootPath, double[] captionCollection, System.Collections.Generic.List<PdfCosObject> addressHeader, HashSet<PdfCosDictionary> lockHandle)
		{
			// Taken before base.HandleOperator runs, so the copy below uses this operator's byte
			// span.
			long operatorLength = operatorEndIndex - operatorStartIndex;

			if (rootPath == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				if (outputHandle > 0)
				{
					outputHandle++;
				}
				else if (addressHeader.Count > 1)
				{
					PdfCosDictionary dict1 = addressHeader[1] as PdfCosDictionary;

					if (dict1 != null)
					{
						if (dict1.FormatFunction(ResourceList.FindBuilder(439), "") == ResourceList.FindBuilder(450420)) // OPTIONAL CONTENT GROUP
						{
							outputHandle++;

							nameCount = operatorStartIndex;
						}
					}
				}
			}
			else if (rootPath == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (outputHandle > 0)
				{
					outputHandle++;
				}
			}
			else if (rootPath == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (outputHandle > 0)
				{
					outputHandle--;
				}
			}

			if (outputHandle == 0)
			{
				// Example: BDC(OCG) sets depth 1, BMC raises it to 2, and EMC lowers it to 1. The
				// final EMC lowers it to 0 while nameCount >= 0, so it is skipped and nameCount is
				// reset. A later unmatched EMC has nameCount < 0 and is written.
				if (rootPath != PdfContentStreamOperatorType.EndMarkedContent || (rootPath == PdfContentStreamOperatorType.EndMarkedContent && nameCount < 0))
				{
					base.HandleOperator(rootPath, captionCollection, addressHeader, lockHandle);

					// write operands data
					queryList.ProcessDrive.Position = operatorStartIndex;

					while (operatorLength > 0)
					{
						int number = (int)Math.Min(operatorLength, queryHandle.Length);

						number = queryList.ProcessDrive.Read(queryHandle, 0, number);

						timerHandle.Write(queryHandle, 0, number);

						operatorLength -= number;
					}
				}

				if (rootPath == PdfContentStreamOperatorType.EndMarkedContent && nameCount >= 0)
				{
					nameCount = -1;
				}
			}
		}
	}
}
