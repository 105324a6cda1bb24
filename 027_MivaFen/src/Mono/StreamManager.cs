/*
 * Treats a list of text blocks as one block: its width is the sum of theirs and its text is their
 * concatenation. OpenIcon breaks it into the part that fits a given width and the remainder.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Mono
{
	internal class StreamManager : PdfFormattedBlock
	{
		private List<PdfFormattedTextBlock> handlerInstance;

		internal List<PdfFormattedTextBlock> BatchBuildEditor
		{
			get
			{
				return this.handlerInstance;
			}
		}

		internal string InsertDrive
		{
			get
			{
				string text = "";
				if (this.handlerInstance.Count == 1)
				{
					text = this.handlerInstance[0].Text;
				}
				else
				{
					for (int i = 0; i < this.handlerInstance.Count; i++)
					{
						text += this.handlerInstance[i].Text;
					}
				}
				return text;
			}
		}

		internal override double ExtractTemplate
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < this.handlerInstance.Count; i++)
				{
					num += this.handlerInstance[i].ExtractTemplate;
				}
				return num;
			}
		}

		internal StreamManager()
		{
			this.handlerInstance = new List<PdfFormattedTextBlock>();
		}

		/// <summary>
		/// Example with widths 30, 40 and 50 and a limit of 80. The first two fit for a total of
		/// 70, and the third is asked to split at 10. Its first piece joins the fitting part, and
		/// any second piece starts the remainder.
		/// </summary>
		internal StreamManager[] OpenIcon(double activeUserData)
		{
			StreamManager streamManager = new StreamManager();
			StreamManager streamManager2 = new StreamManager();
			int i = 0;
			double num = 0.0;
			while (i < this.handlerInstance.Count && num + this.handlerInstance[i].ExtractTemplate <= activeUserData)
			{
				streamManager.BatchBuildEditor.Add(this.handlerInstance[i]);
				num += this.handlerInstance[i].ExtractTemplate;
				i++;
			}
			if (i < this.handlerInstance.Count)
			{
				double remainingWidth = activeUserData - num;
				PdfFormattedTextBlock[] array = this.handlerInstance[i].OpenIcon(remainingWidth);
				// A null first piece is skipped, so the fitting part can end up with no blocks.
				if (array[0] != null)
				{
					streamManager.BatchBuildEditor.Add(array[0]);
				}
				if (array.Length > 1)
				{
					streamManager2.BatchBuildEditor.Add(array[1]);
				}
				i++;
			}
			while (i < this.handlerInstance.Count)
			{
				streamManager2.BatchBuildEditor.Add(this.handlerInstance[i]);
				i++;
			}
			// Returns a single element when nothing is left over.
			if (streamManager2.BatchBuildEditor.Count > 0)
			{
				return new StreamManager[]
				{
					streamManager,
					streamManager2
				};
			}
			return new StreamManager[]
			{
				streamManager
			};
		}

		public override string ToString()
		{
			return this.InsertDrive;
		}
	}
}
