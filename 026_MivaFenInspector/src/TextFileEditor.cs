/*
 * Maps a byte straight to the character with the same code when it lies in a range bounded by
 * PaneManagerContextEditor.SaveLine values, and returns a SaveLine fallback otherwise.
 */
namespace MivaFen.Inspector;

public class TextFileEditor : ContextEditor
{
    public TextFileEditor()
    {
    }

    public virtual char NavigateXmlFile(byte value)
    {
        return value > PaneManagerContextEditor.SaveLine(8) && (value <= PaneManagerContextEditor.SaveLine(12) || value >= PaneManagerContextEditor.SaveLine(16))
            ? (char)value
            : (char)PaneManagerContextEditor.SaveLine(20);
    }

    public virtual byte SaveLine(char value)
    {
        return (byte)value;
    }

    public override string ToString()
    {
        return IconConverterContextEditor.NavigateXmlFile(47);
    }
}
