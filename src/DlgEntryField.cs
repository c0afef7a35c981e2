/*
 * Modal single-line text prompt. The constructor sets the title, the initial text and the letter
 * casing. OK copies the edited text into entryField before closing.
 */
using System;
using System.Windows.Forms;


namespace DualRFHeadUSB
{
    public partial class DlgEntryField : Form
    {
        public string entryField;

        public DlgEntryField(string title, string entryField, bool upper)
        {
            InitializeComponent();
            this.entryField = entryField;
            tbEntryField.Text = entryField;
            tbEntryField.CharacterCasing = upper ? CharacterCasing.Upper : CharacterCasing.Normal;
            Text = title;
            tbEntryField.Focus();
        }

        public DlgEntryField()
        {
            InitializeComponent();
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Cancel or Esc leaves entryField at its initial value, because only this handler
            // copies the box text back.
            DialogResult = DialogResult.OK;
            entryField = tbEntryField.Text;
            Close();
        }

        private void DlgEntryField_Load(object sender, EventArgs e)
        {
        }


    }
}
