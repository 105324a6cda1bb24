/*
 * Nine error correction levels, where each LevelN has the value N.
 */
namespace MivaFen.Graphics
{
public enum Pdf417ErrorCorrectionLevel
{
Level0,
Level1,
Level2,
Level3,
Level4,
Level5,
Level6,
Level7,
Level8,
}
}
