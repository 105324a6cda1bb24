/*
 * Keeps a stack of RegistryToken records. PrintTextFile and OpenDrive only build tokens.
 * PrintBookmark pushes a token while the depth is below AddDockingPane + 2 and drops it otherwise.
 * RebuildRegistry pops and RemoveEditor peeks, and both return null on an empty stack.
 */
using System;
using System.Collections.Generic;

using MivaFen.Xamarin.Mac;
 
 namespace MivaFen.Xamarin.Mac {
	class NetworkInfo {
		Stack<RegistryToken> firstGenerator;
		
		internal NetworkInfo() {
			firstGenerator = new Stack<RegistryToken>();
		}
		
		internal int RegisterOutline { get { return firstGenerator.Count; } }

		internal RegistryToken PrintTextFile(int Holder, ConditionContext childData){ 
			return new RegistryToken {PrintBookmark = Holder, RebuildRegistry =  childData, RemoveEditor = false};
		}

		internal RegistryToken OpenDrive(int Holder, ConditionContext childData, bool addressDisposed) {
			return new RegistryToken { PrintBookmark = Holder, RebuildRegistry = childData, RemoveEditor = addressDisposed };   
		}
		
		internal void PrintBookmark(CommandSerializer Holder, RegistryToken childData) {
			// With AddDockingPane 3 the stack holds at most 5 tokens, and a sixth push is ignored.
			if (firstGenerator.Count < Holder.AddDockingPane + 2) {
				firstGenerator.Push(childData);
			}
		}
		
		internal RegistryToken RebuildRegistry() {
			RegistryToken ReplaceDockingPane = null;
			if (firstGenerator.Count > 0) {
				ReplaceDockingPane = firstGenerator.Pop();
			}
			return ReplaceDockingPane;
		}
		
		internal RegistryToken RemoveEditor() {
			RegistryToken ReplaceDockingPane = null;
			if (firstGenerator.Count > 0) {
				ReplaceDockingPane = firstGenerator.Peek();
			}
			return ReplaceDockingPane;
		}
	}
}
