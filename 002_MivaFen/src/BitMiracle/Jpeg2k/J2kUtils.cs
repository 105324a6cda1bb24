/*
 * Holds shared helpers: a bounded byte-prefix comparison and the license gate that both image
 * constructors call first.
 */
namespace BitMiracle.Jpeg2k
{
	internal static class J2kUtils
	{
		public static bool ArraysEqual(byte[] left, byte[] right, int length)
		{
			// Either array being shorter than the length gives false, e.g. lengths 3 and 4 with a
			// length of 4.
			if (left.Length < length || right.Length < length)
			{
				return false;
			}

			for (int i = 0; i < length; i++)
			{
				if (left[i] != right[i])
				{
					return false;
				}
			}

			return true;
		}

		public static void CheckLicense()
		{
			ld license = le.ipt.ipu;

			// Throws with the license object's own message text whenever its ipr flag is false.
			if (!license.ipr)
			{
				throw new J2kException(license.ips);
			}
		}
	}
}
