/*
 * Plain mutable holder pairing a Bluetooth device's Name with its Address.
 */
namespace JALBEREX.Common.Bluetooth
{
    public class Device
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
