/*
 * Models one laid-out line: a collection of formatted blocks plus paragraph settings and flags.
 * Aggregate properties measure the line, and HideSymbol turns indents, bullet and alignment into
 * the line's starting x offset. ExitEditor merges neighbouring blocks, and ListOutline drops
 * trailing whitespace-only blocks. Subclasses override LoadPath, ListOutline, UpdateTreeNode and
 * RemoveFunction to change block ordering.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Mono
{
	internal class QueueStream
	{
		protected PdfFormattedBlockCollection activeUserData;

		private bool generatorHandle;

		private bool filterList;

		private bool optionsToken;

		private PdfFormattedParagraph uriMap;

		private double rootVersion;

		private double syncObjectCount;

		/// <summary>
		/// lineCollection and lastVariable are not read by this class; ActionTree uses them while
		/// loading blocks. The constructor starts them at null and -1.
		/// </summary>
		protected PdfFormattedTextBlock lineCollection;

		protected int lastVariable;

		internal PdfFormattedBlockCollection ExtractTemplate
		{
			get
			{
				return this.activeUserData;
			}
		}

		internal double IncreaseCommand
		{
			get
			{
				// Starts from 0, so an empty line, or one whose values are all negative, gives 0.
				double num = 0.0;
				for (int i = 0; i < this.activeUserData.Count; i++)
				{
					num = Math.Max(num, this.activeUserData[i].ListOutline);
				}
				return num;
			}
		}

		internal double ToggleAspect
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < this.activeUserData.Count; i++)
				{
					num = Math.Max(num, this.activeUserData[i].RemoveFunction);
				}
				return num;
			}
		}

		internal double ReduceAssistant
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < this.activeUserData.Count; i++)
				{
					num += this.activeUserData[i].ExtractTemplate;
				}
				return num;
			}
		}

		internal bool DisconnectDomain
		{
			get
			{
				return this.generatorHandle;
			}
			set
			{
				this.generatorHandle = value;
			}
		}

		internal bool OpenXmlFile
		{
			get
			{
				return this.filterList;
			}
			set
			{
				this.filterList = value;
			}
		}

		internal bool ReduceEditor
		{
			get
			{
				return this.optionsToken;
			}
			set
			{
				this.optionsToken = value;
			}
		}

		internal PdfFormattedParagraph OpenIcon
		{
			get
			{
				return this.uriMap;
			}
			set
			{
				this.uriMap = value;
			}
		}

		internal double FreeStore
		{
			get
			{
				return this.rootVersion;
			}
			set
			{
				this.rootVersion = value;
			}
		}

		internal double EditXmlFile
		{
			get
			{
				return this.syncObjectCount;
			}
			set
			{
				this.syncObjectCount = value;
			}
		}

		internal QueueStream()
		{
			this.activeUserData = new PdfFormattedBlockCollection();
			this.lastVariable = -1;
			this.lineCollection = null;
		}

		internal virtual PdfFormattedBlockCollection UpdateTreeNode()
		{
			return this.activeUserData;
		}

		internal static double HideSymbol(QueueStream activeUserData, double generatorHandle)
		{
			double num;
			if (activeUserData.OpenIcon.Bullet != null && !activeUserData.OpenXmlFile)
			{
				num = activeUserData.OpenIcon.Bullet.ExtractTemplate;
			}
			else
			{
				num = 0.0;
			}
			double num2 = num;
			double num3 = generatorHandle - activeUserData.OpenIcon.LeftIndentation - activeUserData.OpenIcon.RightIndentation - num2;
			double num4 = activeUserData.OpenIcon.LeftIndentation + num2;
			if (activeUserData.OpenXmlFile && activeUserData.OpenIcon.FirstLineIndent >= 0.0)
			{
				num4 += activeUserData.OpenIcon.FirstLineIndent;
			}
			if (!activeUserData.OpenXmlFile && activeUserData.OpenIcon.FirstLineIndent < 0.0)
			{
				num4 -= activeUserData.OpenIcon.FirstLineIndent;
			}
			if (activeUserData.OpenIcon.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				num4 += (num3 - activeUserData.ReduceAssistant) / 2.0;
			}
			else if (activeUserData.OpenIcon.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				num4 = num4 + num3 - activeUserData.ReduceAssistant;
			}
			return num4;
		}

		internal virtual void LoadPath(PdfFormattedBlock activeUserData)
		{
			this.activeUserData.Add(activeUserData);
		}

		/// <summary>
		/// num is the anchor block and num2 the next one. When the anchor accepts the next block,
		/// DisconnectDomain is called on the anchor with it and the next block is removed. The
		/// anchor is then tried against its new neighbour. For example, [A,B,C] where only A and B
		/// qualify ends as [A,C].
		/// </summary>
		internal void ExitEditor()
		{
			int num = 0;
			int num2 = 1;
			while (num2 < this.activeUserData.Count)
			{
				if (this.activeUserData[num].ReduceAssistant(this.activeUserData[num2]))
				{
					this.activeUserData[num].DisconnectDomain(this.activeUserData[num2]);
					this.activeUserData.RemoveAt(num2);
				}
				else
				{
					num++;
					num2 = num + 1;
				}
			}
		}

		/// <summary>
		/// Walks from the end and stops at the first text block that is non-empty after
		/// FormatAssembly. Empty text blocks are removed unless they sit at index 0, and non-text
		/// blocks are passed over.
		/// </summary>
		internal virtual void ListOutline()
		{
			for (int i = this.activeUserData.Count - 1; i >= 0; i--)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock = this.activeUserData[i] as PdfFormattedTextBlock;
				if (pdfFormattedTextBlock != null)
				{
					pdfFormattedTextBlock.FormatAssembly(new char[]
					{
						' ',
						'\r',
						'\n',
						'\t'
					});
					if (!(pdfFormattedTextBlock.Text == ""))
					{
						return;
					}
					if (i > 0)
					{
						this.activeUserData.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Returns an empty line of the same kind; subclasses override this so that new lines keep
		/// their ordering rules.
		/// </summary>
		internal virtual QueueStream RemoveFunction()
		{
			return new QueueStream();
		}
	}
}
