/*
 * Hashes a string to 32 bits with the FNV-1a constants, XOR then multiply for each UTF-16 code
 * unit; null gives zero and an empty string gives the starting basis.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal sealed class StoreFactory
    {
        internal static uint RemoveClient(string activeValues)
        {
            uint result = default;
            if (activeValues != null)
            {
                result = (uint)2166136261;
                for (var i = 0; i < activeValues.Length; i++)
                    result = ((activeValues[i] ^ result) * 16777619);
            }
            return result;
        }
    }
}
