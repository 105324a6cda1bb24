/*
 * Keeps a tree of dictionaries in which Nums arrays hold flat key/value pairs, Kids arrays hold
 * child nodes and Limits holds a node's lowest and highest key. ExtractWindow adds a pair,
 * JoinPlugin removes one and PrintDockingPane looks one up. If the root has its own Nums, each of
 * the three works on that array directly. Otherwise it walks Kids down to a leaf first:
 * ProcessLine picks the path used for inserts, and DisconnectCommand finds the path used for
 * removals and lookups. Inserts also widen the Limits of every node on the path.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class MemoryLoader
	{
		private PdfCosDictionary addressInstance;

		/// <summary>
		/// Builds a root whose Kids holds one leaf with an empty Nums array and Limits of [0, 0],
		/// so the first insert has a leaf to go into.
		/// </summary>
		internal MemoryLoader()
		{
			var dataContext = new PdfCosDictionaryContainer();
			dataContext[PdfNames.Nums] = new PdfCosArray();
			var newStatus = new PdfCosArray();
			newStatus.Add(new PdfCosNumber(0d));
			newStatus.Add(new PdfCosNumber(0d));
			dataContext[PdfNames.Limits] = newStatus;
			var submit = new PdfCosArray();
			submit.Add(dataContext);
			addressInstance = new PdfCosDictionaryContainer();
			addressInstance[PdfNames.Kids] = submit;
		}

		internal MemoryLoader(PdfCosDictionary addressInstance)
		{
			this.addressInstance = addressInstance;
		}

		internal PdfCosDictionary DetachQueue { get { return addressInstance; } }

		/// <summary>
		/// The parameter shadows the field, which is why the field is reached through this. The
		/// key's Limits are widened along the path before the pair goes into the deepest node's
		/// Nums. That Nums array is created if the node has none.
		/// </summary>
		internal void ExtractWindow(int addressInstance, PdfCosObject queryHeader)
		{
			if (this.addressInstance[PdfNames.Nums] != null)
			{
				ChangeNode(this.addressInstance[PdfNames.Nums] as PdfCosArray, addressInstance, queryHeader);
				return;
			}
			var numsLeft = this.addressInstance[PdfNames.Kids] as PdfCosArray;
			var activities = ProcessLine(numsLeft, addressInstance);
			BuildActivity(activities, addressInstance);
			var setTimeout = activities[activities.Count - 1];
			var method = setTimeout[PdfNames.Nums] as PdfCosArray;
			if (method == null)
			{
				method = new PdfCosArray();
				setTimeout[PdfNames.Nums] = method;
			}
			ChangeNode(method, addressInstance, queryHeader);
		}

		internal void JoinPlugin(int addressInstance)
		{
			if (this.addressInstance[PdfNames.Nums] != null)
			{
				PrintServer(this.addressInstance[PdfNames.Nums] as PdfCosArray, addressInstance);
				return;
			}
			var search = this.addressInstance[PdfNames.Kids] as PdfCosArray;
			var responses = DisconnectCommand(search, addressInstance);
			// A null last entry means the key is not inside any node's Limits at some level, so
			// there is nothing to remove.
			var audit = responses[responses.Count - 1];
			if (audit != null)
			{
				var listFunction = audit[PdfNames.Nums] as PdfCosArray;
				PrintServer(listFunction, addressInstance);
				return;
			}
			return;
		}

		/// <summary>
		/// Returns null when the key is absent, including when no node's Limits cover it.
		/// </summary>
		internal PdfCosObject PrintDockingPane(int addressInstance)
		{
			PdfCosObject navigationService = null;
			if (this.addressInstance[PdfNames.Nums] != null)
			{
				navigationService = ConnectActivity(this.addressInstance[PdfNames.Nums] as PdfCosArray, addressInstance);
			}
			else
			{
				var debugService = this.addressInstance[PdfNames.Kids] as PdfCosArray;
				var customer = DisconnectCommand(debugService, addressInstance);
				var serviceService = customer[customer.Count - 1];
				if (serviceService != null)
				{
					var connectFunction = serviceService[PdfNames.Nums] as PdfCosArray;
					navigationService = ConnectActivity(connectFunction, addressInstance);
				}
			}
			return navigationService;
		}

		/// <summary>
		/// Scans the keys at even indexes for the first one greater than the new key and inserts
		/// the pair before it, which keeps the keys sorted. For example, inserting 3 into [1,a,5,b]
		/// stops at index 2 and gives [1,a,3,x,5,b]. An equal key does not stop the scan, so a
		/// duplicate goes after the existing pairs with that key.
		/// </summary>
		private void ChangeNode(PdfCosArray addressInstance, int queryHeader, PdfCosObject currentCategory)
		{
			var node = 0;
			for (node = 0; node < addressInstance.Length; node += 2)
			{
				if ((addressInstance[node] as PdfCosNumber).Value > queryHeader)
				{
					break;
				}
			}
			addressInstance.Insert(node, new PdfCosNumber((double)queryHeader));
			addressInstance.Insert(node + 1, currentCategory);
			return;
		}

		/// <summary>
		/// Removes only the first pair whose key matches. The value is removed before the key so
		/// that the key's index is still right.
		/// </summary>
		private void PrintServer(PdfCosArray addressInstance, int queryHeader)
		{
			var node = 0;
			for (node = 0; node < addressInstance.Length; node += 2)
			{
				if ((addressInstance[node] as PdfCosNumber).Value == queryHeader)
				{
					addressInstance.RemoveAt(node + 1);
					addressInstance.RemoveAt(node);
					break;
				}
			}
		}

		/// <summary>
		/// Returns the value of the first matching pair, or null when no key matches.
		/// </summary>
		private PdfCosObject ConnectActivity(PdfCosArray addressInstance, int queryHeader)
		{
			PdfCosObject property = null;
			for (var analysis = 0; analysis < addressInstance.Length; analysis += 2)
			{
				if ((addressInstance[analysis] as PdfCosNumber).Value == queryHeader)
				{
					property = addressInstance[analysis + 1];
					break;
				}
			}
			return property;
		}

		private List<PdfCosDictionary> ProcessLine(PdfCosArray addressInstance, int queryHeader)
		{
			var currentCategory = new List<PdfCosDictionary>();
			ProcessLine(addressInstance, queryHeader, currentCategory);
			return currentCategory;
		}

		/// <summary>
		/// At each level this picks the first kid whose upper limit is at least the key, or falls
		/// back to the last kid when none is. It then recurses into the chosen kid's Kids. A key
		/// larger than every limit therefore goes to the rightmost leaf.
		/// </summary>
		private void ProcessLine(PdfCosArray addressInstance, int queryHeader, List<PdfCosDictionary> currentCategory)
		{
			PdfCosDictionary active = null;
			var batch = 0;
			for (batch = 0; batch < addressInstance.Length; batch++)
			{
				active = null;
				var gutter = addressInstance[batch] as PdfCosDictionary;
				var processNumber = gutter[PdfNames.Limits] as PdfCosArray;
				var finish = (processNumber[0] as PdfCosNumber).Value;
				var currentBatch = (int)(processNumber[1] as PdfCosNumber).Value;
				if (queryHeader <= currentBatch)
				{
					active = gutter;
				}
				else
				{
					if (batch == addressInstance.Length - 1)
					{
						active = gutter;
					}
				}

				if (active != null)
				{
					currentCategory.Add(active);
					var url = active[PdfNames.Kids] as PdfCosArray;
					if (url == null)
					{
						break;
					}
					ProcessLine(url, queryHeader, currentCategory);
					break;
				}
			}
			return;
		}

		/// <summary>
		/// Widens the Limits of each node on the path to cover the key. For example, [0, 0] with
		/// key 7 becomes [0, 7]. ShowAspect is set on a Limits array only when one of its bounds
		/// changes.
		/// </summary>
		private void BuildActivity(List<PdfCosDictionary> addressInstance, int queryHeader)
		{
			for (var trim = 0; trim < addressInstance.Count; trim++)
			{
				var remove = addressInstance[trim][PdfNames.Limits] as PdfCosArray;
				var write = (int)(remove[0] as PdfCosNumber).Value;
				var fileName = (int)(remove[1] as PdfCosNumber).Value;
				if (queryHeader < write)
				{
					(remove[0] as PdfCosNumber).Value = queryHeader;
					remove.ShowAspect = true;
				}

				if (queryHeader > fileName)
				{
					(remove[1] as PdfCosNumber).Value = queryHeader;
					remove.ShowAspect = true;
				}
			}
		}

		private List<PdfCosDictionary> DisconnectCommand(PdfCosArray addressInstance, int queryHeader)
		{
			var lower = new List<PdfCosDictionary>();
			DisconnectCommand(addressInstance, queryHeader, lower);
			return lower;
		}

		/// <summary>
		/// Follows only a kid whose Limits contain the key, with both bounds included. When no kid
		/// at a level matches, null is appended, so callers check only the last entry. A node with
		/// Kids that has no match below still ends the path with null.
		/// </summary>
		private void DisconnectCommand(PdfCosArray addressInstance, int queryHeader, List<PdfCosDictionary> currentCategory)
		{
			var parseArgs = false;
			var comparison = 0;
			for (comparison = 0; comparison < addressInstance.Length; comparison++)
			{
				var pad = addressInstance[comparison] as PdfCosDictionary;
				var split = pad[PdfNames.Limits] as PdfCosArray;
				var chaining = (int)(split[0] as PdfCosNumber).Value;
				var references = (int)(split[1] as PdfCosNumber).Value;
				if (queryHeader >= chaining)
				{
					if (queryHeader <= references)
					{
						currentCategory.Add(pad);
						var page = pad[PdfNames.Kids] as PdfCosArray;
						if (page != null)
						{
							DisconnectCommand(page, queryHeader, currentCategory);
						}
						parseArgs = true;
						break;
					}
				}
			}
			if (!parseArgs)
			{
				currentCategory.Add(null);
			}
		}
	}
}
