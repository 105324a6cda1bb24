using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Декодує вбудовані ресурси.
    /// </summary>
    internal class ServerDictionary
    {
        /// <summary>
        /// Декодуйте потік із розшифровкою.
        /// </summary>
        /// <param name="uniqueDecryptionKey">Унікальний ключ розшифровки.</param>
        /// <param name="input">Потік вхід.</param>
        /// <returns>Масив декодованих даних.</returns>
        internal static byte[] FreeDialog(long uniqueDecryptionKey, Stream input)
        {
            // пропустити заголовок.
            for (int c = 1; c < 4; c++)
            {
                // Skips three header bytes. The fourth byte read next is the mask.
                input.ReadByte();
            }

            // зчитувати розшифровку маски.
            ushort mask = (ushort)input.ReadByte();

            // The mask is stored inverted, so it is complemented before bits are tested.
            mask = (ushort)~mask;

            // буфер вхідного потоку.
            byte[] buffer = new byte[input.Length - input.Position];

            // Зчитуйте вхідний потік в область для декодування.
            int length = input.Read(buffer, 0, buffer.Length);

            // Якщо встановлено біт інверсії.
            if ((mask & 0x0020) != 0)
            {
                for (int i = 0; i < buffer.Length; i++)
                {
                    // Інвертуйте байт тут.
                    buffer[i] = (byte)~buffer[i];
                }
            }

            // декодований вхід потоку.
            return buffer;
        }
    }
}
