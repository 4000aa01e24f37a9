using Aspose.Email.Storage.Pst;

namespace SolbeNia;

/// <summary>
/// Loads one source into sourceFileListData: a store file, or a folder of .msg files.
/// </summary>
public partial class BrowseLoadDialog : Form
{
    public List<sourceFileList> sourceFileListData;

    public BrowseLoadDialog()
    {
        InitializeComponent();
    }

    private void Button_File_Click(object sender, EventArgs e)
    {
        using var dialog = new OpenFileDialog { Filter = "Outlook data files (*.pst;*.ost)|*.pst;*.ost|All files (*.*)|*.*" };
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            textBox_Path.Text = dialog.FileName;
        }
    }

    private void Button_Folder_Click(object sender, EventArgs e)
    {
        using var dialog = new FolderBrowserDialog();
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            textBox_Path.Text = dialog.SelectedPath;
        }
    }

    /// <summary>
    /// A folder becomes a source of its .msg files, a file a store with every folder at every
    /// depth. Anything else, or a store that fails to open, is reported and the dialog stays open.
    /// </summary>
    private void Button_Load_Click(object sender, EventArgs e)
    {
        string szPath = textBox_Path.Text.Trim();
        try
        {
            var item = new sourceFileList { FilePath = szPath };
            if (Directory.Exists(szPath))
            {
                item.emlfileList.AddRange(Directory.GetFiles(szPath, "*.msg"));
            }
            else if (File.Exists(szPath))
            {
                addFolders(item, PersonalStorage.FromFile(szPath).RootFolder, szPath);
            }
            else
            {
                throw new FileNotFoundException("Neither a file nor a folder: " + szPath);
            }
            sourceFileListData.Add(item);
            Close();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, Constants.g_convMSG_err, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Adds each folder under the given one with its full path, the file's path and the folder
    /// names joined by backslashes, as refreshTreeData reads it.
    /// </summary>
    private void addFolders(sourceFileList item, FolderInfo folder, string szPath)
    {
        foreach (var subFolder in folder.GetSubFolders())
        {
            string szFullPath = szPath + "\\" + subFolder.DisplayName;
            item.FolderList.Add(new clsFolderList { FullPath = szFullPath, folderInfo = subFolder });
            addFolders(item, subFolder, szFullPath);
        }
    }
}
