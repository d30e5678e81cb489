using System.Collections.Generic;
using garmeTro.Core.Entities.Sop;

namespace garmeTro.Core.Entities.Java
{
    /// <summary>
    /// A job interaction form with its photo and the slots that may carry photos of their own.
    /// </summary>
    public class JobInteractionForm
    {
        public JobInteractionForm()
        {
            FormSlots = new List<FormSlot>();
        }

        public Photo Photo { get; set; }

        public List<FormSlot> FormSlots { get; set; }
    }

    public class FormSlot
    {
        public Photo Photo { get; set; }
    }
}
