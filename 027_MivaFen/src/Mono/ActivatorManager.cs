/*
 * Holds a string with a font, and measures, lays out and writes it as PDF text by overriding
 * NetworkScope's hooks. Trimming and appending change the stored text, and every later width,
 * layout or write reads that changed text. Width comes from the font's whole-string measure or,
 * when positions are given, from per-glyph widths adjusted toward those positions.
 */
namespace MivaFen.Mono
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts;
	using MivaFen.Graphics.Text;
	using MivaFen.Core.Encodings;

	internal class ActivatorManager: NetworkScope
	{
		internal ActivatorManager(string text, PdfFont font)
			: base(text, font)
		{
		}

		internal override void AddOutline(char[] trimChars)
		{
			this.firstNode = this.firstNode.TrimStart(trimChars);
		}

		internal override void ListPage(char[] trimChars)
		{
			this.firstNode = this.firstNode.TrimEnd(trimChars);
		}

		/// <summary>
		/// Only an OptionsToken's text is appended; any other PackageSet is ignored.
		/// </summary>
		internal override void DisconnectFile(PackageSet token)
		{
			OptionsToken optt = token as OptionsToken;
			if(optt != null)
			{
				this.firstNode += optt.DisableDevice;
			}
		}

		internal override double DisposeMethod(double[] positions, bool flag)
		{
			double width = 0.0;
			if(positions == null || positions.Length == 0)
			{
				width = this.nodeInstance.NavigatePage(this.firstNode);
			}
			else
			{
				double charW = positions[0];
				double boundL;
				double currentW;
				for(int i = 0; i < this.firstNode.Length; i++)
				{
					// Glyph widths are in thousandths of the font size, so size 10 and width 500
					// give 5.
					currentW = this.nodeInstance.Size * this.nodeInstance.GetCharWidth(this.firstNode[i]) / 1000.0;
					width += currentW;
					// Entry 0 only seeds charW, and indexes past the end of the array get no
					// adjustment. With glyph widths of 5 and 5 and positions {0, 7}: i=0 gives 5,
					// i=1 gives 10, then 7-0-5 adds 2, for a total of 12.
					if(i > 0 && i < positions.Length)
					{
						boundL = positions[i];
						// A NaN position becomes charW plus this glyph's width, so the term added
						// below is zero.
						if(Double.IsNaN(boundL))
						{
							boundL = charW + currentW;
						}
						width += boundL - charW - currentW;
						charW = boundL;
					}
				}
			}
			return width;
		}

		internal override PdfTextLineCollection SelectTreeNode(PdfStringLayoutOptions layoutOptions)
		{
			if(layoutOptions == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(81584));
			}

			if(layoutOptions.Width <= 0.0)
			{
				throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(81643));
			}

			List<PdfTextLine> lines = new List<PdfTextLine>();
			List<String> strL = RegistryOptions.AddOutline(this.firstNode, this.nodeInstance, layoutOptions);
			for(int i = 0; i < strL.Count; i++)
			{
				// Each wrapped line becomes its own line object. Its rectangle sits at the origin,
				// is as wide as the font measures that line, and is as tall as the font's line
				// height.
				PdfTextLine line = new AspectEditor(strL[i], this.nodeInstance, new PdfVisualRectangle(0, 0, this.nodeInstance.NavigatePage(strL[i]), this.nodeInstance.NavigateLine));
				lines.Add(line);
			}

			return new PdfTextLineCollection(lines);
		}

		internal override PdfTextLine UncheckNode()
		{
			return new AspectEditor(this.firstNode, this.nodeInstance, new PdfVisualRectangle(0, 0, this.nodeInstance.NavigatePage(this.firstNode), this.nodeInstance.NavigateLine));
		}

		internal override bool DeleteNode(System.IO.Stream stream, byte[] startBytes, byte[] endBytes, double spacing)
		{
			byte[] buffer = null;
			// Both ends are trimmed here, while OptionsToken trims only the end before writing.
			string txtS = this.firstNode.Trim();
			if(spacing > 0)
			{
				buffer = this.nodeInstance.TestAction(txtS, spacing, this.nodeInstance.ListBuilder);
			}
			else
			{
				buffer = this.nodeInstance.CloneReference(txtS, this.nodeInstance.ListBuilder);
			}
			VectorLoader.UncheckDomain(stream, buffer);

			return false;
		}

		internal override void CloneTextFile(System.IO.Stream stream, byte[] startBytes, byte[] endBytes, string fontName, PdfTextRenderingMode renderingMode, double extraSpacing, double[] positions, double offsetX, double offsetY)
		{
			this.nodeInstance.CleanSolution(this.firstNode);
			byte[] buffer = this.nodeInstance.CloneReference((PdfEncoding)DatabaseSerializer.AttachConfig, this.firstNode, positions, this.nodeInstance.ListBuilder);
			VectorLoader.ResolveToolbox(stream, buffer, fontName, this.nodeInstance.Size, (int)renderingMode, this.nodeInstance.CharacterSpacing, this.nodeInstance.HorizontalScaling, extraSpacing, offsetX, offsetY);
		}
	}
}
