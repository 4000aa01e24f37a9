namespace SolbeNia;

public static class pd
{
    public const string pd_title = "Mail Viewer";
}

public static class Constants
{
    public const string g_convMSG_err = "Error";
    public const string g_conv_MSG_iscomplete = "Please wait until loading is complete";
    public const string g_conv_MSG_loading_count = "Loaded ";
    public const string g_conv_MSG_loading_items = " items";

    // Lower case, since refreshTreeData lowercases a folder's container class before Contains.
    public const string g_conv_type_ALL = "all";
    public const string g_conv_type_MAIL = "mail";
    public const string g_conv_type_CONTACT = "contact";
    public const string g_conv_type_TASK = "task";
    public const string g_conv_type_APPOINTMENT = "appointment";
    public const string g_conv_type_JOURNAL = "journal";
    public const string g_conv_type_NOTE = "stickynote";

    // A date written in text, such as 2024-05-17, 17/05/2024 or 17.05.2024 with an optional time.
    public const string g_date_regex_pattern = @"\b\d{1,4}[-/.]\d{1,2}[-/.]\d{1,4}(\s+\d{1,2}:\d{2}(:\d{2})?)?";

    // Each address is written "name <address>; ", and the sender line loses the separator, quotes
    // and an empty "<>".
    public const string g_addr_open = " <";
    public const string g_addr_close = ">; ";
    public const string g_from_remove_1 = "; ";
    public const string g_from_remove_2 = "\"";
    public const string g_from_remove_3 = " <>";
    public const string g_from_remove_4 = "<>";
}
