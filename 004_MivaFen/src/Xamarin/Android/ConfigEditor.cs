/*
 * Parses a line-oriented UTF-8 text metrics stream into a ContextProvider in successive passes
 * over one reader. The first line must start with a fixed prefix. Space-separated key/value lines
 * then fill scalar properties until a start key is met. Record lines then store numbers at
 * numbered indexes of ConnectActivator while running statistics are gathered, until an end line.
 * Finally a closing line must appear, and a missing line at any stage throws an Exception whose
 * text comes from TextFileStack.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class ConfigEditor
	{
		public ConfigEditor()
		{
		}
		internal static ContextProvider ConnectForm(Stream metricsStream)
		{
			StreamReader reader = new StreamReader(metricsStream, Encoding.UTF8);
			string line = reader.ReadLine();
			// An empty stream has no first line and is rejected.
			if (line == null)
			{
				throw new Exception(TextFileStack.ShowDomain(69040));
			}
			if (!line.StartsWith(TextFileStack.ShowDomain(69089)))
			{
				throw new Exception(TextFileStack.ShowDomain(69122));
			}
			ContextProvider sp = new ContextProvider();
			bool startSegmentFound = false;
			while (true)
			{
				line = reader.ReadLine();
				if (line == null)
				{
					break;
				}
				// Lines with fewer than two tokens are skipped, so the start key is recognised
				// only when its line carries at least one more token.
				string[] lineData = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (lineData.Length > 1)
				{
					string option = lineData[0];
					if (option == TextFileStack.ShowDomain(69286))
					{
						sp.RebuildToolbox = lineData[1];
					}
					else if (option == TextFileStack.ShowDomain(69303))
					{
						// Parsing uses the invariant culture, so files with decimal points do not
						// depend on the device locale.
						sp.FreeTreeNode = new double[] { double.Parse(lineData[1], CultureInfo.InvariantCulture), double.Parse(lineData[2], CultureInfo.InvariantCulture), double.Parse(lineData[3], CultureInfo.InvariantCulture), double.Parse(lineData[4], CultureInfo.InvariantCulture) };
					}
					else if (option == TextFileStack.ShowDomain(69320))
					{
						sp.RegisterWindow = lineData[1];
					}
					else if (option == TextFileStack.ShowDomain(69337))
					{
						sp.ToggleBookmark = double.Parse(lineData[1], CultureInfo.InvariantCulture);
					}
					else if (option == TextFileStack.ShowDomain(69354))
					{
						sp.RegisterContext = lineData[1];
					}
					else if (option == TextFileStack.ShowDomain(69375))
					{
						sp.PublishActivity = lineData[1];
					}
					else if (option == TextFileStack.ShowDomain(69388))
					{
						sp.ExitSolution = lineData[1];
					}
					else if (option == TextFileStack.ShowDomain(69417))
					{
						sp.UncheckActivator = lineData[1];
					}
					else if (option == TextFileStack.ShowDomain(69442))
					{
						// The flag is true only when the token equals one fixed string, and any
						// other value gives false.
						sp.DisposeActivity = lineData[1] == TextFileStack.ShowDomain(69670);
					}
					else if (option == TextFileStack.ShowDomain(69467))
					{
						sp.RebuildGroup = double.Parse(lineData[1], CultureInfo.InvariantCulture);
					}
					else if (option == TextFileStack.ShowDomain(69486))
					{
						sp.ShowNetwork = double.Parse(lineData[1], CultureInfo.InvariantCulture);
					}
					else if (option == TextFileStack.ShowDomain(69505))
					{
						sp.ViewResource = double.Parse(lineData[1], CultureInfo.InvariantCulture);
					}
					else if (option == TextFileStack.ShowDomain(69520))
					{
						sp.FindToolbar = double.Parse(lineData[1], CultureInfo.InvariantCulture);
					}
					else if (option == TextFileStack.ShowDomain(69531))
					{
						sp.DeployBuilder = double.Parse(lineData[1], CultureInfo.InvariantCulture);
					}
					else if (option == TextFileStack.ShowDomain(69542))
					{
						sp.ExitAssembly = double.Parse(lineData[1], CultureInfo.InvariantCulture);
					}
					else if (option == TextFileStack.ShowDomain(69577))
					{
						sp.EditTeltanex = double.Parse(lineData[1], CultureInfo.InvariantCulture);
					}
					else if (option == TextFileStack.ShowDomain(69614))
					{
						sp.ReducePackage = double.Parse(lineData[1], CultureInfo.InvariantCulture);
					}
					else if (option == TextFileStack.ShowDomain(69637))
					{
						startSegmentFound = true;
					}
				}
				// Header parsing stops right after the start key, which leaves the reader at the
				// first record line.
				if (startSegmentFound)
				{
					break;
				}
			}
			if (!startSegmentFound)
			{
				throw new Exception(TextFileStack.ShowDomain(69679));
			}
			bool xrefFound = false;
			double normalCredit = 0;
			double maxCredit = 0;
			// minCreditIndex starts above any expected index, so the first record lowers it; with
			// no records the four results stay 999, 0, 0 and 0.
			int minCreditIndex = 999;
			int maxCreditIndex = 0;
			while (true)
			{
				line = reader.ReadLine();
				if (line == null)
				{
					break;
				}
				if (line.StartsWith(TextFileStack.ShowDomain(69788)))
				{
					xrefFound = true;
					break;
				}
				// Record fields are separated by spaces or semicolons, so several key/value pairs
				// can share a line.
				string[] lineData = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
				int creditIndex = -1;
				// Tokens are read as key/value pairs: the index key sets creditIndex, and the
				// value key stores the next token at that index and ends the scan, so later pairs
				// on the line are ignored.
				for (int i = 0; i < lineData.Length; i++)
				{
					bool canBreak = false;
					if (lineData[i] == TextFileStack.ShowDomain(29996))
					{
						creditIndex = int.Parse(lineData[i + 1]);
					}
					else if (lineData[i] == TextFileStack.ShowDomain(69817))
					{
						sp.ConnectActivator[creditIndex] = double.Parse(lineData[i + 1], CultureInfo.InvariantCulture);
						canBreak = true;
					}
					if (canBreak)
					{
						break;
					}
				}
				// Example: records (32, 250), (65, 722) and (33, 333) give ExitDialog 250,
				// DeployStore 32, ToggleAddin 65 and ListControl 722.
				if (creditIndex != -1)
				{
					if (creditIndex == 32)
					{
						normalCredit = sp.ConnectActivator[creditIndex];
					}
					if (creditIndex < minCreditIndex)
					{
						minCreditIndex = creditIndex;
					}
					if (creditIndex > maxCreditIndex)
					{
						maxCreditIndex = creditIndex;
					}
					// maxCredit starts at 0, so it stays 0 when every stored value is negative.
					if (sp.ConnectActivator[creditIndex] > maxCredit)
					{
						maxCredit = sp.ConnectActivator[creditIndex];
					}
				}
			}
			// The statistics are stored before the end-line check, and if that check throws, the
			// provider is never returned.
			sp.ExitDialog = normalCredit;
			sp.DeployStore = minCreditIndex;
			sp.ToggleAddin = maxCreditIndex;
			sp.ListControl = maxCredit;
			if (!xrefFound)
			{
				throw new Exception(TextFileStack.ShowDomain(69822));
			}
			bool startxrefFound = false;
			// Lines between the end line and the closing line are ignored.
			while (true)
			{
				line = reader.ReadLine();
				if (line == null)
				{
					break;
				}
				if (line.StartsWith(TextFileStack.ShowDomain(69927)))
				{
					startxrefFound = true;
					break;
				}
			}
			if (!startxrefFound)
			{
				throw new Exception(TextFileStack.ShowDomain(69956));
			}
			return sp;
		}
	}
}
