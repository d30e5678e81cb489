/*
 * Contract for a source of property descriptions that signals when they change.
 */
using System;
using System.Collections.Generic;

namespace App2
{
    public interface IPropertyDescriptionSource
    {
        event EventHandler PropertyDescriptionsChanged;
        IEnumerable<PropertyDescription> GetPropertyDescriptions();
    }
}
