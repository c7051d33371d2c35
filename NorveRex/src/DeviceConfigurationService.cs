// The code names the namespace PowerSeries.Services.DeviceConfigurationService by its last part
// (DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel()), which a using
// directive for PowerSeries.Services does not bring into scope; this alias does, in every file.
global using DeviceConfigurationService = PowerSeries.Services.DeviceConfigurationService;
