/*
 * EditorService subclass that sets the flag true and the count to 1, and wraps entries of the
 * DriveQueue's CopyMenu.UpdateCommand list in a new WindowSet on request.
 */
namespace MivaFen.Mono
{
    class OptionsDesigner : EditorService
    {
        DriveQueue generatorToken;

        internal OptionsDesigner(DriveQueue generatorToken)
        {
            reasonList = 1; this.generatorToken = generatorToken; activeKeywords = true;
        }

        internal override RegistryService JoinServer(int generatorToken)
        {
            return new WindowSet((ViewConverter)(object)this.generatorToken.CopyMenu.UpdateCommand[generatorToken]);
        }
    }
}
