/*
 * Plain enum with three values, First, Second and Third; its default is First.
 */
namespace MivaFen.Render.Win;

internal enum ThreeState
{
    First,
    Second,
    Third
}
