/*
 * Forwards property-change notifications from an observed object to the owner, only for names that
 * match a public property of the owner's runtime type, captured once at construction. Setting
 * Observed moves the handler from the old object to the new one, and Dispose unsubscribes from the
 * current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.ComponentModel;
namespace App2
{
public class PropertyChangeRelay:IDisposable
{
private readonly IBringIntoView owner;
private INotifyPropertyChanged observed;
private List<string> propertyNames;

public PropertyChangeRelay(IBringIntoView owner, INotifyPropertyChanged observed)
{
if(owner==null)throw new ArgumentNullException(EmbeddedStrings.GetString(996));
if(observed==null)throw new ArgumentNullException(EmbeddedStrings.GetString(1009));
this.owner=owner; Observed=observed;
var properties=this.owner.GetType().GetProperties();
propertyNames=properties.Select(p => p.Name).ToList();
}
public INotifyPropertyChanged Observed
{
get { return observed; }
set
{
if(observed==value)return;
if(observed!=null)observed.PropertyChanged-=OnObservedPropertyChanged;
observed=value;
if(observed!=null)observed.PropertyChanged+=OnObservedPropertyChanged;
}
}

protected virtual void OnObservedPropertyChanged(object sender, PropertyChangedEventArgs e)
{
// A null or empty PropertyName, which means all properties changed, matches no captured name and
// is dropped.
if(propertyNames.Contains(e.PropertyName))
{
owner.RaisePropertyChanged(e.PropertyName);}
}

public void Dispose()
{
if(observed!=null)observed.PropertyChanged-=OnObservedPropertyChanged;
}
}
}
