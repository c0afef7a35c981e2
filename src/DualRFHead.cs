/*
 * Talks to a measurement head over a serial port. initCommunication opens the port and starts a
 * background thread, and MyPort_DataReceived assembles incoming bytes into
 * carriage-return-terminated lines. Lines containing CNT= are checked against a trailing hex
 * CRC16, split into comma-separated fields and delivered as DualRFHeadDataArgs through
 * eventDualRFHead. Lines starting with PARM: become ParameterArgs on eventParameter. Both events
 * are raised on the serial port's receive thread, not on the caller's thread. sendData writes
 * commands under a lock, and Close stops the thread and disposes the port.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Threading;
using System.IO.Ports;
using System.Linq;

namespace DualRFHeadUSB
{
    public class DualRFHead
    {
        #region Variable/Object Declaration

        SerialPort serialport = new SerialPort();
        /// <summary>
        /// Serializes sendData calls so that writes from different threads do not interleave on the
        /// port.
        /// </summary>
        readonly object mutTX = new object();                 //Used for synchronization
        Thread threadHandler;
        private ThreadStart tsHandler;               //Thread handler for polling thread

        /// <summary>
        /// Holds a partial line across DataReceived calls. A chunk may end mid-line, so characters
        /// collect here until a carriage return arrives.
        /// </summary>
        private string strAccu = "";
        private DateTime timeStamplastMessage;

        public event EventHandler<DualRFHeadDataArgs> eventDualRFHead;                    //Public event to update UI in main UI thread
        public event EventHandler<ParameterArgs> eventParameter;                    //Public event to update UI in main UI thread

        /// <summary>
        /// Counts measurement lines that passed the CRC check. It is only incremented and is never
        /// reset in this class.
        /// </summary>
        public int numPackets = 0;
        #endregion

        #region Member functions
        public DualRFHead() {
        }

        //Check if communication port is open
        //=======================================================================
        public bool isConnectionOpen()
        {
            return serialport.IsOpen;
        }
        //=======================================================================
        public bool initCommunication(string comPort, int baudrate)
        {
            // Returns true only when the port ends up open. An already open port, or any exception
            // while configuring or opening, yields false, and the exception message is only
            // logged.
            Console.WriteLine("Dual RF Head init port, comport=" + comPort + ", baudrate=" + baudrate.ToString());
            // Dropping any leftover partial line keeps bytes from an earlier session from being
            // prefixed to the first new line.
            strAccu = "";

            try
            {
                if (isConnectionOpen())
                {
                    Console.WriteLine("Dual RF Head, already open");
                    return false;
                }
                else
                {
                    serialport.PortName = comPort;
                    serialport.BaudRate = baudrate;
                    serialport.DtrEnable = true;
                    serialport.Handshake = Handshake.None;
                    // The handler is subscribed before Open so that no received data is missed.
                    // With a threshold of 1 it fires as soon as any byte is buffered.
                    serialport.DataReceived += new SerialDataReceivedEventHandler(MyPort_DataReceived);
                    // A write blocked longer than 200 ms throws a timeout, which sendData catches
                    // and reports as false.
                    serialport.WriteTimeout = 200;
                    serialport.ReceivedBytesThreshold = 1;
                    serialport.ReadBufferSize = 4096;                                         // Read block buffer
                    serialport.Open();
                    Console.WriteLine("Opening serial port");

                    // Start thread for handling and polling
                    if ((threadHandler == null) || !threadHandler.IsAlive)
                    {
                        // A polling thread is created only if none is running, so repeated opens
                        // do not stack threads. As a background thread it does not keep the
                        // process alive.
                        tsHandler = new ThreadStart(thPoll);
                        threadHandler = new Thread(tsHandler);
                        threadHandler.Priority = ThreadPriority.AboveNormal;
                        threadHandler.IsBackground = true;
                        threadHandler.Start();
                    }

                    return serialport.IsOpen;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Dual RF Head, could not open port! Exception=" + ex.Message);
                return false;
            }
        }


        //=======================================================================
        private void MyPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // Runs on a thread owned by SerialPort, so every event raised from here reaches
            // subscribers on that thread.
            SerialPort sp = (SerialPort)sender;

            // Reads exactly the bytes buffered now, decodes them as UTF-8 and walks the result one
            // character at a time.
            byte[] indata = new byte[sp.BytesToRead];
            sp.Read(indata, 0, indata.Length);

            string tmpData = System.Text.Encoding.UTF8.GetString(indata);

            for (int dataIdx = 0; dataIdx < tmpData.Length; dataIdx++)
            {

                if (tmpData[dataIdx] == 0x0A) // line feeds are ignored, carriage return ends a line
                {

                }
                else if (tmpData[dataIdx] == 0x0D)
                {
                    // The CRC16 is folded over every byte except the last five characters, which
                    // hold a separator and four hex digits. For "CNT=7,TEMP=25\tB3A1" the CRC
                    // covers "CNT=7,TEMP=25" and is compared with "B3A1" as four uppercase hex
                    // digits. A line of five characters or fewer keeps crc at 0.
                    ushort crc = 0;
                    if (strAccu.Length > 5)
                    {
                        byte[] crcBytes = System.Text.Encoding.UTF8.GetBytes(strAccu.Substring(0, strAccu.Length - 5));
                        for (int iCRC = 0; iCRC < crcBytes.Length; iCRC++)
                        {
                            crc = CalcCRC16.CRC16.Calc(crc, crcBytes[iCRC]);
                        }
                    }
                    // A line containing CNT= is treated as a measurement. If its checksum does not
                    // match, it is dropped and no event is raised.
                    if (strAccu.Contains("CNT="))
                    {
                        if (strAccu.Substring(strAccu.Length - 4, 4) == crc.ToString("X4"))
                        {
                            string rawData = strAccu;
                            // rawData keeps the full line with its checksum, while the fields are
                            // parsed from this stripped copy.
                            strAccu = strAccu.Substring(0, strAccu.Length - 5); // remove \t + checksum

                            numPackets++;

                            DualRFHeadDataArgs er = new DualRFHeadDataArgs();
                            er.rawData = rawData;

                            // Each field is reduced to its number: the text after '=', then after
                            // ':', then before the first space. "FWD=12.5 W" gives 12.5 and
                            // "SWR=1:1.25" gives 1.25. The unit suffix, " W" or " dBm", decides
                            // which property receives the value.
                            foreach (var part in strAccu.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                // A field that fails to parse is skipped on its own. That property
                                // stays at 0 while the rest of the line is still used.
                                try
                                {
                                    string tmp = part.Trim();
                                    string val = tmp.Substring(tmp.IndexOf('=') + 1).Trim();
                                    if (val.Contains(':'))
                                    {
                                        val = val.Substring(val.IndexOf(':') + 1);
                                    }
                                    if (val.Contains(' '))
                                    {
                                        val = val.Substring(0, val.IndexOf(' '));
                                    }

                                    if (tmp.StartsWith("CNT="))
                                    {
                                        // The en-US number format makes '.' the decimal separator
                                        // regardless of the machine's culture.
                                        er.tick = UInt32.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("VERS="))
                                    {
                                        er.version = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("FWD=") && tmp.Contains(" W"))
                                    {
                                        er.fwdPowerW = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    // "Peak FWD=" does not start with "FWD=", so peak and average
                                    // values land in separate properties.
                                    if (tmp.StartsWith("Peak FWD=") && tmp.Contains(" W"))
                                    {
                                        er.fwdPeakPowerW = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("Peak FWD=") && tmp.Contains(" dBm"))
                                    {
                                        er.fwdPeakPowerdBm = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("FWD=") && tmp.Contains(" dBm"))
                                    {
                                        er.fwdPowerdBm = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("REF=") && tmp.Contains(" W"))
                                    {
                                        er.refPowerW = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }

                                    if (tmp.StartsWith("Peak REF=") && tmp.Contains(" W"))
                                    {
                                        er.refPeakPowerW = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("Peak REF=") && tmp.Contains(" dBm"))
                                    {
                                        er.refPeakPowerdBm = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("REF=") && tmp.Contains(" dBm"))
                                    {
                                        er.refPowerdBm = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }

                                    if (tmp.StartsWith("SWR=1:"))
                                    {
                                        er.vswr = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("Vfwd="))
                                    {
                                        er.vFWD = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("Vref="))
                                    {
                                        er.vREF = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                    if (tmp.StartsWith("TEMP="))
                                    {
                                        er.temp = double.Parse(val, new CultureInfo("en-US").NumberFormat);
                                    }
                                }
                                catch (Exception)
                                {

                                }

                            }

                            // Properties whose fields are absent from the line stay at their
                            // default of 0.
                            OnDualRFHead(er);
                        }
                    }
                    else if (strAccu.StartsWith("PARM: "))
                    {
                        // Reached only when the line has no CNT=, and parameter lines carry no
                        // checksum. Only the second space-separated token is used: "PARM: A=1.5"
                        // gives identifier "A" and value 1.5. A token without '=' or with a
                        // non-numeric value is logged and the line is dropped.
                        Console.WriteLine("PARM::=[" + strAccu + "]");
                        try
                        {
                            var tmp = strAccu.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            var identifier = tmp[1].Substring(0, tmp[1].IndexOf('=')).Trim();
                            var parm = tmp[1].Substring(tmp[1].IndexOf('=') + 1).Trim();

                            ParameterArgs er = new ParameterArgs();
                            er.identifier = identifier;
                            er.value = double.Parse(parm, new CultureInfo("en-US").NumberFormat);

                            OnParameter(er);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Dual RF Head, bad parameter line! Exception=" + ex.Message);
                        }
                    }

                    // Every carriage return clears the accumulator, whether the line was used,
                    // rejected or unrecognised.
                    strAccu = "";
                }
                else
                {
                    // Any character other than LF or CR, including a tab, becomes part of the
                    // current line.
                    strAccu += tmpData[dataIdx].ToString();
                }
            }
            // Updated after every chunk, whether or not the chunk completed a line.
            timeStamplastMessage = DateTime.Now;
        }

        //Close serial port 
        //=======================================================================
        //Stop Thread and close serial port and dispose serial port instance
        public void Close()
        {
            // The polling thread is stopped before the port is closed. Its loop catches the abort
            // and logs that it stopped.
            if ((threadHandler != null) && (threadHandler.IsAlive))
            {
                threadHandler.Abort();
                Console.WriteLine("Stopping thPoll() thread");
            }

            Console.WriteLine("Dual RF Head Closing port");
            try
            {
                // Errors from closing or disposing the port are logged, not thrown, so Close
                // itself does not throw for port errors.
                serialport.Close();
                serialport.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Close:: " + ex.Message);
            }
            Console.WriteLine("Dual RF Head port closed");
        }

        //Send data through the communication port
        //=======================================================================
        public bool sendData(string data)
        {
            // If port is not open return false
            if (!isConnectionOpen())
            {
                // Returns false when the port is closed or the write throws, including on the 200
                // ms write timeout. The string is sent exactly as given, with no terminator added.
                return false;
            }

            lock (mutTX)
            {
                try
                {
                    serialport.Write(data);
                    Console.WriteLine("Sending data to Dual RF Head::[" + data.Replace("\r", "<CR>") + "]");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Dual RF Head Senddata:" + ex);
                    return false;
                }
            }
            return true;
        }

        //Polling thread. 
        //=======================================================================
        private void thPoll()
        {
            // Runs until Close aborts it. The abort is caught below, so the thread ends with a log
            // line instead of an unhandled exception.
            Console.WriteLine("thPoll() started");
            Thread.Sleep(1000);

            if (!isConnectionOpen())
            {
            }

            try
            {
                while (true)
                {
                    if (isConnectionOpen())
                    {
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (ThreadAbortException)
            {
                Console.WriteLine("thPoll() stopped");
            }

        }

        #endregion

        #region EventHandling

        protected virtual void OnDualRFHead(DualRFHeadDataArgs e)
        {
            // The null-conditional call skips raising when there are no subscribers. Handlers run
            // synchronously on the receive thread, so a slow handler delays parsing of the next
            // bytes.
            eventDualRFHead?.Invoke(this, e);
        }

        protected virtual void OnParameter(ParameterArgs e)
        {
            eventParameter?.Invoke(this, e);
        }

        #endregion

    }



    /// <summary>
    /// Carries a value from a PARM: line: identifier is the text before '=' and value is the number
    /// after it.
    /// </summary>
    public class ParameterArgs : EventArgs
    {
        public string identifier { get; set; }
        public double value { get; set; }
    }


    /// <summary>
    /// One parsed measurement line. Any property whose field was missing or could not be parsed
    /// stays 0, and rawData holds the full line including the checksum suffix.
    /// </summary>
    public class DualRFHeadDataArgs : EventArgs
    {
        public uint tick { get; set; }
        public double version { get; set; }

        public double fwdPowerW { get; set; }
        public double fwdPeakPowerW { get; set; }

        public double fwdPowerdBm { get; set; }
        public double fwdPeakPowerdBm { get; set; }

        public double vFWD { get; set; }

        public double refPowerW { get; set; }
        public double refPeakPowerW { get; set; }

        public double refPowerdBm { get; set; }
        public double refPeakPowerdBm { get; set; }

        public double vREF { get; set; }

        public double vswr { get; set; }


        public double temp { get; set; }

        public string rawData { get; set; }
    }

}
