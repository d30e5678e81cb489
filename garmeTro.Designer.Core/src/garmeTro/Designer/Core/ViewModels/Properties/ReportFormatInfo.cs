/*
 * Plain data holder naming a report format with its display name and icon.
 */
namespace garmeTro.Designer.Core.ViewModels.Properties
{
    public class ReportFormatInfo
    {
        public string Format { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
    }
}
