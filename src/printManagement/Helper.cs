/*
 * Sends data to the other end of a remote session over virtual channels. communication compresses
 * a short command string, and SendData compresses a file with its name in front. Both write to
 * tsRecvHandle first and fall back to SendDataCitrix on the WF channel when that write fails and
 * the WF open did not throw. SendDataCitrix splits the compressed bytes into id-tagged chunks and
 * closes the message with an end record. citrixHandle is reopened by each public send, and
 * citrixexist is cleared when an open throws, so calls share that static state.
 */
using System;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;

using System.IO.Compression;
using System.Security;
using System.Runtime.CompilerServices;

namespace printManagement
{
    class Helper
    {
        static Random rnd = new Random();

        /// <summary>
        /// Both channels are opened once, when the class is first used; the writes in this class go
        /// through tsRecvHandle.
        /// </summary>
        static IntPtr tsSendHandle = TSAddinInCSServer.WtsApi32.WTSVirtualChannelOpen(IntPtr.Zero, -1, "TSsend");
        static IntPtr tsRecvHandle = TSAddinInCSServer.WtsApi32.WTSVirtualChannelOpen(IntPtr.Zero, -1, "TSrecv");

        /// <summary>
        /// Starts true and is set false when WFVirtualChannelOpen throws; nothing in this class
        /// sets it back, so after one failed open the fallback stays off for the process.
        /// </summary>
        static bool citrixexist = true;

        static IntPtr citrixHandle;


        /// <summary>
        /// Returns whether either channel accepted the payload. method is prefixed to data and the
        /// marker string is appended, then the UTF-8 bytes are placed in a 1024-byte zero-padded
        /// block and compressed. Text longer than that block makes Array.Copy throw; the catch
        /// shows the message and false is returned. A failed send shows CommunicationError before
        /// returning false.
        /// </summary>
        public static bool communication(string data, string method)
        {
            try
            {
                citrixHandle = TSAddinInCSServer.WtsApi32.WFVirtualChannelOpen(IntPtr.Zero, -1, "TSPrint");
            }
            catch (Exception e)
            {
                citrixexist = false;
            }

            bool sent = false;

            try
            {
                string toSend = method + data;

                MemoryStream msstr = new MemoryStream();
                // leaveOpen is true so msstr can still be read after gzip.Close flushes the
                // compressed bytes.
                GZipStream gzip = new GZipStream(msstr, CompressionMode.Compress, true);
                byte[] dataBuff = new byte[1024];
                byte[] textBytes = StrToByteArray(toSend + "x!2#$");
                System.Array.Copy(textBytes, dataBuff, textBytes.Length);
                // The full 1024-byte block is compressed, padding included, so every command
                // inflates to exactly 1024 bytes.
                gzip.Write(dataBuff, 0, dataBuff.Length);
                gzip.Close();

                byte[] dataToSend = new byte[msstr.Length];
                msstr.Position = 0;
                msstr.Read(dataToSend, 0, (int)msstr.Length);

                int iBytesWritten = 0;

                gzip = null;
			    msstr.Close();

                System.GC.Collect();

                sent = TSAddinInCSServer.WtsApi32.WTSVirtualChannelWrite(tsRecvHandle, dataToSend, dataToSend.Length, ref iBytesWritten);

                if (!sent && citrixexist)
                {
                    sent = SendDataCitrix(dataToSend);
                }

                if (!sent)
                {
                    TSAddinInCSServer.CommunicationError errorDialog = new TSAddinInCSServer.CommunicationError();
                    errorDialog.ShowDialog();
                    return false;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Somethings gone wrong:\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return sent;
        }

        public static byte[] StrToByteArray(string str)
        {

            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// Synchronized locks on the Helper type, so two sends cannot interleave their chunks on
        /// the shared handle. Each chunk is the 4-byte id followed by up to 4992 payload bytes, at
        /// most 4996 bytes. With 10000 bytes, chunks carry 4992, 4992 and 16 bytes (sizes 4996,
        /// 4996 and 20), then the 8-byte end record goes out. The result is that of the last write
        /// only; empty input writes nothing and returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool SendDataCitrix(byte[] gziped)
        {


            int bytesWritten = 0;
            int offset = 0;


            byte[] writebuff;
            // Next excludes its upper bound, so ids run from 1000 to 99999 and tag every chunk of
            // this message; BitConverter uses the machine's byte order.
            int idNumber = rnd.Next(1000, 100000);

            byte[] id = System.BitConverter.GetBytes(idNumber);

            bool output = false;

            while (offset < gziped.Length)
            {
                int chunkLength = 4996;

                int remaining = gziped.Length - offset;
                writebuff = new byte[4996];
                if (remaining < 4992)
                {
                    chunkLength = remaining + 4;
                    writebuff = new byte[chunkLength];
                }

                System.Buffer.BlockCopy(id, 0, writebuff, 0, 4);
                System.Buffer.BlockCopy(gziped, offset, writebuff, 4, chunkLength - 4);
                // Advances by a full chunk even after the short last one, so offset can pass the
                // length; the end check below uses >= for that reason.
                offset += 4992;

                output = TSAddinInCSServer.WtsApi32.WFVirtualChannelWrite(citrixHandle, writebuff, writebuff.Length, ref bytesWritten);


                // Once the offset reaches the end of the data, an 8-byte record holding the id and
                // the fixed end marker is written.
                if (offset >= gziped.Length)
                {
                    byte[] lastData = new byte[8];
                    System.Buffer.BlockCopy(id, 0, lastData, 0, 4);
                    byte[] endMarker = System.BitConverter.GetBytes(554795);
                    System.Buffer.BlockCopy(endMarker, 0, lastData, 4, 4);
                    output = TSAddinInCSServer.WtsApi32.WFVirtualChannelWrite(citrixHandle, lastData, lastData.Length, ref bytesWritten);

                }

            }
            return output;


        }

        /// <summary>
        /// Uses the same framing as communication but for a file: a 1024-byte block holding the
        /// filename and marker, then the file's bytes in 1024-byte reads, all in one compressed
        /// stream. A name longer than the block, a missing file or any other error is caught and
        /// shown, and the file stream is closed. Nothing is returned, so callers cannot see whether
        /// the send worked.
        /// </summary>
        public static void SendData(string pathToFile, string filename)
        {

            try
            {
                citrixHandle = TSAddinInCSServer.WtsApi32.WFVirtualChannelOpen(IntPtr.Zero, -1, "TSPrint");
            }
            catch (Exception e)
            {
                citrixexist = false;
            }

            FileStream fs = null;
            try
            {
                //// ReadFile to MemoryStream-Use Gzip to COmpress the MemoryStream .. 
                MemoryStream msstr = new MemoryStream();
                GZipStream gzip = new GZipStream(msstr, CompressionMode.Compress, true);
                fs = File.OpenRead(pathToFile);
                byte[] dataBuff = new byte[1024];
                byte[] nameBytes = StrToByteArray(filename + "x!2#$");
                System.Array.Copy(nameBytes, dataBuff, nameBytes.Length);
                byte[] readBuff = new byte[1024];
                int bytesRead = 0;

                gzip.Write(dataBuff, 0, dataBuff.Length);

                while ((bytesRead = fs.Read(readBuff, 0, 1024)) != 0)
                    gzip.Write(readBuff, 0, bytesRead);

                gzip.Close();

                byte[] dataToSend = new byte[msstr.Length];
                msstr.Position = 0;
                msstr.Read(dataToSend, 0, (int)msstr.Length);

                int iBytesWritten = 0;

                fs.Close();

                fs.Dispose();

                fs = null;
                gzip = null;

                msstr.Close();

                // Same fallback order as communication: the WTS write first, then SendDataCitrix
                // only if that write failed and the WF open did not throw.
                bool sent = TSAddinInCSServer.WtsApi32.WTSVirtualChannelWrite(tsRecvHandle, dataToSend, dataToSend.Length, ref iBytesWritten);

                if (!sent && citrixexist)
                {
                    sent = SendDataCitrix(dataToSend);
                }

                if (!sent)
                {
                    TSAddinInCSServer.CommunicationError errorDialog = new TSAddinInCSServer.CommunicationError();
                    errorDialog.ShowDialog();
                }

            }
            catch (Exception e)
            {
                if (fs != null) fs.Close();
                MessageBox.Show(e.Message, "TSPrint Send Data Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
