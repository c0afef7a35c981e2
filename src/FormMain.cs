/*
 * Runs the main window that drives a DualRFHead link. Connect toggles the link open or closed, and
 * Send command asks for one line in a DlgEntryField and sends it with a carriage return.
 * Measurement and parameter events from the link update the property grid, the packet label and
 * the parameter list. All handlers share the dualRFHead field, which each successful Connect click
 * replaces.
 */
using System;
using System.Windows.Forms;


namespace DualRFHeadUSB
{
    public partial class FormMain : Form
    {
        // A new DualRFHead is made on every Connect, as Close disposes its port.
        DualRFHead dualRFHead = new DualRFHead();
        /// <summary>
        /// Text of the last command confirmed with OK, so the dialog opens with it next time. It
        /// starts empty.
        /// </summary>
        string lastCommand = "";

        public FormMain()
        {
            InitializeComponent();
        }

        private void btConnect_Click(object sender, EventArgs e)
        {
            // When the link is open, the button only closes it and returns, so one click never
            // closes and reopens.
            if (dualRFHead.isConnectionOpen())
            {
                dualRFHead.Close();
                btConnect.Text = "Connect";
                lbStatus.Text = "Disconnected";
                return;
            }

            // Both handlers are attached to the new object before initCommunication is called.
            dualRFHead = new DualRFHead();
            dualRFHead.eventDualRFHead += dualRFHead_eventDualRFHead;
            dualRFHead.eventParameter += dualRFHead_eventParameter;
            // The decimal spin value, from 0 to 1000000, is cast to int. If opening fails, the
            // button keeps its Connect text.
            if (dualRFHead.initCommunication(tbPort.Text, (int)nudBaudrate.Value))
            {
                btConnect.Text = "Disconnect";
                lbStatus.Text = "Connected to " + tbPort.Text;
            }
            else
            {
                lbStatus.Text = "Could not open port " + tbPort.Text;
            }
        }

        private void btSend_Click(object sender, EventArgs e)
        {
            using (DlgEntryField dlg = new DlgEntryField("Command", lastCommand, true))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    lastCommand = dlg.entryField;
                    // The command is kept in lastCommand even when sending fails. A false result
                    // is shown as not connected.
                    if (!dualRFHead.sendData(lastCommand + "\r"))
                    {
                        lbStatus.Text = "Dual RF Head not connected";
                    }
                }
            }
        }

        // Both events come on the serial port's thread, so they are marshalled to the UI thread.
        private void dualRFHead_eventDualRFHead(object sender, DualRFHeadDataArgs e)
        {
            // The packet count is read here on the event's thread, so the label shows the count as
            // it was when this event arrived.
            int packets = ((DualRFHead)sender).numPackets;
            BeginInvoke((Action)(() =>
            {
                pgData.SelectedObject = e;
                lbPackets.Text = "Packets: " + packets;
            }));
        }

        private void dualRFHead_eventParameter(object sender, ParameterArgs e)
        {
            // Lines are only ever appended and the list is never cleared, not even when
            // reconnecting.
            BeginInvoke((Action)(() => lstParameters.Items.Add(e.identifier + " = " + e.value)));
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            dualRFHead.Close();
        }
    }
}
