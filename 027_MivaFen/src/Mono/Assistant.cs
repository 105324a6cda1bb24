/*
 * Holds seven static lookup tables, built once when the class is initialized; the class has no
 * methods. Each string comes from calling ClientSettings.CloneDirectory with an integer key. Six
 * tables have eight entries each, so one index from 0 to 7 fits every one of them, while
 * syncObjectHandle has thirty-two.
 */
namespace MivaFen.Mono
{
	/// <summary>
	/// Every field is an internal static array, so all code in the assembly shares one copy and a
	/// write to an element is seen by every reader.
	/// </summary>
	internal class Assistant
	{
		/// <summary>
		/// Thirty-two strings, with keys rising at each step from 66497 to 67808.
		/// </summary>
		internal static string[] syncObjectHandle = new string[]{ClientSettings.CloneDirectory(66497), ClientSettings.CloneDirectory(66530), ClientSettings.CloneDirectory(66573), ClientSettings.CloneDirectory(66620), ClientSettings.CloneDirectory(66675), ClientSettings.CloneDirectory(66702), ClientSettings.CloneDirectory(66739), ClientSettings.CloneDirectory(66780), ClientSettings.CloneDirectory(66829), ClientSettings.CloneDirectory(66868), ClientSettings.CloneDirectory(66917), ClientSettings.CloneDirectory(66970), ClientSettings.CloneDirectory(67031), ClientSettings.CloneDirectory(67064), ClientSettings.CloneDirectory(67107), ClientSettings.CloneDirectory(67154), ClientSettings.CloneDirectory(67209), ClientSettings.CloneDirectory(67248), ClientSettings.CloneDirectory(67297), ClientSettings.CloneDirectory(67350), ClientSettings.CloneDirectory(67411), ClientSettings.CloneDirectory(67436), ClientSettings.CloneDirectory(67471), ClientSettings.CloneDirectory(67510), ClientSettings.CloneDirectory(67557), ClientSettings.CloneDirectory(67582), ClientSettings.CloneDirectory(67617), ClientSettings.CloneDirectory(67656), ClientSettings.CloneDirectory(67703), ClientSettings.CloneDirectory(67730), ClientSettings.CloneDirectory(67767), ClientSettings.CloneDirectory(67808)};
		/// <summary>
		/// Eight rows of four strings, each row starting with the string for key 67857; rows 0 and
		/// 1 differ only in their last entry (67881 against 67906), as do rows 3 and 4 and rows 5
		/// and 6.
		/// </summary>
		internal static string[][] firstNode = new string[][]{new string[]{ClientSettings.CloneDirectory(67857), ClientSettings.CloneDirectory(67868), ClientSettings.CloneDirectory(15611), ClientSettings.CloneDirectory(67881)}, new string[]{ClientSettings.CloneDirectory(67857), ClientSettings.CloneDirectory(67868), ClientSettings.CloneDirectory(15611), ClientSettings.CloneDirectory(67906)}, new string[]{ClientSettings.CloneDirectory(67857), ClientSettings.CloneDirectory(67868), ClientSettings.CloneDirectory(67931), ClientSettings.CloneDirectory(67881)}, new string[]{ClientSettings.CloneDirectory(67857), ClientSettings.CloneDirectory(67934), ClientSettings.CloneDirectory(12249), ClientSettings.CloneDirectory(67881)}, new string[]{ClientSettings.CloneDirectory(67857), ClientSettings.CloneDirectory(67934), ClientSettings.CloneDirectory(12249), ClientSettings.CloneDirectory(67906)}, new string[]{ClientSettings.CloneDirectory(67857), ClientSettings.CloneDirectory(67947), ClientSettings.CloneDirectory(30098), ClientSettings.CloneDirectory(67881)}, new string[]{ClientSettings.CloneDirectory(67857), ClientSettings.CloneDirectory(67947), ClientSettings.CloneDirectory(30098), ClientSettings.CloneDirectory(67906)}, new string[]{ClientSettings.CloneDirectory(67857), ClientSettings.CloneDirectory(67956), ClientSettings.CloneDirectory(15611), ClientSettings.CloneDirectory(67906)}};
		/// <summary>
		/// Entries 0 and 1, 3 and 4, and 5 and 6 share a key, so each pair holds equal strings;
		/// only entries 2 and 7 stand alone.
		/// </summary>
		internal static string[] nodeInstance = new string[]{ClientSettings.CloneDirectory(67963), ClientSettings.CloneDirectory(67963), ClientSettings.CloneDirectory(67992), ClientSettings.CloneDirectory(68023), ClientSettings.CloneDirectory(68023), ClientSettings.CloneDirectory(68050), ClientSettings.CloneDirectory(68050), ClientSettings.CloneDirectory(68079)};
		/// <summary>
		/// Entries 0 to 2 share one key, 3 and 4 another, 5 and 6 a third, and entry 7 has its own.
		/// </summary>
		internal static string[] handlerID = new string[]{ClientSettings.CloneDirectory(68106), ClientSettings.CloneDirectory(68106), ClientSettings.CloneDirectory(68106), ClientSettings.CloneDirectory(68155), ClientSettings.CloneDirectory(68155), ClientSettings.CloneDirectory(68208), ClientSettings.CloneDirectory(68208), ClientSettings.CloneDirectory(68265)};
		/// <summary>
		/// Eight integers; 34 appears only at index 2.
		/// </summary>
		internal static int[] nodeID = new int[]{4, 6, 34, 4, 6, 4, 6, 6};
		internal static string[] lastCaption = new string[]{ClientSettings.CloneDirectory(68366), ClientSettings.CloneDirectory(68405), ClientSettings.CloneDirectory(68446), ClientSettings.CloneDirectory(68489), ClientSettings.CloneDirectory(68526), ClientSettings.CloneDirectory(68561), ClientSettings.CloneDirectory(68600), ClientSettings.CloneDirectory(68641)};
		/// <summary>
		/// Eight rows of eleven doubles; rows 3 to 7 are identical, while rows 0 to 2 differ, e.g.
		/// the third value is -125 in row 0 and -340 in row 2.
		/// </summary>
		internal static double[][] optionsLength = new double[][]{new double[]{0, 875, - 125, 250, 718, 500, 93, 93, 689, 1000, 500}, new double[]{0, 857, - 143, 250, 718, 500, 93, 93, 702, 1000, 500}, new double[]{0, 1317, - 340, 250, 742, 501, 80, 0, 500, 1000, 500}, new double[]{0, 880, - 120, 250, 880, 616, 93, 93, 1000, 1000, 500}, new double[]{0, 880, - 120, 250, 880, 616, 93, 93, 1000, 1000, 500}, new double[]{0, 880, - 120, 250, 880, 616, 93, 93, 1000, 1000, 500}, new double[]{0, 880, - 120, 250, 880, 616, 93, 93, 1000, 1000, 500}, new double[]{0, 880, - 120, 250, 880, 616, 93, 93, 1000, 1000, 500}};
	}
}
