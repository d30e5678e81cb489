/*
 * Observable list of StartupFormFields items with no added behavior.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop
{
    public class StartupFormFieldsCollection : ObservableCollection<StartupFormFields>
    {
    }
}
