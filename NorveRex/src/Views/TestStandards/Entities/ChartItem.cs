/*
 * Pairs a category with a value for one chart point and raises a property-change notice whenever
 * either is set, so bound views refresh; both types are generic.
 */
using System;
using PowerSeries.Core.Mvvm;
using System.Xml.Serialization;

namespace NorveRex.Views.TestStandards.Entities
{
    [Serializable]
    public class ChartItem<X, Y> : PropertyChangedBase
    {
        private X _category;
        private Y _value;

        /// <summary>
        /// Written to XML as the attribute Time, so serialized files use Time, not Category.
        /// </summary>
        [XmlAttribute("Time")]
        public X Category
        {
            get
            {
                return _category;
            }
            set
            {
                this._category = value;
                RaisePropertyChanged("Category");
            }
        }

        [XmlAttribute("Value")]
        public Y Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
                RaisePropertyChanged("Value");
            }
        }
    }
}
