/*
 * Validates and normalizes a string against character sets held by OptionsEditor: FreeDialog is
 * the entry point, and the private overloads test for or strip characters. Sets given as char[][]
 * mix single characters (length-1 entries) with inclusive ranges (length-2 entries). The input
 * passes through checks in a fixed order: reject, strip, blank to spaces, RemoveStream, then
 * reject again. Every rejection throws rather than returning a flag.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.Android
{
	internal class ImageQueue
	{
		public ImageQueue()
		{
		}

		/// <summary>
		/// Returns the cleaned text or throws. A null input gives ArgumentNullException. Any
		/// forbidden character, either before or after cleaning, gives ArgumentException.
		/// </summary>
		internal static string FreeDialog(string versionCache)
		{
			if(versionCache == null)
			{
				throw new ArgumentNullException(FunctionResolver.OpenNode(504409));
			}

			StringBuilder textData = new StringBuilder(versionCache);

			if(OpenNode(textData, OptionsEditor.versionCache))
			{
				throw new ArgumentException(FunctionResolver.OpenNode(504420));
			}

			// Stripping comes before the space replacement, so removed characters never become
			// spaces.
			NavigateMenuItem(textData, OptionsEditor.rootContainer);

			for(int charIndex = 0; charIndex < textData.Length; charIndex++)
			{
				if(Array.IndexOf(OptionsEditor.reasonHeader, textData[charIndex]) != -1)
				{
					textData[charIndex] = ' ';
				}
			}

			// RemoveStream works on the already blanked text, and the checks below apply to what
			// it returns.
			textData = new StringBuilder(AssistantTree.RemoveStream(textData.ToString()));

			if(OpenNode(textData, OptionsEditor.reasonHeader) ||
				OpenNode(textData, OptionsEditor.pathEnabled) ||
				OpenNode(textData, OptionsEditor.lastName) ||
				OpenNode(textData, OptionsEditor.parentValues) ||
				OpenNode(textData, OptionsEditor.nextOptions) ||
				OpenNode(textData, OptionsEditor.nextManager) ||
				OpenNode(textData, OptionsEditor.messageCount) ||
				OpenNode(textData, OptionsEditor.lastGenerator) ||
				OpenNode(textData, OptionsEditor.address))
			{
				throw new ArgumentException(FunctionResolver.OpenNode(504501));
			}

			// Characters from the nodeID set and the colorAvailable set may not appear together.
			bool hasMinusCharacters = OpenNode(textData, OptionsEditor.nodeID);
			bool hasPlusCharacters = OpenNode(textData, OptionsEditor.colorAvailable);

			if(hasMinusCharacters && hasPlusCharacters)
			{
				throw new ArgumentException(FunctionResolver.OpenNode(504582));
			}

			// When nodeID characters are present, both the first and the last character must
			// belong to that set. The text is non-empty here, because a match needs at least one
			// character.
			if(hasMinusCharacters)
			{
				if(!OpenNode(textData[0], OptionsEditor.nodeID) ||
					!OpenNode(textData[textData.Length - 1], OptionsEditor.nodeID))
				{
					throw new ArgumentException(FunctionResolver.OpenNode(504582));
				}
			}

			return textData.ToString();
		}

		/// <summary>
		/// Returns true as soon as any character of the builder equals any character of the set.
		/// </summary>
		private static bool OpenNode(StringBuilder versionCache, char[] rootContainer)
		{
			for(int itemIndex = 0; itemIndex < rootContainer.Length; itemIndex++)
			{
				char item = rootContainer[itemIndex];

				for(int charIndex = 0; charIndex < versionCache.Length; charIndex++)
				{
					if(item == versionCache[charIndex])
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Entries of length 1 match one exact character. Entries of length 2 match an inclusive
		/// range, so {'a','z'} matches 'm'. Entries of any other length are ignored.
		/// </summary>
		private static bool OpenNode(StringBuilder versionCache, char[][] rootContainer)
		{
			for(int itemIndex = 0; itemIndex < rootContainer.Length; itemIndex++)
			{
				char[] item = rootContainer[itemIndex];

				if(1 == item.Length)
				{
					char c = item[0];

					for(int charIndex = 0; charIndex < versionCache.Length; charIndex++)
					{
						if(c == versionCache[charIndex])
						{
							return true;
						}
					}
				}
				else if(2 == item.Length)
				{
					char c1 = item[0];
					char c2 = item[1];

					for(int charIndex = 0; charIndex < versionCache.Length; charIndex++)
					{
						if(c1 <= versionCache[charIndex] && c2 >= versionCache[charIndex])
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Applies the same single-character and range rules to one character.
		/// </summary>
		private static bool OpenNode(char versionCache, char[][] rootContainer)
		{
			for(int itemIndex = 0; itemIndex < rootContainer.Length; itemIndex++)
			{
				char[] item = rootContainer[itemIndex];

				if(1 == item.Length)
				{
					if(versionCache == item[0])
					{
						return true;
					}
				}
				else if(2 == item.Length)
				{
					char c1 = item[0];
					char c2 = item[1];
	
					if(c1 <= versionCache && c2 >= versionCache)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Removes every occurrence of each set character. The index is not advanced after a
		/// removal, so neighbouring duplicates are also caught: removing 'a' from "aab" leaves "b".
		/// </summary>
		private static void NavigateMenuItem(StringBuilder versionCache, char[] rootContainer)
		{
			for(int itemIndex = 0; itemIndex < rootContainer.Length; itemIndex++)
			{
				char item = rootContainer[itemIndex];

				for(int charIndex = 0; charIndex < versionCache.Length;)
				{
					if(item == versionCache[charIndex])
					{
						versionCache.Remove(charIndex, 1);
					}
					else
					{
						charIndex++;
					}
				}
			}
		}

		/// <summary>
		/// Removes characters that match a single entry or fall inside a range, using the same
		/// stay-in-place indexing.
		/// </summary>
		private static void NavigateMenuItem(StringBuilder versionCache, char[][] rootContainer)
		{
			for(int itemIndex = 0; itemIndex < rootContainer.Length; itemIndex++)
			{
				char[] item = rootContainer[itemIndex];

				if(1 == item.Length)
				{
					char c = item[0];

					for(int charIndex = 0; charIndex < versionCache.Length;)
					{
						if(c == versionCache[charIndex])
						{
							versionCache.Remove(charIndex, 1);
						}
						else
						{
							charIndex++;
						}
					}
				}
				else if(2 == item.Length)
				{
					char c1 = item[0];
					char c2 = item[1];

					for(int charIndex = 0; charIndex < versionCache.Length;)
					{
						if(c1 <= versionCache[charIndex] && c2 >= versionCache[charIndex])
						{
							versionCache.Remove(charIndex, 1);
							continue;
						}

						charIndex++;
					}
				}
			}
		}

		/// <summary>
		/// Removes each occurrence of rootContainer[i] and inserts containerCache[i] at that
		/// position. The two arrays are paired by index. A null entry means the character is only
		/// removed.
		/// </summary>
		private static void OrderMenuItem(StringBuilder versionCache, char[] rootContainer, string[] containerCache)
		{
			for(int itemIndex = 0; itemIndex < rootContainer.Length; itemIndex++)
			{
				char item = rootContainer[itemIndex];

				for(int charIndex = 0; charIndex < versionCache.Length;)
				{
					if(item == versionCache[charIndex])
					{
						versionCache.Remove(charIndex, 1);

						if(containerCache[itemIndex] != null)
						{
							versionCache.Insert(charIndex, containerCache[itemIndex]);
							charIndex += containerCache[itemIndex].Length - 1;
						}
					}
					else
					{
						charIndex++;
					}
				}
			}
		}
	}
}
