namespace MivaFen.Inspector
{
  /// <summary>
  /// Numeric codes for lookup types, kept as named constants.
  /// </summary>
  internal class EmulatorService
  {
    internal const ushort lineAvailable = 1;
    internal const ushort managerInitialized = 2;
    internal const ushort activeMessage = 3;
    internal const ushort lastPropStore = 4;
    internal const ushort childVariable = 5;
    internal const ushort messageCollection = 6;
    internal const ushort activeManager = 7;
    internal const ushort addressAvailable = 8;

    public EmulatorService()
    {
    }
  }
}
