using System;
using System.Linq;
using System.Reflection;

namespace PowerSeries.Common.Enums
{
	/// <summary>
	/// Names of enum values for the device. Several enums here hold alias members (other names of one value), and
	/// ToString() may then return any of those names.
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// The first declared name of the value, which is the name the device uses; the value's number when no member has it.
		/// </summary>
		public static string ToDeviceString(this Enum value)
		{
			FieldInfo field = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
				.Where(f => f.GetValue(null).Equals(value))
				.OrderBy(f => f.MetadataToken)
				.FirstOrDefault();
			return field != null ? field.Name : value.ToString("D");
		}
	}
}
