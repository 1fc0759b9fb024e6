using Microsoft.Win32;

namespace ZalsaBex.MELLATRA10
{
    public static class MELLATRAIcon
    {
        /// <summary>
        /// The program that HKEY_CLASSES_ROOT opens files of the extension with (the executable of
        /// its ProgID's shell\open\command), or "" when none is registered.
        /// </summary>
        public static string GetExecuteFileFromExtension(string extension)
        {
            string progId;
            using (RegistryKey extensionKey = Registry.ClassesRoot.OpenSubKey(extension))
            {
                progId = (extensionKey == null) ? null : extensionKey.GetValue("") as string;
            }
            if (string.IsNullOrEmpty(progId))
            {
                return "";
            }

            string command;
            using (RegistryKey commandKey = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
            {
                command = (commandKey == null) ? null : commandKey.GetValue("") as string;
            }
            if (string.IsNullOrEmpty(command))
            {
                return "";
            }

            // The executable is the quoted first part, or else everything before the first space.
            command = command.Trim();
            if (command.StartsWith("\""))
            {
                int close = command.IndexOf('"', 1);
                return (close < 0) ? command.Substring(1) : command.Substring(1, close - 1);
            }
            int space = command.IndexOf(' ');
            return (space < 0) ? command : command.Substring(0, space);
        }
    }
}
