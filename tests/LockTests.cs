namespace LockFolder.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    public class LockTests
    {
        private const string Suffix = ".{2559a1f2-21d7-11d4-bdaf-00c04f60b9f0}";
        /// <summary>
        /// A fresh folder per run, so tests never see leftover folders from earlier runs.
        /// </summary>
        private static readonly string Desktop = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "lockfolder-" + Guid.NewGuid())).FullName;

        static LockTests()
        {
            // Set in the static constructor so it is already in place before any test shows the
            // form.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Desktop);
        }

        // Shows the real form, runs the action on it, picks the named folder on the picker's desktop
        // (cancels the picker when there is none) and closes every message box; returns their captions.
        private static List<string> Drive(Action<Lock> act, string pick)
        {
            List<string> captions = new List<string>();
            using (Lock form = new Lock())
            using (Timer timer = new Timer { Interval = 100 })
            {
                bool started = false;
                timer.Tick += (s, e) =>
                {
                    // The first tick only starts the action; the dialogs it opens are handled on
                    // later ticks.
                    if (!started)
                    {
                        started = true;
                        // BeginInvoke runs the action inside the form's message loop. Closing the
                        // form afterwards ends Application.Run.
                        form.BeginInvoke((Action)(() => { act(form); form.Close(); }));
                        return;
                    }
                    // A snapshot is taken because closing a form changes OpenForms during
                    // enumeration.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        TreeView tree = open.Controls.OfType<TreeView>().FirstOrDefault();
                        if (open.Text == "Browse For Folder" && tree != null)
                        {
                            tree.Nodes[0].Expand();
                            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == pick);
                            // OK is pressed when the named folder was found, Cancel otherwise.
                            open.Controls.OfType<Button>().First(b => b.Text == (tree.SelectedNode == null ? "Cancel" : "OK")).PerformClick();
                        }
                        else
                        {
                            captions.Add(open.Text);
                            open.Close();
                        }
                    }
                };
                timer.Start();
                Application.Run(form);
            }
            return captions;
        }

        private static List<string> Click(string button, string pick)
        {
            return Drive(form => ((Button)form.Controls[button]).PerformClick(), pick);
        }

        private static string Folder(string name)
        {
            string path = Path.Combine(Desktop, name);
            Directory.CreateDirectory(path);
            // The note shows that the contents move along with the renamed folder.
            File.WriteAllText(Path.Combine(path, "note.txt"), "kept");
            return path;
        }

        [Fact]
        public void LockAddsTheSuffixOrShowsTheError()
        {
            string path = Folder("Plans");

            // Success shows one box with an empty caption.
            Assert.Equal(new[] { "" }, Click("btnLock", "Plans"));
            Assert.False(Directory.Exists(path));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(path + Suffix, "note.txt")));

            // A locked twin already stands there: the rename fails and the folder stays.
            Folder("Plans");
            Assert.Equal(new[] { "Important" }, Click("btnLock", "Plans"));
            Assert.True(Directory.Exists(path));
        }

        [Fact]
        public void CtrlLOnTheFocusedButtonShowsAGreeting()
        {
            // WndProc is protected, so it is reached through reflection to feed keys without a
            // real keyboard.
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

            // L alone shows nothing; only Ctrl+L opens a box.
            Assert.Single(Drive(form =>
            {
                foreach (Keys keys in new[] { Keys.L, Keys.Control | Keys.L })
                {
                    // 0x100 is WM_KEYDOWN; the key code travels in wParam.
                    Message key = Message.Create(form.ActiveControl.Handle, 0x100, (IntPtr)(int)keys, IntPtr.Zero);
                    wndProc.Invoke(form.ActiveControl, new object[] { key });
                }
            }, null));
        }

        [Fact]
        public void ActiveStripsTheSuffixOrShowsTheError()
        {
            string locked = Folder("Photos" + Suffix);
            string plain = Folder("Music");

            Assert.Equal(new[] { "" }, Click("btnActive", "Photos" + Suffix));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(Desktop, "Photos", "note.txt")));
            Assert.False(Directory.Exists(locked));

            // A folder without the suffix cannot be unlocked and keeps its contents.
            Assert.Equal(new[] { "Important" }, Click("btnActive", "Music"));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(plain, "note.txt")));
        }
    }
}
