/*
 * Holds one QueueType node, a new ActivityAttribute by default, and exposes it read-only through
 * DeployRegistry.
 */
namespace MivaFen.Inspector
{
  public class ActivatorContext
  {
    private QueueType xml;
    public ActivatorContext()
    {
      xml = new ActivityAttribute();
    }
    internal ActivatorContext(QueueType Node)
    {
      xml = Node;
    }
    public QueueType DeployRegistry
    {
      get
      {
        return xml;
      }
    }
  }
}
