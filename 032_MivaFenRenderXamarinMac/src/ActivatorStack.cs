/*
 * Hands out DialogSettings nodes along a chain linked through variableInitialized after a fixed
 * head node, resetting and reusing existing nodes and linking a new one only when the chain runs
 * out. ReduceResource rewinds to the head for another pass, while DisableProcess starts a fresh
 * head and drops the old chain.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  internal class ActivatorStack
  {
    private DialogSettings head;
    private DialogSettings current;

    internal ActivatorStack()
    {
      this.DisableProcess();
    }

    internal DialogSettings RemoveMethod(int first, int second, int third, int fourth)
    {
      DialogSettings settings = this.current.variableInitialized;
      if (settings == null)
      {
        settings = new DialogSettings(first, second, third, fourth);
        this.current.variableInitialized = settings;
      }
      else
      {
        settings.idLength = first;
        settings.windowID = second;
        settings.messageLength = third;
        settings.firstUserData = fourth;
        settings.idInstance = null;
        settings.versionHeader = null;
      }

      this.current = this.current.variableInitialized;
      return settings;
    }

    internal void ReduceResource()
    {
      this.current = this.head;
    }

    internal void DisableProcess()
    {
      this.head = this.current = new DialogSettings(32767, 32767, 0, 0);
    }
  }
}
