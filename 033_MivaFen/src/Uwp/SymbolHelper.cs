/*
 * Fills a SymbolScope from a "Qtype" option string, choosing "reversible", "_derived" or
 * "expounded" per tile, per component or per tile-component pair, and then answers questions about
 * the result. Tokens beginning with 't' or 'c' list the tiles or components that the next type
 * token applies to. A type token with no such list before it sets the default instead. After
 * parsing, a missing default is filled in from the "lossless" flag, and the query members resolve
 * each pair through the base-class lookup.
 */
using System;

namespace MivaFen.Uwp
{
	internal sealed class SymbolHelper : SymbolScope
	{
		internal SymbolHelper(int nTiles, int nComp, byte type)
			: base(nTiles, nComp, type)
		{
		}

		/// <summary>
		/// Without a Qtype value only the default is set: "reversible" when lossless is given,
		/// otherwise "expounded".
		/// </summary>
		internal SymbolHelper(int nTiles, int nComp, byte type, BookmarkInvoker pl)
			: base(nTiles, nComp, type)
		{
			String str = pl.BatchBuildIcon("Qtype");

			if (str == null)
			{
				if (pl.HideDockingPane("lossless"))
					PrintProject("reversible");
				else
					PrintProject("expounded");
				return;
			}
			else
			{
				ServerConverter.ActivatorTree stk = new ServerConverter.ActivatorTree(str);
				string tok;
				// isTile records which target lists precede the current type token: 0 none, 1
				// components, 2 tiles, 3 both. For example, "t0 c1 reversible" ends at 3, so tile
				// 0 with component 1 gets a per-pair value.
				byte isTile = 0;
				bool[] tileAd = null;
				bool[] compAd = null;

				while (stk.ViewPartition())
				{
					tok = stk.HideDeployment().ToLower();

					switch (tok[0])
					{
						case 'c':
							compAd = SymbolScope.OrderAssembly(tok, this.logDisposed);
							isTile = (isTile == 2) ? (byte)3 : (byte)1;
							break;

						// A token starting with these characters must match one of the three type
						// names exactly.
						case 'r':
						case 'd':
						case '_':
						case 'e':
							{
								if (!tok.ToUpper().Equals("reversible".ToUpper()))
								{
									if (!tok.ToUpper().Equals("_derived".ToUpper()))
									{
										if (!tok.ToUpper().Equals("expounded".ToUpper()))
										{
											throw new ArgumentException("Unknown parameter for '-Qtype' option: " + tok);
										}
									}
								}

								// In lossless mode only "reversible" is accepted, and the other
								// two names throw.
								if (pl.HideDockingPane("lossless"))
								{
									if (tok.ToUpper().Equals("_derived".ToUpper()) || tok.ToUpper().Equals("expounded".ToUpper()))
									{
										throw new ArgumentException("Cannot use non reversible quantization with '-lossless' option");
									}
								}

								if (isTile == 0)
								{
									this.PrintProject(tok);
								}
								else if (isTile == 2)
								{
									if (tileAd != null)
									{
										for (int ti = tileAd.Length - 1; ti >= 0; ti--)
										{
											if (tileAd[ti])
											{
												this.ViewSelection(ti, tok);
											}
										}
									}
								}
								else if (isTile == 1)
								{
									if (compAd != null)
									{
										for (int ci = compAd.Length - 1; ci >= 0; ci--)
										{
											if (compAd[ci])
											{
												this.TestDrive(ci, tok);
											}
										}
									}
								}
								else
								{
									if (tileAd != null)
									{
										for (int ti = tileAd.Length - 1; ti >= 0; ti--)
										{
											if (compAd != null)
											{
												for (int ci = compAd.Length - 1; ci >= 0; ci--)
												{
													if (tileAd[ti] && compAd[ci])
													{
														this.ToggleFile(ti, ci, tok);
													}
												}
											}
										}
									}
								}
								// Target lists apply to one type token only, so the next token
								// starts a fresh selection.
								isTile = 0;
								tileAd = null;
								compAd = null;
							}
							break;
						default:
							if (tok[0] == 't')
							{
								tileAd = SymbolScope.OrderAssembly(tok, this.reasonDisposed);
								isTile = (isTile == 1) ? (byte)3 : (byte)2;
							}
							else
							{
								throw new ArgumentException("Unknown parameter for '-Qtype' option: " + tok);
							}
							break;
					}
				}

				// When no default was given, nts counts pairs still at kind 0. If any exist, the
				// default is chosen from the lossless flag exactly as when Qtype is absent.
				if (this.SelectAssistant() == null)
				{
					int nts = 0;
					for (int t = nTiles - 1; t >= 0; t--)
					{
						for (int c = nComp - 1; c >= 0; c--)
						{
							if (this.syncObjectCount[t][c] == 0)
							{
								nts++;
							}
						}
					}
					if (nts != 0)
					{
						if (pl.HideDockingPane("lossless"))
						{
							PrintProject("reversible");
						}
						else
						{
							PrintProject("expounded");
						}
					}
					else
					{
						// Every pair was covered, so the value at tile 0, component 0 becomes the
						// default. Entries that took their value from the same source as that pair
						// are then reset to kind 0 so they fall back to the new default: tile 0's
						// tile entries for kind 2, component 0's entries for kind 1, or pair 0,0
						// itself for kind 3.
						PrintProject(this.UpdateAssistant(0, 0));
						switch (this.syncObjectCount[0][0])
						{
							case 2:
								for (int c = nComp - 1; c >= 0; c--)
								{
									if (this.syncObjectCount[0][c] == 2)
									{
										this.syncObjectCount[0][c] = 0;
									}
								}
								this.namesList[0] = null;
								break;
							case 1:
								for (int t = nTiles - 1; t >= 0; t--)
								{
									if (this.syncObjectCount[t][0] == 1)
									{
										this.syncObjectCount[t][0] = 0;
									}
								}
								this.queryCache[0] = null;
								break;
							case 3:
								this.syncObjectCount[0][0] = 0;
								this.optionsInitialized["t0_c0"] = null;
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// True only when the default is "reversible" and no pair has a setting of its own.
		/// </summary>
		internal bool UncheckIcon
		{
			get
			{
				if (((string)this.SelectAssistant()).Equals("reversible"))
				{
					for (int t = reasonDisposed - 1; t >= 0; t--)
					{
						for (int c = logDisposed - 1; c >= 0; c--)
						{
							if (this.syncObjectCount[t][c] != 0)
							{
								return false;
							}
						}
					}
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// True when no pair resolves, through ChangeTreeNode, to "reversible".
		/// </summary>
		internal bool ViewDockingPane
		{
			get
			{
				for (int t = reasonDisposed - 1; t >= 0; t--)
				{
					for (int c = logDisposed - 1; c >= 0; c--)
					{
						if (((string)this.ChangeTreeNode(t, c)).Equals("reversible"))
						{
							return false;
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Resolves through UpdateAssistant, so this and AddCommand throw unless the scope was
		/// built with containerMap 2.
		/// </summary>
		internal bool DetachFunction(int t, int c)
		{
			if (((string)this.UpdateAssistant(t, c)).Equals("_derived"))
			{
				return true;
			}
			return false;
		}

		internal bool AddCommand(int t, int c)
		{
			if (((string)this.UpdateAssistant(t, c)).Equals("reversible"))
			{
				return true;
			}
			return false;
		}
	}
}
