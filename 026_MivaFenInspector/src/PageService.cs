/*
 * Converts single bytes to characters and back through one Encoding fetched when the instance is
 * created, so every call on an instance uses the same encoding. Buffer sizes, slot indexes, the
 * length threshold and the fallback values all come from PaneManagerContextEditor.SaveLine. Each
 * direction returns a fallback when the conversion yields too short a result.
 */
using System.Text;

namespace MivaFen.Inspector;

public class PageService : ContextEditor
{
    private readonly Encoding encoding = Encoding.GetEncoding(PaneManagerContextEditor.SaveLine(60));

    public PageService()
    {
    }

    public virtual char NavigateXmlFile(byte value)
    {
        byte[] bytes = new byte[PaneManagerContextEditor.SaveLine(24)];
        bytes[PaneManagerContextEditor.SaveLine(28)] = value;
        string sb = encoding.GetString(bytes);
        if (sb.Length > PaneManagerContextEditor.SaveLine(32))
            return sb[PaneManagerContextEditor.SaveLine(40)];
        else
            return (char)PaneManagerContextEditor.SaveLine(36);
    }

    public virtual byte SaveLine(char value)
    {
        char[] chars = new char[PaneManagerContextEditor.SaveLine(44)];
        chars[PaneManagerContextEditor.SaveLine(48)] = value;
        byte[] bytes = encoding.GetBytes(chars);
        if (bytes.Length != 0)
            return bytes[PaneManagerContextEditor.SaveLine(56)];
        else
            return (byte)PaneManagerContextEditor.SaveLine(52);
    }

    public override string ToString()
    {
        return IconConverterContextEditor.NavigateXmlFile(76);
    }
}
