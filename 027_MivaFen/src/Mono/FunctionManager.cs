/*
 * Extends Disk with two read-only ints and two operations that produce MenuItemInvoker values.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
	internal interface FunctionManager : Disk
	{
        int PrintAspect { get; }

        int ReduceDirectory { get; }

        /// <summary>
        /// This has the same signature as Disk.SelectAssembly, so it hides that member; a single
        /// public method in an implementing class satisfies both.
        /// </summary>
        GroupAttribute SelectAssembly(int rootPath, int captionCollection);

		MenuItemInvoker PrintTextFile(int rootPath, int captionCollection, int addressHeader, GroupAttribute lockHandle, MenuItemInvoker nextWrapper);

		MenuItemInvoker ListAction(int rootPath, int captionCollection, int addressHeader, GroupAttribute lockHandle, MenuItemInvoker nextWrapper);
	}
}
