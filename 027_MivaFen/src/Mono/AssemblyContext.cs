/*
 * Parses line-based text from a UTF-8 stream into a StubConverter, in three sections that must
 * come in order. The first line must start with a fixed prefix. After it, keyed lines set scalar
 * and string properties until a terminating key is seen. A second section fills PrintRegistry from
 * index/value pairs and gathers summary figures, ending at a marker line; the rest of the stream
 * is then scanned for a final marker. Any missing piece throws, so callers get either a filled
 * object or an exception.
 */
using System;
using System.Text;
using System.IO;

namespace MivaFen.Mono
{
	internal class AssemblyContext
	{
		internal static StubConverter SortPane(System.IO.Stream activeUserData)
		{
			System.IO.StreamReader reader = new System.IO.StreamReader(activeUserData, System.Text.Encoding.UTF8);
			// A null first line means the stream is empty, which is reported with a different
			// message than a wrong prefix.
			string editorId = reader.ReadLine();
			if (editorId == null)
			{
				throw new System.Exception(EmulatorEventArgs.EditComponent(68909));
			}

			if (!editorId.StartsWith(EmulatorEventArgs.EditComponent(68958)))
			{
				throw new System.Exception(EmulatorEventArgs.EditComponent(68991));
			}

			StubConverter editPoint = new StubConverter();
			bool endEditor = false;
			// endEditor is tested before the next read, so the line holding the terminating key is
			// the last one consumed here and the second section starts right after it.
			while (!endEditor && (editorId = reader.ReadLine()) != null)
			{
				// Lines with only one token are skipped.
				string[] clickDelay = editorId.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (clickDelay.Length > 1)
				{
					string key = clickDelay[0];
					if (key == EmulatorEventArgs.EditComponent(69155))
					{
						editPoint.EditXmlFile = clickDelay[1];
					}
					else if (key == EmulatorEventArgs.EditComponent(69172))
					{
						// This key needs four numeric tokens after it, and a shorter line throws
						// IndexOutOfRangeException. Invariant culture keeps '.' as the decimal
						// separator in every locale.
						editPoint.FormatAssembly = new double[] { double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture), double.Parse(clickDelay[2], System.Globalization.CultureInfo.InvariantCulture), double.Parse(clickDelay[3], System.Globalization.CultureInfo.InvariantCulture), double.Parse(clickDelay[4], System.Globalization.CultureInfo.InvariantCulture) };
					}
					else if (key == EmulatorEventArgs.EditComponent(69189))
					{
						editPoint.HideSymbol = clickDelay[1];
					}
					else if (key == EmulatorEventArgs.EditComponent(69206))
					{
						editPoint.BatchBuildStub = double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (key == EmulatorEventArgs.EditComponent(69223))
					{
						editPoint.ExitEditor = clickDelay[1];
					}
					else if (key == EmulatorEventArgs.EditComponent(69244))
					{
						editPoint.SortDomain = clickDelay[1];
					}
					else if (key == EmulatorEventArgs.EditComponent(69257))
					{
						editPoint.BatchBuildEditor = clickDelay[1];
					}
					else if (key == EmulatorEventArgs.EditComponent(69286))
					{
						editPoint.DisableStream = clickDelay[1];
					}
					else if (key == EmulatorEventArgs.EditComponent(69311))
					{
						// True only when the value token equals one exact string; any other value
						// gives false.
						editPoint.LoadConnection = (clickDelay[1] == EmulatorEventArgs.EditComponent(69539));
					}
					else if (key == EmulatorEventArgs.EditComponent(69336))
					{
						editPoint.InsertDrive = double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (key == EmulatorEventArgs.EditComponent(69355))
					{
						editPoint.CopyPath = double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (key == EmulatorEventArgs.EditComponent(69374))
					{
						editPoint.SelectProject = double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (key == EmulatorEventArgs.EditComponent(69389))
					{
						editPoint.JoinBookmark = double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (key == EmulatorEventArgs.EditComponent(69400))
					{
						editPoint.EditFile = double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (key == EmulatorEventArgs.EditComponent(69411))
					{
						editPoint.ClearAssistant = double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (key == EmulatorEventArgs.EditComponent(69446))
					{
						editPoint.ReplaceTextFile = double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (key == EmulatorEventArgs.EditComponent(69483))
					{
						editPoint.ConnectAddin = double.Parse(clickDelay[1], System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (key == EmulatorEventArgs.EditComponent(69506))
					{
						endEditor = true;
					}
				}
			}

			// Reaching the end of the stream without the terminating key is an error.
			if (!endEditor)
			{
				throw new System.Exception(EmulatorEventArgs.EditComponent(69548));
			}

			bool normalClickDelay = false;
			double popWindowId = 0;
			double treeNode = 0;
			// The minimum starts at 999 and the maximum at 0, so with no data lines ReplaceStream
			// ends as 999 and ReplaceServer as 0.
			int programAssembly = 999;
			int typeAssembly = 0;
			while ((editorId = reader.ReadLine()) != null)
			{
				if (editorId.StartsWith(EmulatorEventArgs.EditComponent(69657)))
				{
					normalClickDelay = true;
					break;
				}

				string[] popWindowId2 = editorId.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
				// The index resets to 0 on each line, so a value with no index token before it is
				// stored at entry 0, and an empty line also counts as index 0.
				int treeNode2 = 0;
				for (int programAssembly2 = 0; programAssembly2 < popWindowId2.Length; programAssembly2++)
				{
					bool typeAssembly2 = false;
					string token = popWindowId2[programAssembly2];
					if (token == EmulatorEventArgs.EditComponent(29865))
					{
						// An index token must be followed by a number; if it is the last token,
						// the lookahead throws.
						treeNode2 = int.Parse(popWindowId2[programAssembly2 + 1]);
					}
					else if (token == EmulatorEventArgs.EditComponent(69686))
					{
						editPoint.PrintRegistry[treeNode2] = double.Parse(popWindowId2[programAssembly2 + 1], System.Globalization.CultureInfo.InvariantCulture);
						typeAssembly2 = true;
					}

					if (typeAssembly2)
					{
						// Stops at the first value, so any later tokens on the line are ignored.
						break;
					}
				}

				// Lines with index -1 are left out of the summaries. Example: indices 5, 32 and 12
				// give a minimum of 5 and a maximum of 32, and the value stored at 32 becomes
				// SplitAssembly.
				if (treeNode2 != -1)
				{
					if (treeNode2 == 32)
					{
						popWindowId = editPoint.PrintRegistry[treeNode2];
					}

					if (treeNode2 < programAssembly)
					{
						programAssembly = treeNode2;
					}

					if (treeNode2 > typeAssembly)
					{
						typeAssembly = treeNode2;
					}

					// The largest value starts at 0, so if every stored value is negative it stays
					// 0.
					if (editPoint.PrintRegistry[treeNode2] > treeNode)
					{
						treeNode = editPoint.PrintRegistry[treeNode2];
					}
				}
			}

			// The summaries are set before the end-marker check, but if that check throws the
			// object is discarded.
			editPoint.SplitAssembly = popWindowId;
			editPoint.ReplaceStream = programAssembly;
			editPoint.ReplaceServer = typeAssembly;
			editPoint.AttachMenuItem = treeNode;
			if (!normalClickDelay)
			{
				throw new System.Exception(EmulatorEventArgs.EditComponent(69691));
			}

			bool readingCompressedStream = false;
			// Lines between the two markers are read and dropped; only whether the final marker
			// exists matters.
			while ((editorId = reader.ReadLine()) != null)
			{
				if (editorId.StartsWith(EmulatorEventArgs.EditComponent(69796)))
				{
					readingCompressedStream = true;
					break;
				}
			}

			if (!readingCompressedStream)
			{
				throw new System.Exception(EmulatorEventArgs.EditComponent(69825));
			}

			return editPoint;
		}
	}
}
