/*
 * Describes one property for display and editing: name, type, path, labels, grouping, order, a
 * template key and a list of child descriptions. The nested list rewrites each child's
 * PropertyPath whenever it is added, inserted or set, by formatting the parent's path with the
 * child's own path, so children carry paths built from their parent. Equality looks at name, type
 * and path only.
 */
using System;
using System.Collections.Generic;
using System.Collections;
namespace App2
{
public class PropertyDescription
{
private readonly Type ownerType;
private readonly PropertyDescription.PropertyDescriptionList children;
string propertyName;

Type propertyType;

string propertyPath;

string displayName;

string description;

string groupName;

bool isExpanded;

bool isReadonly;

int orderIndex;

string dataTemplateKey;

public PropertyDescription(Type ownerType) { this.ownerType=ownerType; children=new PropertyDescription.PropertyDescriptionList(this); }
public Type OwnerType { get { return ownerType; } }
public string PropertyName { get { return propertyName; } set { propertyName=value; } }
public Type PropertyType { get { return propertyType; } set { propertyType=value; } }
public string PropertyPath { get { return propertyPath; } set { propertyPath=value; } }
public string DisplayName { get { return displayName; } set { displayName=value; } }
public string Description { get { return description; } set { description=value; } }
public string GroupName { get { return groupName; } set { groupName=value; } }
public bool IsExpanded { get { return isExpanded; } set { isExpanded=value; } }
public bool IsReadonly { get { return isReadonly; } set { isReadonly=value; } }
public int OrderIndex { get { return orderIndex; } set { orderIndex=value; } }
public PropertyDescription.PropertyDescriptionList Children { get { return children; } }
public string DataTemplateKey { get { return dataTemplateKey; } set { dataTemplateKey=value; } }
/// <summary>
/// Two descriptions with the same name, type and path are equal even when owner type, labels or
/// children differ, and the list's Contains, IndexOf and Remove rely on this.
/// </summary>
public override bool Equals(object obj) { var other=obj as PropertyDescription; if(other==null)return false; if(object.Equals(other.PropertyName, PropertyName)) if(object.Equals(other.PropertyType, PropertyType)) return object.Equals(other.PropertyPath, PropertyPath); return false; }
public class PropertyDescriptionList:IList<PropertyDescription>
{
private readonly PropertyDescription owner;

private readonly List<PropertyDescription> items=new List<PropertyDescription>();
public PropertyDescriptionList(PropertyDescription owner) { this.owner=owner; }

public IEnumerator<PropertyDescription> GetEnumerator() { return items.GetEnumerator(); }
IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

public void Add(PropertyDescription item) { ApplyParentPath(item); items.Add(item); }

public void Clear() { items.Clear(); }

public bool Contains(PropertyDescription item) { return items.Contains(item); }

public void CopyTo(PropertyDescription[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }

public bool Remove(PropertyDescription item) { return items.Remove(item); }
public int Count { get { return items.Count; } }
public bool IsReadOnly { get { return false; } }
public int IndexOf(PropertyDescription item) { return items.IndexOf(item); }
public void Insert(int index, PropertyDescription item) { ApplyParentPath(item); items.Insert(index, item); }
public void RemoveAt(int index) { items.RemoveAt(index); }
public PropertyDescription this[int index]
{
get { return items[index]; }
set
{
ApplyParentPath(value); items[index]=value;
}
}
/// <summary>
/// AddRange goes through Add so each item gets the parent path; a null sequence throws.
/// </summary>
public void AddRange(IEnumerable<PropertyDescription> descriptions) { foreach(var description in descriptions){Add(description);}}
/// <summary>
/// The child's path is changed in place, so adding the same description twice, or to two lists,
/// prefixes it again each time, and removal does not undo it. The parent's path is read at that
/// moment, so a later change to the parent's PropertyPath does not reach existing children.
/// </summary>
private void ApplyParentPath(PropertyDescription item) { item.PropertyPath=string.Format(EmbeddedStrings.GetString(1020), owner.PropertyPath, item.PropertyPath); }
}
}
}
