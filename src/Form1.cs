/*
 * Shows the folders of loaded source files as a tree filtered by item type, and lists message
 * headers for a selected source file on a background thread. A dialog fills sourceFileListData.
 * refreshTreeData then rebuilds treeView1 from it, gives each entry a root node and stores that
 * node's reference back in the entry. Selecting a node starts a BackgroundWorker whose handler
 * matches that reference, reads each message file through Aspose.Email and adds one header per
 * message to the list view, marshalling control changes onto the UI thread with Invoke. A Cancel
 * button sets a volatile flag that the listing loop polls between messages, and helpers for
 * deleting folders, writing bytes and converting RTF to text sit alongside.
 */
namespace SolbeNia;

public partial class Form1 : Form
{
    /// <summary>
    /// Passed to BrowseLoadDialog before it opens and read when it closes to build the tree roots;
    /// refreshTreeData sets each entry's treeNode.
    /// </summary>
    private List<sourceFileList> sourceFileListData = new List<sourceFileList>();
    /// <summary>
    /// Holds the folder list of the entry refreshTreeData is rebuilding; it is reassigned for each
    /// entry, so after a rebuild it refers to the last entry's folders.
    /// </summary>
    private List<clsFolderList> folderListData;
    /// <summary>
    /// Entry whose root node matched the selection in the latest listing run, or null when none
    /// matched; reset at the start of every run.
    /// </summary>
    private sourceFileList? sourceFileListSelectedFolder;
    private string userSelectedFolder;
    /// <summary>
    /// Full path text of the most recently selected node, captured on the UI thread before the
    /// worker starts.
    /// </summary>
    private string treeSelectedFolder;
    // Set by the Cancel button on the UI thread and read by the background listing.
    private volatile bool cancelRequested;
    /// <summary>
    /// Each header the listing loop produces is appended here as well as to the list view; the
    /// listing does not clear it, so headers from earlier selections remain.
    /// </summary>
    private List<clsMessageHeader> clsMessageHeaderListData = new List<clsMessageHeader>();

    public Form1()
    {
        InitializeComponent();
    }

    private void Button_Cancel_Click(object sender, EventArgs e)
    {
        // Only requests a stop: the listing loop reads the flag before its next message, so the
        // message being read still finishes and is listed.
        cancelRequested = true;
    }

    /// <summary>
    /// The tree image index of a folder's type, in the bar's order: 0 mail to 5 notes.
    /// </summary>
    private int getFileTypeIndex(string szName, string szContainerClass)
    {
        // Array order decides the result: the first constant found in the container class wins, so
        // a class containing both contact and task text yields 1.
        string[] types = { Constants.g_conv_type_CONTACT, Constants.g_conv_type_TASK, Constants.g_conv_type_APPOINTMENT, Constants.g_conv_type_JOURNAL, Constants.g_conv_type_NOTE };
        // FindIndex gives -1 when no constant appears, which becomes 0, the mail image; contact
        // gives 1 and note gives 5. The container class is lowercased but the constants are
        // compared as they are.
        return Array.FindIndex(types, szContainerClass.ToLower().Contains) + 1;
    }

    /// <summary>
    /// Sets the check state on every descendant depth-first, reaching grandchildren through the
    /// recursive call.
    /// </summary>
    private void checkAllChildNodes(TreeNode treeNode, bool nodeChecked)
    {
        foreach (TreeNode node in treeNode.Nodes)
        {
            node.Checked = nodeChecked;
            checkAllChildNodes(node, nodeChecked);
        }
    }

    /// <summary>
    /// Opens the load dialog modally; the tree is rebuilt only in its FormClosed handler, after the
    /// dialog has worked on the shared list. Any exception while building or showing it is reported
    /// in an error box.
    /// </summary>
    private void Browse_Load_Click(object sender, EventArgs e)
    {
        try
        {
            // The dialog receives the shared list through its initializer, before it is shown.
            using var browseDialog = new BrowseLoadDialog
            {
                StartPosition = FormStartPosition.CenterScreen,
                sourceFileListData = sourceFileListData
            };
            // FormClosed fires inside ShowDialog, before the using declaration disposes the
            // dialog.
            browseDialog.FormClosed += (source, e) =>
            {
                // Roots are added first because refreshTreeData returns at once on an empty tree;
                // the rebuild that follows clears these roots and recreates them.
                sourceFileListData.ForEach(item => treeView1.Nodes.Add(item.FilePath, item.FilePath, 10, 10));
                // Reopens in the mail view, which shows every folder whatever its type.
                refreshTreeData(Constants.g_conv_type_MAIL);
                label1.Text = Constants.g_conv_type_MAIL;
            };
            // Blocks until the dialog closes; by then the FormClosed handler has rebuilt the tree.
            browseDialog.ShowDialog();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, Constants.g_convMSG_err, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Pushes the changed node's new check state down to all its descendants, with painting
    /// suspended while they change.
    /// </summary>
    private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
    {
        // The handler runs on the UI thread, so Invoke runs BeginUpdate at once and waits for it;
        // the discard drops Invoke's return value.
        _ = treeView1.Invoke((MethodInvoker)(() => treeView1.BeginUpdate()));

        // Both branches pass the node's current state, so the outcome equals one call with
        // e.Node.Checked.
        if (e.Node.Checked)
        {
            checkAllChildNodes(e.Node, true);
        }
        else
        {
            checkAllChildNodes(e.Node, false);
        }

        // Painting resumes only after the whole subtree has been updated.
        _ = treeView1.Invoke((MethodInvoker)(() => treeView1.EndUpdate()));
        // Mono's EndUpdate does not repaint the nodes changed meanwhile.
        treeView1.Invalidate();
    }


    /// <summary>
    /// Rebuilds treeView1 from sourceFileListData for one item type: one root per entry, and below
    /// it one node per path segment of each folder whose container class contains the type text.
    /// The mail type skips that filter and shows every folder; any other value yields roots with no
    /// children.
    /// </summary>
    private void refreshTreeData(string szType)
    {
        // An empty tree is left as it is even when the list has entries, which is why the load
        // handler adds roots before calling this.
        if (treeView1.Nodes.Count == 0) { return; }
        // Clearing drops every node, including the roots stored in entries; each entry's treeNode
        // is replaced below, so selection matching keeps working.
        treeView1.Nodes.Clear();
        // Folder paths are split on backslashes only.
        char chrSeparator = '\\';

        foreach (sourceFileList item in sourceFileListData)
        {

            folderListData = item.FolderList;
            int imgidx = 10;
            // Root key and text are both the entry's file path; the image index is the same one
            // the load handler uses.
            var tnd1 = treeView1.Nodes.Add(item.FilePath, item.FilePath, imgidx, imgidx);
            // The listing worker finds the selected entry by comparing against this reference, so
            // it has to be refreshed on every rebuild.
            item.treeNode = tnd1;

            foreach (clsFolderList flist in folderListData)
            {

                // The type only decides which folders are kept; every branch builds the path nodes
                // in the same way.
                if (szType == Constants.g_conv_type_MAIL)
                {
                    // szKey accumulates the segments walked so far, each followed by a separator,
                    // and tnd is the node of the last segment; both restart for every folder.
                    string szKey = "";
                    TreeNode tnd = null;
                    var szFolderPath = flist.FullPath;
                    if (szFolderPath != null)
                    {
                        // Removes the root's text so only the part below the file remains; Replace
                        // removes every occurrence, not just a leading one. Example: root 'Src'
                        // and path 'Src\Inbox\Work' give '\Inbox\Work'.
                        szFolderPath = szFolderPath.Replace(tnd1.Text, "");
                        // Splitting '\Inbox\Work' yields '', 'Inbox' and 'Work'; empty pieces from
                        // a leading, doubled or trailing separator are skipped by the test below.
                        foreach (var itm in szFolderPath.Split(chrSeparator))
                        {
                            if (itm != "")
                            {
                                // Keys grow as 'Inbox\' and then 'Inbox\Work\', so a key names the
                                // whole route from the root and same-named folders under different
                                // parents stay apart.
                                szKey = szKey + itm + chrSeparator;
                                // The image comes from the folder being added, so a parent segment
                                // created here takes its child's image, while one that already
                                // exists keeps its own.
                                var imageIndex = getFileTypeIndex(itm, flist.folderInfo.ContainerClass);

                                // Searches the whole subtree of this root only, so identical paths
                                // under different source files do not collide; the first match
                                // found is reused.
                                TreeNode[] tnd2 = tnd1.Nodes.Find(szKey, true);
                                if (tnd2.Length == 0)
                                {
                                    // A missing first segment goes under the root; a missing
                                    // deeper one goes under the node of the previous segment.
                                    tnd = tnd == null ? tnd1.Nodes.Add(szKey, itm, imageIndex, imageIndex) : tnd.Nodes.Add(szKey, itm, imageIndex, imageIndex);
                                }
                                else
                                {
                                    tnd = tnd2[0];
                                }

                                // Expanding every node on the path leaves the rebuilt tree fully
                                // open.
                                tnd.Expand();
                            }
                        }
                    }
                }
                else if (szType == Constants.g_conv_type_CONTACT)
                {
                    string szKey = "";
                    TreeNode tnd = null;
                    var szFolderPath = flist.FullPath;
                    // Unlike the mail branch, only folders whose lowercased container class
                    // contains the contact text are kept; the task, appointment, journal and note
                    // branches repeat this with their own constant.
                    if(szFolderPath != null && flist.folderInfo.ContainerClass.ToLower().Contains(Constants.g_conv_type_CONTACT))
                    {
                        szFolderPath = szFolderPath.Replace(tnd1.Text, "");
                        foreach (var itm in szFolderPath.Split(chrSeparator))
                        {
                            if (itm != "")
                            {
                                szKey = szKey + itm + chrSeparator;
                                var imageIndex = getFileTypeIndex(itm, flist.folderInfo.ContainerClass);

                                TreeNode[] tnd2 = tnd1.Nodes.Find(szKey, true);
                                if (tnd2.Length == 0)
                                {
                                    tnd = tnd == null ? tnd1.Nodes.Add(szKey, itm, imageIndex, imageIndex) : tnd.Nodes.Add(szKey, itm, imageIndex, imageIndex);
                                }
                                else
                                {
                                    tnd = tnd2[0];
                                }

                                tnd.Expand();
                            }
                        }
                    }                    
                }
                else if (szType == Constants.g_conv_type_TASK)
                {
                    string szKey = "";
                    TreeNode tnd = null;
                    var szFolderPath = flist.FullPath;
                    if (szFolderPath != null && flist.folderInfo.ContainerClass.ToLower().Contains(Constants.g_conv_type_TASK))
                    {
                        szFolderPath = szFolderPath.Replace(tnd1.Text, "");
                        foreach (var itm in szFolderPath.Split(chrSeparator))
                        {
                            if (itm != "")
                            {
                                szKey = szKey + itm + chrSeparator;
                                var imageIndex = getFileTypeIndex(itm, flist.folderInfo.ContainerClass);

                                TreeNode[] tnd2 = tnd1.Nodes.Find(szKey, true);
                                if (tnd2.Length == 0)
                                {
                                    tnd = tnd == null ? tnd1.Nodes.Add(szKey, itm, imageIndex, imageIndex) : tnd.Nodes.Add(szKey, itm, imageIndex, imageIndex);
                                }
                                else
                                {
                                    tnd = tnd2[0];
                                }

                                tnd.Expand();
                            }
                        }
                    }

                   
                }
                else if (szType == Constants.g_conv_type_APPOINTMENT)
                {
                    string szKey = "";
                    TreeNode tnd = null;
                    var szFolderPath = flist.FullPath;
                    if (szFolderPath != null && flist.folderInfo.ContainerClass.ToLower().Contains(Constants.g_conv_type_APPOINTMENT))
                    {
                        szFolderPath = szFolderPath.Replace(tnd1.Text, "");
                        foreach (var itm in szFolderPath.Split(chrSeparator))
                        {
                            if (itm != "")
                            {
                                szKey = szKey + itm + chrSeparator;
                                var imageIndex = getFileTypeIndex(itm, flist.folderInfo.ContainerClass);

                                TreeNode[] tnd2 = tnd1.Nodes.Find(szKey, true);
                                if (tnd2.Length == 0)
                                {
                                    tnd = tnd == null ? tnd1.Nodes.Add(szKey, itm, imageIndex, imageIndex) : tnd.Nodes.Add(szKey, itm, imageIndex, imageIndex);
                                }
                                else
                                {
                                    tnd = tnd2[0];
                                }

                                tnd.Expand();
                            }
                        }
                    }

                    
                }
                else if (szType == Constants.g_conv_type_JOURNAL)
                {
                    string szKey = "";
                    TreeNode tnd = null;
                    var szFolderPath = flist.FullPath;
                    if (szFolderPath != null && flist.folderInfo.ContainerClass.ToLower().Contains(Constants.g_conv_type_JOURNAL))
                    {
                        szFolderPath = szFolderPath.Replace(tnd1.Text, "");
                        foreach (var itm in szFolderPath.Split(chrSeparator))
                        {
                            if (itm != "")
                            {
                                szKey = szKey + itm + chrSeparator;
                                var imageIndex = getFileTypeIndex(itm, flist.folderInfo.ContainerClass);

                                TreeNode[] tnd2 = tnd1.Nodes.Find(szKey, true);
                                if (tnd2.Length == 0)
                                {
                                    tnd = tnd == null ? tnd1.Nodes.Add(szKey, itm, imageIndex, imageIndex) : tnd.Nodes.Add(szKey, itm, imageIndex, imageIndex);
                                }
                                else
                                {
                                    tnd = tnd2[0];
                                }

                                tnd.Expand();
                            }
                        }
                    }

                   
                }
                else if (szType == Constants.g_conv_type_NOTE)
                {
                    string szKey = "";
                    TreeNode tnd = null;
                    var szFolderPath = flist.FullPath;
                    if (szFolderPath != null && flist.folderInfo.ContainerClass.ToLower().Contains(Constants.g_conv_type_NOTE))
                    {
                        szFolderPath = szFolderPath.Replace(tnd1.Text, "");
                        foreach (var itm in szFolderPath.Split(chrSeparator))
                        {
                            if (itm != "")
                            {
                                szKey = szKey + itm + chrSeparator;
                                var imageIndex = getFileTypeIndex(itm, flist.folderInfo.ContainerClass);

                                TreeNode[] tnd2 = tnd1.Nodes.Find(szKey, true);
                                if (tnd2.Length == 0)
                                {
                                    tnd = tnd == null ? tnd1.Nodes.Add(szKey, itm, imageIndex, imageIndex) : tnd.Nodes.Add(szKey, itm, imageIndex, imageIndex);
                                }
                                else
                                {
                                    tnd = tnd2[0];
                                }

                                tnd.Expand();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the clicked button's position in the bar to an item type, rebuilds the tree for it and
    /// shows the type in label1. Positions 0 to 5 follow the same order as the tree image indexes.
    /// </summary>
    private void outlookBar1_ButtonClick(object sender, OutlookStyleControls.OutlookBar.ButtonClickEventArgs e)
    {
        switch (outlookBar1.Buttons.IndexOf(e.SelectedButton))
        {
            case 0:
                refreshTreeData(Constants.g_conv_type_MAIL);
                label1.Text = Constants.g_conv_type_MAIL;
                break;
            case 1:
                refreshTreeData(Constants.g_conv_type_CONTACT);
                label1.Text = Constants.g_conv_type_CONTACT;
                break;
            case 2:
                refreshTreeData(Constants.g_conv_type_TASK);
                label1.Text = Constants.g_conv_type_TASK;
                break;
            case 3:
                refreshTreeData(Constants.g_conv_type_APPOINTMENT);
                label1.Text = Constants.g_conv_type_APPOINTMENT;
                break;
            case 4:
                refreshTreeData(Constants.g_conv_type_JOURNAL);
                label1.Text = Constants.g_conv_type_JOURNAL;
                break;
            case 5:
                refreshTreeData(Constants.g_conv_type_NOTE);
                label1.Text = Constants.g_conv_type_NOTE;
                break;
            // Any other position, including -1 when the button is not in the collection, shows the
            // mail tree but labels it with the all-types text.
            default:
                refreshTreeData(Constants.g_conv_type_MAIL);
                label1.Text = Constants.g_conv_type_ALL;
                break;
        }
    }

    /// <summary>
    /// Runs on a BackgroundWorker thread: it locks the tree and shows the loading panel, lists the
    /// messages of the source file whose root is selected, then restores the UI. Control changes
    /// are marshalled because controls may only be touched on the thread that owns them.
    /// </summary>
    private void treeView1_AfterSelectDoWork(object? sender, DoWorkEventArgs e)
    {
        // Cleared first so a match from an earlier run cannot carry into this one when nothing
        // matches now.
        sourceFileListSelectedFolder = null;
        TreeNode? selectedFolder = null;

        // The else branch covers a direct call on the UI thread, where the same steps run without
        // marshalling.
        if (treeView1.InvokeRequired)
        {
            treeView1.Invoke((MethodInvoker)delegate
            {
                Panel_Cancel.Visible = true;
                label_loadingFile.Text = Constants.g_conv_MSG_iscomplete;
                label_loadingFile.Refresh();
                Panel_Loading.Visible = true;
                Label_Loading.Active = true;
                treeView1.Enabled = false;

                // Invoke waits for the delegate, so selectedFolder holds the UI thread's selection
                // before the search below reads it.
                selectedFolder = treeView1.SelectedNode;
                // Empties the list view so only this run's headers are shown.
                clsMessageHeaderListView_Header.ClearObjects();
            });
        }
        else
        {
            Panel_Cancel.Visible = true;
            label_loadingFile.Text = Constants.g_conv_MSG_iscomplete;
            label_loadingFile.Refresh();
            Panel_Loading.Visible = true;
            Label_Loading.Active = true;
            treeView1.Enabled = false;

            selectedFolder = treeView1.SelectedNode;
            clsMessageHeaderListView_Header.ClearObjects();
        }

        userSelectedFolder = "";

        // Matches on node reference, so only a node stored in a source file entry's treeNode loads
        // any messages. With no node selected (the tree was cleared meanwhile) nothing is listed,
        // and the controls are still restored below.
        foreach (var item in sourceFileListData)
        {
            if (selectedFolder != null && item.treeNode == selectedFolder)
            {
                sourceFileListSelectedFolder = item;
                break;
            }
        }

        // A folder node below a root matches no entry, so selecting one lists nothing and only
        // restores the UI.
        if (sourceFileListSelectedFolder != null)
        {
            parseMailFileFunction(sourceFileListSelectedFolder);
        }

        // The restore runs even when nothing was listed or the run was cancelled, since the
        // listing catches its own exceptions.
        if (treeView1.InvokeRequired)
        {
            treeView1.Invoke((MethodInvoker)delegate
            {
                Panel_Loading.Visible = false;
                Label_Loading.Active = false;
                treeView1.Enabled = true;
                Panel_Cancel.Visible = false;
            });
        }
        else
        {
            Panel_Loading.Visible = false;
            Label_Loading.Active = false;
            treeView1.Enabled = true;
            Panel_Cancel.Visible = false;
        }
    }

    /// <summary>
    /// Deletes every file and subfolder under szPath but keeps szPath itself. Each subfolder is
    /// emptied by recursion before Delete, which needs it empty. A failure anywhere ends the whole
    /// pass silently, so entries not yet reached stay.
    /// </summary>
    private void clearFolder(string szPath)
    {
        try
        {
            DirectoryInfo di = new DirectoryInfo(szPath);
            foreach (FileInfo file in di.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo dir in di.GetDirectories())
            {
                clearFolder(dir.FullName);
                dir.Delete();
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Extracts a date from free text: the first match of the configured pattern, parsed with the
    /// current culture. When nothing matches or the match does not parse, the current time is
    /// returned, so a date always comes back.
    /// </summary>
    private DateTime getDateFromText(string szText)
    {
        System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(szText, Constants.g_date_regex_pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        if (match.Success)
        {
            DateTime dt;
            if (DateTime.TryParse(match.Value, out dt))
            {
                return dt;
            }
            return DateTime.Now;
        }
        return DateTime.Now;
    }

    /// <summary>
    /// Reads each message file of an entry in list order and adds one header per readable message
    /// to the list view and to clsMessageHeaderListData. A file that fails to load or convert is
    /// skipped silently and does not advance the count. Runs on the worker thread, so list view
    /// updates go through Invoke.
    /// </summary>
    private void parseMailFileFunction(sourceFileList fileItem)
    {
        try
        {
            // Resets the flag so a Cancel pressed during an earlier run does not stop this one.
            cancelRequested = false;
            // Only an entry whose path is an existing directory is listed; for any other path
            // nothing is added.
            if (Directory.Exists(fileItem.FilePath))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                int nCount = 0;
                clsMessageHeader msgHeader = null;
                foreach (string msgFile in fileItem.emlfileList)
                {
                    try
                    {
                        string szBody = sb.ToString();
                        // Checked before each message, so a cancel stops the loop before the next
                        // file is opened, and headers already added stay listed.
                        if (cancelRequested)
                        {
                            break;
                        }
                        string szFrom = "";
                        string szTo = "";
                        string szCc = "";
                        string szBcc = "";
                        string szSubject = "";
                        string szDate = "";
                        msgHeader = new clsMessageHeader();
                        msgHeader.Att = false;
                        // Each file is loaded as a MAPI message through Aspose.Email and converted
                        // to a MailMessage for its addresses, subject, date, body and attachments;
                        // szTYPE is taken from the MAPI message class.
                        Aspose.Email.Mapi.MapiMessage mapiMsg = Aspose.Email.Mapi.MapiMessage.FromFile(msgFile);
                        Aspose.Email.MailMessage mailMsg = mapiMsg.ToMailMessage(new Aspose.Email.Mapi.MailConversionOptions());
                        if (mailMsg != null)
                        {
                            if (mailMsg.From != null)
                            {
                                try
                                {
                                    Aspose.Email.MailAddress fromAddr = mailMsg.From;
                                    if (fromAddr != null)
                                    {
                                        // A sender without a display name shows its address twice,
                                        // once as the name and once between the open and close
                                        // markers.
                                        if (fromAddr.DisplayName == null)
                                        {
                                            fromAddr.DisplayName = fromAddr.Address;
                                        }
                                        // Builds name, open marker, address and close marker in
                                        // that order.
                                        szFrom = fromAddr.DisplayName + Constants.g_addr_open + fromAddr.Address + Constants.g_addr_close;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            if (mailMsg.CC != null)
                            {
                                try
                                {
                                    Aspose.Email.MailAddressCollection ccList = mailMsg.CC;
                                    if (ccList != null)
                                    {
                                        foreach (Aspose.Email.MailAddress addr in ccList)
                                        {
                                            if (addr.DisplayName == null)
                                            {
                                                addr.DisplayName = addr.Address;
                                            }
                                            // Recipients are appended back to back with no extra
                                            // separator, so the markers alone divide them. An
                                            // error in one field's block drops that field's
                                            // remaining recipients while the message itself is
                                            // still listed.
                                            szCc = szCc + addr.DisplayName + Constants.g_addr_open + addr.Address + Constants.g_addr_close;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            if (mailMsg.Bcc != null)
                            {
                                try
                                {
                                    Aspose.Email.MailAddressCollection bccList = mailMsg.Bcc;
                                    if (bccList != null)
                                    {
                                        foreach (Aspose.Email.MailAddress addr in bccList)
                                        {
                                            if (addr.DisplayName == null)
                                            {
                                                addr.DisplayName = addr.Address;
                                            }
                                            szBcc = szBcc + addr.DisplayName + Constants.g_addr_open + addr.Address + Constants.g_addr_close;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            if (mailMsg.To != null)
                            {
                                try
                                {
                                    Aspose.Email.MailAddressCollection toList = mailMsg.To;
                                    if (toList != null)
                                    {
                                        foreach (Aspose.Email.MailAddress addr in toList)
                                        {
                                            if (addr.DisplayName == null)
                                            {
                                                addr.DisplayName = addr.Address;
                                            }
                                            szTo = szTo + addr.DisplayName + Constants.g_addr_open + addr.Address + Constants.g_addr_close;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            szSubject = mailMsg.Subject;
                            // An unset date converts to the same text as default(DateTime), which
                            // is what the test below detects.
                            szDate = mailMsg.Date.ToString();
                            szBody = sb.Clear().Append(mailMsg.Body).ToString();
                            // Compares text produced in the same culture; with no date on the
                            // message, a date is sought in the body and, failing that, the current
                            // time is shown.
                            if (szDate == default(DateTime).ToString())
                            {
                                szDate = getDateFromText(szBody).ToString();
                            }
                            if (mailMsg.Attachments != null && mailMsg.Attachments.Count > 0)
                            {
                                msgHeader.Att = true;
                            }
                            // Strips four configured substrings from the sender text, in this
                            // order.
                            szFrom = szFrom.Replace(Constants.g_from_remove_1, "");
                            szFrom = szFrom.Replace(Constants.g_from_remove_2, "");
                            szFrom = szFrom.Replace(Constants.g_from_remove_3, "");
                            szFrom = szFrom.Replace(Constants.g_from_remove_4, "");
                            // no is the zero-based position among messages listed in this run, so
                            // skipped files leave no gaps; the first listed message gets 0 while
                            // the label shows 1.
                            msgHeader.no = nCount;
                            msgHeader.cPath = msgFile;
                            msgHeader.Date = szDate;
                            msgHeader.From = szFrom;
                            msgHeader.Subject = szSubject;
                            msgHeader.szTo = szTo;
                            msgHeader.szCc = szCc;
                            msgHeader.szTYPE = mapiMsg.MessageClass;

                            nCount++;
                            // Invoke is synchronous, so the delegate adds this msgHeader before
                            // the loop assigns the next header to the variable.
                            if (clsMessageHeaderListView_Header.InvokeRequired)
                            {
                                clsMessageHeaderListView_Header.Invoke((MethodInvoker)delegate
                                {
                                    clsMessageHeaderListView_Header.AddObject(msgHeader);
                                    label_loadingFile.Text = Constants.g_conv_MSG_loading_count + nCount.ToString() + Constants.g_conv_MSG_loading_items;
                                    label_loadingFile.Refresh();
                                });
                            }
                            else
                            {
                                clsMessageHeaderListView_Header.AddObject(msgHeader);
                                label_loadingFile.Text = Constants.g_conv_MSG_loading_count + nCount.ToString() + Constants.g_conv_MSG_loading_items;
                                label_loadingFile.Refresh();
                            }
                            // The shared list and the view receive the same header object.
                            clsMessageHeaderListData.Add(msgHeader);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Failures outside the per-file handler, such as the directory check or reading the
            // file list, end the listing and are shown in a plain message box.
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Deletes a folder's files, optionally its subfolders by recursion, and then the folder
    /// itself. Each deletion ignores its own failure, so true means only that the folder existed
    /// when checked. Example: with recursive false and a subfolder present, the final delete fails
    /// silently and true is still returned.
    /// </summary>
    public static bool EraseDirectory(string folderPath, bool recursive)
    {
        try
        {
            // Apart from an unexpected exception, a missing folder is the only case that returns
            // false.
            if (!Directory.Exists(folderPath))
            {
                return false;
            }
            try
            {
                foreach (string file in Directory.GetFiles(folderPath))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            if (recursive)
            {
                try
                {
                    // The result of each subfolder's call is ignored.
                    foreach (string dir in Directory.GetDirectories(folderPath))
                    {
                        try
                        {
                            EraseDirectory(dir, recursive);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            try
            {
                // A non-recursive delete, so it succeeds only when the earlier steps emptied the
                // folder.
                Directory.Delete(folderPath);
            }
            catch
            {
            }
        }
        catch
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs on the UI thread after each selection and hands the listing to a new BackgroundWorker
    /// so the form stays responsive while files are read.
    /// </summary>
    private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
    {
        try
        {

            userSelectedFolder = "";

            // Throws when no node is selected; the catch below then shows the message and no
            // worker starts.
            treeSelectedFolder = treeView1.SelectedNode.FullPath;

            // A fresh worker per selection with only DoWork attached, so there is no completion
            // callback and the DoWork handler restores the UI itself.
            BackgroundWorker backgroundWork = new BackgroundWorker();
            backgroundWork.DoWork += treeView1_AfterSelectDoWork;
            backgroundWork.RunWorkerAsync();

        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, pd.pd_title);
        }
    }
    /// <summary>
    /// Writes the bytes to filepath, creating the file or truncating an existing one. Returns true
    /// after the write; any exception is printed to the console and gives false.
    /// </summary>
    private bool writeByteArrayToFile(string filepath, byte[] contents)
    {
        try
        {
            using FileStream fs = new FileStream(filepath, FileMode.Create, FileAccess.Write);
            fs.Write(contents, 0, contents.Length);
            fs.Close();
            return true;
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception caught in process: {0}", e.ToString());
        }
        return false;
    }
    /// <summary>
    /// Converts RTF to plain text by loading it into a throwaway RichTextBox and reading back its
    /// Text. Input the control rejects yields an empty string instead of an exception.
    /// </summary>
    private string cnvRTF2TEXT(string szData)
    {
        string sztext = "";
        try
        {
            using var rb = new RichTextBox();
            rb.Rtf = szData;
            sztext = rb.Text;
        }
        catch
        {
        }
        return sztext;
    }

}
