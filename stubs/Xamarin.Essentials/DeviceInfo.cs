// Stand-in for Xamarin.Essentials DeviceInfo: describes the machine the program runs on.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Physical,
        Virtual
    }

    /// <summary>
    /// An operating system by name; platforms compare by name.
    /// </summary>
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        internal static DevicePlatform Current { get; } = new DevicePlatform(
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "Windows" :
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "macOS" : "Linux");

        public bool Equals(DevicePlatform other) => _name == other._name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    /// <summary>
    /// The machine's maker and model (from the firmware tables where the system shows them), name,
    /// operating system and version.
    /// </summary>
    public static class DeviceInfo
    {
        public static DeviceType DeviceType => DeviceType.Physical;

        public static string Manufacturer => ReadFirmwareValue("sys_vendor");

        public static string Model => ReadFirmwareValue("product_name");

        public static string Idiom => "Desktop";

        public static string Name => Environment.MachineName;

        public static DevicePlatform Platform => DevicePlatform.Current;

        public static Version Version => Environment.OSVersion.Version;

        private static string ReadFirmwareValue(string name)
        {
            var path = Path.Combine("/sys/class/dmi/id", name);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : "Unknown";
        }
    }
}
