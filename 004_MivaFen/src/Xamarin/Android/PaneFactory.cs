/*
 * Prepares and checks a string against character tables in WindowContext: it rejects characters
 * from one table, deletes those of another, turns a third into spaces, passes the result through
 * DeploymentLayout.PrintImage and then rejects it if any of several further tables match. Last, if
 * any character falls in valuesHeader, none may fall in windowList, and the first and last
 * characters must both be in valuesHeader. Each failed check throws ArgumentException; the private
 * helpers match entries given either as single characters or as ranges.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.Android
{
	internal class PaneFactory
	{
		public PaneFactory() { }

		/// <summary>
		/// Null throws ArgumentNullException. The first check and both edits apply to the input,
		/// the later checks to the output of DeploymentLayout.PrintImage.
		/// </summary>
		internal static string ConnectForm(string value)
		{
			if (value == null)
				throw new ArgumentNullException(TextFileStack.ShowDomain(504409));

			StringBuilder prepared = new StringBuilder(value);

			if (ContainsAny(prepared, WindowContext.versionCache))
				throw new ArgumentException(TextFileStack.ShowDomain(504420));

			RemoveAll(prepared, WindowContext.currentHandler);

			for (int index = 0; index < prepared.Length; ++index)
			{
				if (Array.IndexOf(WindowContext.lineDisposed, prepared[index]) != -1)
					prepared[index] = ' ';
			}

			prepared = new StringBuilder(DeploymentLayout.PrintImage(prepared.ToString()));

			if (ContainsAny(prepared, WindowContext.lineDisposed) || (ContainsAny(prepared, WindowContext.containerPosition) || (ContainsAny(prepared, WindowContext.messageHandle) || (ContainsAny(prepared, WindowContext.rootCancel) || ContainsAny(prepared, WindowContext.rootReason) || (ContainsAny(prepared, WindowContext.currentCategory) || (ContainsAny(prepared, WindowContext.previousTimer) || ContainsAny(prepared, WindowContext.idPosition) || ContainsAny(prepared, WindowContext.windowPosition)))))))
				throw new ArgumentException(TextFileStack.ShowDomain(504501));

			bool hasRightToLeft = ContainsAny(prepared, WindowContext.valuesHeader);
			bool hasLeftToRight = ContainsAny(prepared, WindowContext.windowList);

			if (hasRightToLeft && hasLeftToRight)
				throw new ArgumentException(TextFileStack.ShowDomain(504582));

			// prepared is non-empty here, because hasRightToLeft is true only when some character
			// matched.
			if (hasRightToLeft && (!IsInAny(prepared[0], WindowContext.valuesHeader) || !IsInAny(prepared[prepared.Length - 1], WindowContext.valuesHeader)))
				throw new ArgumentException(TextFileStack.ShowDomain(504582));

			return prepared.ToString();
		}

		private static bool ContainsAny(StringBuilder text, char[] characters)
		{
			for (int charIndex = 0; charIndex < characters.Length; ++charIndex)
			{
				char character = characters[charIndex];

				for (int textIndex = 0; textIndex < text.Length; ++textIndex)
				{
					if (character == text[textIndex])
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Each entry is either one char matched exactly or a two-char inclusive range first..last,
		/// and entries of other lengths are ignored; e.g. {'a','f'} matches 'c'.
		/// </summary>
		private static bool ContainsAny(StringBuilder text, char[][] ranges)
		{
			for (int rangeIndex = 0; rangeIndex < ranges.Length; ++rangeIndex)
			{
				char[] range = ranges[rangeIndex];

				if (1 == range.Length)
				{
					char single = range[0];

					for (int textIndex = 0; textIndex < text.Length; ++textIndex)
					{
						if (single == text[textIndex])
							return true;
					}
				}
				else if (2 == range.Length)
				{
					char first = range[0];
					char last = range[1];

					for (int textIndex = 0; textIndex < text.Length; ++textIndex)
					{
						if (first <= text[textIndex] && last >= text[textIndex])
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Same entry rules as ContainsAny, applied to one character.
		/// </summary>
		private static bool IsInAny(char character, char[][] ranges)
		{
			for (int index = 0; index < ranges.Length; ++index)
			{
				char[] range = ranges[index];

				if (1 == range.Length)
				{
					if (character == range[0])
						return true;
				}
				else if (2 == range.Length)
				{
					char first = range[0];
					char last = range[1];
					if (first <= character && last >= character)
						return true;
				}
			}

			return false;
		}

		private static void RemoveAll(StringBuilder text, char[] characters)
		{
			for (int charIndex = 0; charIndex < characters.Length; ++charIndex)
			{
				char character = characters[charIndex];
				int textIndex = 0;

				// textIndex advances only when nothing is removed, so adjacent matches are all
				// deleted.
				while (textIndex < text.Length)
				{
					if (character == text[textIndex])
						text.Remove(textIndex, 1);
					else
						++textIndex;
				}
			}
		}

		private static void RemoveAll(StringBuilder text, char[][] ranges)
		{
			for (int rangeIndex = 0; rangeIndex < ranges.Length; ++rangeIndex)
			{
				char[] range = ranges[rangeIndex];

				if (1 == range.Length)
				{
					char single = range[0];
					int textIndex = 0;

					while (textIndex < text.Length)
					{
						if (single == text[textIndex])
							text.Remove(textIndex, 1);
						else
							++textIndex;
					}
				}
				else if (2 == range.Length)
				{
					char first = range[0];
					char last = range[1];
					int textIndex = 0;

					while (textIndex < text.Length)
					{
						if (first <= text[textIndex] && last >= text[textIndex])
							text.Remove(textIndex, 1);
						else
							++textIndex;
					}
				}
			}
		}
	}
}
