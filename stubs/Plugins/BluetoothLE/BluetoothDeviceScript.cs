// Stand-in for the Unity Bluetooth LE plugin's BluetoothDeviceScript: the receiver object that hands the plugin's reports to the game on the main loop.
using UnityEngine;

public class BluetoothDeviceScript : MonoBehaviour
{
    private void Update()
    {
        BluetoothLEHardwareInterface.Deliver();
    }
}
