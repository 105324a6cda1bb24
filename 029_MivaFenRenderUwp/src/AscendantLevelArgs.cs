/*
 * Classifies an int mode value whose low four bits hold a level and whose bits 16, 32 and 64 are
 * flags. Every method clears bit 128 first, so 0x83 and 0x03 classify alike. The Get methods split
 * a value into its flag and level parts, and GetStubMode builds a new value from the base mode and
 * a given level.
 */
namespace MivaFen.Render.Uwp
{
	internal class AscendantLevelArgs
	{
		internal const int ascendant0 = 0;
		internal const int ascendant1 = 1;
		internal const int ascendant2 = 2;
		internal const int ascendant3 = 3;
		internal const int ascendant4 = 4;
		internal const int ascendant15 = 15;
		internal const int ascendantmask15 = 15;

		internal const int mask0 = 0;
		internal const int mask15 = 240;

		internal const int carryon16 = 16;
		internal const int initdrawmode32 = 32;
		internal const int special64 = 64;
		internal const int drawrun128 = 128;

		public AscendantLevelArgs()
		{
		}

		/// <summary>
		/// Only levels 1 to 14 pass, because any flag bit 16, 32 or 64 lifts the value to 15 or
		/// more.
		/// </summary>
		internal static bool IsCarryOn(int value)
		{
			value &= ~drawrun128;
			return value >= ascendant1 && value < ascendant15;
		}

		internal static bool IsClipping(int value)
		{
			value &= ~drawrun128;
			return value >= ascendant2 && value < ascendant15;
		}

		internal static bool IsSetupMask(int value)
		{
			value &= ~drawrun128;
			return value == ascendant0;
		}

		internal static bool IsMask(int value)
		{
			value &= ~drawrun128;
			return value == ascendant1;
		}

		internal static bool IsCarryOnNone(int value)
		{
			value &= ~drawrun128;
			return value == ascendant2;
		}

		internal static bool IsTransparent(int value)
		{
			value &= ~drawrun128;
			return value == ascendant3 || value == ascendant4;
		}

		internal static bool IsLuminosity(int value)
		{
			value &= ~drawrun128;
			return value == ascendant3;
		}

		internal static bool IsAlpha(int value)
		{
			value &= ~drawrun128;
			return value == ascendant4;
		}

		internal static bool IsShapeMask(int value)
		{
			value &= ~drawrun128;
			return (value & ascendantmask15) == ascendantmask15;
		}

		internal static bool IsSpecialMask(int value)
		{
			value &= ~drawrun128;
			// 48 is bits 16 and 32, and 79 is bit 64 with level 15, so 79, 95, 111 and 127 all
			// match.
			return (value & ~48) == 79;
		}

		internal static bool IsSimpleMask(int value)
		{
			value &= ~drawrun128;
			return IsSetupMask(value) || IsMask(value) || IsShapeMask(value);
		}

		internal static bool IsStub(int value)
		{
			value &= ~drawrun128;
			return (value & carryon16) != 0;
		}

		internal static bool IsClip(int value)
		{
			value &= ~drawrun128;
			return (value & initdrawmode32) != 0;
		}

		internal static bool IsInit(int value)
		{
			value &= ~drawrun128;
			return (value & 48) != 0;
		}

		internal static bool IsSpecial(int value)
		{
			value &= ~drawrun128;
			return (value & special64) != 0;
		}

		internal static int GetSpecialMode(int value)
		{
			value &= ~drawrun128;
			return value & special64;
		}

		internal static int GetBaseMode(int value)
		{
			value &= ~drawrun128;
			return value & ~48;
		}

		internal static int GetInitMode(int value)
		{
			value &= ~drawrun128;
			return value & 48;
		}

		/// <summary>
		/// Keeps bit 64 and the level and drops bits 16 and 32, then ORs in ascendant. For example,
		/// value 0x35 with ascendant 2 gives 5 | 2 = 7, so the level bits are merged, not replaced.
		/// </summary>
		internal static int GetStubMode(int value, int ascendant)
		{
			value &= ~drawrun128;
			return GetBaseMode(value) | ascendant;
		}
	}
}
