// Stand-in for Silverlight's keyboard types (System.Windows.Input) that part 017's text box filter reads. The
// stand-in has no keyboard: no key events are raised and no modifier key is ever down.
namespace System.Windows.Input
{
    /// <summary>
    /// The keys part 017 names; digits and number-pad digits are each in one run, as the filter compares ranges.
    /// </summary>
    public enum Key
    {
        None = 0,
        Back = 1,
        Left = 14,
        Right = 16,
        Delete = 19,
        D0 = 20, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        NumPad0 = 68, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
        Decimal = 81,
        Unknown = 255
    }

    [System.Flags]
    public enum ModifierKeys
    {
        None = 0,
        Shift = 4
    }

    public sealed class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }

        public bool Handled { get; set; }
    }

    public static class Keyboard
    {
        public static ModifierKeys Modifiers
        {
            get { return ModifierKeys.None; }
        }
    }
}
