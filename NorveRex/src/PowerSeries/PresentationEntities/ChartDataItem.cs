/*
 * A bindable chart point that pairs a numeric Value with a Category of any type T. Each setter
 * raises PropertyChanged, so a bound chart updates.
 */
using PowerSeries.Core.Mvvm;

namespace PowerSeries.PresentationEntities
{
    public class ChartDataItem<T> : PropertyChangedBase
    {
        private double value;
        public double Value
        {
            get
            {
                return value;
            }
            set
            {
                // The this. prefix is required because the setter's implicit value parameter hides
                // the field of the same name.
                this.value = value;
                RaisePropertyChanged("Value");
            }
        }


        private T category;

        public T Category
        {
            get
            {
                return category;
            }

            set
            {

                category = value;
                RaisePropertyChanged("Category");
            }
        }
    }
}
