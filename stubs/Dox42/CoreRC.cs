// Stand-in for the dox42 CustomDataSourceKit's core remote control: replaces the data fields
// written <<DataSource.Field>> in a string with their values.
using System.Text.RegularExpressions;

namespace dox42.CustomDataSourceKit.RemoteController
{
    public class CoreRC
    {
        private static readonly Regex DataField = new Regex("<<([^<>]+)>>");

        private readonly dox42RemoteController _controller;

        internal CoreRC(dox42RemoteController controller)
        {
            _controller = controller;
        }

        public string replaceDataFieldsInString(string text)
        {
            if (text == null)
                return null;
            return DataField.Replace(text, m => _controller.GetDataFieldValue(m.Groups[1].Value));
        }
    }
}
