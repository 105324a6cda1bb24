/*
 * An ObjectNodeTag with an added DriveLoader key; the constructor fixes Type to one character
 * code.
 */
namespace MivaFen.Inspector
{
    internal class NamedNodeTag : ObjectNodeTag
    {
        public NamedNodeTag(OptionsConverter left, OptionsConverter right, DriveLoader key) : base(left, right)
        {
            Key = key;
            Type = '\u001b';
        }
        public DriveLoader Key { get; set; }
    }
}
