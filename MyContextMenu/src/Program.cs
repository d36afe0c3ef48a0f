using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace MyContextMenu
{
    class Program
    {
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
            RemoveFileContextMenuItem();

            string startUpPath = Application.StartupPath;

            string subCommands0 = "rWallpaper_prev;rWallpaper_next;rWallpaper_start;rWallpaper_pause";
            string subCommands1 = subCommands0 + ";" + "rWallpaper_add";
            RegistryKey registry_0 = null;
            foreach (string ri in new string[] { "directory\\shell", "DesktopBackground\\Shell", "Directory\\background\\shell" })
            {
                registry_0 = Registry.ClassesRoot.OpenSubKey(ri, true);
                if (registry_0 != null)
                {
                    RegistryKey newSubReg_0 = registry_0.CreateSubKey("rWallpaper");
                    newSubReg_0.SetValue("MUIVerb", "rWallpaper");
                    newSubReg_0.SetValue("SubCommands", subCommands0);
                    newSubReg_0.Close();
                    registry_0.Close();
                }
            }
            foreach (string ri in new string[] { "*\\shell" })
            {
                registry_0 = Registry.ClassesRoot.OpenSubKey(ri, true);
                if (registry_0 != null)
                {
                    RegistryKey newSubReg_0 = registry_0.CreateSubKey("rWallpaper");
                    newSubReg_0.SetValue("MUIVerb", "rWallpaper");
                    newSubReg_0.SetValue("SubCommands", subCommands1);
                    newSubReg_0.Close();
                    registry_0.Close();
                }
            }

            string[] keyList_0 = new string[] { "start", "pause", "prev", "next", "add" };
            string[] valueList_0 = new string[] { "开始", "暂停", "上一个", "下一个", "添加到..." };
            string[] valueList_1 = new string[] { "\"777771\"", "\"777772\"", "\"777774\"", "\"777775\"", "\"777770\" \"%1\"" };
            for (int i = 0; i < keyList_0.Length; i++)
            {
                registry_0 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell", true);
                if (registry_0 != null)
                {
                    RegistryKey newSubReg_0 = registry_0.CreateSubKey("rWallpaper_" + keyList_0[i]);
                    newSubReg_0.SetValue("MUIVerb", valueList_0[i]);
                    RegistryKey newSubReg_1 = newSubReg_0.CreateSubKey("command");
                    newSubReg_1.SetValue("", $"\"{startUpPath + "\\rWallpaper.exe"}\" {valueList_1[i]}");
                    registry_0.Close();
                    newSubReg_0.Close();
                    newSubReg_1.Close();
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
                string[] tempList_0 = new string[] { "start", "pause", "prev", "next", "add" };
                foreach (string ri in tempList_0)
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
