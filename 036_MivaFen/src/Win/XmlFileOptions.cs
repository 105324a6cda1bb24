/*
 * Prepares text for complex-script output. It normalizes the string and splits it into paragraphs,
 * through a direction-aware layout when ControlSet.HideConnection accepts the code points or as
 * one left-to-right paragraph otherwise. It then turns the paragraphs into runs and shapes each
 * run against a TrueType font. runs and shapedRuns stay index-aligned, and each trim removes from
 * both. ExtractOutline turns each shaped run's clusters into DialogList segments, and TestProcess
 * sums the shaped widths.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
namespace MivaFen.Win
{
	internal class XmlFileOptions : StreamConverter
	{
		private List<MenuDesigner> runs;
		private List<OutlineQueue> shapedRuns;
		internal XmlFileOptions(string text, MivaFen.Graphics.PdfFont font, MivaFen.Graphics.Text.PdfTextDirection direction) : base(text, font)
		{
			colorAvailable = direction;
			// Three string replacements are applied before code points are taken, so every later
			// step sees the normalized text.
			string normalized = text.Replace(ImageEditor.HideConnection(81807), ImageEditor.HideConnection(23853)).Replace(ImageEditor.HideConnection(72035), "").Replace(ImageEditor.HideConnection(26514), ImageEditor.HideConnection(81812));
			System.Collections.Generic.List<MethodInvoker> paragraphs = null;
			int[] codePoints = SelectionConverter.CloseView(normalized);
			if (ControlSet.HideConnection(codePoints))
			{
				PaneSet layout = PaneSet.BatchBuildAction(codePoints, direction == PdfTextDirection.RightToLeft ? QueueQueue.RightToLeft : QueueQueue.LeftToRight);
				ControlSet.CheckPath(layout);
				paragraphs = ControlSet.CloseView(layout, direction);
			}
			else
			{
				MethodInvoker paragraph = new MethodInvoker();
				paragraph.activeLock = PdfTextDirection.LeftToRight;
				paragraph.caption = codePoints;
				paragraphs = new System.Collections.Generic.List<MethodInvoker>();
				paragraphs.Add(paragraph);
			}
			// The cast throws InvalidCastException unless the font is a PdfUnicodeTrueTypeFont.
			MivaFen.Graphics.PdfUnicodeTrueTypeFont trueTypeFont = (MivaFen.Graphics.PdfUnicodeTrueTypeFont)font;
			this.shapedRuns = new System.Collections.Generic.List<OutlineQueue>();
			ViewScope shaper = new ViewScope();
			this.runs = FormLayout.CleanFunction(paragraphs);
			for (int i = 0; i < this.runs.Count; i++)
			{
				OutlineQueue shapedRun = shaper.CleanFunction(this.runs[i].CloseView, trueTypeFont, this.runs[i].CheckPath.nextReason, this.runs[i].CheckPath.GeneratePane);
				this.shapedRuns.Add(shapedRun);
			}
			caption = ActionContext.caption;
		}
		internal override System.Collections.Generic.List<StreamConverter> ExtractOutline()
		{
			System.Collections.Generic.List<StreamConverter> segments = new System.Collections.Generic.List<StreamConverter>();
			for (int r = 0; r < runs.Count; r++)
			{
				System.Collections.Generic.List<OutlineQueue> clusters = shapedRuns[r].UpdateBitmap();
				MenuDesigner run = runs[r];
				string[] words = run.GeneratePane();
				string[] reversed;
				// Word order is reversed for runs whose CheckPath.nextReason is
				// TeltanexToken.activeLock, so the words line up with cluster order.
				if (run.CheckPath.nextReason == TeltanexToken.activeLock)
				{
					reversed = new string[words.Length];
					for (int w = words.Length - 1; w >= 0; w--)
					{
						reversed[words.Length - w - 1] = words[w];
					}
					words = reversed;
				}
				int wordIndex = 0;
				for (int k = 0; k < clusters.Count; k++)
				{
					DialogList segment;
					// Flagged clusters become separators, kind 0 when their first ExtractOutline
					// entry is 32 (space) and 1 otherwise. Every other cluster takes the next
					// word, so there must be at least as many words as unflagged clusters or
					// indexing throws.
					if (clusters[k].ViewFunction)
					{
						segment = new DialogList(clusters[k].ExtractOutline[0] == 32 ? ImageEditor.HideConnection(18305) : ImageEditor.HideConnection(23853), clusters[k], parentReason);
						segment.UpdateBitmap = (ActionContext)(clusters[k].ExtractOutline[0] == 32 ? 0 : 1);
					}
					else
					{
						segment = new DialogList(words[wordIndex], clusters[k], parentReason);
						wordIndex++;
					}
					segment.DisableEditor = run.CheckPath.nextReason == TeltanexToken.nextReason ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
					segments.Add(segment);
				}
			}
			return segments;
		}
		internal override void ConnectToolbox(char[] trimChars)
		{
			// trimChars is ignored; leading runs are dropped while their shaped run holds exactly
			// one nonzero ExtractOutline entry.
			while (shapedRuns.Count > 0)
			{
				if (shapedRuns[0].ExtractOutline.Length != 1 || shapedRuns[0].ExtractOutline[0] == 0)
				{
					break;
				}
				runs.RemoveAt(0);
				shapedRuns.RemoveAt(0);
			}
		}
		internal override void DisconnectControl(char[] trimChars)
		{
			// Mirrors ConnectToolbox from the end of the lists.
			while (shapedRuns.Count > 0)
			{
				if (shapedRuns[shapedRuns.Count - 1].ExtractOutline.Length != 1)
				{
					break;
				}
				if (shapedRuns[shapedRuns.Count - 1].ExtractOutline[0] == 0)
				{
					break;
				}
				runs.RemoveAt(runs.Count - 1);
				shapedRuns.RemoveAt(shapedRuns.Count - 1);
			}
		}
		internal override double TestProcess(bool includeTrailing)
		{
			double width = 0d;
			MivaFen.Graphics.PdfUnicodeTrueTypeFont trueTypeFont = (MivaFen.Graphics.PdfUnicodeTrueTypeFont)parentReason;
			double scale = 1000d / trueTypeFont.OpenPackage;
			for (int i = 0; i < shapedRuns.Count; i++)
			{
				width = width + shapedRuns[i].ExitStub;
			}
			// includeTrailing is ignored. Example: total 3000, OpenPackage 2000, Size 10 and
			// HorizontalScaling 100 give 3000 * 0.5 * 10 / 1000 = 15.
			return width * scale * parentReason.Size / 1000d * parentReason.HorizontalScaling / 100d;
		}
	}
}
