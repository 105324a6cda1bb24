/*
 * Builds a flat list of entries from a GraphicPath, optionally passing points through a PdfMatrix
 * first. Each entry holds two coordinates and an int whose low bits RegistryTree reads as a kind.
 * Single-point operators append entries directly, curve operators are handed to a TeltanexLayout
 * whose every output is appended, and closing operators append a marker entry. Entries come from
 * the Options in syncObjectInitialized. The list is read back one entry at a time through the
 * overridden InsertMenuItem, whose position UncheckOptions sets, and SearchEditor empties it for a
 * new run.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class TemplateAttribute : XmlFileCollection
	{
		/// <summary>
		/// Produces every entry that UnregisterTextFile adds to idList.
		/// </summary>
		private Options syncObjectInitialized;

		/// <summary>
		/// Passed to each TeltanexLayout built for a curve; set in the constructor and again by
		/// SearchEditor.
		/// </summary>
		private double previousKeywords;

		internal List<TemplateType> idList;

		/// <summary>
		/// Read position for the overridden InsertMenuItem; advanced by one on each call and set by
		/// UncheckOptions.
		/// </summary>
		private int previousFont;

		internal TemplateAttribute(double currentOutput, Options containerEnabled)
		{
			this.idList = new List<TemplateType>();
			this.previousKeywords = currentOutput;
			this.syncObjectInitialized = containerEnabled;
		}

		/// <summary>
		/// Copies the entry's two doubles into the refs and returns its int, the value that
		/// RegistryTree tests.
		/// </summary>
		private int InsertMenuItem(int currentOutput, ref double containerEnabled, ref double versionHeader)
		{
			containerEnabled = this.idList[currentOutput].containerEnabled;
			versionHeader = this.idList[currentOutput].versionHeader;
			return this.idList[currentOutput].currentOutput;
		}

		private int RegisterTemplate(int currentOutput)
		{
			return this.idList[currentOutput].currentOutput;
		}

		private int IncreaseLine(int currentOutput)
		{
			// Keeps only bit 128, which every RegistryTree test clears before reading the kind.
			return this.idList[currentOutput].currentOutput & 128;
		}

		internal void SearchEditor(double currentOutput)
		{
			this.idList.Clear();
			this.previousKeywords = currentOutput;
		}

		/// <summary>
		/// Returns 0 once the position reaches the end, leaving the refs untouched. With three
		/// entries and position 0, successive calls return entries 0, 1 and 2, then 0.
		/// </summary>
		internal override int InsertMenuItem(ref double currentOutput, ref double containerEnabled)
		{
			if (this.previousFont >= this.idList.Count)
			{
				return 0;
			}
			int previousFont = this.previousFont;
			this.previousFont = previousFont + 1;
			return this.InsertMenuItem(previousFont, ref currentOutput, ref containerEnabled);
		}

		/// <summary>
		/// Reads the second-to-last entry, or returns 0 with the refs untouched when fewer than two
		/// entries exist.
		/// </summary>
		internal int QuoteRegistry(ref double currentOutput, ref double containerEnabled)
		{
			if (this.idList.Count > 1)
			{
				return this.InsertMenuItem(this.idList.Count - 2, ref currentOutput, ref containerEnabled);
			}
			return 0;
		}

		/// <summary>
		/// Reads the last entry, or returns 0 with the refs untouched when the list is empty.
		/// </summary>
		internal int RegisterMenu(ref double currentOutput, ref double containerEnabled)
		{
			if (this.idList.Count > 0)
			{
				return this.InsertMenuItem(this.idList.Count - 1, ref currentOutput, ref containerEnabled);
			}
			return 0;
		}

		internal void UnregisterTextFile(double currentOutput, double containerEnabled, int versionHeader)
		{
			this.idList.Add(this.syncObjectInitialized.UnregisterView(currentOutput, containerEnabled, versionHeader));
		}

		/// <summary>
		/// Appends an entry of kind 1; ReducePackage below uses kind 2.
		/// </summary>
		internal void SaveAssistant(double currentOutput, double containerEnabled)
		{
			this.UnregisterTextFile(currentOutput, containerEnabled, 1);
		}

		internal void ReducePackage(double currentOutput, double containerEnabled)
		{
			this.UnregisterTextFile(currentOutput, containerEnabled, 2);
		}

		internal override void UncheckOptions(int currentOutput)
		{
			this.previousFont = currentOutput;
		}

		/// <summary>
		/// Calls GenerateTreeNode first, then reads x, y, extra flags and a kind from the curve
		/// until RegistryTree.SearchEditor sees a kind of 0.
		/// </summary>
		private void CopyOptions(TeltanexLayout currentOutput, int containerEnabled = 0, bool versionHeader = true)
		{
			double x = 0.0;
			double y = 0.0;
			int extraFlags = 0;
			currentOutput.GenerateTreeNode();
			int kind = currentOutput.UncheckOptions(ref x, ref y, ref extraFlags);
			while (!RegistryTree.SearchEditor(kind))
			{
				// When the list already has entries, a kind-1 point from the curve becomes 2 |
				// extraFlags, so the curve joins the current run instead of adding another kind-1
				// entry. For example, 1 with flags 16 becomes 18.
				if (RegistryTree.QuoteRegistry(kind) && versionHeader && this.idList.Count > 0)
				{
					kind = (2 | extraFlags);
				}
				this.UnregisterTextFile(x, y, kind | extraFlags);
				kind = currentOutput.UncheckOptions(ref x, ref y, ref extraFlags);
			}
		}

		/// <summary>
		/// Appends the 79 marker only after a last entry of kind 1 to 14. It therefore never
		/// follows another 79, whose low nibble is 15, and never goes into an empty list.
		/// </summary>
		internal void SplitAction()
		{
			if (this.idList.Count > 0 && RegistryTree.RegisterTemplate(this.RegisterTemplate(this.idList.Count - 1)))
			{
				this.UnregisterTextFile(0.0, 0.0, 79);
			}
		}

		/// <summary>
		/// Walks OperatorsCount operators from OperatorsStart, reading coordinates from Points in
		/// order from PointsStart. x and y hold the latest transformed end point, which starts
		/// every curve. Operators 0 and 1 read two doubles, 2 reads six, 3 and 4 read four, and 5
		/// reads none, so [0, 2, 5] consumes eight doubles. Other operator values are skipped
		/// without consuming points.
		/// </summary>
		internal void ResolvePartition(GraphicPath currentOutput, PdfMatrix containerEnabled, bool versionHeader, StubDictionary activeKeywords)
		{
			double x = 0.0;
			double y = 0.0;
			double control1X, control1Y, control2X, control2Y, endX, endY;
			int pointIndex = currentOutput.PointsStart;
			int operatorIndex = currentOutput.OperatorsStart;
			while (operatorIndex < currentOutput.OperatorsStart + currentOutput.OperatorsCount)
			{
				switch (currentOutput.Operators[operatorIndex])
				{
				case 0:
					x = currentOutput.Points[pointIndex++];
					y = currentOutput.Points[pointIndex++];
					containerEnabled.TransformPoint(ref x, ref y);
					this.SaveAssistant(x, y);
					break;
				case 1:
					x = currentOutput.Points[pointIndex++];
					y = currentOutput.Points[pointIndex++];
					containerEnabled.TransformPoint(ref x, ref y);
					this.ReducePackage(x, y);
					break;
				case 2:
				{
					control1X = currentOutput.Points[pointIndex++];
					control1Y = currentOutput.Points[pointIndex++];
					control2X = currentOutput.Points[pointIndex++];
					control2Y = currentOutput.Points[pointIndex++];
					endX = currentOutput.Points[pointIndex++];
					endY = currentOutput.Points[pointIndex++];
					containerEnabled.TransformPoint(ref control1X, ref control1Y);
					containerEnabled.TransformPoint(ref control2X, ref control2Y);
					containerEnabled.TransformPoint(ref endX, ref endY);
					// The curve runs from the current point. CopyOptions appends its output, and
					// then the end point becomes the current point.
					TeltanexLayout curve = new TeltanexLayout(x, y, control1X, control1Y, control2X, control2Y, endX, endY, this.previousKeywords, activeKeywords);
					this.CopyOptions(curve, 0, true);
					x = endX;
					y = endY;
					break;
				}
				case 3:
				{
					control2X = currentOutput.Points[pointIndex++];
					control2Y = currentOutput.Points[pointIndex++];
					endX = currentOutput.Points[pointIndex++];
					endY = currentOutput.Points[pointIndex++];
					containerEnabled.TransformPoint(ref control2X, ref control2Y);
					containerEnabled.TransformPoint(ref endX, ref endY);
					// The first control point repeats the current point.
					TeltanexLayout curve = new TeltanexLayout(x, y, x, y, control2X, control2Y, endX, endY, this.previousKeywords, activeKeywords);
					this.CopyOptions(curve, 0, true);
					x = endX;
					y = endY;
					break;
				}
				case 4:
				{
					control1X = currentOutput.Points[pointIndex++];
					control1Y = currentOutput.Points[pointIndex++];
					endX = currentOutput.Points[pointIndex++];
					endY = currentOutput.Points[pointIndex++];
					containerEnabled.TransformPoint(ref control1X, ref control1Y);
					containerEnabled.TransformPoint(ref endX, ref endY);
					// The second control point repeats the end point.
					TeltanexLayout curve = new TeltanexLayout(x, y, control1X, control1Y, endX, endY, endX, endY, this.previousKeywords, activeKeywords);
					this.CopyOptions(curve, 0, true);
					x = endX;
					y = endY;
					break;
				}
				case 5:
					this.SplitAction();
					break;
				}
				operatorIndex++;
			}
			// Adds a final marker even when no operator 5 appeared; SplitAction skips it if a
			// marker is already last.
			if (versionHeader)
			{
				this.SplitAction();
			}
		}

		/// <summary>
		/// Same walk as ResolvePartition, but coordinates are used without any transform.
		/// </summary>
		internal void SortConfig(GraphicPath currentOutput, bool containerEnabled, StubDictionary versionHeader)
		{
			double x = 0.0;
			double y = 0.0;
			double control1X, control1Y, control2X, control2Y, endX, endY;
			int pointIndex = currentOutput.PointsStart;
			int operatorIndex = currentOutput.OperatorsStart;
			while (operatorIndex < currentOutput.OperatorsStart + currentOutput.OperatorsCount)
			{
				switch (currentOutput.Operators[operatorIndex])
				{
				case 0:
					x = currentOutput.Points[pointIndex++];
					y = currentOutput.Points[pointIndex++];
					this.SaveAssistant(x, y);
					break;
				case 1:
					x = currentOutput.Points[pointIndex++];
					y = currentOutput.Points[pointIndex++];
					this.ReducePackage(x, y);
					break;
				case 2:
				{
					control1X = currentOutput.Points[pointIndex++];
					control1Y = currentOutput.Points[pointIndex++];
					control2X = currentOutput.Points[pointIndex++];
					control2Y = currentOutput.Points[pointIndex++];
					endX = currentOutput.Points[pointIndex++];
					endY = currentOutput.Points[pointIndex++];
					TeltanexLayout curve = new TeltanexLayout(x, y, control1X, control1Y, control2X, control2Y, endX, endY, this.previousKeywords, versionHeader);
					this.CopyOptions(curve, 0, true);
					x = endX;
					y = endY;
					break;
				}
				case 3:
				{
					control2X = currentOutput.Points[pointIndex++];
					control2Y = currentOutput.Points[pointIndex++];
					endX = currentOutput.Points[pointIndex++];
					endY = currentOutput.Points[pointIndex++];
					TeltanexLayout curve = new TeltanexLayout(x, y, x, y, control2X, control2Y, endX, endY, this.previousKeywords, versionHeader);
					this.CopyOptions(curve, 0, true);
					x = endX;
					y = endY;
					break;
				}
				case 4:
				{
					control1X = currentOutput.Points[pointIndex++];
					control1Y = currentOutput.Points[pointIndex++];
					endX = currentOutput.Points[pointIndex++];
					endY = currentOutput.Points[pointIndex++];
					TeltanexLayout curve = new TeltanexLayout(x, y, control1X, control1Y, endX, endY, endX, endY, this.previousKeywords, versionHeader);
					this.CopyOptions(curve, 0, true);
					x = endX;
					y = endY;
					break;
				}
				case 5:
					this.SplitAction();
					break;
				}
				operatorIndex++;
			}
			if (containerEnabled)
			{
				this.SplitAction();
			}
		}
	}
}
