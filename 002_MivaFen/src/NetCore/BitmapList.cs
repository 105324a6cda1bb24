namespace MivaFen.NetCore
{
    /// <summary>
    /// A message digest that hashes one buffer per call (SHA-256 in ViewManager, SHA-384/512 in
    /// Sha512Digest).
    /// </summary>
    internal abstract class BitmapList
    {
        internal byte[] EnableForm(byte[] data)
        {
            return EnableForm(data, 0, data.Length);
        }

        internal abstract byte[] EnableForm(byte[] data, int offset, int length);
    }
}
