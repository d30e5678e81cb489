namespace garmeTro.Core.Presentation.PropertyGrid
{
    /// <summary>
    /// Names of the groups the property grid sorts descriptions into.
    /// </summary>
    public static class PropertyGridGroups
    {
        public const string Settings = "Settings";
    }
}

namespace garmeTro.Core.Presentation.PropertyGrid
{
    /// <summary>
    /// Keys of the data templates the property grid shows special properties with.
    /// </summary>
    public static class FindingDataTemplateResourceKey
    {
        public const string AvailableFindings = "AvailableFindingsTemplate";
    }
}
