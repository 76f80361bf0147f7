/*
 * A small Windows Forms window with two buttons that rename a folder the user picks. The Lock
 * button appends a fixed suffix to the folder's full path, and the Active button strips that
 * suffix out of the picked path. Each handler opens a folder picker, builds the new path, calls
 * Directory.Move, and reports the result in a message box. Ctrl+L shows a message because
 * KeyPreview is set.
 */
namespace LockFolder
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class Lock : Form
    {
        private Button btnLock;
        private Button btnActive;
        private IContainer components = null;

        public Lock()
        {
            this.InitializeComponent();
        }



        private void LockFo()
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                DirectoryInfo dir = new DirectoryInfo(fbd.SelectedPath);
                string folderpath = dir.FullName;
                // Appending to the full path keeps the folder in the same parent, so only its name
                // changes: C:\Data becomes C:\Data followed by the suffix.
                string newpath = folderpath + ".{2559a1f2-21d7-11d4-bdaf-00c04f60b9f0}";


                try
                {
                    // Any exception from the move, such as an existing target or a folder in use,
                    // falls to the catch below and produces the same generic message.
                    Directory.Move(folderpath, newpath);
                    MessageBox.Show("Lock folder successful!");
                }
                catch
                {
                    MessageBox.Show("Error! Try another Folder.", "Important", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                }

            }
        }

        //UnlockFolder
        private void UnLockFo()
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                DirectoryInfo dir = new DirectoryInfo(fbd.SelectedPath);
                string folderpath = dir.FullName;
                // Replace removes every occurrence of the suffix. If the picked folder lacks it,
                // newpath equals folderpath, and the move below throws into the catch.
                string newpath = folderpath.Replace(".{2559a1f2-21d7-11d4-bdaf-00c04f60b9f0}", "");



                try
                {

                    Directory.Move(folderpath, newpath);
                    MessageBox.Show("Unlock folder successful!");
                }
                catch
                {
                    MessageBox.Show("Error! Try another Folder.", "Important", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                }
            }
        }


        private void btnLock_Click(object sender, EventArgs e)
        {
            LockFo();
        }

        private void btnActive_Click(object sender, EventArgs e)
        {
            UnLockFo();
        }

        private void Lock_Load(object sender, EventArgs e)
        {

        }

        private void Lock_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets this form-level handler see keys even while a button has focus. The
            // KeyCode name "L" together with Control matches Ctrl+L.
            if (e.Control && e.KeyCode.ToString() == "L")
            {
                MessageBox.Show("heloo!");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the Lock and Active buttons to LockFo and UnLockFo through their Click handlers,
        /// and loads the window icon from resources under the key $this.Icon.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Lock));
            this.btnLock = new Button();
            this.btnActive = new Button();
            base.SuspendLayout();
            this.btnLock.BackColor = Color.Black;
            this.btnLock.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnLock.ForeColor = SystemColors.ButtonHighlight;
            this.btnLock.Location = new Point(12, 12);
            this.btnLock.Name = "btnLock";
            this.btnLock.Size = new Size(86, 38);
            this.btnLock.TabIndex = 0;
            this.btnLock.Text = "Lock";
            this.btnLock.UseVisualStyleBackColor = false;
            this.btnLock.Click += new EventHandler(this.btnLock_Click);
            this.btnActive.BackColor = Color.Black;
            this.btnActive.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnActive.ForeColor = SystemColors.ButtonHighlight;
            this.btnActive.Location = new Point(120, 12);
            this.btnActive.Name = "btnActive";
            this.btnActive.Size = new Size(86, 38);
            this.btnActive.TabIndex = 1;
            this.btnActive.Text = "Active";
            this.btnActive.UseVisualStyleBackColor = false;
            this.btnActive.Click += new EventHandler(this.btnActive_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.Black;
            base.ClientSize = new Size(221, 70);
            base.Controls.Add(this.btnActive);
            base.Controls.Add(this.btnLock);
            this.ForeColor = SystemColors.ActiveCaptionText;
            base.KeyPreview = true;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Lock";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FolderLock -by Kestrel";
            base.Load += new EventHandler(this.Lock_Load);
            base.KeyDown += new KeyEventHandler(this.Lock_KeyDown);
            base.ResumeLayout(false);
        }
    }
}
