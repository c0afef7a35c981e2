// Stand-in for System.IO.Ports.SerialPort, compiled off Windows only, where Mono's own SerialPort
// cannot open a pseudo-terminal and raises no DataReceived. It opens PortName as a file (a tty or
// pseudo-terminal such as the one stubs/rfhead.py makes) and reads it on a background thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace DualRFHeadUSB
{
    public class SerialPort : IDisposable
    {
        FileStream input, output;
        Thread reader;
        readonly List<byte> received = new List<byte>();

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public bool DtrEnable { get; set; }
        public Handshake Handshake { get; set; }
        public int WriteTimeout { get; set; }
        public int ReceivedBytesThreshold { get; set; }
        public int ReadBufferSize { get; set; }

        public event SerialDataReceivedEventHandler DataReceived;

        public bool IsOpen { get { return input != null; } }

        public int BytesToRead { get { lock (received) return received.Count; } }

        public void Open()
        {
            input = new FileStream(PortName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(PortName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            reader = new Thread(Receive) { IsBackground = true };
            reader.Start();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                count = Math.Min(count, received.Count);
                received.CopyTo(0, buffer, offset, count);
                received.RemoveRange(0, count);
                return count;
            }
        }

        public void Write(string text)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            output.Write(data, 0, data.Length);
            output.Flush();
        }

        // The reader is stopped before the streams close, so that no read stays blocked on the
        // port and takes bytes meant for the next connection.
        public void Close()
        {
            if (reader != null && reader.IsAlive)
            {
                reader.Abort();
                reader.Join();
            }
            if (input != null)
            {
                input.Dispose();
                output.Dispose();
                input = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        private void Receive()
        {
            byte[] chunk = new byte[4096];
            try
            {
                int count;
                while ((count = input.Read(chunk, 0, chunk.Length)) > 0)
                {
                    lock (received)
                    {
                        received.AddRange(new ArraySegment<byte>(chunk, 0, count));
                    }
                    DataReceived?.Invoke(this, null);
                }
            }
            catch (IOException)
            {
                // The device went away.
            }
        }
    }
}
