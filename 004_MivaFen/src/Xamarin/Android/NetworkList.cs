/*
 * Measures and writes out text using per-character tables shared by all instances. managerLength
 * gives each character's width and currentMessage gives its output string. Both must hold every
 * character passed in, because a missing key throws.
 */
using System.Text;
using System.Globalization;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal class NetworkList
	{
		#region NetworkList

		internal const double currentWindow = 0.000488;

		protected static Dictionary<char, int> managerLength;

		protected static Dictionary<char, string> currentMessage;

		public NetworkList()
		{
		}

		#endregion

		#region Stub

		internal string DisposeMenuItem(string text, double fontSize, string suffix)
		{
			StringBuilder stringBuilder = new StringBuilder();

			// Two formatted header entries carry the scale constant and the font size. Each
			// character then adds its string, the suffix and its width.
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ReferenceFactory.SelectSymbol(89840), NetworkList.currentWindow);
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ReferenceFactory.SelectSymbol(89915), fontSize);

			for (int i = 0; i < text.Length; i++)
			{
				stringBuilder.Append(NetworkList.currentMessage[text[i]] + ReferenceFactory.SelectSymbol(24582));
				stringBuilder.Append(suffix + ReferenceFactory.SelectSymbol(24582));

				stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ReferenceFactory.SelectSymbol(89954), NetworkList.managerLength[text[i]]);
			}

			return stringBuilder.ToString();
		}

		internal double CleanDrive(string text, double fontSize)
		{
			double sum = 0;

			for (int i = 0; i < text.Length; i++)
			{
				sum += NetworkList.managerLength[text[i]];
			}

			// The width sum is scaled by font size and the constant. For example, widths 500 and
			// 600 at size 10 give 1100 × 10 × 0.000488 = 5.368.
			return sum * fontSize * NetworkList.currentWindow;
		}

		/// <summary>
		/// Defaults to 0 for types that do not override it.
		/// </summary>
		internal virtual double AttachAssistant
		{
			get
			{
				return 0;
			}
		}

		#endregion
	}
}
