// Stand-in for the controller's communication driver wrapper ElveRo.SCommWrapper (tagPCDOPENDATA,
// ISComm, CSComm, SCommErrorException, FunctionNotFoundException): the calls of the program, done
// on the simulated controller of SimPcd.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ElveRo.SCommWrapper
{
    /// <summary>Channel parameters of a connection.</summary>
    public struct tagPCDOPENDATA
    {
        public uint dwType;
        public int Port;
        public int Device;
        public int Protocol;
        public int Timeout;
        public string Channel;
        public bool bPguMode;
        public bool bPortOpen;
        public bool bConnected;
    }

    public class SCommErrorException : Exception
    {
        public SCommErrorException(string message) : base(message) { }
    }

    public class FunctionNotFoundException : Exception
    {
        public FunctionNotFoundException(string message) : base(message) { }
    }

    public interface ISComm
    {
        string DllPath { get; }
        void PcdReadOpendata(ref tagPCDOPENDATA openData, string iniFile, string section, uint flags);
        void PcdWriteOpendata(ref tagPCDOPENDATA openData, string iniFile, string section, uint flags);
        void PcdRdChanSetupFromIni(string iniFile, string section, ref tagPCDOPENDATA openData);
        int PcdConnectionDialogEx2(IntPtr hWnd, string persistFile, string channelFile, uint flags, ref tagPCDOPENDATA openData);
        void PcdConnectChannel(ref uint hConn, ref tagPCDOPENDATA openData, uint flags, IntPtr hWnd);
        void PcdDisconnectChannel(uint hConn, uint flags, IntPtr hWnd);
        void PcdComClose(uint hConn, uint flags, IntPtr hWnd);
        tagPCDOPENDATA PcdGetOpenData(uint hConn);
        string PcdRdIOF(uint hConn, char type, uint address, uint count);
        void PcdWrOF(uint hConn, char type, uint address, uint count, string values);
        uint[] PcdRdRTC(uint hConn, char type, uint address, uint count);
        void PcdWrRTC(uint hConn, char type, uint address, int[] values);
        byte[] PcdRdSystemInfo(uint hConn, uint infoType, byte[] buffer);
        void PcdRdBlockSize(uint hConn, uint blockType, uint number, uint count, ref uint size);
        void PcdRdDBX(uint hConn, uint number, uint offset, uint size, ref byte first);
        void PcdComUnloadDrv(bool force);
    }

    public class CSComm : ISComm
    {
        private const string Loader = "SLOAD52.EXE";
        private static readonly Dictionary<uint, tagPCDOPENDATA> connections = new Dictionary<uint, tagPCDOPENDATA>();
        private static uint lastHandle;

        private CSComm(string dir)
        {
            DllPath = dir;
        }

        /// <summary>The driver installed in dir (where its loader is), null when it is not there.</summary>
        public static ISComm CreateObject(string dir)
        {
            return File.Exists(Path.Combine(dir, Loader)) ? new CSComm(Path.GetFullPath(dir)) : null;
        }

        public string DllPath { get; private set; }

        public void PcdReadOpendata(ref tagPCDOPENDATA openData, string iniFile, string section, uint flags)
        {
            ReadSetup(iniFile, section, ref openData);
        }

        public void PcdWriteOpendata(ref tagPCDOPENDATA openData, string iniFile, string section, uint flags)
        {
            try
            {
                Ini.WriteSection(iniFile, section, new Dictionary<string, string>
                {
                    { "dwType", openData.dwType.ToString() },
                    { "Port", openData.Port.ToString() },
                    { "Device", openData.Device.ToString() },
                    { "Protocol", openData.Protocol.ToString() },
                    { "Timeout", openData.Timeout.ToString() },
                    { "Channel", openData.Channel ?? "" },
                    { "bPguMode", openData.bPguMode ? "1" : "0" }
                });
            }
            catch (IOException e)
            {
                throw new SCommErrorException(e.Message);
            }
        }

        public void PcdRdChanSetupFromIni(string iniFile, string section, ref tagPCDOPENDATA openData)
        {
            ReadSetup(iniFile, section, ref openData);
        }

        private static void ReadSetup(string iniFile, string section, ref tagPCDOPENDATA openData)
        {
            Dictionary<string, string> values = Ini.ReadSection(iniFile, section);
            string value;
            if (values.TryGetValue("dwType", out value)) { openData.dwType = uint.Parse(value); }
            if (values.TryGetValue("Port", out value)) { openData.Port = int.Parse(value); }
            if (values.TryGetValue("Device", out value)) { openData.Device = int.Parse(value); }
            if (values.TryGetValue("Protocol", out value)) { openData.Protocol = int.Parse(value); }
            if (values.TryGetValue("Timeout", out value)) { openData.Timeout = int.Parse(value); }
            if (values.TryGetValue("Channel", out value)) { openData.Channel = value; }
            if (values.TryGetValue("bPguMode", out value)) { openData.bPguMode = value == "1"; }
        }

        /// <summary>Shows the connection parameters for editing: 1 on OK (openData changed), 0 on cancel.</summary>
        public int PcdConnectionDialogEx2(IntPtr hWnd, string persistFile, string channelFile, uint flags, ref tagPCDOPENDATA openData)
        {
            using (var dialog = new ConnectionDialog(openData))
            {
                if (dialog.ShowDialog() != DialogResult.OK) { return 0; }
                openData = dialog.OpenData;
                return 1;
            }
        }

        public void PcdConnectChannel(ref uint hConn, ref tagPCDOPENDATA openData, uint flags, IntPtr hWnd)
        {
            if (!SimPcd.Reachable)
            {
                throw new SCommErrorException(string.Format("No response from the controller on {0}", openData.Channel));
            }
            lock (connections)
            {
                openData.bPortOpen = true;
                openData.bConnected = true;
                hConn = ++lastHandle;
                connections[hConn] = openData;
            }
        }

        public void PcdDisconnectChannel(uint hConn, uint flags, IntPtr hWnd)
        {
            lock (connections) { connections.Remove(hConn); }
        }

        public void PcdComClose(uint hConn, uint flags, IntPtr hWnd)
        {
            PcdDisconnectChannel(hConn, flags, hWnd);
        }

        public tagPCDOPENDATA PcdGetOpenData(uint hConn)
        {
            lock (connections)
            {
                tagPCDOPENDATA openData;
                connections.TryGetValue(hConn, out openData);
                return openData;
            }
        }

        public string PcdRdIOF(uint hConn, char type, uint address, uint count)
        {
            CheckAccess(hConn, type, 'F');
            var text = new StringBuilder();
            foreach (uint value in SimPcd.Read(type, address, count))
            {
                text.Append(value != 0 ? '1' : '0');
            }
            return text.ToString();
        }

        public void PcdWrOF(uint hConn, char type, uint address, uint count, string values)
        {
            CheckAccess(hConn, type, 'F');
            uint[] bits = new uint[count];
            for (int i = 0; i < count; i++)
            {
                bits[i] = values[i] == '1' ? 1u : 0u;
            }
            SimPcd.Write(type, address, bits);
        }

        public uint[] PcdRdRTC(uint hConn, char type, uint address, uint count)
        {
            CheckAccess(hConn, type, 'R');
            return SimPcd.Read(type, address, count);
        }

        public void PcdWrRTC(uint hConn, char type, uint address, int[] values)
        {
            CheckAccess(hConn, type, 'R');
            SimPcd.Write(type, address, Array.ConvertAll(values, v => unchecked((uint)v)));
        }

        /// <summary>System information; type 10 is the controller's type, 0-terminated.</summary>
        public byte[] PcdRdSystemInfo(uint hConn, uint infoType, byte[] buffer)
        {
            CheckConnection(hConn);
            string type = SimPcd.ReadType();
            if (infoType != 10 || type == null)
            {
                throw new SCommErrorException(string.Format("System information {0} not available", infoType));
            }
            byte[] text = Encoding.Default.GetBytes(type);
            if (buffer == null || buffer.Length <= text.Length) { buffer = new byte[text.Length + 1]; }
            Array.Clear(buffer, 0, buffer.Length);
            Array.Copy(text, buffer, text.Length);
            return buffer;
        }

        public void PcdRdBlockSize(uint hConn, uint blockType, uint number, uint count, ref uint size)
        {
            size = (uint)ReadBlock(hConn, number).Length;
        }

        public unsafe void PcdRdDBX(uint hConn, uint number, uint offset, uint size, ref byte first)
        {
            byte[] block = ReadBlock(hConn, number);
            if (offset + size > block.Length)
            {
                throw new SCommErrorException(string.Format("DBX {0} holds {1} bytes", number, block.Length));
            }
            fixed (byte* target = &first)
            {
                for (uint i = 0; i < size; i++)
                {
                    target[i] = block[offset + i];
                }
            }
        }

        public void PcdComUnloadDrv(bool force)
        {
            lock (connections) { connections.Clear(); }
        }

        private static byte[] ReadBlock(uint hConn, uint number)
        {
            CheckConnection(hConn);
            byte[] block = SimPcd.ReadBlock(number);
            if (block == null)
            {
                throw new SCommErrorException(string.Format("DBX {0} not found", number));
            }
            return block;
        }

        private static void CheckAccess(uint hConn, char type, char allowed)
        {
            CheckConnection(hConn);
            if (type != allowed)
            {
                throw new SCommErrorException(string.Format("Media type '{0}' not supported", type));
            }
        }

        private static void CheckConnection(uint hConn)
        {
            lock (connections)
            {
                if (!connections.ContainsKey(hConn))
                {
                    throw new SCommErrorException("Channel not connected");
                }
            }
            if (!SimPcd.Reachable)
            {
                throw new SCommErrorException("No response from the controller");
            }
        }
    }
}
