/*
 * A Form whose constructor sets FormType to FormTypeStartUpForm, so each instance built this way
 * carries that form type.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
    [XmlType(Namespace = "http://www.garvonia.com/pelsara")]
    public class StartUpForm : Form
    {
        #region /* ----------- Constructor ----------*/

        public StartUpForm()
        {
            FormType = new FormTypeStartUpForm();
        }

        #endregion
    }
}
