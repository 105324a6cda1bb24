/*
 * Parses a line-based text font-metrics stream into a SymbolListAddinService in four phases that
 * must come in order. It skips to a start marker, reads header key/value lines until an end key,
 * reads per-character lines up to an end-of-metrics marker, and then requires a closing marker.
 * Any missing marker throws. The character lines fill OpenDrive by code and yield the first and
 * last codes, the widest width and the space width.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Win
{
	internal class PageHelperAddinService
	{
		public PageHelperAddinService()
		{
		}

		internal static SymbolListAddinService OpenClient(Stream stream)
		{
			StreamReader reader = new StreamReader(stream, Encoding.UTF8);
			string line;
			while (true)
			{
				line = reader.ReadLine();
				if (line == null)
				{
					string message = VectorSiteAddinService.EditPlugin(256787);
					throw new Exception(message);
				}
				// Every line before the start marker is skipped.
				if (line.StartsWith(VectorSiteAddinService.EditPlugin(256836)))
				{
					break;
				}
			}
			SymbolListAddinService pdfDataExportSettings = new SymbolListAddinService();
			bool headerEnd = false;
			while (true)
			{
				line = reader.ReadLine();
				if (line == null)
				{
					break;
				}
				string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// Lines with fewer than two tokens, and keys not found in the dictionary, are
				// ignored.
				if (parts.Length > 1)
				{
					string key = parts[0];
					// The key table is stored on WindowManagerAddinService the first time it is
					// needed and reused by later calls, so its 18 key-to-case pairs must stay in
					// step with the switch below.
					if (WindowManagerAddinService.variableAndversionToken == null)
					{
						Dictionary<string, int> keywords = new Dictionary<string, int>(18)
						{
							{ VectorSiteAddinService.EditPlugin(257033), 0 },
							{ VectorSiteAddinService.EditPlugin(257050), 1 },
							{ VectorSiteAddinService.EditPlugin(257067), 2 },
							{ VectorSiteAddinService.EditPlugin(257088), 3 },
							{ VectorSiteAddinService.EditPlugin(257101), 4 },
							{ VectorSiteAddinService.EditPlugin(257118), 5 },
							{ VectorSiteAddinService.EditPlugin(257147), 6 },
							{ VectorSiteAddinService.EditPlugin(257172), 7 },
							{ VectorSiteAddinService.EditPlugin(257191), 8 },
							{ VectorSiteAddinService.EditPlugin(257206), 9 },
							{ VectorSiteAddinService.EditPlugin(257223), 10 },
							{ VectorSiteAddinService.EditPlugin(257242), 11 },
							{ VectorSiteAddinService.EditPlugin(257253), 12 },
							{ VectorSiteAddinService.EditPlugin(257264), 13 },
							{ VectorSiteAddinService.EditPlugin(257299), 14 },
							{ VectorSiteAddinService.EditPlugin(257336), 15 },
							{ VectorSiteAddinService.EditPlugin(257359), 16 },
							{ VectorSiteAddinService.EditPlugin(257384), 17 }
						};
						WindowManagerAddinService.variableAndversionToken = keywords;
					}
					int index = 0;
					if (WindowManagerAddinService.variableAndversionToken.TryGetValue(key, out index))
					{
						// Each matched case ends with continue, which moves the while loop to the
						// next line; only case 17 leaves the switch normally and sets headerEnd.
						switch (index)
						{
							case 0:
							{
								pdfDataExportSettings.AllocateVector = parts[1];
								continue;
							}
							case 1:
							{
								pdfDataExportSettings.AddIcon = parts[1];
								continue;
							}
							case 2:
							{
								pdfDataExportSettings.ListPage = parts[1];
								continue;
							}
							case 3:
							{
								pdfDataExportSettings.UnregisterSolution = parts[1];
								continue;
							}
							case 4:
							{
								// Needs four numbers after the key; a line with fewer tokens
								// throws when a missing part is read.
								pdfDataExportSettings.DetachDockingPane = new double[]
								{
									double.Parse(parts[1], CultureInfo.InvariantCulture),
									double.Parse(parts[2], CultureInfo.InvariantCulture),
									double.Parse(parts[3], CultureInfo.InvariantCulture),
									double.Parse(parts[4], CultureInfo.InvariantCulture)
								};
								continue;
							}
							case 5:
							{
								pdfDataExportSettings.SearchDirectory = parts[1];
								continue;
							}
							case 6:
							{
								pdfDataExportSettings.DisablePath = parts[1];
								continue;
							}
							case 7:
							{
								pdfDataExportSettings.SaveStore = double.Parse(parts[1], CultureInfo.InvariantCulture);
								continue;
							}
							case 8:
							{
								pdfDataExportSettings.UnregisterEditor = double.Parse(parts[1], CultureInfo.InvariantCulture);
								continue;
							}
							case 9:
							{
								pdfDataExportSettings.BatchBuildConnection = double.Parse(parts[1], CultureInfo.InvariantCulture);
								continue;
							}
							case 10:
							{
								pdfDataExportSettings.RegisterLine = double.Parse(parts[1], CultureInfo.InvariantCulture);
								continue;
							}
							case 11:
							{
								pdfDataExportSettings.FindProject = double.Parse(parts[1], CultureInfo.InvariantCulture);
								continue;
							}
							case 12:
							{
								pdfDataExportSettings.EditCommand = double.Parse(parts[1], CultureInfo.InvariantCulture);
								continue;
							}
							case 13:
							{
								pdfDataExportSettings.GenerateProject = double.Parse(parts[1], CultureInfo.InvariantCulture);
								continue;
							}
							case 14:
							{
								pdfDataExportSettings.DeleteDevice = double.Parse(parts[1], CultureInfo.InvariantCulture);
								continue;
							}
							case 15:
							{
								pdfDataExportSettings.HideRegistry = double.Parse(parts[1], CultureInfo.InvariantCulture);
								continue;
							}
							case 16:
							{
								// True only when the value equals one fixed marker; any other
								// value gives false.
								pdfDataExportSettings.DeleteDisk = parts[1] == VectorSiteAddinService.EditPlugin(111816);
								continue;
							}
							case 17:
							{
								break;
							}
							default:
							{
								continue;
							}
						}
						headerEnd = true;
					}
				}
				if (headerEnd)
				{
					break;
				}
			}
			if (!headerEnd)
			{
				string message = VectorSiteAddinService.EditPlugin(257417);
				throw new Exception(message);
			}
			double spaceWidth = 0;
			double maxWidth = 0;
			// firstChar starts at 999 and lastChar at 0, so the first code read replaces both;
			// codes 32 to 126 give 32 and 126.
			int firstChar = 999;
			int lastChar = 0;
			bool charMetricsEnd = false;
			while (true)
			{
				line = reader.ReadLine();
				if (line == null)
				{
					break;
				}
				if (line.StartsWith(VectorSiteAddinService.EditPlugin(257526)))
				{
					charMetricsEnd = true;
					break;
				}
				// Tokens are split on spaces and semicolons. The code token sets charCode from the
				// token after it, and the width token stores the following number at
				// OpenDrive[charCode] and stops scanning the line.
				string[] tokens = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
				// A line with no code token keeps charCode at 0, so any width on it goes to slot
				// 0.
				int charCode = 0;
				for (int t = 0; t < tokens.Length; t++)
				{
					string token = tokens[t];
					if (token == VectorSiteAddinService.EditPlugin(6243))
					{
						charCode = int.Parse(tokens[t + 1]);
					}
					else if (token == VectorSiteAddinService.EditPlugin(257555))
					{
						pdfDataExportSettings.OpenDrive[charCode] = double.Parse(tokens[t + 1], CultureInfo.InvariantCulture);
						break;
					}
				}
				// Lines with code -1 are left out of the range, maximum and space statistics.
				if (charCode != -1)
				{
					if (charCode == 32)
					{
						spaceWidth = pdfDataExportSettings.OpenDrive[charCode];
					}
					if (charCode < firstChar)
					{
						firstChar = charCode;
					}
					if (charCode > lastChar)
					{
						lastChar = charCode;
					}
					if (pdfDataExportSettings.OpenDrive[charCode] > maxWidth)
					{
						maxWidth = pdfDataExportSettings.OpenDrive[charCode];
					}
				}
			}
			pdfDataExportSettings.SplitDeployment = spaceWidth;
			pdfDataExportSettings.ProcessQueue = firstChar;
			pdfDataExportSettings.ClearBuilder = lastChar;
			pdfDataExportSettings.SortMethod = maxWidth;
			if (!charMetricsEnd)
			{
				throw new Exception(VectorSiteAddinService.EditPlugin(257560));
			}
			bool fontMetricsEnd = false;
			// The rest of the input is skipped until the closing marker; reaching the end of input
			// without it throws.
			while (true)
			{
				line = reader.ReadLine();
				if (line != null)
				{
					if (line.StartsWith(VectorSiteAddinService.EditPlugin(257665)))
					{
						fontMetricsEnd = true;
						break;
					}
				}
				else
				{
					break;
				}
			}
			if (!fontMetricsEnd)
			{
				throw new Exception(VectorSiteAddinService.EditPlugin(257694));
			}
			return pdfDataExportSettings;
		}
	}
}
