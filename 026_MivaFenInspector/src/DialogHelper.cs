/*
 * Turns a string of characters into text and a number through two static per-character tables.
 * QuoteComponent writes a header line and a width line, then, for each visited character, its
 * mapped string, the caller's activeMessage and its mapped integer. ChangeDomain adds up those
 * same integers and scales the sum. Both methods only read the tables.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MivaFen.Inspector
{
	class DialogHelper
	{
		/// <summary>
		/// Derived classes can override this; here it returns a fixed looked-up value.
		/// </summary>
		internal virtual double LoadReference
		{
			get { return PaneManagerContextEditor.AttachDrive(1621850); }
		}

		internal string QuoteComponent(string lineAvailable, double managerInitialized, string activeMessage)
		{
			// Invariant culture keeps managerInitialized and the integers formatted the same under
			// any locale.
			StringBuilder buffer = new StringBuilder();
			object[] headerArgs = new object[PaneManagerContextEditor.SaveLine(1621858)];
			headerArgs[PaneManagerContextEditor.SaveLine(1621862)] = PaneManagerContextEditor.AttachDrive(1621866);
			buffer.AppendFormat(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(142132), headerArgs);
			object[] widthArgs = new object[PaneManagerContextEditor.SaveLine(1621874)];
			widthArgs[PaneManagerContextEditor.SaveLine(1621878)] = managerInitialized;
			buffer.AppendFormat(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(142207), widthArgs);
			// Every visited character must be a key in both tables, or the dictionary indexer
			// throws KeyNotFoundException.
			for (int issue = PaneManagerContextEditor.SaveLine(1621882); issue < lineAvailable.Length; issue += PaneManagerContextEditor.SaveLine(1621894))
			{
				buffer.Append(variableAvailable[lineAvailable[issue]] + IconConverterContextEditor.NavigateXmlFile(31324));
				buffer.Append(activeMessage + IconConverterContextEditor.NavigateXmlFile(31324));
				object[] weightArgs = new object[PaneManagerContextEditor.SaveLine(1621886)];
				weightArgs[PaneManagerContextEditor.SaveLine(1621890)] = lastSyncObject[lineAvailable[issue]];
				buffer.AppendFormat(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(142246), weightArgs);
			}
			return buffer.ToString();
		}

		internal double ChangeDomain(string lineAvailable, double managerInitialized)
		{
			double x = PaneManagerContextEditor.AttachDrive(1621898);
			for (int issue = PaneManagerContextEditor.SaveLine(1621906); issue < lineAvailable.Length; issue += PaneManagerContextEditor.SaveLine(1621910))
			{
				x += lastSyncObject[lineAvailable[issue]];
			}
			// The sum starts from a looked-up base, then is multiplied by managerInitialized and a
			// fixed factor.
			return x * managerInitialized * PaneManagerContextEditor.AttachDrive(1621914);
		}

		/// <summary>
		/// These tables are static, so all instances share the same mappings.
		/// </summary>
		protected static Dictionary<char, int> lastSyncObject;
		protected static Dictionary<char, string> variableAvailable;

		internal const double managerHandle = 0.000488;
	}
}
