// Stand-in for the host's script runtime (Rhino.Runtime.Code): named access to a shared resource (e.g. one
// runtime's deployed files) so that one caller at a time changes it, across the runtime's threads.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Rhino.Runtime.Code.Registry
{
  public sealed partial class Access
  {
    static readonly ConcurrentDictionary<string, SemaphoreSlim> s_locks = new ConcurrentDictionary<string, SemaphoreSlim>();

    readonly SemaphoreSlim m_lock;
    bool m_held;

    Access(string name) => m_lock = s_locks.GetOrAdd(name, _ => new SemaphoreSlim(1, 1));

    /// <summary>Waits until no other caller holds the access.</summary>
    public void Wait()
    {
      m_lock.Wait();
      m_held = true;
    }

    public void Release()
    {
      if (!m_held) return;
      m_held = false;
      m_lock.Release();
    }

    /// <summary>Runs action with the access of the given name; action waits and releases it.</summary>
    public static void Run(string name, Action<Access> action)
    {
      var access = new Access(name);
      try { action(access); }
      finally { access.Release(); }
    }

    public static T Run<T>(string name, Func<Access, T> func)
    {
      var access = new Access(name);
      try { return func(access); }
      finally { access.Release(); }
    }
  }
}
