// Stand-in for the host's script runtime (Rhino.Runtime.Code): what an editor support offers; capabilities add
// up with +.
namespace Rhino.Runtime.Code.Languages
{
  public readonly partial struct SupportCapabilities
  {
    readonly int m_flags;

    SupportCapabilities(int flags) => m_flags = flags;

    public static SupportCapabilities None { get; } = new SupportCapabilities(0);
    public static SupportCapabilities Diagnostics { get; } = new SupportCapabilities(1);
    public static SupportCapabilities Completion { get; } = new SupportCapabilities(2);
    public static SupportCapabilities Hover { get; } = new SupportCapabilities(4);
    public static SupportCapabilities CompleteSignature { get; } = new SupportCapabilities(8);

    public bool Has(SupportCapabilities other) => (m_flags & other.m_flags) == other.m_flags;

    public static SupportCapabilities operator +(SupportCapabilities a, SupportCapabilities b) => new SupportCapabilities(a.m_flags | b.m_flags);
  }
}
