/*
 * Delegate taking a DriveResolver, a MenuItemStack, a SolutionOptions and a flag for text paths;
 * it returns nothing.
 */
namespace MivaFen.Inspector
{
    internal delegate void TeltanexAttribute(DriveResolver path, MenuItemStack gs, SolutionOptions fillMode, bool isTextPath);
}
