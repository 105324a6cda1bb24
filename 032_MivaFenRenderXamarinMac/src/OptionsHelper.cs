/*
 * Computes a 32-bit FNV-1a style hash by XORing each UTF-16 char into the running uint and
 * multiplying by 16777619, starting from 2166136261; a null string returns 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal sealed class OptionsHelper
    {
        #region Methods

        internal static uint ExtractProcess(string addressInstance)
        {
            uint retAddr = default;

            if (addressInstance != null)
            {
                retAddr = 2166136261;

                int i = 0;

                while (i < addressInstance.Length)
                {
                    retAddr = (addressInstance[i] ^ retAddr) * 16777619;

                    i++;
                }
            }

            return retAddr;
        }

        #endregion
    }
}
