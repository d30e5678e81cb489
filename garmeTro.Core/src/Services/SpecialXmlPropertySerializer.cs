using System.Linq;

namespace garmeTro.Core.Services
{
    using garmeTro.Core.Interfaces;

    using Polenter.Serialization.Advanced;
    using Polenter.Serialization.Advanced.Xml;
    using Polenter.Serialization.Core;

    /// <summary>
    /// Writes like XmlPropertySerializer but leaves out every property named by a PropertyToIgnore
    /// whose TargetType is the owning object's type or one of its bases.
    /// </summary>
    public class SpecialXmlPropertySerializer : XmlPropertySerializer
    {
        private readonly PropertyToIgnore[] _propertiesToIgnore;

        public SpecialXmlPropertySerializer(IXmlWriter writer, params PropertyToIgnore[] propertiesToIgnore)
            : base(writer)
        {
            _propertiesToIgnore = propertiesToIgnore;
        }

        protected override void SerializeCore(Property property)
        {
            if (property.Parent != null && _propertiesToIgnore.Any(p => p.PropertyName == property.Name && p.TargetType.IsAssignableFrom(property.Parent.Type)))
                return;

            base.SerializeCore(property);
        }
    }
}
