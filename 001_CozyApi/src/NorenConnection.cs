/*
 * Runs one-shot request/reply exchanges over the inherited device connection: fetching a
 * connection string for a key, looking up a device's port from the address book, and sending a
 * license check whose reply LicenseHelper interprets. GetProfile and GetAddressMessage dispose the
 * connection after their exchange, so an instance serves only one of those calls.
 */
using CozyApi.Core;
using CozyMQFramework;
using System;
using System.Text;

namespace CozyApi
{
    class NorenConnection:CozyDevice
    {
        internal NorenConnection():base("UFT",null)
        { }

        internal bool GetProfile(string endpoint, string key, out string Connectionstring)
        {
            this.ConnectSocket(endpoint);
            var tosend = Encoding.ASCII.GetBytes(key.ToString());

            // A null or empty reply makes the method return false.
            Connectionstring = this.SendReceive(tosend, tosend.Length, 0);
            this.Dispose();
            return !string.IsNullOrEmpty(Connectionstring);
        }


        internal string GetAddressMessage(string device)
        {
            ConnectDevice(cozyMain._sAddressBookPort);
            // For device "X" this builds "G X".
            string cmd = $"G{' '}{device}";
            var tosend = Encoding.ASCII.GetBytes(cmd);
            WriteToDevice(tosend, false);
            ReadMsgFromDevice();
            string reply = Encoding.ASCII.GetString(CurrentMsg[0].Data, CurrentMsg[0].Offset, CurrentMsg[0].Size);
            // Split(null) splits on whitespace, so a reply of "5001 extra" yields "5001".
            string port = reply.Split(null)?[0];
            this.Dispose();
            return port;
        }


        internal bool CheckLicense(string licenseserver)
        {
            var result = this.ConnectDevice(licenseserver);
            // A nonzero connect result counts as failure, so nothing is sent.
            if (result != 0) return false;

            string cozyMessageCommand = 'R'.ToString();
            cozyMessageCommand += ' '.ToString();
            cozyMessageCommand += "CMD_LICENSE_CHECK".ToString();

            string licmessage = LicenseHelper.IdentifyDevice();

            var licbytes = System.Text.Encoding.ASCII.GetBytes(licmessage.ToString());
            Send(cozyMessageCommand, licbytes, null);
            ReadMsgFromDevice();
            var lictype = LicenseHelper.ProcessLicenseResponse(CurrentMsg, CurrentMsgFrames);

            return lictype;
        }
    }
}
