/*
 * Lists fifteen named node kinds, ranging from checklists, chapters and findings to pictures,
 * asset types, workbooks and XML.
 */
namespace garmeTro.Reporting.Dox42.DataEngine
{
    public enum NodeTypes
    {
        Checklist,
        SpecificChecklist,
        FindingCatalog,
        DefinedFindingCatalog,
        Chapter,
        Headline,
        Question,
        Answer,
        Asset,
        Finding,
        DefinedFinding,
        Picture,
        AssetType,
        Workbook,
        XML
    }
}
