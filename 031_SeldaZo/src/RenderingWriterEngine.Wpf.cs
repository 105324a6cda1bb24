namespace SeldaZo
{
    internal enum TeltanexAttribute
    {
        cancelList,
        wrapperID,
        addressList
    }

    /// <summary>
    /// Same members as TeltanexAttribute in the same order, plus activeLog at the end.
    /// </summary>
    internal enum AddinConverter
    {
        cancelList,
        wrapperID,
        addressList,
        activeLog
    };

}
