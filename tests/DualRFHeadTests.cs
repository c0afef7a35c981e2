/*
 * Tests DualRFHead end to end against rfhead.py, a Python script started for each test on a fresh
 * temporary path. Lines that the script prints are collected in printed. Lines given to Type go to
 * the script's input and reach DualRFHead through that path. The link's events fill blocking
 * collections, so a test waits up to Timeout instead of sleeping.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DualRFHeadUSB.Tests
{
    // Each test runs DualRFHead against stubs/rfhead.py on a fresh pseudo-terminal path.
    public class DualRFHeadTests : IDisposable
    {
        /// <summary>
        /// Every wait is capped at 5000 ms. TryTake then returns false, so a lost event fails an
        /// assertion instead of hanging the run.
        /// </summary>
        const int Timeout = 5000;
        /// <summary>
        /// One line with every field the first test checks, including W and dBm pairs, Peak
        /// prefixes and SWR written as 1:x.
        /// </summary>
        const string Measurement = "CNT=42, VERS=1.5, FWD=12.5 W, FWD=40.97 dBm, Peak FWD=20.5 W, Peak FWD=43.12 dBm, "
            + "REF=0.5 W, REF=26.99 dBm, Peak REF=0.8 W, Peak REF=29.03 dBm, SWR=1:1.25, Vfwd=1.23, Vref=0.12, TEMP=23.5";

        /// <summary>
        /// The Guid "N" format gives 32 hex digits and no hyphens, so each test gets its own path.
        /// </summary>
        readonly string path = Path.Combine(Path.GetTempPath(), "rfhead-" + Guid.NewGuid().ToString("N"));
        readonly Process head;
        readonly BlockingCollection<string> printed = new BlockingCollection<string>();
        readonly BlockingCollection<DualRFHeadDataArgs> measurements = new BlockingCollection<DualRFHeadDataArgs>();
        readonly BlockingCollection<ParameterArgs> parameters = new BlockingCollection<ParameterArgs>();

        public DualRFHeadTests()
        {
            // The script is run from the test output directory, so rfhead.py must be present
            // there.
            head = Process.Start(new ProcessStartInfo("python3", "rfhead.py " + path)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            head.OutputDataReceived += (s, e) => { if (e.Data != null) printed.Add(e.Data); };
            head.BeginOutputReadLine();
            // Blocks until the script's first printed line names the path, so no test opens the
            // path before then.
            Assert.True(printed.TryTake(out string listening, Timeout) && listening.Contains(path));
        }

        public void Dispose()
        {
            // The script is killed and waited for before its path is deleted.
            head.Kill();
            head.WaitForExit();
            File.Delete(path);
        }

        DualRFHead Open()
        {
            var dualRFHead = new DualRFHead();
            dualRFHead.eventDualRFHead += (s, e) => measurements.Add(e);
            dualRFHead.eventParameter += (s, e) => parameters.Add(e);
            Assert.True(dualRFHead.initCommunication(path, 115200));
            return dualRFHead;
        }

        void Type(string line)
        {
            head.StandardInput.WriteLine(line);
            head.StandardInput.Flush();
        }

        [Fact]
        public void MeasurementLineRaisesEveryValueAndBadChecksumNothing()
        {
            var dualRFHead = Open();
            // A line ending in a tab and 0000 is sent first. The next event must still be CNT=42
            // and numPackets must be 1, so this line must raise nothing and not be counted.
            Type("CNT=1, TEMP=99.0\t0000");
            Type(Measurement);

            Assert.True(measurements.TryTake(out DualRFHeadDataArgs e, Timeout));
            Assert.Equal(42u, e.tick);
            Assert.Equal(1.5, e.version);
            Assert.Equal(new[] { 12.5, 40.97, 20.5, 43.12 }, new[] { e.fwdPowerW, e.fwdPowerdBm, e.fwdPeakPowerW, e.fwdPeakPowerdBm });
            Assert.Equal(new[] { 0.5, 26.99, 0.8, 29.03 }, new[] { e.refPowerW, e.refPowerdBm, e.refPeakPowerW, e.refPeakPowerdBm });
            Assert.Equal(new[] { 1.25, 1.23, 0.12, 23.5 }, new[] { e.vswr, e.vFWD, e.vREF, e.temp });
            Assert.StartsWith(Measurement + "\t", e.rawData);
            // The received line carries a tab and four more characters than Type wrote, so its
            // length is Measurement.Length + 5.
            Assert.Equal(Measurement.Length + 5, e.rawData.Length);
            Assert.Equal(1, dualRFHead.numPackets);
            dualRFHead.Close();
        }

        [Fact]
        public void CommandReachesHeadAndItsAnswerRaisesParameter()
        {
            var dualRFHead = Open();
            // A parameter with no value and one with a non-numeric value come first. The first
            // parameter event must still be GAIN = 2.5, so neither of them may raise one.
            Type("PARM: GAIN");
            Type("PARM: GAIN=high");
            Assert.True(dualRFHead.sendData("GAIN=2.5\r"));

            // The script's next printed line must echo the command without its trailing carriage
            // return.
            Assert.True(printed.TryTake(out string received, Timeout));
            Assert.Equal("received: GAIN=2.5", received);
            Assert.True(parameters.TryTake(out ParameterArgs p, Timeout));
            Assert.Equal("GAIN", p.identifier);
            Assert.Equal(2.5, p.value);
            dualRFHead.Close();
        }

        [Fact]
        public void ConnectionOpensOnceAndReopensAfterClose()
        {
            // Before any connection, sending fails, and opening fails both for a missing path and
            // for an empty name.
            var unopened = new DualRFHead();
            Assert.False(unopened.sendData("GAIN=2.5\r"));
            Assert.False(unopened.initCommunication(path + "-missing", 115200));
            Assert.False(unopened.initCommunication("", 115200));

            var first = Open();
            // Opening again an object that is already open must return false.
            Assert.False(first.initCommunication(path, 115200));
            first.Close();
            Assert.False(first.isConnectionOpen());

            // A new object on the same path must receive after the first one has closed. A line
            // with only CNT and TEMP still fills those two fields.
            var second = Open();
            var received = new BlockingCollection<DualRFHeadDataArgs>();
            second.eventDualRFHead += (s, args) => received.Add(args);
            Type("CNT=7, TEMP=21.5");
            Assert.True(received.TryTake(out DualRFHeadDataArgs e, Timeout));
            Assert.Equal(7u, e.tick);
            Assert.Equal(21.5, e.temp);
            second.Close();
        }
    }
}
