namespace SolbeNia;

/// <summary>
/// One loaded source: a store file with its folders, or a folder of .msg files.
/// </summary>
public class sourceFileList
{
    public string FilePath;
    public List<clsFolderList> FolderList = new List<clsFolderList>();
    public TreeNode treeNode;
    public List<string> emlfileList = new List<string>();
}

public class clsFolderList
{
    public string FullPath;
    public Aspose.Email.Storage.Pst.FolderInfo folderInfo;
}

/// <summary>
/// One row of the header list.
/// </summary>
public class clsMessageHeader
{
    public int no;
    public bool Att;
    public string cPath;
    public string Date;
    public string From;
    public string Subject;
    public string szTo;
    public string szCc;
    public string szTYPE;
}
