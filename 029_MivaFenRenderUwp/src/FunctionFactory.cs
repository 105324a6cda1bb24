/*
 * Hands out CommandTree nodes from a chain linked through firstLine, reusing nodes left from
 * earlier passes instead of allocating new ones. head is a placeholder that is never returned.
 * OpenDatabase rewinds to head so that nodes are overwritten in order, and FormatCommand drops the
 * whole chain.
 */
#nullable enable
namespace MivaFen.Render.Uwp
{
  internal class FunctionFactory
  {
    private CommandTree head;         // первый элемент списка свободных элементов
    private CommandTree current;         // последний указанный элемент

    internal FunctionFactory()
    {
      FormatCommand();
    }

    internal CommandTree AllocateControl(double x, double y, int kind)
    {
      // A node already after current is overwritten; a new node is created only past the end of
      // the chain.
      CommandTree points = current.firstLine;
      if (points == null)
      {
        points = new CommandTree(x, y, kind);
        current.firstLine = points;
      }
      else
      {
        points.firstMessage = x;
        points.previousUrl = y;
        points.parentMessage = kind;
      }

      current = current.firstLine;

      return points;
    }

    internal void OpenDatabase()
    {
      current = head;
    }

    internal void FormatCommand()
    {
      head = current = new CommandTree(0, 0, 0);
    }
  }
}
