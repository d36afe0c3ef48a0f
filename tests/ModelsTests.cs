/*
 * Checks the model classes without a UI: how Media's currentText follows current and status, that
 * a Setting survives a save and load, and that Load falls back to defaults.
 */
using System.IO;
using rWallpaper.Models;
using Xunit;

namespace rWallpaper.Tests
{
    public class ModelsTests
    {
        [Fact]
        public void CurrentTextFollowsStatus()
        {
            Media media = new Media();
            Assert.Equal("没有播放", media.currentText);
            media.current = 1;
            media.status = 0;
            // current is 0-based but shown 1-based, so index 1 reads as item 2.
            Assert.Equal("第2个  正在播放", media.currentText);
            media.status = 1;
            Assert.Equal("第2个  暂停", media.currentText);
            media.status = 2;
            Assert.Equal("第2个  停止", media.currentText);
        }

        [Fact]
        public void SettingIsSavedAndReadBack()
        {
            // The random subfolder does not exist yet, so this also covers Save creating the
            // directory.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "setting.xml");
            Setting setting = new Setting { isAutoMin = true, isHotKey = true };
            setting.media.playList.Add("C:\\a.mp4");
            setting.media.playList.Add("C:\\b.mp4");
            setting.media.current = 1;
            setting.media.volumn = 0.25;
            setting.Save(file);

            Setting read = Setting.Load(file);
            Assert.True(read.isAutoMin);
            Assert.True(read.isHotKey);
            Assert.Equal(new[] { "C:\\a.mp4", "C:\\b.mp4" }, read.media.playList);
            Assert.Equal(1, read.media.current);
            Assert.Equal(0.25, read.media.volumn);
        }

        [Fact]
        public void MissingOrUnreadableFileGivesTheDefaults()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "not xml");
            // Covers both ways Load can fail: a file that is not XML and a file that does not
            // exist.
            foreach (Setting setting in new[] { Setting.Load(file), Setting.Load(file + ".missing") })
            {
                Assert.False(setting.isAutoMin);
                Assert.False(setting.isHotKey);
                Assert.Empty(setting.media.playList);
                // -1 means there is no current item; Init and Start turn it into 0 with Math.Max.
                Assert.Equal(-1, setting.media.current);
                Assert.Equal(0.5, setting.media.volumn);
            }
        }
    }
}
