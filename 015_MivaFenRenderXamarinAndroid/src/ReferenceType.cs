/*
 * Maps a 16-bit code to a 16-bit value through an array. It returns 0 whenever the code exceeds
 * nextGenerator, the array is null or the code falls outside it.
 */
namespace MivaFen.Render.Xamarin.Android {
	/// <summary>
	/// Represents 16-bit integer to 16-bit integer map.
	/// </summary>
	internal class ReferenceType {
		internal uint handlerDisposed;
		internal ushort[] logID;
		internal ushort[] variable;
		internal uint nextGenerator;
		internal ushort ExitConfig(ushort code) {
			ushort result = 0;
			if (code <= nextGenerator && variable != null && code < variable.Length) {
				result = variable[code];
			}
			return result;
		}
	}
}
