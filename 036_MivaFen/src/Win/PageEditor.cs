/*
 * Holds three static lookup tables made of nested records: each ConnectionContext pairs one
 * integer key with a list of DeploymentSite entries, and each DeploymentSite pairs a sequence of
 * integers with one result integer. The tables are built once by static initializers and exposed
 * through getter-only properties on the record classes. The records keep the arrays they are given
 * instead of copies, so every reader in the process shares the same instances.
 */
namespace MivaFen.Win
{
	class PageEditor
	{
		/// <summary>
		/// Eighteen entries with keys listed in ascending order, and every site here has a
		/// one-element sequence. A result depends on the key and the sequence together: 65252
		/// yields 64671 under key 65169 but 64676 under key 65175. A key can also recur in another
		/// table with different sites; 65247 has fourteen sites here and three in wrapperCount.
		/// </summary>
		internal static ConnectionContext[] lastFont = new ConnectionContext[] { new ConnectionContext(65169, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65250
			}, 64520),
			new DeploymentSite(new int[]
			{
				65252
			}, 64671),
			new DeploymentSite(new int[]
			{
				65184
			}, 64668),
			new DeploymentSite(new int[]
			{
				65188
			}, 64669),
			new DeploymentSite(new int[]
			{
				65192
			}, 64670)
		}), new ConnectionContext(65170, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65198
			}, 64618),
			new DeploymentSite(new int[]
			{
				65254
			}, 64621),
			new DeploymentSite(new int[]
			{
				65266
			}, 64623)
		}), new ConnectionContext(65175, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65250
			}, 64526),
			new DeploymentSite(new int[]
			{
				65252
			}, 64676),
			new DeploymentSite(new int[]
			{
				65184
			}, 64673),
			new DeploymentSite(new int[]
			{
				65188
			}, 64674),
			new DeploymentSite(new int[]
			{
				65192
			}, 64675)
		}), new ConnectionContext(65176, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65198
			}, 64624),
			new DeploymentSite(new int[]
			{
				65254
			}, 64627),
			new DeploymentSite(new int[]
			{
				65266
			}, 64629)
		}), new ConnectionContext(65179, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65250
			}, 64530)
		}), new ConnectionContext(65183, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65252
			}, 64680)
		}), new ConnectionContext(65187, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65252
			}, 64682)
		}), new ConnectionContext(65191, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65252
			}, 64684)
		}), new ConnectionContext(65203, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65252
			}, 64688)
		}), new ConnectionContext(65207, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65252
			}, 64816)
		}), new ConnectionContext(65235, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65266
			}, 64562)
		}), new ConnectionContext(65247, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65182
			}, 64575),
			new DeploymentSite(new int[]
			{
				65184
			}, 64713),
			new DeploymentSite(new int[]
			{
				65186
			}, 64576),
			new DeploymentSite(new int[]
			{
				65188
			}, 64714),
			new DeploymentSite(new int[]
			{
				65190
			}, 64577),
			new DeploymentSite(new int[]
			{
				65192
			}, 64715),
			new DeploymentSite(new int[]
			{
				65250
			}, 64578),
			new DeploymentSite(new int[]
			{
				65252
			}, 64716),
			new DeploymentSite(new int[]
			{
				65266
			}, 64580),
			new DeploymentSite(new int[]
			{
				65260
			}, 64717),
			new DeploymentSite(new int[]
			{
				65154
			}, 65269),
			new DeploymentSite(new int[]
			{
				65156
			}, 65271),
			new DeploymentSite(new int[]
			{
				65160
			}, 65273),
			new DeploymentSite(new int[]
			{
				65166
			}, 65275)
		}), new ConnectionContext(65248, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65264
			}, 64646),
			new DeploymentSite(new int[]
			{
				65154
			}, 65270),
			new DeploymentSite(new int[]
			{
				65156
			}, 65272),
			new DeploymentSite(new int[]
			{
				65160
			}, 65274),
			new DeploymentSite(new int[]
			{
				65166
			}, 65276)
		}), new ConnectionContext(65251, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65184
			}, 64718),
			new DeploymentSite(new int[]
			{
				65188
			}, 64719),
			new DeploymentSite(new int[]
			{
				65192
			}, 64720),
			new DeploymentSite(new int[]
			{
				65252
			}, 64721)
		}), new ConnectionContext(65255, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65250
			}, 64590),
			new DeploymentSite(new int[]
			{
				65252
			}, 64725),
			new DeploymentSite(new int[]
			{
				65184
			}, 64722),
			new DeploymentSite(new int[]
			{
				65188
			}, 64723)
		}), new ConnectionContext(65256, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65266
			}, 64655)
		}), new ConnectionContext(65267, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65184
			}, 64730),
			new DeploymentSite(new int[]
			{
				65188
			}, 64731),
			new DeploymentSite(new int[]
			{
				65192
			}, 64732),
			new DeploymentSite(new int[]
			{
				65252
			}, 64733)
		}), new ConnectionContext(65268, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65198
			}, 64657),
			new DeploymentSite(new int[]
			{
				65254
			}, 64660)
		})
		};

		/// <summary>
		/// One entry whose five sites all use one-element sequences, with keys and sequence values
		/// in a much lower range than the other two tables.
		/// </summary>
		internal static ConnectionContext[] lastPath = new ConnectionContext[] { new ConnectionContext(1617, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				1612
			}, 64606),
			new DeploymentSite(new int[]
			{
				1614
			}, 64608),
			new DeploymentSite(new int[]
			{
				1615
			}, 64609),
			new DeploymentSite(new int[]
			{
				1616
			}, 64610),
			new DeploymentSite(new int[]
			{
				1611
			}, 62190)
		}) };

		/// <summary>
		/// One entry whose sites each hold a two-element sequence, so a site is picked by an
		/// ordered pair of values; for example the pair 65252, 65188 yields 64904, while 65252,
		/// 65184 yields 61969.
		/// </summary>
		internal static ConnectionContext[] wrapperCount = new ConnectionContext[] { new ConnectionContext(65247, new DeploymentSite[]
		{
			new DeploymentSite(new int[]
			{
				65252,
				65188
			}, 64904),
			new DeploymentSite(new int[]
			{
				65248,
				65258
			}, 61953),
			new DeploymentSite(new int[]
			{
				65252,
				65184
			}, 61969)
		}) };

		/// <summary>
		/// Has no setters, but the sequence array is stored by reference, so writes to the array
		/// passed in or handed out by RegisterClient still change the table.
		/// </summary>
		internal class DeploymentSite
		{
			internal DeploymentSite(int[] lastFont, int lastPath)
			{
				this.lastFont = lastFont;
				this.lastPath = lastPath;
			}

			/// <summary>
			/// Returns the stored array itself; writing into it alters the shared table for all
			/// readers.
			/// </summary>
			internal int[] RegisterClient
			{
				get
				{
					return this.lastFont;
				}
			}

			/// <summary>
			/// The single result value paired with this site's sequence.
			/// </summary>
			internal int OrderDockingPane
			{
				get
				{
					return this.lastPath;
				}
			}

			private int[] lastFont;

			private int lastPath;
		}

		/// <summary>
		/// Groups sites under one key, exposing the key as RegisterClient and the sites as
		/// OrderDockingPane.
		/// </summary>
		internal class ConnectionContext
		{
			internal ConnectionContext(int lastFont, DeploymentSite[] lastPath)
			{
				this.lastFont = lastFont;
				this.lastPath = lastPath;
			}

			internal int RegisterClient
			{
				get
				{
					return this.lastFont;
				}
			}

			/// <summary>
			/// Returns the stored site array without copying; the sites keep the order written in
			/// the initializers above.
			/// </summary>
			internal DeploymentSite[] OrderDockingPane
			{
				get
				{
					return this.lastPath;
				}
			}

			private int lastFont;

			private DeploymentSite[] lastPath;
		}
	}
}
