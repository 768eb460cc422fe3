namespace VVM.Oem
{
    using System.Text;
    using System.Runtime.InteropServices;

    /// <summary>
	/// Describes the model of the device
	/// </summary>
    public static class DeviceModel
    {
        #region PInvoke

        [DllImport("coredll.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
        private static extern int SystemParametersInfo(
                int uiAction,
                int uiParam,
			StringBuilder pvParam,
                int fWinIni);

        private const int SPI_GETOEMINFO = 258;

        #endregion



        private static string model;

        /// <summary>
        /// Static constructor initializes the static properties
        /// </summary>
        static DeviceModel()
        {
            // The buffer capacity is passed as the size, which limits how much text the call may
            // write.
            StringBuilder buf = new StringBuilder(50);
            DeviceModel.SystemParametersInfo(SPI_GETOEMINFO, buf.Capacity, buf, 0);

            DeviceModel.model = buf.ToString();
            buf = null;
        }

        /// <summary>
        /// Gets the model of the device
        /// </summary>
        public static string Model
        {
            // Read only once, in the static constructor, so later changes on the device are not
            // reflected.
            get { return DeviceModel.model; }
        }

    }
}
