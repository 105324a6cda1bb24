/*
 * Holds an ordered list of DatabaseDictionary elements and lays them out as text lines, walking
 * them in list order when the stored direction is LeftToRight and in reverse otherwise.
 * GenerateToolbar appends elements, SelectSolution and DisconnectMemory trim either end,
 * FindTemplate sums element widths, and SelectDisk wraps elements into lines no wider than
 * options.Width. BatchBuildDatabase writes setup values taken from the first element, then all
 * elements, then a closing call to the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
	internal class SelectionContext : PathSite
	{
		internal SelectionContext(List<DatabaseDictionary> items, PdfTextDirection direction) : base("", null)
		{
			// The caller's list is kept by reference, so elements added later through
			// GenerateToolbar also appear in it.
			this.elements = items;
			this.lastFont = direction;
		}

		private List<DatabaseDictionary> elements;

		internal List<DatabaseDictionary> IncreaseSelection
		{
			get
			{
				return this.elements;
			}
		}

		internal override void GenerateToolbar(DatabaseDictionary element)
		{
			this.elements.Add(element);
		}

		internal override void SelectSolution(char[] chars)
		{
			// Drops leading elements whose AllocatePartition is 0 or DiskList.lastPath, stopping
			// at the first element with any other value; an empty list just ends the loop.
			while (this.elements.Count > 0) {
				if (this.elements[0].AllocatePartition != 0 && this.elements[0].AllocatePartition != DiskList.lastPath) {
					break;
				}
				this.elements.RemoveAt(0);
			}
		}

		internal override void DisconnectMemory(char[] chars)
		{
			// Mirrors SelectSolution from the tail: trailing elements with AllocatePartition 0 or
			// DiskList.lastPath are removed until another value is found.
			while (this.elements.Count > 0) {
				if (this.elements[this.elements.Count - 1].AllocatePartition != 0) {
					if (this.elements[this.elements.Count - 1].AllocatePartition != DiskList.lastPath) {
						break;
					}
				}
				this.elements.RemoveAt(this.elements.Count - 1);
			}
		}

		internal override double FindTemplate(double[] values, bool flag)
		{
			double total = 0;
			// Total width of all elements; an empty list gives 0.
			for (int i = 0; i < this.elements.Count; i++) {
				total += this.elements[i].ReduceGroup(flag);
			}
			return total;
		}

		internal override PdfTextLineCollection SelectDisk(PdfStringLayoutOptions options)
		{
			List<PdfTextLine> list = new List<PdfTextLine>();
			NodeTree line = null;
			ElementIterator iterator = null;
			if (this.lastFont == PdfTextDirection.LeftToRight) {
				line = new DriveToken();
				iterator = new ForwardIterator(this.elements);
			} else {
				line = new ControlToken();
				iterator = new ReverseIterator(this.elements);
			}
			list.Add(line);
			double remaining = options.Width;
			bool lineStart = true;
			DatabaseDictionary element;
			while ((element = iterator.Next()) != null) {
				double width = element.ReduceGroup(true);
				// Elements with OrderEditor set always go on the current line, even past the
				// width, and one whose AllocatePartition is DiskList.lastPath then forces a new
				// line with full width.
				if (element.OrderEditor) {
					lineStart = false;
					line.FindTemplate(element);
					remaining -= width;
					if (element.AllocatePartition == DiskList.lastPath) {
						line = line.GenerateToolbar();
						list.Add(line);
						remaining = options.Width;
						lineStart = true;
					}
				} else {
					// Other elements wrap only when they overflow and the line already holds
					// something, so an element wider than options.Width still sits alone on a
					// fresh line. With width 100 and elements of 60 and 50: after the first, 40
					// remains; 50 > 40 starts a new line, leaving 50.
					if (width > remaining && !lineStart) {
						line = line.GenerateToolbar();
						list.Add(line);
						remaining = options.Width;
					}
					line.FindTemplate(element);
					remaining -= width;
					lineStart = false;
				}
			}
			return new PdfTextLineCollection(list);
		}

		internal override PdfTextLine FindComponent()
		{
			// Same direction choice as SelectDisk, but every element goes on one line with no
			// wrapping.
			NodeTree line = null;
			ElementIterator iterator = null;
			if (this.lastFont == PdfTextDirection.LeftToRight) {
				line = new DriveToken();
				iterator = new ForwardIterator(this.elements);
			} else {
				line = new ControlToken();
				iterator = new ReverseIterator(this.elements);
			}
			DatabaseDictionary element;
			while ((element = iterator.Next()) != null) {
				line.FindTemplate(element);
			}
			return line;
		}

		internal override bool ReduceGroup(Stream stream, byte[] firstData, byte[] secondData, double offset)
		{
			// Always uses a plain NodeTree in list order, whatever the direction, and returns
			// false.
			NodeTree line = new NodeTree();
			for (int i = 0; i < this.elements.Count; i++) {
				line.FindTemplate(this.elements[i]);
			}
			line.DisconnectFile(stream, firstData, secondData, offset);
			return false;
		}

		internal override void BatchBuildDatabase(Stream stream, byte[] firstData, byte[] secondData, string fontKey, PdfTextRenderingMode renderingMode, double firstValue, double[] values, double secondValue, double thirdValue)
		{
			// Reads spacing, scaling and size from elements[0], so the list must hold at least one
			// element.
			PluginFactory.UnregisterDomain(stream, (int)renderingMode, this.elements[0].ChangePlugin.CharacterSpacing, this.elements[0].ChangePlugin.HorizontalScaling, firstValue, secondValue, thirdValue);
			PluginFactory.ExtractBookmark(stream, fontKey, this.elements[0].ChangePlugin.Size);
			bool result = this.ReduceGroup(stream, firstData, secondData, 0);
			PluginFactory.TestEditor(stream);
		}

		private class ElementIterator
		{
			internal ElementIterator(List<DatabaseDictionary> items)
			{
				this.items = items;
				this.position = 0;
			}

			/// <summary>
			/// Returns null once past the end, which ends the callers' loops.
			/// </summary>
			internal virtual DatabaseDictionary Next()
			{
				DatabaseDictionary result = null;
				if (this.position < this.items.Count) {
					result = this.items[this.position++];
				}
				return result;
			}

			protected List<DatabaseDictionary> items;

			protected int position;
		}

		private class ForwardIterator : ElementIterator
		{
			internal ForwardIterator(List<DatabaseDictionary> items) : base(items)
			{
			}
		}

		private class ReverseIterator : ElementIterator
		{
			internal ReverseIterator(List<DatabaseDictionary> items) : base(items)
			{
				// Works on a copy, so the caller's list keeps its order.
				this.items = new List<DatabaseDictionary>();
				this.items.AddRange(items);
				this.items.Reverse();
				for (int i = 0; i < this.items.Count; i++) {
					// Runs of consecutive elements with IncreaseSelection 0 are put back in
					// forward order. For A B C D with values 1 0 0 2, the reversal gives D C B A,
					// and the run C B becomes B C, giving D B C A.
					if (this.items[i].IncreaseSelection == 0) {
						int end = i + 1;
						while (end < this.items.Count && this.items[end].IncreaseSelection == 0) {
							end++;
						}
						int length = end - i;
						if (length > 1) {
							this.items.Reverse(i, length);
						}
						// Moves i to the run's last element so the loop resumes after the run.
						i = i + length - 1;
					}
				}
			}
		}
	}
}
