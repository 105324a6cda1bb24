using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.NetCore
{
	internal class FontMetricInformationReader
	{
		public FontMetricInformationReader()
		{
		}

		internal static DatabaseLayout Read(Stream afmStream)
		{
			StreamReader reader = new StreamReader(afmStream, UTF8Encoding.UTF8);
			string line = reader.ReadLine();

			if (line == null)
			{
				throw new Exception("The AFM stream is empty.");
			}
			else if (!line.StartsWith("StartFontMetrics"))
			{
				throw new Exception("The AFM Stream is not valid because it does not starts with StartFontMetrics tag.");
			}

			var metrics = new DatabaseLayout();
			bool startCharMetricsOccured = false;

			do
			{
				line = reader.ReadLine();

				if (line == null)
				{
					break;
				}

				string[] tokens = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

				if (tokens.Length > 1)
				{
					string token = tokens[0];

					switch (token)
					{
						case "FontName":
							metrics.EnableForm = tokens[1];
							break;
						case "FullName":
							metrics.BuildCondition = string.Join(" ", tokens, 1, tokens.Length - 1);
							break;
						case "FamilyName":
							metrics.SortMethod = string.Join(" ", tokens, 1, tokens.Length - 1);
							break;
						case "Weight":
							metrics.FindDirectory = tokens[1];
							break;
						case "FontBBox":
							metrics.PublishPackage = new double[4] { double.Parse(tokens[1], CultureInfo.InvariantCulture), double.Parse(tokens[2], CultureInfo.InvariantCulture), double.Parse(tokens[3], CultureInfo.InvariantCulture), double.Parse(tokens[4], CultureInfo.InvariantCulture) };
							break;
						case "EncodingScheme":
							metrics.UncheckToolbar = tokens[1];
							break;
						case "CharacterSet":
							metrics.ListLine = tokens[1];
							break;
						case "CapHeight":
							metrics.IncreaseIcon = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "XHeight":
							metrics.SplitPane = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "Ascender":
							metrics.DisposeStore = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "Descender":
							metrics.SearchSolution = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "StdHW":
							metrics.FormatVector = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "StdVW":
							metrics.FreeOptions = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "UnderlinePosition":
							metrics.UpdateTreeNode = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "UnderlineThickness":
							metrics.CopyOutline = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "ItalicAngle":
							metrics.GenerateStore = double.Parse(tokens[1], CultureInfo.InvariantCulture);
							break;
						case "IsFixedPitch":
							metrics.UnregisterNode = tokens[1] == "true";
							break;
						case "StartCharMetrics":
							startCharMetricsOccured = true;
							break;
					}
				}
			}
			while (!startCharMetricsOccured);

			if (!startCharMetricsOccured)
			{
				throw new Exception("The StartCharMetrics section is missing in AFM stream.");
			}

			bool endCharMetricsOccured = false;
			double spaceWidth = 0;
			double maxWidth = 0;
			int firstChar = 999;
			int lastChar = 0;
			int currentChar = -1;

			while (true)
			{
				line = reader.ReadLine();

				if (line == null)
				{
					break;
				}

				if (line.StartsWith("EndCharMetrics"))
				{
					endCharMetricsOccured = true;
					break;
				}

				string[] tokens = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
				currentChar = -1;

				for (int i = 0; i < tokens.Length; i++)
				{
					bool exitLoop = false;
					string token = tokens[i];

					if (token == "C")
					{
						currentChar = int.Parse(tokens[i + 1]);
					}
					else if (token == "WX")
					{
						double width = double.Parse(tokens[i + 1], CultureInfo.InvariantCulture);
						metrics.OpenResource[currentChar] = width;
						exitLoop = true;
					}

					if (exitLoop)
						break;
				}

				if (currentChar != -1)
				{
					if (currentChar == 32)
					{
						spaceWidth = metrics.OpenResource[currentChar];
					}

					if (currentChar < firstChar)
					{
						firstChar = currentChar;
					}

					if (currentChar > lastChar)
					{
						lastChar = currentChar;
					}

					if (metrics.OpenResource[currentChar] > maxWidth)
					{
						maxWidth = metrics.OpenResource[currentChar];
					}
				}

				currentChar = -1;
			}

			metrics.FindAssembly = spaceWidth;
			metrics.ToggleTemplate = firstChar;
			metrics.ResolveTextFile = lastChar;
			metrics.EnableNetwork = maxWidth;

			if (!endCharMetricsOccured)
			{
				throw new Exception("The EndCharMetrics section is missing in AFM stream.");
			}

			bool endFontMetricsOccured = false;

			do
			{
				line = reader.ReadLine();

				if (line == null)
				{
					break;
				}

				endFontMetricsOccured = line.StartsWith("EndFontMetrics");
			}
			while (!endFontMetricsOccured);

			if (!endFontMetricsOccured)
			{
				throw new Exception("The EndFontMetrics section is missing in AFM stream.");
			}

			return metrics;
		}
	}
}
