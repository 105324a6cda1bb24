/*
 * Artifact types Pagination, Layout, Page and Inline, valued 0 to 3.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardArtifactType
{
Pagination,
Layout,
Page,
Inline,
}
}
