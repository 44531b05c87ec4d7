/*
 * Tests for IniFile, each run against a Config.txt in its own temporary folder. They cover a
 * save-and-reload round trip, defaults for a missing file, section or key, where Write puts
 * replaced and new lines, and two instances sharing one path.
 */
using System;
using System.IO;
using SoldaTec;
using Xunit;

namespace Settings_for_EvroBex.Tests
{
    public class IniFileTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a fresh GUID-named folder,
        /// and Dispose deletes it with its contents.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(
            Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private string ConfigPath => Path.Combine(dir, "Config.txt");

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void SaveConfigKeysLoadBackThroughAFreshIniFile()
        {
            var saved = new IniFile(ConfigPath);
            saved.Write("Config", "W", "1280");
            saved.Write("Config", "H", "720");
            saved.Write("Config", "FPS", "144");
            saved.Write("Config", "GameScale", "100");
            saved.Write("Config", "MouseFix", "1");
            saved.Write("Config", "FullScreen", "0");

            var loaded = new IniFile(ConfigPath);
            Assert.Equal("1280", loaded.Read("Config", "W", "1024"));
            Assert.Equal("720", loaded.Read("Config", "H", "768"));
            Assert.Equal("144", loaded.Read("Config", "FPS", "300"));
            Assert.Equal("100", loaded.Read("Config", "GameScale", "80"));
            Assert.Equal("1", loaded.Read("Config", "MouseFix", "0"));
            Assert.Equal("0", loaded.Read("Config", "FullScreen", "1"));

            string[] lines = File.ReadAllLines(ConfigPath);
            Assert.Equal("[Config]", lines[0]);
            Assert.Contains("W=1280", lines);
            // 0xEF is the first byte of a UTF-8 byte-order mark, so this shows Write saved without
            // one.
            Assert.NotEqual(0xEF, File.ReadAllBytes(ConfigPath)[0]);
        }

        [Fact]
        public void ReadGivesTheDefaultWhenFileSectionOrKeyIsMissing()
        {
            var ini = new IniFile(ConfigPath);
            // The file doesn't exist yet, so ReadLines returns an empty list and Find returns -1.
            Assert.Equal("300", ini.Read("Config", "FPS", "300"));

            File.WriteAllText(ConfigPath, "[Other]\nFPS=60\n[Config]\nW=800\n");
            // FPS is only under [Other], and Find matches keys only within the [Config] section.
            Assert.Equal("300", ini.Read("Config", "FPS", "300"));
            Assert.Equal("", ini.Read("Config", "Ping", ""));
            Assert.Equal("800", ini.Read("Config", "W", "1024"));
        }

        [Fact]
        public void WriteReplacesOrAddsInItsOwnSectionAndKeepsOtherLines()
        {
            // The key "w = 800" still matches "W" because Same trims the name and ignores case.
            File.WriteAllText(ConfigPath, "[Config]\nw = 800\n\n[Other]\nW=5\n");
            var ini = new IniFile(ConfigPath);

            // The line becomes "W=1024", taking the key exactly as passed. Shadow is then inserted
            // at index 2, after the section's last non-blank line, so the blank line before
            // [Other] stays.
            ini.Write("Config", "W", "1024");
            ini.Write("Config", "Shadow", "Raven-35.png");

            Assert.Equal(
                new[] { "[Config]", "W=1024", "Shadow=Raven-35.png", "", "[Other]", "W=5" },
                File.ReadAllLines(ConfigPath));
            Assert.Equal("Raven-35.png", ini.Read("CONFIG", "shadow", ""));
        }

        [Fact]
        public void TwoIniFilesOnOnePathKeepEachOthersValues()
        {
            var main = new IniFile(ConfigPath);
            var customization = new IniFile(ConfigPath);
            main.Write("Config", "W", "1024");

            // Every call rereads the file from disk, so main's next Write keeps Shadow.
            customization.Write("Config", "Shadow", "Wolf.png");
            main.Write("Config", "W", "1280");

            Assert.Equal("Wolf.png", main.Read("Config", "Shadow", ""));
            Assert.Equal(new[] { "[Config]", "W=1280", "Shadow=Wolf.png" }, File.ReadAllLines(ConfigPath));
        }
    }
}
