/*
 * Parses a table whose header holds an offset and a count, followed by an array of that many
 * offsets filled from the stream, all relative to the table's start position. The first offset,
 * when non-zero, leads to one EditorEventArgs, and each array offset leads to one
 * BitmapDictionary, parsed in order. The stream is left wherever the last parse ends.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class ProjectStack: OtfTable
	{
		private EditorEventArgs logDisposed;
		private BitmapDictionary[] outputPosition;

		internal ProjectStack()
		{

		}

		internal EditorEventArgs IncreaseEditor
		{
			get { return logDisposed; }
			set { logDisposed = value; }
		}

		internal BitmapDictionary[] CloneClient
		{
			get { return outputPosition; }
			set { outputPosition = value; }
		}

		internal static ProjectStack CleanQueue(Stream currentWindow)
		{
			long isPerformed = currentWindow.Position;

			ProjectStack nsName = new ProjectStack();

			ushort currentOptions = SelectSolution(currentWindow, ref nsName.isValid);
			ushort emptyValue = SelectSolution(currentWindow, ref nsName.isValid);
			ushort[] valueCon = new ushort[emptyValue];
			UnregisterAddin(currentWindow, valueCon, ref nsName.isValid);

			if (currentOptions > 0)
			{
				long isAvailable = currentWindow.Seek(isPerformed + currentOptions, SeekOrigin.Begin);
				nsName.logDisposed = EditorEventArgs.CleanQueue(currentWindow);
			}

			// A count of 0 gives an empty array and no seeks; each offset is added to isPerformed,
			// not to the current position.
			nsName.outputPosition = new BitmapDictionary[emptyValue];

			for (int CleanLink = 0; CleanLink < emptyValue; CleanLink++)
			{
				long outputSource = currentWindow.Seek(isPerformed + valueCon[CleanLink], SeekOrigin.Begin);
				nsName.outputPosition[CleanLink] = BitmapDictionary.CleanQueue(currentWindow);
			}

			return nsName;
		}
	}
}
