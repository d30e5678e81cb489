/*
 * Builds the property descriptions for an object. An IPropertyDescriptionSource supplies its own;
 * otherwise reflection makes one description per public property of the runtime type, filling only
 * name and type. A null item gives an empty list.
 */
using System.Collections.Generic;
using System.Reflection;
namespace App2
{
public class PropertyDescriptorFactory
{
public PropertyDescriptorFactory() {}
public IEnumerable<PropertyDescription> GetPropertyDescriptions(object item)
{
var result=new List<PropertyDescription>();
var source=item as IPropertyDescriptionSource;
if(source!=null)result.AddRange(source.GetPropertyDescriptions());else
result.AddRange(CreateDescriptionsByReflection(item));return result;}
private IEnumerable<PropertyDescription> CreateDescriptionsByReflection(object item)
{
var result=new List<PropertyDescription>();if(item==null)return result;
var type=item.GetType();
var properties=type.GetProperties();
foreach(var property in properties)
result.Add(new PropertyDescription(type)
{PropertyName=property.Name, PropertyType=property.PropertyType});
return result;}

}
}
