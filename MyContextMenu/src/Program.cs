/*
 * Installs or removes an Explorer cascading context menu named rWallpaper, depending on the first
 * command-line argument parsed as a boolean. Installing writes a parent key under several
 * HKEY_CLASSES_ROOT shell locations. Its SubCommands value lists verb names, which are then
 * created under the machine-wide CommandStore, each with a command that launches rWallpaper.exe
 * from the startup folder. Removal deletes the same keys, and installing calls removal first.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace MyContextMenu
{
    class Program
    {
        /// <summary>
        /// "true" installs and "false" removes, while no argument does nothing. Any exception, such
        /// as a non-boolean argument or denied registry write access, is swallowed, so the process
        /// exits silently either way.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                if (args != null && args.Length > 0)
                {
                    if(bool.Parse(args[0]))
                        AddFileContextMenuItem();
                    else
                        RemoveFileContextMenuItem();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 添加文件右键菜单
        /// </summary>
        public static void AddFileContextMenuItem()
        {
            // Clearing first makes a rerun replace existing keys rather than write over leftovers.
            RemoveFileContextMenuItem();

            string startUpPath = Application.StartupPath;

            // These semicolon-separated names must match the CommandStore keys created below
            // ("rWallpaper_" + verb), or the submenu entries cannot be resolved.
            string subCommands0 = "rWallpaper_prev;rWallpaper_next;rWallpaper_start;rWallpaper_pause";
            string subCommands1 = subCommands0 + ";" + "rWallpaper_add";
            RegistryKey registry_0 = null;
            foreach (string ri in new string[] { "directory\\shell", "DesktopBackground\\Shell", "Directory\\background\\shell" })
            {
                registry_0 = Registry.ClassesRoot.OpenSubKey(ri, true);
                if (registry_0 != null)
                {
                    RegistryKey menuKey = registry_0.CreateSubKey("rWallpaper");
                    menuKey.SetValue("MUIVerb", "rWallpaper");
                    menuKey.SetValue("SubCommands", subCommands0);
                    menuKey.Close();
                    registry_0.Close();
                }
            }
            // Files get the extra add verb, while folders and backgrounds get only the four
            // playback entries.
            foreach (string ri in new string[] { "*\\shell" })
            {
                registry_0 = Registry.ClassesRoot.OpenSubKey(ri, true);
                if (registry_0 != null)
                {
                    RegistryKey menuKey = registry_0.CreateSubKey("rWallpaper");
                    menuKey.SetValue("MUIVerb", "rWallpaper");
                    menuKey.SetValue("SubCommands", subCommands1);
                    menuKey.Close();
                    registry_0.Close();
                }
            }

            // The three arrays are parallel. For example, index 4 pairs rWallpaper_add, caption
            // "添加到...", and an argument ending in "%1", which Explorer replaces with the clicked
            // file's path.
            string[] verbs = new string[] { "start", "pause", "prev", "next", "add" };
            string[] captions = new string[] { "开始", "暂停", "上一个", "下一个", "添加到..." };
            string[] arguments = new string[] { "\"777771\"", "\"777772\"", "\"777774\"", "\"777775\"", "\"777770\" \"%1\"" };
            for (int i = 0; i < verbs.Length; i++)
            {
                // The key is reopened on every pass because each pass closes it at the end.
                registry_0 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell", true);
                if (registry_0 != null)
                {
                    RegistryKey menuKey = registry_0.CreateSubKey("rWallpaper_" + verbs[i]);
                    menuKey.SetValue("MUIVerb", captions[i]);
                    RegistryKey commandKey = menuKey.CreateSubKey("command");
                    // The command key's default value is the quoted exe path followed by that
                    // verb's argument string.
                    commandKey.SetValue("", $"\"{startUpPath + "\\rWallpaper.exe"}\" {arguments[i]}");
                    registry_0.Close();
                    menuKey.Close();
                    commandKey.Close();
                }
            }
        }

        /// <summary>
        /// 移除文件右键菜单
        /// </summary>
        public static void RemoveFileContextMenuItem()
        {
            RegistryKey registry_0 = null;
            foreach (string ri in new string[] { "*\\shell", "directory\\shell", "DesktopBackground\\Shell", "Directory\\background\\shell" })
            {
                registry_0 = Registry.ClassesRoot.OpenSubKey(ri, true);
                if (registry_0 != null)
                {
                    try
                    {
                        // Each delete has its own guard, so a missing key in one location does not
                        // stop cleanup of the rest.
                        registry_0.DeleteSubKeyTree("rWallpaper");
                    }
                    catch (Exception)
                    {

                    }
                    registry_0.Close();
                }
            }
            registry_0 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell", true);
            if (registry_0 != null)
            {
                // This must list the same verbs as AddFileContextMenuItem, or some CommandStore
                // keys would be left behind.
                string[] verbs = new string[] { "start", "pause", "prev", "next", "add" };
                foreach (string ri in verbs)
                {
                    try
                    {
                        registry_0.DeleteSubKeyTree("rWallpaper_" + ri);
                    }
                    catch (Exception)
                    {

                    }
                }
                registry_0.Close();
            }
        }
    }
}
