namespace VVM
{
    public static class DeviceManager
    {
        /// <summary>
        /// The device's MIN as RegistryStore keeps it; empty where none is stored.
        /// </summary>
        public static string GetDeviceMIN()
        {
            try
            {
                return RegistryStore.GetDeviceMIN();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
