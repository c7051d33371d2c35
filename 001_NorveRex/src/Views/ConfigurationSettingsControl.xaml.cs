using NorveRex.Common.Dialogs.ConfigurationSettingsConfirmDeleteDialog;
using NorveRex.Common.Dialogs.ConfigurationSettingsDefaultProfileDialog;
using NorveRex.Common.Dialogs.ConfigurationSettingsInformationDialog;
using NorveRex.Common.Dialogs.ConfigurationSettingsRenameDialog;
using NorveRex.Common.Dialogs.ConfigurationSettingsRenameInformationDialog;
using NorveRex.Common.Dialogs.ConfigurationSettingsSaveAsDialog;
using NorveRex.Common.Dialogs.ConfigurationSettingsSaveAsInformationDialog;
using NorveRex.Common.Views;
using NorveRex.Helpers;
using NorveRex.PresentationEntities;
using NorveRex.ViewModels;
using PowerSeries.Common.Common_Enums;
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    public partial class ConfigurationSettingsControl : UserControl, IView
    {
        public ConfigurationSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Derived from the type name, so renaming the class changes the identifier this view
        /// reports.
        /// </summary>
        public string ViewName
        {
            get { return typeof(ConfigurationSettingsControl).Name; }
        }

        /// <summary>
        /// Fixed literal; it does not follow the class name.
        /// </summary>
        public string ViewTitle
        {
            get { return "Configuration Settings"; }
        }
    }
}
