/*
 * Wraps another PageServerBase implementation and passes each call through to it, so subclasses
 * change behaviour only by overriding the members they need. Every explicit interface member
 * forwards to a matching internal virtual member of this class, and each of those forwards to
 * m_predecessor. An override therefore takes effect both for callers holding the interface and for
 * calls made inside the class. NavigateSolution is the one member with no pass-through and must be
 * supplied by each subclass. InsertPackage and DisableConfig also refresh m_mark after the wrapped
 * object has handled the call.
 */
namespace MivaFen.Xamarin.Android
{
	internal abstract class BitmapBase : PageServerBase
	{
		/// <summary>
		/// The wrapped object that receives every call a subclass does not override; it is set by
		/// the constructor and must be non-null before any forwarded member runs, or that call
		/// throws NullReferenceException.
		/// </summary>
		internal PageServerBase m_predecessor;
		/// <summary>
		/// Holds the DeletePlugin value read right after the latest InsertPackage or DisableConfig
		/// call on this object; it starts at zero.
		/// </summary>
		internal int m_mark;

		/// <summary>
		/// Has no default forwarding, unlike every other member here, so each concrete subclass
		/// produces this result itself.
		/// </summary>
		internal abstract SelectionAttribute NavigateSolution(int first, int second);

		protected internal BitmapBase(PageServerBase predecessor)
		{
			m_predecessor = predecessor;
		}

		/// <summary>
		/// Explicit interface implementations: each one calls the internal virtual member of the
		/// same name, so a subclass override is what interface callers reach instead of the
		/// predecessor.
		/// </summary>
		int PageServerBase.DisconnectAssembly
		{
			get { return DisconnectAssembly; }
		}

		int PageServerBase.InsertMemory
		{
			get { return InsertMemory; }
		}

		int PageServerBase.HideAspect
		{
			get { return HideAspect; }
		}

		int PageServerBase.DeletePlugin
		{
			get { return DeletePlugin; }
		}

		int PageServerBase.QuoteDockingPane
		{
			get { return QuoteDockingPane; }
		}

		int PageServerBase.ResolveControl
		{
			get { return ResolveControl; }
		}

		int PageServerBase.DeleteDevice(int first)
		{
			return DeleteDevice(first);
		}

		int PageServerBase.FindCondition(int first)
		{
			return FindCondition(first);
		}

		int PageServerBase.ListTeltanex(int first)
		{
			return ListTeltanex(first);
		}

		int PageServerBase.BuildGroup(int first)
		{
			return BuildGroup(first);
		}

		int PageServerBase.HideDialog(int first)
		{
			return HideDialog(first);
		}

		int PageServerBase.ExtractConnection(int first)
		{
			return ExtractConnection(first);
		}

		int PageServerBase.CloneServer(int first, int second, int third)
		{
			return CloneServer(first, second, third);
		}

		int PageServerBase.LoadMemory(int first, int second, int third)
		{
			return LoadMemory(first, second, third);
		}

		int PageServerBase.GenerateAssistant(int first, int second)
		{
			return GenerateAssistant(first, second);
		}

		int PageServerBase.OrderDomain(int first, int second)
		{
			return OrderDomain(first, second);
		}

		void PageServerBase.InsertPackage(int first, int second)
		{
			InsertPackage(first, second);
		}

		void PageServerBase.DisableConfig()
		{
			DisableConfig();
		}

		DomainInfo PageServerBase.RemoveMenu(DomainInfo info)
		{
			return RemoveMenu(info);
		}

		int PageServerBase.SearchBookmark(int first, int second)
		{
			return SearchBookmark(first, second);
		}

		int PageServerBase.CloneDevice(int first, int second)
		{
			return CloneDevice(first, second);
		}

		int PageServerBase.DisconnectDeployment(int first)
		{
			return DisconnectDeployment(first);
		}

		int PageServerBase.DisconnectMenuItem(int first)
		{
			return DisconnectMenuItem(first);
		}

		DomainInfo PageServerBase.EditMenu(DomainInfo info)
		{
			return EditMenu(info);
		}

		int PageServerBase.EditMenu()
		{
			return EditMenu();
		}

		/// <summary>
		/// Dispatches to the abstract member, so interface callers always reach the subclass's own
		/// NavigateSolution.
		/// </summary>
		SelectionAttribute PageServerBase.NavigateSolution(int first, int second)
		{
			return NavigateSolution(first, second);
		}

		/// <summary>
		/// Default members: each passes its arguments unchanged to m_predecessor and returns its
		/// result, so a chain of wrappers hands a call down until some layer overrides it.
		/// </summary>
		internal virtual int DisconnectAssembly
		{
			get { return m_predecessor.DisconnectAssembly; }
		}

		internal virtual int InsertMemory
		{
			get { return m_predecessor.InsertMemory; }
		}

		internal virtual int HideAspect
		{
			get { return m_predecessor.HideAspect; }
		}

		internal virtual int DeletePlugin
		{
			get { return m_predecessor.DeletePlugin; }
		}

		internal virtual int QuoteDockingPane
		{
			get { return m_predecessor.QuoteDockingPane; }
		}

		internal virtual int ResolveControl
		{
			get { return m_predecessor.ResolveControl; }
		}

		internal virtual int DeleteDevice(int first)
		{
			return m_predecessor.DeleteDevice(first);
		}

		internal virtual int FindCondition(int first)
		{
			return m_predecessor.FindCondition(first);
		}

		internal virtual int ListTeltanex(int first)
		{
			return m_predecessor.ListTeltanex(first);
		}

		internal virtual int BuildGroup(int first)
		{
			return m_predecessor.BuildGroup(first);
		}

		internal virtual int HideDialog(int first)
		{
			return m_predecessor.HideDialog(first);
		}

		internal virtual int ExtractConnection(int first)
		{
			return m_predecessor.ExtractConnection(first);
		}

		internal virtual int CloneServer(int first, int second, int third)
		{
			return m_predecessor.CloneServer(first, second, third);
		}

		internal virtual int LoadMemory(int first, int second, int third)
		{
			return m_predecessor.LoadMemory(first, second, third);
		}

		internal virtual int GenerateAssistant(int first, int second)
		{
			return m_predecessor.GenerateAssistant(first, second);
		}

		internal virtual int OrderDomain(int first, int second)
		{
			return m_predecessor.OrderDomain(first, second);
		}

		/// <summary>
		/// The predecessor is called first so that m_mark captures DeletePlugin after the insertion
		/// has taken effect.
		/// </summary>
		internal virtual void InsertPackage(int first, int second)
		{
			m_predecessor.InsertPackage(first, second);
			// Reads this class's virtual DeletePlugin rather than calling the predecessor
			// directly, so a subclass override of DeletePlugin decides what is stored.
			m_mark = DeletePlugin;
		}

		/// <summary>
		/// Same order as InsertPackage: forward first, then record DeletePlugin into m_mark.
		/// </summary>
		internal virtual void DisableConfig()
		{
			m_predecessor.DisableConfig();
			m_mark = DeletePlugin;
		}

		internal virtual DomainInfo RemoveMenu(DomainInfo info)
		{
			return m_predecessor.RemoveMenu(info);
		}

		internal virtual int SearchBookmark(int first, int second)
		{
			return m_predecessor.SearchBookmark(first, second);
		}

		internal virtual int CloneDevice(int first, int second)
		{
			return m_predecessor.CloneDevice(first, second);
		}

		internal virtual int DisconnectDeployment(int first)
		{
			return m_predecessor.DisconnectDeployment(first);
		}

		internal virtual int DisconnectMenuItem(int first)
		{
			return m_predecessor.DisconnectMenuItem(first);
		}

		/// <summary>
		/// There are two EditMenu overloads, one taking and returning DomainInfo and one returning
		/// an int; each forwards on its own, so overriding one leaves the other passing through.
		/// </summary>
		internal virtual DomainInfo EditMenu(DomainInfo info)
		{
			return m_predecessor.EditMenu(info);
		}

		internal virtual int EditMenu()
		{
			return m_predecessor.EditMenu();
		}
	}
}
