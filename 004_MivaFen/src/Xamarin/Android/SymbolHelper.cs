/*
 * Parses a UTF-8 text stream into a SolutionStack in three passes over one reader: a header of
 * space-separated key/value lines, a metrics section with one entry per line, and a search for a
 * closing marker line. Each pass continues from where the one before it stopped, so the sections
 * must come in that order. A missing or wrong first line throws an Exception, as does any section
 * end that is not reached before the stream runs out. Summary values from the metrics pass are
 * stored on the result once that pass ends.
 */
using System;
using System.IO;
using System.Text;

namespace MivaFen.Xamarin.Android {

	internal class SymbolHelper {

		/// <summary>
		/// The reader is never disposed, so the stream is not closed here and stays with the
		/// caller.
		/// </summary>
		internal static SolutionStack ListPath(Stream lastNode) {
			StreamReader streamReader = new System.IO.StreamReader(lastNode, System.Text.Encoding.UTF8);
			string line;
			line = streamReader.ReadLine();
			if (line == null)
			{
				throw new Exception(OutlineDictionary.DetachAction(68631));
			}
			// Only the start of the first line is checked; the rest of that line is ignored.
			if (!line.StartsWith(OutlineDictionary.DetachAction(68680)))
			{
				throw new Exception(OutlineDictionary.DetachAction(68713));
			}
			SolutionStack solutionStack = new SolutionStack();
			// The loop ends only when the terminator key is seen. If the stream ends first,
			// headerEnd stays false and the throw below fires.
			bool headerEnd = false;
			do
			{
				line = streamReader.ReadLine();
				if (line == null)
				{
					break;
				}
				string[] parts = line.Split(new char[]
				{
					' '
				}, StringSplitOptions.RemoveEmptyEntries);
				// Blank and single-token lines are skipped, so the terminator key is only
				// recognised when at least one more token follows it on its line.
				if (parts.Length > 1)
				{
					string key = parts[0];
					if (key != null)
					{
						if (key == OutlineDictionary.DetachAction(68877))
						{
							solutionStack.EnableDatabase = parts[1];
						}
						else if (key == OutlineDictionary.DetachAction(68911))
						{
							solutionStack.SortAddin = parts[1];
						}
						else if (key == OutlineDictionary.DetachAction(68945))
						{
							solutionStack.UpdateDockingPane = parts[1];
						}
						else if (key == OutlineDictionary.DetachAction(68966))
						{
							solutionStack.ClearDomain = parts[1];
						}
						else if (key == OutlineDictionary.DetachAction(68894))
						{
							// This key takes four numbers: "key 0 -10 500 700" yields {0, -10,
							// 500, 700}.
							solutionStack.CopyDatabase = new double[]
							{
								double.Parse(parts[1]),
								double.Parse(parts[2]),
								double.Parse(parts[3]),
								double.Parse(parts[4])
							};
						}
						else if (key == OutlineDictionary.DetachAction(68979))
						{
							solutionStack.ReplaceDockingPane = parts[1];
						}
						else if (key == OutlineDictionary.DetachAction(69008))
						{
							solutionStack.AddMemory = parts[1];
						}
						else if (key == OutlineDictionary.DetachAction(69058))
						{
							solutionStack.DeployClient = double.Parse(parts[1]);
						}
						else if (key == OutlineDictionary.DetachAction(69096))
						{
							solutionStack.ConnectAddin = double.Parse(parts[1]);
						}
						else if (key == OutlineDictionary.DetachAction(68928))
						{
							solutionStack.OpenTreeNode = double.Parse(parts[1]);
						}
						else if (key == OutlineDictionary.DetachAction(69077))
						{
							solutionStack.ViewBookmark = double.Parse(parts[1]);
						}
						else if (key == OutlineDictionary.DetachAction(69111))
						{
							solutionStack.AddProject = double.Parse(parts[1]);
						}
						else if (key == OutlineDictionary.DetachAction(69122))
						{
							solutionStack.EditBookmark = double.Parse(parts[1]);
						}
						else if (key == OutlineDictionary.DetachAction(69133))
						{
							solutionStack.ClonePage = double.Parse(parts[1]);
						}
						else if (key == OutlineDictionary.DetachAction(69168))
						{
							solutionStack.BatchBuildPartition = double.Parse(parts[1]);
						}
						else if (key == OutlineDictionary.DetachAction(69205))
						{
							solutionStack.ExtractConnection = double.Parse(parts[1]);
						}
						else if (key == OutlineDictionary.DetachAction(69033))
						{
							// This is true only when the value exactly equals one expected text;
							// any other value gives false.
							solutionStack.ToggleControl = parts[1] == OutlineDictionary.DetachAction(69261);
						}
						else if (key == OutlineDictionary.DetachAction(69228))
						{
							headerEnd = true;
						}
					}
				}
			}
			while (!headerEnd);
			if (!headerEnd)
			{
				throw new Exception(OutlineDictionary.DetachAction(69270));
			}
			bool metricsEnd = false;
			double spaceWidth = 0.0;
			double maxWidth = 0.0;
			// The start value of 999 is replaced by the first parsed code. With no metrics lines,
			// the lowest code stays 999 and the highest stays 0.
			int firstChar = 999;
			int lastChar = 0;
			for (;;)
			{
				line = streamReader.ReadLine();
				if (line == null)
				{
					break;
				}
				if (line.StartsWith(OutlineDictionary.DetachAction(69379)))
				{
					metricsEnd = true;
					break;
				}
				// Splitting on semicolons as well as spaces turns "key value ; key value" pairs
				// into alternating tokens.
				string[] tokens = line.Split(new char[]
				{
					' ',
					';'
				}, StringSplitOptions.RemoveEmptyEntries);
				int code = 0;
				// The code token must come before the width token, because the width is stored
				// under the code read so far. Tokens [c, 65, w, 600] store 600 under 65, and
				// scanning stops after the first width.
				for (int i = 0; i < tokens.Length; i++)
				{
					bool widthFound = false;
					string token = tokens[i];
					if (token == OutlineDictionary.DetachAction(29587))
					{
						code = int.Parse(tokens[i + 1]);
					}
					else if (token == OutlineDictionary.DetachAction(69408))
					{
						solutionStack.ExtractSelection[code] = double.Parse(tokens[i + 1]);
						widthFound = true;
					}
					if (widthFound)
					{
						break;
					}
				}
				// Entries whose code is -1 are left out of the summary values.
				if (code != -1)
				{
					if (code == 32)
					{
						spaceWidth = solutionStack.ExtractSelection[code];
					}
					if (code < firstChar)
					{
						firstChar = code;
					}
					if (code > lastChar)
					{
						lastChar = code;
					}
					if (solutionStack.ExtractSelection[code] > maxWidth)
					{
						maxWidth = solutionStack.ExtractSelection[code];
					}
				}
			}
			// The summaries are stored even when the end marker was missing, just before that case
			// throws.
			solutionStack.PublishDialog = spaceWidth;
			solutionStack.ChangeTeltanex = firstChar;
			solutionStack.DetachActivity = lastChar;
			solutionStack.DeleteBitmap = maxWidth;
			if (!metricsEnd)
			{
				throw new Exception(OutlineDictionary.DetachAction(69413));
			}
			bool sectionFound = false;
			// Lines between the metrics end and this marker are read and dropped.
			for (;;)
			{
				line = streamReader.ReadLine();
				if (line == null)
				{
					break;
				}
				if (line.StartsWith(OutlineDictionary.DetachAction(69518)))
				{
					sectionFound = true;
					break;
				}
			}
			if (!sectionFound)
			{
				throw new Exception(OutlineDictionary.DetachAction(69547));
			}

			return solutionStack;

		}
	}

}
