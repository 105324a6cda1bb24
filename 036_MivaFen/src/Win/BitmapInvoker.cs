/*
 * Parses a text metrics stream line by line in three sections that must appear in order. First
 * come header key/value lines up to an end marker, then one line per character up to a second
 * marker, then any lines up to a final marker. A wrong first line or a missing marker throws. The
 * result is a DirectoryHelper whose CleanDialog maps character codes to widths and whose scalar
 * fields feed PdfType1Font.ReadMetrics.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;

namespace MivaFen.Win
{
	internal class BitmapInvoker
	{
		public BitmapInvoker()
		{
		}

		internal static DirectoryHelper InsertMethod(Stream lastFont)
		{
			// The reader is never disposed, so the caller's stream is left open.
			StreamReader reader = new StreamReader(lastFont, Encoding.UTF8);
            
			string line = reader.ReadLine();
			if (null == line) { throw new Exception(ActivatorEditor.ConnectActivity(74411)); }
			if (false == line.StartsWith(ActivatorEditor.ConnectActivity(74460))) { throw new Exception(ActivatorEditor.ConnectActivity(74493)); }
			DirectoryHelper propertyDictionary = new DirectoryHelper();
			bool endOfProperties = false;
			do
			{
				line = reader.ReadLine();
				if (null == line) { break; }
				// Header lines split on spaces, and lines holding only a key are skipped. Each
				// recognised key takes the token after it. Numbers use the invariant culture, so a
				// decimal point parses under any locale. The four-number key needs four tokens
				// after it.
				String[] pieces = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (pieces.Length > 1)
				{
					String key = pieces[0];
					if (key == ActivatorEditor.ConnectActivity(74708)) { propertyDictionary.RegisterGroup = pieces[1]; }
					else if (key == ActivatorEditor.ConnectActivity(74657)) { propertyDictionary.FindSolution = pieces[1]; }
					else if (key == ActivatorEditor.ConnectActivity(74674)) { propertyDictionary.RemoveAssistant = pieces[1]; }
					else if (key == ActivatorEditor.ConnectActivity(73538)) { propertyDictionary.ListComponent = new double[] { double.Parse(pieces[1], CultureInfo.InvariantCulture), double.Parse(pieces[2], CultureInfo.InvariantCulture), double.Parse(pieces[3], CultureInfo.InvariantCulture), double.Parse(pieces[4], CultureInfo.InvariantCulture) }; }
					else if (key == ActivatorEditor.ConnectActivity(74729)) { propertyDictionary.PrintToolbar = pieces[1]; }
					else if (key == ActivatorEditor.ConnectActivity(74742)) { propertyDictionary.EnableTemplate = pieces[1]; }
					else if (key == ActivatorEditor.ConnectActivity(74771)) { propertyDictionary.SortControl = pieces[1]; }
					else if (key == ActivatorEditor.ConnectActivity(74821)) { propertyDictionary.DisconnectPartition = double.Parse(pieces[1], CultureInfo.InvariantCulture); }
					else if (key == ActivatorEditor.ConnectActivity(74859)) { propertyDictionary.LoadOptions = double.Parse(pieces[1], CultureInfo.InvariantCulture); }
					else if (key == ActivatorEditor.ConnectActivity(74691)) { propertyDictionary.GenerateSelection = double.Parse(pieces[1], CultureInfo.InvariantCulture); }
					else if (key == ActivatorEditor.ConnectActivity(74840)) { propertyDictionary.SearchMenu = double.Parse(pieces[1], CultureInfo.InvariantCulture); }
					else if (key == ActivatorEditor.ConnectActivity(74874)) { propertyDictionary.DeployEmulator = double.Parse(pieces[1], CultureInfo.InvariantCulture); }
					else if (key == ActivatorEditor.ConnectActivity(74885)) { propertyDictionary.DeleteOptions = double.Parse(pieces[1], CultureInfo.InvariantCulture); }
					else if (key == ActivatorEditor.ConnectActivity(74896)) { propertyDictionary.AttachSolution = double.Parse(pieces[1], CultureInfo.InvariantCulture); }
					else if (key == ActivatorEditor.ConnectActivity(74931)) { propertyDictionary.ReplaceStream = double.Parse(pieces[1], CultureInfo.InvariantCulture); }
					else if (key == ActivatorEditor.ConnectActivity(74968)) { propertyDictionary.SortSolution = double.Parse(pieces[1], CultureInfo.InvariantCulture); }
					else if (key == ActivatorEditor.ConnectActivity(74796)) { propertyDictionary.AttachStream = pieces[1] == ActivatorEditor.ConnectActivity(75024); }
					else if (key == ActivatorEditor.ConnectActivity(74991)) { endOfProperties = true; }
				}
			} while (false == endOfProperties);
			// Reaching the end of the stream before the end-of-properties marker leaves the flag
			// false and throws here.
			if (false == endOfProperties) { throw new Exception(ActivatorEditor.ConnectActivity(75033)); }
			bool endOfCharMetrics = false;
			double nonTextCharWidth = 0;
			double maxCharWidth = 0;
			int minCharCode = 999;
			int maxCharCode = 0;
			do
			{
				line = reader.ReadLine();
				if (null == line) { break; }
				if (line.StartsWith(ActivatorEditor.ConnectActivity(75142)))
				{
					endOfCharMetrics = true;
					break;
				}
				// Character lines split on spaces and semicolons. The token after one marker sets
				// the code, and the token after another stores the width in CleanDialog and ends
				// the scan of that line. A line with code 65 and width 722 gives CleanDialog[65] =
				// 722.
				String[] pieces = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
				Int32 charCode = 0;
				for (int i = 0; i < pieces.Length; i++)
				{
					bool done = false;
					if (pieces[i] == ActivatorEditor.ConnectActivity(33264)) { charCode = Int32.Parse(pieces[i + 1]); }
					else if (pieces[i] == ActivatorEditor.ConnectActivity(75171)) { propertyDictionary.CleanDialog[charCode] = double.Parse(pieces[i + 1], CultureInfo.InvariantCulture); done = true; }
					if (done) { break; }
				}

				if (charCode != -1)
				{
					// Code 32's width becomes AllocateAssistant, the default that ReadMetrics
					// gives to unlisted codes. The smallest and largest codes and the widest width
					// are kept as well.
					if (charCode == 32) { nonTextCharWidth = propertyDictionary.CleanDialog[charCode]; }
					if (charCode < minCharCode) { minCharCode = charCode; }
					if (charCode > maxCharCode) { maxCharCode = charCode; }
					if (propertyDictionary.CleanDialog[charCode] > maxCharWidth) { maxCharWidth = propertyDictionary.CleanDialog[charCode]; }
				}
				charCode = -1;
			} while (true);

			propertyDictionary.AllocateAssistant = nonTextCharWidth;
			propertyDictionary.OrderTemplate = minCharCode;
			propertyDictionary.FreeFile = maxCharCode;
			propertyDictionary.ToggleAssistant = maxCharWidth;
			if (false == endOfCharMetrics) { throw new Exception(ActivatorEditor.ConnectActivity(75176)); }

			bool endOfFile = false;
			do
			{
				line = reader.ReadLine();
				if (null == line) { break; }
				// Only the presence of the final marker is checked; the lines before it are
				// ignored.
				if (line.StartsWith(ActivatorEditor.ConnectActivity(75281))) { endOfFile = true; break; }
			} while (true);
			if (false == endOfFile) { throw new Exception(ActivatorEditor.ConnectActivity(75310)); }


			return propertyDictionary;
		}

	}
};
