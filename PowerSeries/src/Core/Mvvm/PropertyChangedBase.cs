using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace PowerSeries.Core.Mvvm
{
    /// <summary>
    /// Base of every bindable object: raises PropertyChanged by name or by property expression.
    /// </summary>
    [Serializable]
    public abstract class PropertyChangedBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given arguments; derived classes may hook every change here.
        /// </summary>
        protected virtual void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged for the property the expression reads, e.g. () => Voltage.
        /// </summary>
        public void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            MemberExpression member = propertyExpression.Body as MemberExpression;
            if (member == null && propertyExpression.Body is UnaryExpression unary)
            {
                member = unary.Operand as MemberExpression;
            }
            RaisePropertyChanged(member != null ? member.Member.Name : null);
        }
    }
}
