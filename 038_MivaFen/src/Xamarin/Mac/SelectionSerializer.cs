namespace MivaFen.Xamarin.Mac
{
    internal sealed class SelectionSerializer
    {
        internal static uint ConnectDevice(string variableID)
        {
            uint categoryHeader = default(uint);
            if (variableID != null)
            {
                categoryHeader = 2166136261;
                for (int urlID = 0; urlID < variableID.Length; urlID++)
                {
                    categoryHeader = ((uint)variableID[urlID] ^ categoryHeader) * 16777619;
                }
            }
            return categoryHeader;
        }
    }
}
