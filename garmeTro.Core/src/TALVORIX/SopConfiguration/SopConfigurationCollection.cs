/*
 * Observable list of SopConfigurationEntity items with no added behavior.
 */
using System.Xml.Serialization;
using Polenter.Serialization;

namespace TALVORIX.SopConfiguration
{
    public class SopConfigurationCollection : System.Collections.ObjectModel.ObservableCollection<garmeTro.Core.Entities.Sop.Entities.SopConfigurationEntity>
    {
    }
}
