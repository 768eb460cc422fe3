namespace VVM.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// A strongly typed resource class over Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("VVM.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string ExceptionRequiredUpgrade { get { return ResourceManager.GetString("ExceptionRequiredUpgrade", Culture); } }
        internal static string ExceptionLoginWhileOnPhoneCall { get { return ResourceManager.GetString("ExceptionLoginWhileOnPhoneCall", Culture); } }
        internal static string ExceptionNoPinOrDataConnection { get { return ResourceManager.GetString("ExceptionNoPinOrDataConnection", Culture); } }
        internal static string ExceptionDataConnection { get { return ResourceManager.GetString("ExceptionDataConnection", Culture); } }
        internal static string LoginTitle { get { return ResourceManager.GetString("LoginTitle", Culture); } }
        internal static string LoginLabelPassword { get { return ResourceManager.GetString("LoginLabelPassword", Culture); } }
        internal static string LoginDirections { get { return ResourceManager.GetString("LoginDirections", Culture); } }
        internal static string LoginMenuLogin { get { return ResourceManager.GetString("LoginMenuLogin", Culture); } }
        internal static string LoginMenuCancel { get { return ResourceManager.GetString("LoginMenuCancel", Culture); } }
        internal static string FormatStringShortDate { get { return ResourceManager.GetString("FormatStringShortDate", Culture); } }
    }
}
