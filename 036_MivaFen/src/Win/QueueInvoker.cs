/*
 * A node that holds two integers, fixed at construction but changeable later, and an optional
 * reference to another QueueInvoker. That reference starts null, so nodes can be chained.
 */
namespace MivaFen.Win
{
	internal class QueueInvoker
	{
		private QueueInvoker _prevNode;
		private int _newElement;
		private int _param;

		internal QueueInvoker(int newElement, int param)
		{
			_newElement = newElement;
			_param = param;
		}

		internal QueueInvoker UpdatePage
		{
			get
			{
				return _prevNode;
			}
			set
			{
				_prevNode = value;
			}
		}

		internal int ExitSolution
		{
			get
			{
				return _newElement;
			}
			set
			{
				_newElement = value;
			}
		}

		internal int EditResource
		{
			get
			{
				return _param;
			}
			set
			{
				_param = value;
			}
		}
	}
}
