/*
 * Turns each character of a string into per-character data from two shared static tables:
 * firstMessage supplies text and colorEnabled supplies a number. ViewActivity builds a formatted
 * string from these, while NavigateTreeNode totals the numbers, scaled by size and versionEnabled.
 * Both methods need the dictionaries to hold every character in the text, or the lookup throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace MivaFen.Xamarin.Mac
{
	internal class DomainSerializer
	{
		internal const double versionEnabled = 0.000488;

		protected static Dictionary<Char, Int32> colorEnabled;
		protected static Dictionary<Char, String> firstMessage;

		internal virtual Double ExitCondition {
			get {
				return 0.0;
			}
		}

		internal String ViewActivity (String text, Double size, String suffix)
		{
			StringBuilder builder = new StringBuilder ();

			builder.AppendFormat (CultureInfo.InvariantCulture, AspectManager.CleanContext (89226), DomainSerializer.versionEnabled);
			builder.AppendFormat (CultureInfo.InvariantCulture, AspectManager.CleanContext (89301), size);

			for (int i = 0; i < text.Length; i++) {
				builder.Append (DomainSerializer.firstMessage [text [i]] + AspectManager.CleanContext (24826));

				builder.Append (suffix + AspectManager.CleanContext (24826));

				builder.AppendFormat (CultureInfo.InvariantCulture, AspectManager.CleanContext (89340), DomainSerializer.colorEnabled [text [i]]);
			}

			return builder.ToString ();
		}

		internal Double NavigateTreeNode (String text, Double size)
		{
			Double total = 0.0;

			for (int i = 0; i < text.Length; i++) {
				total += DomainSerializer.colorEnabled [text [i]];
			}

			// Example: per-character values 500 and 500 with size 12 give 1000 × 12 × 0.000488 =
			// 5.856.
			return (total * size * DomainSerializer.versionEnabled);
		}
	}
}
