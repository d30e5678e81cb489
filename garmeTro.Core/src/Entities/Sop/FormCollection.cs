/*
 * Observable list of forms whose Replace swaps one form for another at the same position.
 */
using System.Collections.ObjectModel;

namespace garmeTro.Core.Entities.Sop
{
    public class FormCollection : ObservableCollection<Form>
    {
        public void Replace(Form oldForm, Form newForm)
        {
            // oldForm must be present; otherwise index is -1 and Insert throws.
            var index = IndexOf(oldForm);
            Remove(oldForm);
            Insert(index, newForm);
        }
    }
}
