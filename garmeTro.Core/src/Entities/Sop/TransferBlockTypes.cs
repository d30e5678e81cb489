/*
 * Defines the root element used when a block of localized nodes is exchanged as XML: TransferBlock
 * carries one node in Item, and ValueRange is a plain pair of integers. The XmlInclude list tells
 * XmlSerializer about the concrete node and field types, so an Item holding any of them is written
 * with its type and read back as that type.
 */
using System.Xml.Serialization;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Entities;

namespace garmeTro.Core.Entities.Sop {
    // XmlSerializer throws when it meets a subtype missing from this list in a member declared as
    // a base type, so each new node type needs an entry here.
    [XmlIncludeAttribute(typeof(InspectedEquipment))]
    [XmlIncludeAttribute(typeof(ObservationDetail))]
    [XmlIncludeAttribute(typeof(UntypedVob))]
    [XmlIncludeAttribute(typeof(StartUpForm))]
    [XmlIncludeAttribute(typeof(Vob))]
    [XmlIncludeAttribute(typeof(Group))]
    [XmlIncludeAttribute(typeof(FormTypeIPPForm))]
    [XmlIncludeAttribute(typeof(FormTypeStartUpForm))]
    [XmlIncludeAttribute(typeof(Observation))]
    [XmlIncludeAttribute(typeof(FieldTypeCheckBox))]
    [XmlIncludeAttribute(typeof(FieldTypeTakePicture))]
    [XmlIncludeAttribute(typeof(Chapter))]
    [XmlIncludeAttribute(typeof(EquipmentType))]
    [XmlIncludeAttribute(typeof(FieldTypeMakeObservation))]
    [XmlIncludeAttribute(typeof(Headline))]
    [XmlIncludeAttribute(typeof(EquipmentTypes))]
    [XmlIncludeAttribute(typeof(CategorizedObservation))]
    [XmlIncludeAttribute(typeof(PriorityCategory))]
    [XmlIncludeAttribute(typeof(SopSettingEntity))]
    [XmlIncludeAttribute(typeof(FormTypeForm))]
    [XmlIncludeAttribute(typeof(FormMatrix))]
    [XmlIncludeAttribute(typeof(ValueRange))]
    [XmlIncludeAttribute(typeof(FieldTypeTextBox))]
    [XmlIncludeAttribute(typeof(FieldTypeRadioButton))]
    [XmlIncludeAttribute(typeof(FieldTypeDateTime))]
    [XmlIncludeAttribute(typeof(FieldTypeBase))]
    [XmlIncludeAttribute(typeof(FieldTypeMultiLineTextBox))]
    [XmlIncludeAttribute(typeof(FieldTypeComboBox))]
    [XmlTypeAttribute(Namespace = "http://www.garvonia.com/pelsara", AnonymousType = false)]
    [XmlRootAttribute("transferBlock", Namespace = "http://www.garvonia.com/pelsara", IsNullable = false, DataType = "transferBlock")]
    public class TransferBlock : LocalizedNode
    {
        #region Fields (1)
        // The wrapped node; the setter stores any value, null included, and raises no change
        // notification.
        private LocalizedNode _item;
        #endregion Fields

        #region Constructors (1)

        public TransferBlock() {}

        #endregion Constructors

        #region Properties (1)

        public LocalizedNode Item {
            get { return _item; }
            set { _item = value; }
        }


        #endregion Properties
    }

    /// <summary>
    /// Nothing keeps RangeStart at or below RangeEnd; both start at 0.
    /// </summary>
    public class ValueRange
    {
        #region Fields (2)

        private int _rangeEnd;
        private int _rangeStart;

        #endregion Fields

        #region Constructors (1)

        public ValueRange() {}

        #endregion Constructors

        #region Properties (2)

        public int RangeEnd {
            get { return _rangeEnd; }
            set { _rangeEnd = value; }
        }


        public int RangeStart {
            get { return _rangeStart; }
            set { _rangeStart = value; }
        }

        #endregion Properties
    }
}
