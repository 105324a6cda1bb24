/*
 * Keeps a reusable singly linked list of FunctionStack nodes after a zero sentinel. SplitAddin
 * appends after the current node and overwrites the next node if one is left from an earlier pass.
 * DisposeAssistant rewinds to the sentinel so that later appends reuse those nodes, and
 * ToggleServer starts a new chain.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class SolutionInvoker
{
	private FunctionStack head;

	private FunctionStack current;

	internal SolutionInvoker()
	{
		ToggleServer();
	}

	internal FunctionStack SplitAddin(double x, double y, int value)
	{
		FunctionStack functionStack = current.nodeCollection;
		if (functionStack == null)
		{
			functionStack = new FunctionStack(x, y, value);
			current.nodeCollection = functionStack;
		}
		else
		{
			functionStack.reasonPosition = x;
			functionStack.messageToken = y;
			functionStack.dataList = value;
		}
		current = current.nodeCollection;
		return functionStack;
	}

	internal void DisposeAssistant()
	{
		current = head;
	}

	internal void ToggleServer()
	{
		head = (current = new FunctionStack(0.0, 0.0, 0));
	}
}
