/*
 * Runs the context-menu helper's entry point with one word and inspects what it writes to a
 * registry kept in a temporary folder. The keys, labels and codes arrays are index-aligned, so
 * keys[i] has the label labels[i] and the command-line codes[i]. Those codes are the ones
 * MainWindowVM.Command decodes.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace rWallpaper.Tests
{
    // MyContextMenu.exe through its entry point, against Mono's registry in a temporary folder
    public class MyContextMenuTests
    {
        const string store = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell\rWallpaper_";
        static readonly string[] menus = { "*\\shell", "directory\\shell", "DesktopBackground\\Shell", "Directory\\background\\shell" };
        static readonly string[] keys = { "start", "pause", "prev", "next", "add" };
        static readonly string[] labels = { "开始", "暂停", "上一个", "下一个", "添加到..." };
        static readonly string[] codes = { "\"777771\"", "\"777772\"", "\"777774\"", "\"777775\"", "\"777770\" \"%1\"" };

        static MyContextMenuTests()
        {
            // Set before any Registry access, so every key the tests write lands in the temporary
            // folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            // the keys that Windows always has
            foreach (string menu in menus)
            {
                Registry.ClassesRoot.CreateSubKey(menu).Close();
            }
            // Removing the last 12 characters, "\rWallpaper_", leaves the CommandStore\shell
            // parent key.
            Registry.LocalMachine.CreateSubKey(store.Remove(store.Length - 12)).Close();
        }

        static void Run(string word)
        {
            // The word is wrapped twice: the string[] is Main's one argument, and the object[]
            // holds the arguments for Invoke.
            Assembly.Load("MyContextMenu").EntryPoint.Invoke(null, new object[] { new[] { word } });
        }

        static RegistryKey Menu(int i)
        {
            return Registry.ClassesRoot.OpenSubKey(menus[i] + "\\rWallpaper");
        }

        static RegistryKey Command(int i)
        {
            return Registry.LocalMachine.OpenSubKey(store + keys[i]);
        }

        [Fact]
        public void TrueWritesTheMenusAndTheCommands()
        {
            Run("true");
            for (int i = 0; i < menus.Length; i++)
            {
                Assert.Equal("rWallpaper", Menu(i).GetValue("MUIVerb"));
                // The submenus list prev, next, start and pause. Only the first menu, "*\shell"
                // for files, also gets add, whose code passes the clicked file as %1.
                Assert.Equal("rWallpaper_prev;rWallpaper_next;rWallpaper_start;rWallpaper_pause" + (i == 0 ? ";rWallpaper_add" : ""), Menu(i).GetValue("SubCommands"));
            }
            for (int i = 0; i < keys.Length; i++)
            {
                Assert.Equal(labels[i], Command(i).GetValue("MUIVerb"));
                Assert.Matches("^\".+\\\\rWallpaper.exe\" " + codes[i] + "$", (string)Command(i).OpenSubKey("command").GetValue(""));
            }
        }

        [Fact]
        public void FalseRemovesThemAndOtherWordsChangeNothing()
        {
            Run("true");
            // A word the helper does not recognise must leave the entries written by "true" in
            // place.
            Run("maybe");
            Assert.NotNull(Menu(0));
            Assert.NotNull(Command(4));
            Run("false");
            for (int i = 0; i < keys.Length; i++)
            {
                Assert.Null(Command(i));
            }
            for (int i = 0; i < menus.Length; i++)
            {
                Assert.Null(Menu(i));
            }
        }
    }
}
