/*
 * Base for the handlers below: it keeps the string given to its constructor and returns it from
 * ToString, and both entry points throw NotSupportedException unless a subclass overrides them.
 */
using System;

namespace MivaFen.Wpf;

internal class ActionFactory : ProcessList
{
	protected string timerID;

	internal ActionFactory(string handlerHeader)
	{
		timerID = handlerHeader;
	}

	public virtual bool LoadDisk(QueueSettings handlerHeader)
	{
		throw new NotSupportedException();
	}

	public virtual bool ConnectPath(ViewEventArgs handlerHeader)
	{
		throw new NotSupportedException();
	}

	public override string ToString()
	{
		return timerID;
	}
}
