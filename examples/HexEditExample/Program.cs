using System;
using System.IO;
using System.Windows.Forms;
using UIControl;

namespace HexEditExample {
    // The HexEditControl editable and with its context menu, holding the bytes of the file named on the
    // command line, or a short string without one.
    static class Program {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();

            HexEdit style = new HexEdit();
            style.IsReadOnly = false;
            style.IsSupportMenu = true;

            HexEditControl hexEdit = new HexEditControl();
            hexEdit.HexEdit(style);
            hexEdit.Dock = DockStyle.Fill;
            if (args.Length > 0)
                hexEdit.AddHexEditData(File.ReadAllBytes(args[0]));
            else
                hexEdit.AddHexEditData("Click a byte to edit it; right-click for the menu.");

            Form frm = new Form();
            frm.Text = "HexEditControl example";
            frm.ClientSize = new System.Drawing.Size(760, 400);
            frm.Controls.Add(hexEdit);
            Application.Run(frm);
        }
    }
}
