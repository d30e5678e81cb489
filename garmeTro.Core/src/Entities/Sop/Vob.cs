using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;
using System.Collections;
using Cirrious.CrossCore;

namespace garmeTro.Core.Entities.Sop
{
    [XmlInclude(typeof(LanguageLibrary))]
    [XmlInclude(typeof(VobDetail))]
    [XmlInclude(typeof(Language))]
    [XmlInclude(typeof(LocalizedEntity))]
    [XmlTypeAttribute(Namespace = "http://www.garvonia.com/pelsara")]
    [XmlInclude(typeof(LocalizedProperty))]
    public class Vob : LocalizedForm
    {
        private Guid sourceVobId;

        /// <summary>
        /// Constructs a new Vob object
        /// </summary>
        /// <param name="lang">the language library used</param>
        public Vob(LanguageLibrary lang)
            : base(lang)
        {
            // Only the language-library constructor initialises children; the parameterless and
            // children-list constructors skip this step.
            Children.SetParent(this);
        }

        /// <summary>
        /// Constructs a new Vob object whithout a language library
        /// just for deserialisation
        /// </summary>
        public Vob()
        {

        }

        /// <summary>
        /// The supplied nodes are appended to the existing children collection without further
        /// initialisation.
        /// </summary>
        public Vob(IEnumerable<Node> children)
        {
            this.Children.AddRange(children);
        }

        /// <summary>
        /// Plain setter with no change notification, unlike the notifying properties elsewhere in
        /// the model.
        /// </summary>
        public Guid SourceVobId
        {
            get
            {
                return this.sourceVobId;
            }
            set
            {
                this.sourceVobId = value;
            }
        }
    }

    [XmlInclude(typeof(LanguageLibrary))]
    [XmlTypeAttribute(Namespace = "http://www.garvonia.com/pelsara")]
    [XmlInclude(typeof(Language))]
    [XmlInclude(typeof(LocalizedEntity))]
    [XmlInclude(typeof(VobDetail))]
    [XmlInclude(typeof(LocalizedProperty))]
    public class UntypedVob : Vob
    {
        /// <summary>
        /// Constructs a new Vob object
        /// </summary>
        /// <param name="lang">the language library used</param>
        public UntypedVob(LanguageLibrary lang)
            : base(lang)
        { }

        /// <summary>
        /// Constructs a new Vob object whithout a language library
        /// just for deserialisation
        /// </summary>
        public UntypedVob()
        { }

    }
}
