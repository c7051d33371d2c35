using PowerSeries.DeviceDescription.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PowerSeries.Services.DeviceConfigurationService
{
    /// <summary>
    /// Reads the device descriptions from the DeviceDescriptions folder beside the program. Each
    /// ProductRangeName with a file of its name (e.g. MX.xml) is a description: its Model elements
    /// are the models, and everything else in the file is shared by them. A file may name a Base
    /// file whose content, without its models, it starts from; elements with the same tag and ID
    /// (or NameId or CommandParameter) are merged, attributes of the later one winning, others
    /// are added. A Model element is merged over its file in the same way.
    /// </summary>
    public static class DeviceDescriptionProvider
    {
        private static readonly string DescriptionFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceDescriptions");

        /// <summary>
        /// Builds the catalogue of product ranges from every description: a range for each
        /// ProductRangeID, holding its models in the order of the ProductRangeName members.
        /// </summary>
        public static DeviceCore GetsDeviceCore()
        {
            DeviceCore deviceCore = new DeviceCore();
            foreach (ProductRangeName productRangeName in Enum.GetValues(typeof(ProductRangeName)))
            {
                foreach (DeviceModel model in GetsDeviceDescription(productRangeName).DeviceModels)
                {
                    ProductRange productRange = deviceCore.DeviceProductRanges.FirstOrDefault(x => x.ID == model.ProductRangeID);
                    if (productRange == null)
                    {
                        productRange = new ProductRange { ID = model.ProductRangeID, Name = model.ProductRangeID };
                        deviceCore.DeviceProductRanges.Add(productRange);
                    }
                    productRange.SupportedDeviceModels.Add(model);
                }
            }
            return deviceCore;
        }

        /// <summary>
        /// Loads the models of one description, freshly each call. A name without a description
        /// file gives a device with no models.
        /// </summary>
        public static PowerDevice GetsDeviceDescription(ProductRangeName productRangeName)
        {
            PowerDevice powerDevice = new PowerDevice();
            if (!File.Exists(GetFilePath(productRangeName.ToString())))
            {
                return powerDevice;
            }
            XElement description = Load(productRangeName.ToString());
            foreach (XElement modelElement in description.Elements("Model"))
            {
                XElement modelDescription = new XElement(description);
                modelDescription.Elements("Model").Remove();
                Merge(modelDescription, modelElement);
                powerDevice.DeviceModels.Add(ToDeviceModel(modelDescription));
            }
            return powerDevice;
        }

        /// <summary>
        /// The description a model name or ID belongs to: the longest ProductRangeName that starts
        /// the name, ignoring case, among those with a description file. None when there is none.
        /// </summary>
        public static ProductRangeName GetProductRangeByModelName(string modelName)
        {
            return Enum.GetValues(typeof(ProductRangeName)).Cast<ProductRangeName>()
                .Where(x => modelName.StartsWith(x.ToString(), StringComparison.OrdinalIgnoreCase) && File.Exists(GetFilePath(x.ToString())))
                .OrderByDescending(x => x.ToString().Length)
                .FirstOrDefault();
        }

        /// <summary>
        /// The settings of the model's "SteadyStateID" function.
        /// </summary>
        public static List<DeviceSetting> GetSteadyStateSettings(DeviceModel deviceModel)
        {
            return GetFunctionSettings(deviceModel, "SteadyStateID");
        }

        /// <summary>
        /// The settings of the model's "HardwareLimitID" function.
        /// </summary>
        public static List<DeviceSetting> GetHardwareLimitsSettings(DeviceModel deviceModel)
        {
            return GetFunctionSettings(deviceModel, "HardwareLimitID");
        }

        /// <summary>
        /// The settings of the model's "InitialStateID" function.
        /// </summary>
        public static List<DeviceSetting> GetInitialSettings(DeviceModel deviceModel)
        {
            return GetFunctionSettings(deviceModel, "InitialStateID");
        }

        /// <summary>
        /// The model's own function list.
        /// </summary>
        public static List<DeviceFunction> GetDeviceFunctions(DeviceModel deviceModel)
        {
            return deviceModel.DeviceFunctions;
        }

        /// <summary>
        /// A function's settings; an empty list when the model lacks the function.
        /// </summary>
        private static List<DeviceSetting> GetFunctionSettings(DeviceModel deviceModel, string functionId)
        {
            DeviceFunction function = deviceModel.DeviceFunctions.FirstOrDefault(x => x.ID == functionId);
            return function != null ? function.DeviceSettings : new List<DeviceSetting>();
        }

        private static string GetFilePath(string fileName)
        {
            return Path.Combine(DescriptionFolder, fileName + ".xml");
        }

        /// <summary>
        /// Loads a description file over its Base chain; the models of a base are left out.
        /// </summary>
        private static XElement Load(string fileName)
        {
            XElement description = XElement.Load(GetFilePath(fileName));
            string baseFileName = (string)description.Attribute("Base");
            if (baseFileName == null)
            {
                return description;
            }
            XElement merged = Load(baseFileName);
            merged.Elements("Model").Remove();
            Merge(merged, description);
            return merged;
        }

        private static void Merge(XElement target, XElement source)
        {
            foreach (XAttribute attribute in source.Attributes())
            {
                target.SetAttributeValue(attribute.Name, attribute.Value);
            }
            foreach (XElement child in source.Elements())
            {
                XElement match = target.Elements(child.Name).FirstOrDefault(x => Key(x) == Key(child));
                if (match == null)
                {
                    target.Add(new XElement(child));
                }
                else
                {
                    Merge(match, child);
                }
            }
        }

        private static string Key(XElement element)
        {
            return (string)element.Attribute("ID") ?? (string)element.Attribute("NameId") ?? (string)element.Attribute("CommandParameter");
        }

        private static DeviceModel ToDeviceModel(XElement description)
        {
            string id = (string)description.Attribute("ID");
            return new DeviceModel
            {
                ID = id,
                Name = (string)description.Attribute("Name") ?? id,
                ProductRangeID = (string)description.Attribute("ProductRangeID"),
                ModelText = (string)description.Attribute("ModelText") ?? id,
                SerialNo = (string)description.Attribute("SerialNo"),
                FirmwareRevision = (string)description.Attribute("FirmwareRevision"),
                DeviceFunctions = description.Elements("Function").Select(x => new DeviceFunction
                {
                    ID = (string)x.Attribute("ID"),
                    DeviceSettings = x.Elements("Setting").Select(ToDeviceSetting).ToList()
                }).ToList(),
                DeviceOptions = description.Elements("Option").Select(x => new DeviceOption
                {
                    ID = (string)x.Attribute("ID"),
                    DeviceValue = (string)x.Attribute("DeviceValue") ?? (string)x.Attribute("ID"),
                    IsAvailable = (bool?)x.Attribute("IsAvailable") ?? true
                }).ToList(),
                Menus = description.Elements("Group").Select(x => new DeviceMenuGroup
                {
                    NameId = (string)x.Attribute("NameId"),
                    Name = (string)x.Attribute("Name"),
                    MenuItems = x.Elements("Item").Select(y => new DeviceMenuItem
                    {
                        NameId = (string)y.Attribute("NameId"),
                        Name = (string)y.Attribute("Name"),
                        IsAvailable = (bool?)y.Attribute("IsAvailable") ?? true
                    }).ToList()
                }).ToList(),
                ToolBoxMenus = description.Elements("Button").Select(x => new DeviceToolBoxMenu
                {
                    CommandParameter = (string)x.Attribute("CommandParameter"),
                    ToolTip = (string)x.Attribute("ToolTip"),
                    ImageUrl = (string)x.Attribute("ImageUrl")
                }).ToList()
            };
        }

        private static DeviceSetting ToDeviceSetting(XElement element)
        {
            DeviceSetting setting = new DeviceSetting
            {
                ID = (string)element.Attribute("ID"),
                Name = (string)element.Attribute("Name"),
                DefaultValue = (string)element.Attribute("DefaultValue"),
                MinValue = (string)element.Attribute("MinValue"),
                MaxValue = (string)element.Attribute("MaxValue"),
                DeviceValue = (string)element.Attribute("DefaultValue"),
                IsCommunicable = element.Attribute("ScpiQueryCommand") != null
            };
            setting.DeviceCommunicationSettings.Add(new DeviceCommunicationSetting
            {
                ScpiWriteCommand = (string)element.Attribute("ScpiWriteCommand"),
                ScpiQueryCommand = (string)element.Attribute("ScpiQueryCommand")
            });
            setting.DeviceSettingEnumaration.AllowedValues = element.Elements("Value").Select(x => new DeviceEnumValue
            {
                ID = (string)x.Attribute("ID"),
                DeviceValue = (string)x.Attribute("DeviceValue") ?? (string)x.Attribute("ID"),
                Description = (string)x.Attribute("Description") ?? (string)x.Attribute("DeviceValue") ?? (string)x.Attribute("ID")
            }).ToList();
            return setting;
        }
    }
}
