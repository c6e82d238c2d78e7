/*
 * Fixed English column titles for the file lists, each a read-only property returning a constant
 * string. The name column has two titles, Text_FileName and Text_PresetFileName. Text_FileSize
 * states its unit, kilobytes, in the title itself.
 */
namespace TALTANOR.DataManagement.VisualComponents
{
    /// <summary>
    /// Column titles of the file lists.
    /// </summary>
    public static class CommonStrings
    {
        public static string Text_FileName { get { return "File Name"; } }
        public static string Text_PresetFileName { get { return "Preset Name"; } }
        public static string Text_Type { get { return "Type"; } }
        public static string Text_Modified { get { return "Modified"; } }
        public static string Text_FileSize { get { return "File Size (KB)"; } }
        public static string Text_Year { get { return "Year"; } }
        public static string Text_Make { get { return "Make"; } }
        public static string Text_Component { get { return "Component"; } }
        public static string Text_Condition { get { return "Condition"; } }
    }
}
