/*
 * Routes the base class's message text two ways. ToggleDatabase formats it into a J2kException and
 * throws, ending the calling operation. EditConfig passes it to one EditorContextEditor shared by
 * all instances and returns normally.
 */
namespace MivaFen.Inspector
{
    internal class GroupFactoryContextEditor : PathListContextEditor
    {
        public GroupFactoryContextEditor()
        {
        }

        private static readonly EditorContextEditor messageCollection = new EditorContextEditor(IconConverterContextEditor.NavigateXmlFile(794847));

        public override void ToggleDatabase()
        {
            string message = DisposeMethod();
            // The argument array's size and the message's slot both come from SaveLine; formatting
            // uses the current culture.
            object[] arguments = new object[PaneManagerContextEditor.SaveLine(2974362)];
            arguments[PaneManagerContextEditor.SaveLine(2974366)] = message;
            throw new BitMiracle.Jpeg2k.J2kException(string.Format(System.Globalization.CultureInfo.CurrentCulture, IconConverterContextEditor.NavigateXmlFile(794782), arguments));
        }

        public override void EditConfig()
        {
            string message = DisposeMethod();
            // The object array is passed with its default null entries.
            messageCollection.managerInitialized(message, new object[PaneManagerContextEditor.SaveLine(2974370)]);
        }
    }
}
