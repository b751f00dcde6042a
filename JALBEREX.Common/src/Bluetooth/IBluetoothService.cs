/*
 * Contract for Bluetooth communication: listing devices, connecting to one, exchanging string
 * messages and closing the connection.
 */
using System.Collections.Generic;

namespace JALBEREX.Common.Bluetooth
{
    public interface IBluetoothService
    {
        List<Device> GetDevices();
        void Connect(Device device);
        string SendAndReceive(string message, long? lenght = null);
        void Close();
        string Receive();
        void Send(string message);
    }
}
