/*
 * Holds thirteen public fields, twelve of them 16-bit integers plus one byte array, with no
 * behaviour; Tag stays null until assigned.
 */
namespace MivaFen.Wpf
{
	internal class ConditionResolver
	{
		internal ushort VersionMajor;
		internal byte[] Tag;
		internal ushort CheckSum;
		internal ushort offset;
		internal ushort Compression;
		internal ushort Length;
		internal short EncodingScheme;
		internal short Modifier;
		internal short Reserved;
		internal short InverseLineDistanceMp;
		internal short CaretSlopeRise;
		internal short CaretSlopeRun;
		internal short Padding1;
	}
}
