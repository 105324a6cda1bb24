/*
 * Measures and describes a string using two shared per-character tables. PublishAssistant sums
 * each character's integer and scales the total. PrintRegistry emits formatted text listing each
 * character's string and integer.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MivaFen.Mono
{
	internal class IconSite
	{
		internal const double activeUserData = 0.000488;

		/// <summary>
		/// Both static tables must hold every character passed in; a missing key makes the
		/// dictionary indexer throw KeyNotFoundException.
		/// </summary>
		protected static Dictionary<char, int> generatorHandle;

		protected static Dictionary<char, string> filterList;

		internal virtual double EditFile
		{
			get
			{
				return 0.0;
			}
		}

		public IconSite()
		{
		}

		internal string PrintRegistry(string activeUserData, double generatorHandle, string filterList)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, EmulatorEventArgs.EditComponent(89755), new object[]
			{
				IconSite.activeUserData
			});
			stringBuilder.AppendFormat(CultureInfo.InvariantCulture, EmulatorEventArgs.EditComponent(89830), new object[]
			{
				generatorHandle
			});
			int i = 0;
			while (i < activeUserData.Length)
			{
				stringBuilder.Append(IconSite.filterList[activeUserData[i]] + EmulatorEventArgs.EditComponent(25093));
				stringBuilder.Append(filterList + EmulatorEventArgs.EditComponent(25093));
				stringBuilder.AppendFormat(CultureInfo.InvariantCulture, EmulatorEventArgs.EditComponent(89869), new object[]
				{
					IconSite.generatorHandle[activeUserData[i]]
				});
				i++;
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Example: two characters mapped to 500 and 600 with generatorHandle 10 give 1100 × 10 ×
		/// 0.000488 = 5.368. An empty string gives 0.
		/// </summary>
		internal double PublishAssistant(string activeUserData, double generatorHandle)
		{
			double num = 0.0;
			for (int i = 0; i < activeUserData.Length; i++)
			{
				num += IconSite.generatorHandle[activeUserData[i]];
			}
			return num * generatorHandle * IconSite.activeUserData;
		}
	}
}
