// Stand-in for the native device-information plugin: this machine has no notched iOS screen.
public static class DeviceManager
{
    public static bool isIosNotchScreen()
    {
        return false;
    }
}
