// Stand-in for the paid mail library (Aspose.Email), which can't be had here: only the members
// that SolbeNia calls. MapiMessage reads real .msg files by handing on to the MsgReader package.
using MsgReader.Outlook;

namespace Aspose.Email
{
    public class MailAddress
    {
        public string DisplayName { get; set; }
        public string Address { get; set; }
    }

    public class MailAddressCollection : List<MailAddress> { }

    public class MailMessage
    {
        public MailAddress From { get; set; }
        public MailAddressCollection To { get; } = new MailAddressCollection();
        public MailAddressCollection CC { get; } = new MailAddressCollection();
        public MailAddressCollection Bcc { get; } = new MailAddressCollection();
        public string Subject { get; set; }
        public string Body { get; set; }
        public DateTime Date { get; set; }
        public List<object> Attachments { get; set; }
    }
}

namespace Aspose.Email.Mapi
{
    public class MailConversionOptions { }

    public class MapiMessage
    {
        private readonly MailMessage mailMessage = new MailMessage();

        public string MessageClass { get; private set; }

        /// <summary>
        /// Reads the whole message at once, so the file is closed again when this returns. A file
        /// that is not a readable .msg throws.
        /// </summary>
        public static MapiMessage FromFile(string fileName)
        {
            using var msg = new MsgReader.Outlook.Storage.Message(fileName);
            var mapiMessage = new MapiMessage { MessageClass = msg.GetMapiProperty("001A") as string };
            var mail = mapiMessage.mailMessage;
            if (msg.Sender != null)
            {
                mail.From = new MailAddress { DisplayName = NullIfEmpty(msg.Sender.DisplayName), Address = msg.Sender.Email };
            }
            foreach (var recipient in msg.Recipients)
            {
                var list = recipient.Type == RecipientType.Cc ? mail.CC : recipient.Type == RecipientType.Bcc ? mail.Bcc : mail.To;
                list.Add(new MailAddress { DisplayName = NullIfEmpty(recipient.DisplayName), Address = recipient.Email });
            }
            mail.Subject = msg.Subject;
            mail.Body = msg.BodyText;
            mail.Date = msg.SentOn?.LocalDateTime ?? default;
            mail.Attachments = msg.Attachments;
            return mapiMessage;
        }

        public MailMessage ToMailMessage(MailConversionOptions options) => mailMessage;

        private static string NullIfEmpty(string text) => string.IsNullOrEmpty(text) ? null : text;
    }
}

namespace Aspose.Email.Storage.Pst
{
    /// <summary>
    /// A plain stand-in for a PST reader, since no package here reads PST files: the store is a
    /// text file with one folder a line, its path under the root with parts split by \, a tab,
    /// and its container class (e.g. "Inbox\Sub&#9;IPF.Note").
    /// </summary>
    public class PersonalStorage
    {
        public FolderInfo RootFolder { get; } = new FolderInfo();

        public static PersonalStorage FromFile(string path)
        {
            var storage = new PersonalStorage();
            foreach (var line in File.ReadAllLines(path).Where(l => l.Trim() != ""))
            {
                var parts = line.Split('\t');
                if (parts.Length != 2)
                {
                    throw new InvalidDataException("Not a folder line: " + line);
                }
                var folder = storage.RootFolder;
                foreach (var name in parts[0].Split('\\'))
                {
                    folder = folder.GetSubFolders().FirstOrDefault(f => f.DisplayName == name)
                        ?? folder.Add(new FolderInfo { DisplayName = name, ContainerClass = "" });
                }
                folder.ContainerClass = parts[1].Trim();
            }
            return storage;
        }
    }

    public class FolderInfo
    {
        private readonly List<FolderInfo> subFolders = new List<FolderInfo>();

        public string DisplayName { get; set; } = "";
        public string ContainerClass { get; set; } = "";

        public List<FolderInfo> GetSubFolders() => subFolders;

        internal FolderInfo Add(FolderInfo folder)
        {
            subFolders.Add(folder);
            return folder;
        }
    }
}
