using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Entities;
using PowerSeries.Communication.Contracts.Events;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Communication.Contracts.Notification;
using PowerSeries.Communication.Contracts.ProtocolMessages;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.NewGen.UiPlugin.Core.Interfaces;
using PowerSeries.Services.CommunicationService;
using PowerSeries.Services.DeviceConfigurationService;

namespace PowerSeries.Services
{
    /// <summary>
    /// Sends SCPI to the connected device, or to the simulation of the selected model when no
    /// device is connected. One instance serves the whole program; its calls may come from any
    /// thread, and each command with its answer goes over the link as one unit.
    /// </summary>
    public class DeviceCommunicationService
    {
        private readonly object channelLock = new object();
        private IDeviceChannel channel = new SimulationChannel();
        private int connectionTimeout = CommunicationConstants.DefaultTimeout;

        /// <summary>
        /// Raised for each command or query sent, for the bus monitor.
        /// </summary>
        public event OnRequestToDevice OnRequestToDevice;

        /// <summary>
        /// Raised for each answer, and for each failure as "ErrorMessage: ...", for the bus monitor.
        /// </summary>
        public event OnResonseFromDevice OnResonseFromDevice;

        /// <summary>
        /// Raised when an operation fails without losing the link, or the device reports an error.
        /// </summary>
        public event OnExceptionOccurred OnExceptionOccurred;

        /// <summary>
        /// Raised when the link to the device fails; the service is then back in simulation.
        /// </summary>
        public event OnCommunicationLost OnCommunicationLost;

        /// <summary>
        /// Raised when a connected device selects its model's description.
        /// </summary>
        public event OnDeviceModelChanged OnDeviceModelChanged;

        /// <summary>
        /// True while no device is connected and the simulation answers.
        /// </summary>
        public bool IsSimulationMode
        {
            get { return channel is SimulationChannel; }
        }

        /// <summary>
        /// The product range of the selected model, as its ProductRangeName.
        /// </summary>
        public string ProductRange
        {
            get
            {
                DeviceModel model = DeviceDescriptionController.GetCurrentDeviceModel();
                return model == null ? ProductRangeName.None.ToString() : DeviceDescriptionController.GetProductRangeByModelName(model.Name).ToString();
            }
        }

        #region Connection

        /// <summary>
        /// Opens the link the settings describe and identifies the device with *IDN?. The answer
        /// is written into deviceInfo (a new one when null), which is returned. When the device
        /// names a model, its description is selected and OnDeviceModelChanged is raised; when
        /// nothing answers, the identification stays empty. Simulation settings switch to the
        /// simulation and leave the identification empty, since no device answers.
        /// </summary>
        /// <exception cref="DeviceConnectionException">The link could not be opened.</exception>
        /// <exception cref="DeviceModelNotSupportedException">No description exists for the model.</exception>
        public DeviceIdentificationInfo Connect(ConnectionSettings connectionSettings, DeviceIdentificationInfo deviceInfo)
        {
            DeviceIdentificationInfo info = deviceInfo ?? new DeviceIdentificationInfo();
            Identify(CreateChannel(connectionSettings), info);
            return info;
        }

        /// <summary>
        /// Tries the serial resource (e.g. ASRL3::INSTR) at the baud rate; returns what answered,
        /// with an empty model when nothing did, in which case the link is closed again.
        /// </summary>
        public SerialConnectionDeviceInfo ScanDevice(string resourceName, int baudRate)
        {
            var settings = new SerialConnectionSettings { ComPortNo = SerialChannel.ToComPortNo(resourceName), BaudRate = baudRate };
            var info = new SerialConnectionDeviceInfo { ConnectionSettings = settings };
            Identify(new SerialChannel(settings), info);
            return info;
        }

        /// <summary>
        /// Tries the GPIB resource (e.g. GPIB0::5::INSTR) on the board; returns what answered, with
        /// an empty model when nothing did, in which case the link is closed again.
        /// </summary>
        public GPIBConnectionDeviceInfo ScanGPIBDevice(string resourceName, int boardId)
        {
            var settings = new IEEE488ConnectionSettings { BoardID = boardId, PrimaryAddress = GpibChannel.ToPrimaryAddress(resourceName) };
            var info = new GPIBConnectionDeviceInfo { ConnectionSettings = settings };
            Identify(new GpibChannel(settings), info);
            return info;
        }

        /// <summary>
        /// Closes the link to the device; the simulation answers from then on.
        /// </summary>
        /// <exception cref="DeviceConnectionException">The link did not close cleanly.</exception>
        public void Disconnect()
        {
            SwitchTo(new SimulationChannel());
        }

        /// <summary>
        /// Closes any link to a device and lets the simulation of the selected model answer.
        /// </summary>
        public void SetToSimulation()
        {
            SwitchTo(new SimulationChannel());
        }

        /// <summary>
        /// The connected link as a VISA resource name, or "SIMULATION".
        /// </summary>
        public string GetDeviceHardwareInterfaceName()
        {
            return channel.HardwareInterfaceName;
        }

        /// <summary>
        /// Milliseconds to wait for a connection or an answer.
        /// </summary>
        public int GetConnectionTimeout()
        {
            return connectionTimeout;
        }

        /// <summary>
        /// Sets the milliseconds to wait for a connection or an answer, from the next operation on.
        /// </summary>
        public void SetConnectionTimeout(int timeout)
        {
            lock (channelLock)
            {
                connectionTimeout = timeout;
                channel.Timeout = timeout;
            }
        }

        /// <summary>
        /// The serial ports of this machine as VISA resource names (ASRL3::INSTR for COM3).
        /// </summary>
        public string[] GetSerialResources()
        {
            return SerialChannel.GetResources();
        }

        /// <summary>
        /// The GPIB instruments the VISA driver finds (GPIB0::5::INSTR).
        /// </summary>
        public string[] GetGPIBResources()
        {
            return GpibChannel.GetResources();
        }

        #endregion

        #region Read and Write

        /// <summary>
        /// Sends a command, shown on the bus monitor.
        /// </summary>
        public SimpleOperationResult Write(string command)
        {
            return Transfer(command, true);
        }

        /// <summary>
        /// Sends a query and returns its answer, both shown on the bus monitor.
        /// </summary>
        public ReadOperationResult Read(string command)
        {
            return Transfer(command, true);
        }

        /// <summary>
        /// Sends a command without showing it on the bus monitor, for polling.
        /// </summary>
        public SimpleOperationResult WriteWithoutUpdatingBusMonitor(string command)
        {
            return Transfer(command, false);
        }

        /// <summary>
        /// Sends a query without showing it on the bus monitor, for polling.
        /// </summary>
        public ReadOperationResult ReadWithoutUpdatingBusMonitor(string command)
        {
            return Transfer(command, false);
        }

        /// <summary>
        /// Sends a command typed by the user; with errorCheck the device's error queue is read
        /// after it, and an error it reports fails the result with the error as ErrorMessage.
        /// </summary>
        public SimpleOperationResult WriteCommand(string command, bool errorCheck)
        {
            ReadOperationResult result = Transfer(command, true);
            if (result.IsOperationSuccessful && errorCheck)
            {
                ReadDeviceError(result);
            }
            return result;
        }

        /// <summary>
        /// Sends a query typed by the user, then reads the device's error queue: an error it
        /// reports fails the result with the error as ErrorMessage.
        /// </summary>
        public ReadOperationResult ReadCommand(string command)
        {
            ReadOperationResult result = Transfer(command, true);
            if (result.IsOperationSuccessful)
            {
                ReadDeviceError(result);
            }
            return result;
        }

        /// <summary>
        /// Reads the device's error queue; true when it holds an error, which is also raised
        /// through OnExceptionOccurred.
        /// </summary>
        public bool CheckforErrorsinPowerSource()
        {
            var result = new ReadOperationResult();
            if (!ReadDeviceError(result))
            {
                return false;
            }
            RaiseExceptionOccurred(result.ErrorMessage);
            return true;
        }

        /// <summary>
        /// Reads each setting's value from the device with its first query command and keeps it
        /// as the setting's DeviceValue; a setting that fails to read keeps its value.
        /// </summary>
        public List<DeviceSetting> ReadSettings(List<DeviceSetting> deviceSettings)
        {
            foreach (DeviceSetting setting in deviceSettings.Where(x => x.DeviceCommunicationSettings.Count > 0 && !string.IsNullOrEmpty(x.DeviceCommunicationSettings[0].ScpiQueryCommand)))
            {
                ReadOperationResult result = Read(setting.DeviceCommunicationSettings[0].ScpiQueryCommand);
                if (result.IsOperationSuccessful)
                {
                    setting.DeviceValue = result.DeviceValue;
                }
            }
            return deviceSettings;
        }

        /// <summary>
        /// Asks the device for its installed options (*OPT?) and marks each option available when
        /// the answer names its code. Options stay as they are when the device does not answer.
        /// </summary>
        public void ReadDeviceOptions(List<DeviceOption> deviceOptions)
        {
            ReadOperationResult result = Read("*opt?");
            if (!result.IsOperationSuccessful)
            {
                return;
            }
            var installed = result.DeviceValue.Split(',', '-').Select(x => x.Trim().ToUpperInvariant()).ToList();
            foreach (DeviceOption option in deviceOptions)
            {
                option.IsAvailable = installed.Contains(option.DeviceValue.ToUpperInvariant());
            }
        }

        /// <summary>
        /// The share of the maximum current, in percent, the selected model delivers at the top
        /// of its low voltage range: its MaxCurrentAtVoltagePercentage setting as read from the
        /// device.
        /// </summary>
        public double GetMaxCurrentDeratingPercentage()
        {
            DeviceSetting derating = DeviceDescriptionController.GetSteadyStateSettings().First(x => x.ID == DeviceSettingIDInConfigFile.MAX_CURRENT_AT_VOLTAGE_PERCENTAGE.ToString());
            ReadSettings(new List<DeviceSetting> { derating });
            return double.Parse(derating.DeviceValue, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Private Methods

        private IDeviceChannel CreateChannel(ConnectionSettings connectionSettings)
        {
            switch (connectionSettings.CommunicationProtocol)
            {
                case CommunicationProtocol.Tcpip:
                    var tcpIpSettings = (TcpIpConnectionSettings)connectionSettings;
                    return new TcpIpChannel(tcpIpSettings.Address, tcpIpSettings.PortNo);
                case CommunicationProtocol.Serial:
                    return new SerialChannel((SerialConnectionSettings)connectionSettings);
                case CommunicationProtocol.IEEE488:
                    return new GpibChannel((IEEE488ConnectionSettings)connectionSettings);
                default:
                    return new SimulationChannel();
            }
        }

        /// <summary>
        /// Makes the new channel the link, opens it and identifies the device on it. Any failure
        /// closes it again, back to the simulation, and is thrown.
        /// </summary>
        private void Identify(IDeviceChannel newChannel, DeviceIdentificationInfo info)
        {
            SwitchTo(newChannel);
            info.Manufacturer = info.Model = info.SerialNo = info.FirmWareRevision = string.Empty;
            info.DeviceConnectionString = newChannel.HardwareInterfaceName;
            if (newChannel is SimulationChannel)
            {
                return;
            }
            try
            {
                string identity;
                RaiseRequest(true, "*IDN?");
                lock (channelLock)
                {
                    newChannel.Open();
                    newChannel.Write("*IDN?");
                    identity = newChannel.Read();
                }
                RaiseResponse(true, identity);
                string[] fields = identity.Split(',').Select(x => x.Trim()).Concat(Enumerable.Repeat(string.Empty, 4)).ToArray();
                info.Manufacturer = fields[0];
                info.Model = fields[1];
                info.SerialNo = fields[2];
                info.FirmWareRevision = fields[3];
                if (info.Model.Length == 0)
                {
                    SwitchTo(new SimulationChannel());
                    return;
                }
                SelectDescription(info);
            }
            catch (Exception)
            {
                SwitchTo(new SimulationChannel());
                throw;
            }
        }

        /// <summary>
        /// Selects the description of the model the device named (the range's first model when none of the range's
        /// models has that name) and raises OnDeviceModelChanged.
        /// </summary>
        private void SelectDescription(DeviceIdentificationInfo info)
        {
            if (DeviceDescriptionController.GetProductRangeByModelName(info.Model) == ProductRangeName.None)
            {
                throw new DeviceModelNotSupportedException(info.Model);
            }
            DeviceDescriptionController.SetDeviceModelByModelName(info.Model);
            DeviceModel named = DeviceDescriptionController.GetDeviceModelsByProductRangeID(null).FirstOrDefault(x => x.Name.Equals(info.Model, StringComparison.OrdinalIgnoreCase));
            if (named != null)
            {
                DeviceDescriptionController.SetDeviceModel(named);
            }
            DeviceModel model = DeviceDescriptionController.GetCurrentDeviceModel();
            if (model == null)
            {
                throw new DeviceModelNotSupportedException(info.Model);
            }
            info.ProductRangeID = model.ProductRangeID;
            info.ModelID = model.ID;
            info.ModelText = model.ModelText;
            if (OnDeviceModelChanged != null)
            {
                OnDeviceModelChanged(model);
            }
        }

        private void SwitchTo(IDeviceChannel newChannel)
        {
            IDeviceChannel oldChannel;
            lock (channelLock)
            {
                oldChannel = channel;
                newChannel.Timeout = connectionTimeout;
                channel = newChannel;
            }
            try
            {
                oldChannel.Dispose();
            }
            catch (Exception exception) when (!(exception is DeviceConnectionException))
            {
                throw new DeviceConnectionException("Could not close " + oldChannel.HardwareInterfaceName + ": " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Sends the message and, when it holds a query, reads the answer. A lost link goes back
        /// to the simulation and raises OnCommunicationLost; a missing answer raises
        /// OnExceptionOccurred. Either fails the result with the reason as ErrorMessage.
        /// </summary>
        private ReadOperationResult Transfer(string command, bool updateBusMonitor)
        {
            var result = new ReadOperationResult();
            bool expectsAnswer = ScpiMessage.ExpectsAnswer(command);
            RaiseRequest(updateBusMonitor, command);
            IDeviceChannel usedChannel = null;
            try
            {
                lock (channelLock)
                {
                    usedChannel = channel;
                    usedChannel.Write(command);
                    if (expectsAnswer)
                    {
                        result.DeviceValue = usedChannel.Read();
                    }
                }
                result.IsOperationSuccessful = true;
                if (expectsAnswer)
                {
                    RaiseResponse(updateBusMonitor, result.DeviceValue);
                }
            }
            catch (DeviceConnectionException connectionException)
            {
                result.ErrorMessage = connectionException.Message;
                RaiseResponse(updateBusMonitor, CommunicationConstants.ErrorMessagePrefix + result.ErrorMessage);
                bool lost;
                lock (channelLock)
                {
                    lost = channel == usedChannel;
                }
                if (lost)
                {
                    SetToSimulation();
                    if (OnCommunicationLost != null)
                    {
                        OnCommunicationLost(result.ErrorMessage);
                    }
                }
            }
            catch (TimeoutException timeoutException)
            {
                result.ErrorMessage = timeoutException.Message;
                RaiseResponse(updateBusMonitor, CommunicationConstants.ErrorMessagePrefix + result.ErrorMessage);
                RaiseExceptionOccurred(result.ErrorMessage);
            }
            return result;
        }

        /// <summary>
        /// Reads the error queue (SYST:ERR?); true when it names an error, which then fails the
        /// result with the error as ErrorMessage and shows as an error on the bus monitor.
        /// </summary>
        private bool ReadDeviceError(ReadOperationResult result)
        {
            ReadOperationResult error = Transfer("syst:err?", true);
            int code;
            if (!error.IsOperationSuccessful || !int.TryParse(error.DeviceValue.Split(',')[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out code) || code == 0)
            {
                return false;
            }
            result.IsOperationSuccessful = false;
            result.ErrorMessage = error.DeviceValue;
            RaiseResponse(true, CommunicationConstants.ErrorMessagePrefix + error.DeviceValue);
            return true;
        }

        private void RaiseRequest(bool updateBusMonitor, string request)
        {
            if (updateBusMonitor && OnRequestToDevice != null)
            {
                OnRequestToDevice(request);
            }
        }

        private void RaiseResponse(bool updateBusMonitor, string response)
        {
            if (updateBusMonitor && OnResonseFromDevice != null)
            {
                OnResonseFromDevice(response);
            }
        }

        private void RaiseExceptionOccurred(string errorMessage)
        {
            if (OnExceptionOccurred != null)
            {
                OnExceptionOccurred(errorMessage);
            }
        }

        #endregion
    }
}
