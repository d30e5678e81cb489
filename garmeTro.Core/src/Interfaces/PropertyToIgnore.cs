using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Cirrious.CrossCore;
using Polenter.Serialization;
using Polenter.Serialization.Advanced;

namespace garmeTro.Core.Interfaces
{
    /// <summary>
    /// Representing a Property that should not be Serialized (based on PropertyName) and TargetType
    /// </summary>
    public class PropertyToIgnore
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="targetType">the TargetType</param>
        /// <param name="propertyName">the PropertyName</param>
        public PropertyToIgnore(Type targetType, string propertyName)
        {
            // Neither argument is checked, so a null type or name is stored as given.
            this.TargetType = targetType;
            this.PropertyName = propertyName;
        }

        /// <summary>
        /// the TargetType
        /// </summary>
        public Type TargetType { get; private set; }

        /// <summary>
        /// the propertyName
        /// </summary>
        public string PropertyName { get; private set; }
    }
}
