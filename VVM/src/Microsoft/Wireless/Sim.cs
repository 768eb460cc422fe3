/*
 * Reads identity data from the SIM through native calls. GetPhoneNumber asks the SMS layer for the
 * device's own number, decodes the buffer as an address type followed by a Unicode string, and
 * keeps the first ten characters. GetServiceProvider opens a SIM handle, asks for the size and
 * type of the record at SERVICE_PROVIDER, reads that record, keeps only printable ASCII bytes and
 * closes the handle. Failures in either path become exceptions.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Wireless
{
    public class Sim
    {
        static long SERVICE_PROVIDER = 28486;

        struct SimRecord
        {
            public IntPtr cbSize;
            public IntPtr dwParams;
            public IntPtr dwRecordType;
            public IntPtr dwItemCount;
            public IntPtr dwSize;
        };

        [DllImport("sms.dll")]
        static extern IntPtr SmsGetPhoneNumber(IntPtr psmsaAddress);

        [DllImport("cellcore.dll")]
        static extern IntPtr SimInitialize(IntPtr dwFlags, IntPtr lpfnCallBack, IntPtr dwParam, out IntPtr lphSim);

        [DllImport("cellcore.dll")]
        static extern IntPtr SimGetRecordInfo(IntPtr hSim, IntPtr dwAddress, ref SimRecord lpSimRecordInfo);

        [DllImport("cellcore.dll")]
        static extern IntPtr SimReadRecord(IntPtr hSim, IntPtr dwAddress, IntPtr dwRecordType, IntPtr dwIndex, byte[] lpData, IntPtr dwBufferSize, ref IntPtr lpdwBytesRead);

        [DllImport("cellcore.dll")]
        static extern IntPtr SimDeinitialize(IntPtr hSim);

        public static string GetPhoneNumber()
        {
            PhoneAddress PhoneAddressInformation = new PhoneAddress();
            byte[] bPhoneAddressInformation = new byte[516];

            IntPtr pPhoneAddressInformation;

            unsafe
            {
                fixed (byte* bPAI = bPhoneAddressInformation)
                {
                    pPhoneAddressInformation = (IntPtr)bPAI;

                    IntPtr iReturn = SmsGetPhoneNumber(pPhoneAddressInformation);
                    if (iReturn != IntPtr.Zero)
                    {
                        throw new VVM.Exceptions.NoNumberFromSimException();
                    }
                    else
                    {
                        byte* pb = bPAI;
                        // The buffer starts with an Int32 address type. The pointer then skips
                        // sizeof(AddressType) bytes to reach the Unicode number, which
                        // PtrToStringUni reads up to its null terminator.
                        PhoneAddressInformation.AddressType = (AddressType)Marshal.ReadInt32((IntPtr)pb);
                        pb += sizeof(AddressType);
                        PhoneAddressInformation.Address = Marshal.PtrToStringUni((IntPtr)pb);
                    }
                }
            }
            // A trimmed number shorter than ten characters is rejected, and a longer one is cut;
            // for example, "1234567890123" yields "1234567890".
            string strPhone = PhoneAddressInformation.Address.Trim();
            if (strPhone.Length >= 10)
                return strPhone.Substring(0, 10);

            throw new VVM.Exceptions.NoNumberFromSimException();
        }

        public static string GetServiceProvider()
        {
            IntPtr hSim;
            IntPtr iReturn = SimInitialize(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, out hSim);
            if (iReturn != IntPtr.Zero)
                throw new Exception("Could not initialize SIM");

            SimRecord SR = new SimRecord();

            SR.cbSize = (IntPtr)Marshal.SizeOf(SR);

            iReturn = SimGetRecordInfo(hSim, (IntPtr)SERVICE_PROVIDER, ref SR);
            // Each failure branch after a successful SimInitialize calls SimDeinitialize before it
            // throws, so the handle is released on those paths.
            if (iReturn != IntPtr.Zero)
            {
                SimDeinitialize(hSim);
                throw new Exception("Could not read the service provider information from the SIM");
            }

            // The buffer is one byte larger than the reported record size. The read is given the
            // full buffer length, and only the first iBytesRead bytes are used afterward.
            byte[] bServiceProvider = new byte[(int)SR.dwSize + 1];
            IntPtr iBytesRead=IntPtr.Zero;
            iReturn = SimReadRecord(hSim, (IntPtr)SERVICE_PROVIDER, SR.dwRecordType, IntPtr.Zero, bServiceProvider, (IntPtr)bServiceProvider.Length, ref iBytesRead);
            if (iReturn != IntPtr.Zero)
            {
                SimDeinitialize(hSim);
                throw new Exception("Could not read the service provider from the SIM");
            }
            byte[] bServiceProviderChars = new byte[(int)iBytesRead];
            int numServiceProviderChars = 0;
            for (int i = 0; i < (int)iBytesRead; i++)
            {
                // Keeps bytes 20 through 124 and drops all others, so padding and control bytes
                // disappear; for example, the bytes 0x41, 0xFF, 0x42 become "AB".
                if(bServiceProvider[i]>19 && bServiceProvider[i]<125)
                {
                    bServiceProviderChars[numServiceProviderChars] = bServiceProvider[i];
                    numServiceProviderChars++;
                }
            }
            SimDeinitialize(hSim);
            // Only the first numServiceProviderChars bytes of the filtered array are decoded, so
            // its unused zero tail is ignored.
            return System.Text.Encoding.ASCII.GetString(bServiceProviderChars, 0, numServiceProviderChars);
        }
    }
}
