/*
 * Keeps an ordered list of text actions with one direction and lays them out as lines:
 * SearchBitmap wraps them to a width, AllocateProject puts them on one line, and the stream
 * methods write them as one text block. The direction picks both the line type and the iterator.
 * The list is the caller's own and is trimmed or appended to in place.
 */
namespace MivaFen.Mono
{
	using System;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	using System.Collections.Generic;

	internal class GroupScope : MenuScope
	{
		private List<ActionDictionary> actions;

		internal GroupScope(List<ActionDictionary> actions, PdfTextDirection direction) : base("", null)
		{
			this.actions = actions;
			// LeftToRight walks actions forward; every other value walks them through
			// ReverseIterator.
			this.rootPath = direction;
		}

		internal List<ActionDictionary> ReduceReference
		{
			get
			{
				return this.actions;
			}
		}

		internal override void CloneView(ActionDictionary action)
		{
			this.actions.Add(action);
		}

		/// <summary>
		/// Drops leading actions whose ViewOutline is 0 or ImageInvoker.captionCollection, stopping
		/// at the first other one; CheckTemplate does the same from the end.
		/// </summary>
		internal override void DisposeDomain(char[] text)
		{
			while (this.actions.Count > 0)
			{
				if (this.actions[0].ViewOutline != 0)
				{
					if (this.actions[0].ViewOutline != ImageInvoker.captionCollection)
					{
						break;
					}
				}
				this.actions.RemoveAt(0);
			}
		}

		internal override void CheckTemplate(char[] text)
		{
			while (this.actions.Count > 0)
			{
				if (this.actions[this.actions.Count - 1].ViewOutline != 0 && this.actions[this.actions.Count - 1].ViewOutline != ImageInvoker.captionCollection)
				{
					break;
				}
				this.actions.RemoveAt(this.actions.Count - 1);
			}
		}

		internal override double NavigateImage(double[] widths, bool includeOffsets)
		{
			double total = 0d;
			for (int i = 0; i < this.actions.Count; i++)
			{
				total += this.actions[i].ReplacePane(includeOffsets);
			}
			return total;
		}

		/// <summary>
		/// Greedy wrap to options.Width; the result always holds at least one line, even for an
		/// empty list.
		/// </summary>
		internal override PdfTextLineCollection SearchBitmap(PdfStringLayoutOptions options)
		{
			List<PdfTextLine> lines = new List<PdfTextLine>();
			SelectionList line = null;
			GroupScope.ActionIterator iterator = null;
			if (this.rootPath == PdfTextDirection.LeftToRight)
			{
				line = new RegistryTable();
				iterator = new GroupScope.ForwardIterator(this.actions);
			}
			else
			{
				line = new MemoryAttribute();
				iterator = new GroupScope.ReverseIterator(this.actions);
			}
			lines.Add(line);
			double remainingWidth = options.Width;
			// True until something lands on the current line, so an action wider than the whole
			// width goes onto the fresh line rather than leaving an empty line before it.
			bool lineStart = true;
			ActionDictionary action = null;
			while ((action = iterator.Next()) != null)
			{
				double width = action.ReplacePane(true);
				// Placed with no width check; one whose ViewOutline is
				// ImageInvoker.captionCollection also ends the line after itself.
				if (action.DeleteActivator)
				{
					lineStart = false;
					line.ConnectDrive(action);
					remainingWidth -= width;
					if (action.ViewOutline == ImageInvoker.captionCollection)
					{
						line = line.ReplacePane();
						lines.Add(line);
						remainingWidth = options.Width;
						lineStart = true;
					}
				}
				else
				{
					// Example: Width 100, widths 60 then 50: 40 is left, 50 > 40, so a new line
					// starts and ends with 50 left.
					if (width > remainingWidth && !lineStart)
					{
						line = line.ReplacePane();
						lines.Add(line);
						remainingWidth = options.Width;
					}
					line.ConnectDrive(action);
					remainingWidth -= width;
					lineStart = false;
				}
			}
			return new PdfTextLineCollection(lines);
		}

		internal override PdfTextLine AllocateProject()
		{
			SelectionList line = null;
			GroupScope.ActionIterator iterator = null;
			if (this.rootPath == PdfTextDirection.LeftToRight)
			{
				line = new RegistryTable();
				iterator = new GroupScope.ForwardIterator(this.actions);
			}
			else
			{
				line = new MemoryAttribute();
				iterator = new GroupScope.ReverseIterator(this.actions);
			}
			ActionDictionary action = null;
			while ((action = iterator.Next()) != null)
			{
				line.ConnectDrive(action);
			}
			return line;
		}

		/// <summary>
		/// Uses stored order, ignoring rootPath, and always returns false.
		/// </summary>
		internal override bool ReplacePane(System.IO.Stream stream, byte[] buffer, byte[] scratch, double offset)
		{
			SelectionList line = new SelectionList();
			for (int i = 0; i < this.actions.Count; i++)
			{
				line.ConnectDrive(this.actions[i]);
			}
			line.AllocateProject(stream, buffer, scratch, offset);
			return false;
		}

		internal override void ConnectDrive(System.IO.Stream stream, byte[] buffer, byte[] scratch, string fontName, PdfTextRenderingMode renderingMode, double wordSpacing, double[] transform, double x, double y)
		{
			// Spacing, scaling and size come from the first action, so an empty list makes the
			// indexer throw ArgumentOutOfRangeException.
			ComponentTable.ExitPage(stream, (int)renderingMode, this.actions[0].UpdateNetwork.CharacterSpacing, this.actions[0].UpdateNetwork.HorizontalScaling, wordSpacing, x, y);
			ComponentTable.RegisterDevice(stream, fontName, this.actions[0].UpdateNetwork.Size);
			bool result = this.ReplacePane(stream, buffer, scratch, 0);
			ComponentTable.EditSolution(stream);
		}

		private class ActionIterator
		{
			protected List<ActionDictionary> items;
			protected int position;

			internal ActionIterator(List<ActionDictionary> items)
			{
				this.items = items;
				this.position = 0;
			}

			internal virtual ActionDictionary Next()
			{
				var action = null as ActionDictionary;
				if (this.position < this.items.Count)
				{
					action = this.items[this.position++];
				}
				return action;
			}
		}

		private class ForwardIterator : GroupScope.ActionIterator
		{
			internal ForwardIterator(List<ActionDictionary> items) : base(items)
			{
			}
		}

		private class ReverseIterator : GroupScope.ActionIterator
		{
			internal ReverseIterator(List<ActionDictionary> items) : base(items)
			{
				// Works on a reversed copy, then reverses back each run of items with
				// ReduceReference 0: A(1) B(0) C(0) D(2) becomes D C B A, then D B C A.
				this.items = new List<ActionDictionary>();
				this.items.AddRange(items);
				this.items.Reverse();
				int i = 0;
				while (i < this.items.Count)
				{
					if (this.items[i].ReduceReference == 0)
					{
						int j;
						for (j = i + 1; j < this.items.Count; j++)
						{
							if (this.items[j].ReduceReference != 0)
							{
								break;
							}
						}
						int length = j - i;
						if (length > 1)
						{
							this.items.Reverse(i, length);
						}
						i = i + length - 1;
					}
					i++;
				}
			}
		}
	}
}
