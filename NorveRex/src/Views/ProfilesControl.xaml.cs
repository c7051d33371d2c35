using PowerSeries.UiPlugin.Core;
using System.Windows.Controls;

namespace NorveRex.Views
{
    public partial class ProfilesControl : UserControl, IView
    {
        /// <summary>        
        ///  Initializes a new instance of the <see cref="ProfilesControl" /> class.
        /// </summary>
        public ProfilesControl()
        {
            // Creates profilesComboBox from the XAML; it is null until this runs.
            this.InitializeComponent();
        }

        /// <summary>
        ///  Gets the view name.
        /// </summary>        
        public string ViewName
        {
            // Uses typeof rather than GetType, so subclasses also report "ProfilesControl";
            // renaming the class changes this name.
            get { return typeof(ProfilesControl).Name; }
        }

        /// <summary>
        ///  Gets the View Title.
        /// </summary>
        public string ViewTitle
        {
            get { return "Profiles"; }
        }
    }
}
