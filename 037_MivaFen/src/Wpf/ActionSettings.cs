/*
 * Normalizes a string in three passes over one StringBuilder. Each character is first decomposed:
 * precomposed Hangul syllables by arithmetic, other characters through a sorted table that yields
 * a replacement string. Runs of characters with a nonzero combining class are then put in
 * ascending class order. Finally each character is tried for composition with the last class-0
 * character before it, using Hangul arithmetic and then the PluginContext pair tables. HideCommand
 * is the only entry point; the other static members are the helpers it calls.
 */
using System.Text;

namespace MivaFen.Wpf
{
	internal class ActionSettings
	{
		// Hangul syllables (AC00-D7A3)
		private const int scriptSolver = 0xAC00;
		private const int menuDisk = 0x1100;
		private const int syncObjectMessages = 0x1161;
		private const int cleanRunner = 0x11A7;
		private const int leadCount = 19;
		private const int vowelCount = 21;
		private const int trailCount = 28;

		public ActionSettings()
		{
		}

		private static readonly int vowelTrailCount = 588;
		/// <summary>
		/// 19 * 588 = 11172, the number of precomposed syllables from U+AC00; 588 is 21 vowels
		/// times 28 trailing positions, counting "no trailing consonant".
		/// </summary>
		private static readonly int syllableCount = leadCount * vowelTrailCount;

		internal static string HideCommand(string schemaMessage)
		{
			StringBuilder clientServer = new StringBuilder();

			for (int i = 0; i < schemaMessage.Length; i++)
			{
				char c = schemaMessage[i];

				// The test reaches U+D7AF, past the last syllable; SolverProject returns those
				// code points unchanged.
				if (c >= scriptSolver && c <= 0xD7AF)
				{
					clientServer.Append(SolverProject(c));

					continue;
				}

				int nextScript = NewNext(c);

				if (nextScript == -1)
				{
					clientServer.Append(c);
				}
				else
				{
					clientServer.Append(DeviceManager.generator[nextScript]);
				}
			}

			// Bubble sort
			SortTransformation(clientServer);

			// Canonical composition
			int distributionSender = 0;
			// Index of the most recent class-0 character, the only position a later character can
			// merge into; it starts at 0 even if the string does not begin with one.
			int lastInstallation = 0;

			for (int i = 0; i < clientServer.Length; i++)
			{
				int currentDistributor = DevelopmentCurrent(clientServer[i]);

				if (i > 0)
				{
					// A character is tried against that starter when the one before it has class 0
					// or a class different from its own; an equal class blocks the merge.
					if (distributionSender == 0 || distributionSender != currentDistributor)
					{
						char introductionWizard = clientServer[lastInstallation];
						char securityCleanup = clientServer[i];

						int resolvedSymbol = ResolvedHandle(introductionWizard, securityCleanup);

						if (resolvedSymbol != -1)
						{
							clientServer[lastInstallation] = (char)resolvedSymbol;

							// Removing the merged character and stepping i back lets the loop
							// increment land on the character that followed it. Example: a starter
							// at 0 merges with the character at 1, i returns to 1 after the
							// increment, and the former index-2 character is tried next.
							clientServer.Remove(i, 1);

							i--;

							if (i == lastInstallation)
							{
								distributionSender = 0;
							}
							else
							{
								distributionSender = DevelopmentCurrent(clientServer[i - 1]);
							}

							continue;
						}
					}
				}

				if (currentDistributor == 0)
				{
					lastInstallation = i;
				}

				distributionSender = currentDistributor;
			}

			return clientServer.ToString();
		}

		/// <summary>
		/// Binary search over DeploymentTree.generator read as (key, value) pairs, keys ascending
		/// at even positions; index and skipPrevious bound the pair range. Returns -1 once the
		/// range narrows to one pair that does not match.
		/// </summary>
		private static int NewNext(char schemaMessage)
		{
			int index = 0;
			int skipPrevious = DeploymentTree.generator.Length / 2;

			while (true)
			{
				int midpoint = (index + skipPrevious) / 2;

				int character = DeploymentTree.generator[midpoint * 2];

				if (schemaMessage == character)
				{
					return DeploymentTree.generator[(midpoint * 2) + 1];
				}

				if (midpoint == index)
				{
					return -1;
				}
				else if (schemaMessage > character)
				{
					index = midpoint;
				}
				else
				{
					skipPrevious = midpoint;
				}
			}
		}

		/// <summary>
		/// Combining class lookup: the high byte picks a page through IconTable.currentManager,
		/// where -1 gives class 0 for the whole block, and the low byte picks the cell.
		/// </summary>
		private static int DevelopmentCurrent(char schemaMessage)
		{
			int block = schemaMessage >> 8;
			int cell = schemaMessage & 0xFF;
			int segment = IconTable.currentManager[block];

			if (segment > -1)
			{
				return IconTable.generator[segment, cell];
			}

			return 0;
		}

		/// <summary>
		/// Passes repeat until one makes no swap. A nonzero-class character that follows a higher
		/// class is bubbled left until it meets a class no greater than its own, so class-0
		/// characters are never passed.
		/// </summary>
		private static void SortTransformation(StringBuilder schemaMessage)
		{
			bool disableUpdate = false;

			while (!disableUpdate)
			{
				disableUpdate = true;

				int currentPriority = 0;

				if (schemaMessage.Length > 0)
				{
					currentPriority = DevelopmentCurrent(schemaMessage[0]);
				}

				for (int i = 0; i < schemaMessage.Length - 1; i++)
				{
					int nextPriority = DevelopmentCurrent(schemaMessage[i + 1]);

					if (nextPriority != 0 && currentPriority > nextPriority)
					{
						for (int j = i + 1; j > 0; j--)
						{
							if (DevelopmentCurrent(schemaMessage[j - 1]) <= nextPriority)
							{
								break;
							}

							char temp = schemaMessage[j];

							schemaMessage[j] = schemaMessage[j - 1];

							schemaMessage[j - 1] = temp;

							disableUpdate = false;
						}

						// Position i+1 now holds the character that was at i, so the running class
						// keeps that character's value.
						nextPriority = currentPriority;
					}

					currentPriority = nextPriority;
				}
			}
		}

		private static int ResolvedProject(char schemaMessage)
		{
			int block = schemaMessage >> 8;

			if (block >= PluginContext.rootGenerator.Length)
			{
				return -1;
			}

			int segment = PluginContext.rootGenerator[block];

			if (segment == -1)
			{
				return -1;
			}

			int cell = schemaMessage & 0xFF;

			return PluginContext.nodeInstance[segment, cell];
		}

		// Returns -1, if merge failed
		private static int ResolvedHandle(char securityCleanup, char schemaMessage)
		{
			int syncObject = OpenStream(securityCleanup, schemaMessage);

			if (syncObject != -1)
			{
				return syncObject;
			}

			int syncObjectPath = ResolvedProject(securityCleanup);

			// An index in [childName, keywordsHandle) marks a first character with one possible
			// partner, stored with the result in a row of currentManager; parentAddress does the
			// same for second characters.
			if (syncObjectPath >= PluginContext.childName && syncObjectPath < PluginContext.keywordsHandle)
			{
				if (schemaMessage == PluginContext.currentManager[syncObjectPath - PluginContext.childName, 0])
				{
					return PluginContext.currentManager[syncObjectPath - PluginContext.childName, 1];
				}
				else
				{
					return -1;
				}
			}

			int serverMenuSocket = ResolvedProject(schemaMessage);

			if (serverMenuSocket >= PluginContext.keywordsHandle)
			{
				if (securityCleanup == PluginContext.parentAddress[serverMenuSocket - PluginContext.keywordsHandle, 0])
				{
					return PluginContext.parentAddress[serverMenuSocket - PluginContext.keywordsHandle, 1];
				}

				return -1;
			}

			// Otherwise the first index picks a row of the jagged generator table and the second,
			// offset by syncObjectLength, a column; a short row or a 0 cell means no composition.
			if (syncObjectPath >= 0 && syncObjectPath < PluginContext.syncObjectLength && serverMenuSocket >= PluginContext.syncObjectLength && serverMenuSocket < PluginContext.childName)
			{
				char[] syncObjectError = PluginContext.generator[syncObjectPath];

				if (serverMenuSocket - PluginContext.syncObjectLength >= syncObjectError.Length)
				{
					return -1;
				}

				char scriptFolder = syncObjectError[serverMenuSocket - PluginContext.syncObjectLength];

				if (scriptFolder == 0)
				{
					return -1;
				}
				else
				{
					return scriptFolder;
				}
			}

			return -1;
		}

		/// <summary>
		/// Example: U+AC01 has offset 1, giving lead 0x1100 + 1/588 = 0x1100, vowel 0x1161 + (1 %
		/// 588)/28 = 0x1161 and trail 0x11A7 + 1 % 28 = 0x11A8, which is appended because it is not
		/// 0x11A7.
		/// </summary>
		private static string SolverProject(char schemaMessage)
		{
			int chad = schemaMessage - scriptSolver;

			// Not a Hangul syllable.
			if (chad < 0 || chad >= syllableCount)
			{
				return schemaMessage.ToString();
			}

			StringBuilder echoCert = new StringBuilder();

			int lead = 0x1100 + chad / 588;
			int vowel = 0x1161 + (chad % 588) / 28;
			int trail = 0x11A7 + chad % 28;

			echoCert.Append((char)lead);
			echoCert.Append((char)vowel);

			if (trail != 0x11A7)
			{
				echoCert.Append((char)trail);
			}

			return echoCert.ToString();
		}

		/// <summary>
		/// Example: 0x1100 with 0x1161 gives 0xAC00 + (0*21 + 0)*28 = 0xAC00; that LV syllable,
		/// whose offset is a multiple of 28, with 0x11A8 then gives 0xAC01.
		/// </summary>
		private static int OpenStream(char schemaMessage, char scriptFolder)
		{
			int lead = schemaMessage - 0x1100;
			if (0 <= lead && lead < 19)
			{
				int vowel = scriptFolder - 0x1161;
				if (0 <= vowel && vowel < 21)
				{
					return 0xAC00 + (lead * 21 + vowel) * 28;
				}
			}

			int lAndV = schemaMessage - 0xAC00;
			if (0 <= lAndV && lAndV < 11172 && lAndV % 28 == 0)
			{
				int trail = scriptFolder - 0x11A7;

				if (0 <= trail && trail <= 28)
				{
					return schemaMessage + trail;
				}
			}

			return -1;
		}
	}
}
