// Stand-in for MvvmCross 3's MvxNotifyPropertyChanged: raises PropertyChanged synchronously on the
// calling thread.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body as UnaryExpression;
            var member = (MemberExpression)(body != null ? body.Operand : property.Body);
            RaisePropertyChanged(member.Member.Name);
        }

        public void RaisePropertyChanged(string whichProperty)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        /// <summary>
        /// MvvmCross 3 by default marshals this event onto the main thread through its dispatcher;
        /// this stub never does.
        /// </summary>
        public virtual void RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, changedArgs);
        }
    }
}
