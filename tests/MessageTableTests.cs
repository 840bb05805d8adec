/*
 * Checks that the message table behind CInfoStringName gives a non-empty text for every key: each
 * public constant declared on the class, and each string literal passed to GetInfoString in the
 * .cs files of the src folder. A third test reads one key under the en-US and zh-CN UI cultures
 * and expects two different texts. Each test calls SetResource first, so no test depends on
 * another having run before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace MivoNia.Tests
{
    public class MessageTableTests
    {
        [Fact]
        public void EveryDeclaredKeyHasAText()
        {
            CInfoStringName.SetResource("MivoNia.FormMain", typeof(CInfoStringName));
            // Only const fields (IsLiteral) count as keys; static readonly or other static fields
            // are skipped, and each const is cast to string.
            var keys = typeof(CInfoStringName).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral).Select(f => (string)f.GetValue(null));
            foreach (string key in keys)
                Assert.False(string.IsNullOrEmpty(CInfoStringName.GetInfoString(key)), key);
        }

        [Fact]
        public void EveryLiteralKeyInTheCodeHasAText()
        {
            CInfoStringName.SetResource("MivoNia.FormMain", typeof(CInfoStringName));
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test output folder one parent at a time until it reaches the folder
            // that holds src/CInfoStringName.cs, so the scan works from any build output depth.
            while (!File.Exists(Path.Combine(dir.FullName, "src", "CInfoStringName.cs")))
                dir = dir.Parent;
            var keys = new HashSet<string>();
            foreach (string file in Directory.GetFiles(Path.Combine(dir.FullName, "src"), "*.cs"))
                foreach (Match m in Regex.Matches(File.ReadAllText(file), @"GetInfoString\(\s*""([^""]+)""\s*\)"))
                    keys.Add(m.Groups[1].Value);
            // Without this check, a scan that found nothing would let the loop below pass without
            // checking anything.
            Assert.NotEmpty(keys);
            foreach (string key in keys)
                Assert.False(string.IsNullOrEmpty(CInfoStringName.GetInfoString(key)), key);
        }

        [Fact]
        public void ChineseUICultureReadsTheChineseTable()
        {
            CInfoStringName.SetResource("MivoNia.FormMain", typeof(CInfoStringName));
            // The UI culture belongs to the thread and would carry into later tests on it, so it
            // is saved here and restored in finally.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                string english = CInfoStringName.GetInfoString(CInfoStringName.Messagebox_Error_Info);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
                string chinese = CInfoStringName.GetInfoString(CInfoStringName.Messagebox_Error_Info);
                Assert.Equal("Error", english);
                Assert.NotEqual(english, chinese);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
