/*
 * Dialog that lists the files of FileList and shows for each one whether it is in ExpectedPath, in
 * the folder given in the folder box, or not found. It lets the user choose between copying the
 * files and writing that folder into the INI file. The caller sets FileList, ExpectedPath,
 * InifileFound and TempPath before showing the dialog, and the Load handler applies them and runs
 * CheckFiles. Each change of the folder box runs CheckFiles again, which enables OK only when
 * every file is found in one of the two folders. After OK, the choice is left in UserAction, while
 * AsExpected and TempPath hold the last check's result and folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MAI
{
    /// <summary>
    /// Holds only the file name, which CheckFiles joins to a folder with a backslash.
    /// </summary>
    internal class MAIdependencyItem
    {
        public string Name;
    }

    internal enum dependencyAction
    {
        edaCopy,
        edaINI
    }

    /// <summary>
    /// Shows the MAI files that are not found in ExpectedPath and lets the user pick the folder that holds them.
    /// </summary>
    internal class FormResolveMissingDependencies : Form
    {
        /// <summary>
        /// Read on every check, so entries added after the form has loaded appear at the next
        /// check.
        /// </summary>
        public List<MAIdependencyItem> FileList = new List<MAIdependencyItem>();
        public string ExpectedPath = "";
        /// <summary>
        /// Read only in the Load handler, so it must be set before the form is shown for the INI
        /// option to be enabled.
        /// </summary>
        public bool InifileFound = false;
        /// <summary>
        /// Written by CheckFiles. It is true only when every file is in ExpectedPath itself, and it
        /// is also true when FileList is empty.
        /// </summary>
        public bool AsExpected = false;
        public dependencyAction UserAction = dependencyAction.edaCopy;

        private ListView m_Files = new ListView();
        private Label m_Expected = new Label();
        private TextBox m_TempPath = new TextBox();
        private RadioButton m_Copy = new RadioButton();
        private RadioButton m_INI = new RadioButton();
        private Button m_OK = new Button();

        public FormResolveMissingDependencies()
        {
            Text = "MAI assemblies missing";
            ClientSize = new System.Drawing.Size(560, 420);
            StartPosition = FormStartPosition.CenterScreen;

            m_Expected.SetBounds(10, 10, 540, 40);
            m_Files.SetBounds(10, 55, 540, 230);
            m_Files.View = View.Details;
            m_Files.Columns.Add("File", 300);
            m_Files.Columns.Add("Found in", 220);

            Label Folder = new Label();
            Folder.Text = "Folder that holds the files:";
            Folder.SetBounds(10, 295, 180, 20);
            m_TempPath.SetBounds(190, 292, 280, 20);
            // Each keystroke in the folder box checks all files again, so the list and the OK
            // button follow the text.
            m_TempPath.TextChanged += delegate { CheckFiles(); };
            Button Browse = new Button();
            Browse.Text = "...";
            Browse.SetBounds(480, 290, 70, 24);
            Browse.Click += delegate
            {
                using (FolderBrowserDialog Browser = new FolderBrowserDialog())
                {
                    if (Browser.ShowDialog(this) == DialogResult.OK)
                        m_TempPath.Text = Browser.SelectedPath;
                }
            };

            m_Copy.Text = "Copy the files into the expected folder";
            m_Copy.SetBounds(10, 322, 540, 20);
            // The two radio buttons share one container, so checking one unchecks the other.
            // Copying is the default.
            m_Copy.Checked = true;
            m_INI.Text = "Write the folder into the INI file";
            m_INI.SetBounds(10, 344, 540, 20);

            m_OK.Text = "OK";
            m_OK.SetBounds(370, 380, 85, 28);
            m_OK.Click += delegate
            {
                // UserAction is set only here, so after Cancel it keeps its earlier value.
                UserAction = m_INI.Checked ? dependencyAction.edaINI : dependencyAction.edaCopy;
                DialogResult = DialogResult.OK;
            };
            Button Cancel = new Button();
            Cancel.Text = "Cancel";
            Cancel.SetBounds(465, 380, 85, 28);
            Cancel.DialogResult = DialogResult.Cancel;
            AcceptButton = m_OK;
            CancelButton = Cancel;

            Controls.AddRange(new Control[] { m_Expected, m_Files, Folder, m_TempPath, Browse, m_Copy, m_INI, m_OK, Cancel });
            Load += delegate
            {
                m_INI.Enabled = InifileFound;
                m_TempPath.Text = TempPath;
                CheckFiles();
            };
        }

        /// <summary>
        /// There is no separate field: the property reads and writes the folder box, so setting it
        /// to a new value raises TextChanged and runs CheckFiles.
        /// </summary>
        public string TempPath
        {
            get { return m_TempPath.Text; }
            set { m_TempPath.Text = value; }
        }

        /// <summary>
        /// Looks for each file in ExpectedPath and TempPath. Sets AsExpected when all are in ExpectedPath.
        /// </summary>
        /// <returns>True when each file is in ExpectedPath or TempPath.</returns>
        public bool CheckFiles()
        {
            bool AllFound = true;
            AsExpected = true;
            // The list is rebuilt from scratch on every call.
            m_Files.Items.Clear();
            foreach (MAIdependencyItem Item in FileList)
            {
                string FoundIn = "not found";
                // With an empty ExpectedPath or an empty folder box, the path becomes "\Name",
                // which is the root of the current drive.
                if (File.Exists(ExpectedPath + @"\" + Item.Name))
                    FoundIn = ExpectedPath;
                else
                {
                    AsExpected = false;
                    // Example: with files a and b, where a is in ExpectedPath and b is only in the
                    // folder box, AsExpected ends false and AllFound ends true, so OK is enabled.
                    if (File.Exists(TempPath + @"\" + Item.Name))
                        FoundIn = TempPath;
                    else
                        AllFound = false;
                }
                m_Files.Items.Add(new ListViewItem(new string[] { Item.Name, FoundIn }));
            }
            // The label is refreshed on every check, so a change of ExpectedPath shows at the next
            // check.
            m_Expected.Text = "The MAI assemblies are expected in:\r\n" + ExpectedPath;
            m_OK.Enabled = AllFound;
            return AllFound;
        }
    }
}
