/*
 * Holds the Profiles screen's bindable state: the profile names, the selected name, the voltage,
 * current and OVP ranges, the relay flag, and the save and apply commands. Every settable property
 * raises PropertyChanged with its own name on each set, even when the value is unchanged.
 * ProfilesViewController assigns all of them.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;
using PowerSeries.Services;

using NorveRex.PresentationEntities;
using NorveRex.Controller;
using Unity;
using PowerSeries.Communication.Contracts.Exceptions;
using System.Windows;
using PowerSeries.Common;
using System.Collections.ObjectModel;
using System.Windows.Input;


namespace NorveRex.Views
{
    public class ProfilesViewModel : ViewModelBase, IViewModel
    {

        private ApplicationController controller;

        /// <summary>
        /// Resolves the application controller by name from the Unity container and registers this
        /// instance with it during construction.
        /// </summary>
        public ProfilesViewModel()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(this);

        }

        /// <summary>
        /// Assigned by ProfilesViewController; both ignore their parameter and act on ProfileName.
        /// </summary>
        public ICommand SaveProfileCommand { get; set; }
        public ICommand ApplyProfileCommand { get; set; }

        /// <summary>
        /// Pass-through to the device context's shared objects; these getters raise no notification
        /// of their own.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState { get { return DeviceContext.Instance.SteadyState; } }

        public HardwareLimit HardwareLimit { get { return DeviceContext.Instance.HardwareLimit; } }

        ObservableCollection<string> profileList;
        string profileName;
        PowerSourceSettingRange _voltageProfile;
        PowerSourceSettingRange _currentProfile;
        PowerSourceSettingRange _ovpProfile;
        bool _isProfileRelayOn;
        public ObservableCollection<string> ProfileList
        {
            get { return profileList; }
            set
            {
                profileList = value;
                RaisePropertyChanged("ProfileList");
            }
        }

        public string ProfileName
        {
            get { return profileName; }
            set
            {
                profileName = value;
                RaisePropertyChanged("ProfileName");
            }
        }

        /// <summary>
        /// Replacing the range object notifies bindings. Changing CurrentValue or Max on the
        /// existing object does not go through this setter.
        /// </summary>
        public PowerSourceSettingRange VoltageProfile
        {
            get
            {
                return _voltageProfile;
            }
            set
            {
                _voltageProfile = value;
                RaisePropertyChanged("VoltageProfile");
            }
        }

        public PowerSourceSettingRange CurrentProfile
        {
            get
            {
                return _currentProfile;
            }
            set
            {
                _currentProfile = value;
                RaisePropertyChanged("CurrentProfile");
            }
        }

        public PowerSourceSettingRange OVPProfile
        {
            get
            {
                return _ovpProfile;
            }
            set
            {
                _ovpProfile = value;
                RaisePropertyChanged("OVPProfile");
            }
        }

        /// <summary>
        /// Set from the fourth reply field and written back as 1 or 0 by save. When true, apply
        /// asks for confirmation before recalling with the relay on.
        /// </summary>
        public bool IsProfileRelayOn
        {
            get
            {
                return _isProfileRelayOn;
            }
            set
            {
                _isProfileRelayOn = value;
                RaisePropertyChanged("IsProfileRelayOn");
            }
        }
    }
}
