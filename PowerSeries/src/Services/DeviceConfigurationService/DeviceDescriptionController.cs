/*
 * Holds one process-wide device selection in three static fields: the shared core listing all
 * product ranges, the description of one range, and one model from that range. Initialize fills
 * the core and a default range and model, and the setters replace the range and model. The getters
 * then read the selected model or pass it to DeviceDescriptionProvider. Every caller shares this
 * selection, so any change affects all later getters.
 */
using PowerSeries.Communication.Contracts;
using PowerSeries.DeviceDescription.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PowerSeries.Services.DeviceConfigurationService
{
    public class DeviceDescriptionController
    {
        /// <summary>
        /// Holds the description of the range loaded last. Initialize sets it, and so do the
        /// setters and the lookups GetModelById and GetModelByName.
        /// </summary>
        private static PowerDevice PowerDevice;
        private static DeviceCore DeviceCore;
        /// <summary>
        /// The model every getter reads. It is null until a model is selected, and it becomes null
        /// again when a lookup finds no match. GetDeviceOptions and GetModelInfo then throw a
        /// NullReferenceException.
        /// </summary>
        private static DeviceModel deviceModel;
        /// <summary>
        /// Call before any getter. Each field is loaded only while null, so repeat calls keep
        /// whatever model was selected since then, and the default range is the ProductRangeName
        /// the program's flavour names ("AST" or "Privonex", case ignored).
        /// </summary>
        public static void Initialize(string productRangeName)
        {
            if (DeviceCore == null)
            {
                DeviceCore = DeviceDescriptionProvider.GetsDeviceCore();
            }
            if (PowerDevice == null)
            {
                // Enum.Parse with ignoreCase accepts "ast" and "AST" alike. A name that is no
                // ProductRangeName throws before PowerDevice is set, so the next call retries the
                // load.
                PowerDevice = DeviceDescriptionProvider.GetsDeviceDescription((ProductRangeName)Enum.Parse(typeof(ProductRangeName), productRangeName, true));
                deviceModel = PowerDevice.DefualtDeviceMode;
            }
        }

        /// <summary>
        /// The ID is resolved to a range and the model with this ID is chosen from that range.
        /// </summary>
        public static void SetDeviceModelByModelId(string modelId)
        {
            ProductRangeName productRangeName = DeviceDescriptionProvider.GetProductRangeByModelName(modelId);
            PowerDevice = DeviceDescriptionProvider.GetsDeviceDescription(productRangeName);
            // IDs are compared in lower case on both sides. If nothing matches, deviceModel
            // becomes null while PowerDevice already holds the new range.
            deviceModel = PowerDevice.DeviceModels.FirstOrDefault(x => x.ID.ToLowerInvariant() == modelId.ToLowerInvariant());
        }
       
        /// <summary>
        /// Matches on Name and picks the first model of the range whose name starts with the
        /// range name.
        /// </summary>
        public static void SetDeviceModelByModelName(string modelName)
        {
            ProductRangeName productRangeName = DeviceDescriptionProvider.GetProductRangeByModelName(modelName);
            PowerDevice = DeviceDescriptionProvider.GetsDeviceDescription(productRangeName);
            // Example: if modelName resolves to SGI, the first model whose name begins with "sgi"
            // in any case is selected, and that need not be the model whose name was passed.
            deviceModel = PowerDevice.DeviceModels.FirstOrDefault(x => x.Name.ToLowerInvariant().StartsWith(productRangeName.ToString().ToLowerInvariant()));
        }
        /// <summary>
        /// Throws a NullReferenceException if Initialize has not run, because DeviceCore is then
        /// null.
        /// </summary>
        public static void SetDeviceModel(ProductRangeName productRangeId, string modelId)
        {
            ProductRange productRange = DeviceCore.DeviceProductRanges.FirstOrDefault(x => x.ID.ToLowerInvariant() == productRangeId.ToString().ToLowerInvariant());
            PowerDevice = DeviceDescriptionProvider.GetsDeviceDescription(productRangeId);
            // Here the caller supplies the range, so a model ID that belongs to another range
            // leaves deviceModel null.
            deviceModel = PowerDevice.DeviceModels.FirstOrDefault(x => x.ID.ToLowerInvariant() == modelId.ToLowerInvariant());
        }
        public static ProductRangeName GetProductRangeByModelName(string modelname)
        {
            return DeviceDescriptionProvider.GetProductRangeByModelName(modelname);
        }
        public static void SetDeviceModel(DeviceModel model)
        {
            // Stores the given object without touching PowerDevice, so the selected model and the
            // loaded range can come from different descriptions.
            deviceModel = model;
        }
        public static List<DeviceSetting> GetSteadyStateSettings()
        {
            return DeviceDescriptionProvider.GetSteadyStateSettings(deviceModel);
        }

        public static List<DeviceSetting> GetHardwareLimitsSettings()
        {
            return DeviceDescriptionProvider.GetHardwareLimitsSettings(deviceModel);
        }
        public static List<DeviceSetting> GetInitialSettings()
        {
            return DeviceDescriptionProvider.GetInitialSettings(deviceModel);
        }

        public static List<DeviceFunction> GetDeviceFunctions()
        {
            return DeviceDescriptionProvider.GetDeviceFunctions(deviceModel);
        }

        public static List<DeviceOption> GetDeviceOptions()
        {
            // Reads the model directly, so it throws when no model is selected.
            return deviceModel.DeviceOptions;
        }

        public static DeviceIdentificationInfo GetModelInfo()
        {
            // Copies six fields of the selected model into a new object. A null model throws at
            // the first read.
            DeviceIdentificationInfo info = new DeviceIdentificationInfo();
            info.Model = deviceModel.Name;
            info.SerialNo = deviceModel.SerialNo;
            info.FirmWareRevision = deviceModel.FirmwareRevision;
            info.ProductRangeID = deviceModel.ProductRangeID;
            info.ModelID = deviceModel.ID;
            info.ModelText = deviceModel.ModelText;

            return info;
        }
        public static List<DeviceModel> GetDeviceModelsByProductRangeID(string productRangeId)
        {
            // Returns the models of whichever range PowerDevice holds now, and GetModelById or
            // GetModelByName may have replaced that range.
            return PowerDevice.DeviceModels;
        }
        public static List<ProductRange> GetProductRanges()
        {
            return DeviceCore.DeviceProductRanges;
        }


        public static DeviceModel GetModelById(string modelId)
        {
            ProductRangeName productRangeName = DeviceDescriptionProvider.GetProductRangeByModelName(modelId);
            PowerDevice = DeviceDescriptionProvider.GetsDeviceDescription(productRangeName);
            // Looks up a model without selecting it: PowerDevice switches to the model's range
            // while deviceModel stays. GetCurrentDeviceModel and GetDeviceModelsByProductRangeID
            // can then refer to different ranges.
            return PowerDevice.DeviceModels.FirstOrDefault(x => x.ID.ToLowerInvariant() == modelId.ToLowerInvariant());
        }
        public static DeviceModel GetModelByName(string modelName)
        {
            ProductRangeName productRangeName = DeviceDescriptionProvider.GetProductRangeByModelName(modelName);
            PowerDevice = DeviceDescriptionProvider.GetsDeviceDescription(productRangeName);
            return PowerDevice.DeviceModels.FirstOrDefault(x => x.Name.ToLowerInvariant().StartsWith(productRangeName.ToString().ToLowerInvariant()));
        }

        public static DeviceModel GetCurrentDeviceModel()
        {
            return deviceModel;
        }
    }
}
