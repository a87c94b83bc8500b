/*
 * xUnit tests for the pen-data reader and the string helpers it relies on. Reads that show message
 * boxes run through CloseBoxes, which closes each box and reports how many appeared. Private
 * channel flags are read by reflection. Parallel runs are off because Application.OpenForms is
 * shared across the process, so one test's timer could close another test's boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UNIPENviewer
{
    public class UNIPENFileTests
    {
        /// <summary>
        /// Runs read with a timer on this thread that closes each message box it finds, and
        /// returns the number of boxes closed.
        /// </summary>
        private static int CloseBoxes(Action read)
        {
            // Counting distinct forms in a set keeps a box that is still open on a later tick from
            // being counted twice.
            HashSet<Form> boxes = new HashSet<Form>();
            // A Windows Forms timer ticks through this thread's message loop, and a modal box
            // pumps that loop, so ticks still fire while read is blocked.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The forms are copied to a list first, because closing a form changes
                    // OpenForms during the loop.
                    foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                    {
                        if (boxes.Add(form))
                            form.Close();
                    }
                };
                timer.Start();
                read();
            }
            return boxes.Count;
        }

        private static string WriteFile(params string[] lines)
        {
            string filename = Path.GetTempFileName();
            File.WriteAllLines(filename, lines);
            return filename;
        }

        private static int Flag(UNIPENFile unipenFile, string name)
        {
            // Throws if no private instance field has this name.
            return (int)typeof(UNIPENFile).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(unipenFile);
        }

        [Fact]
        public void MissingFileShowsTheErrorInABox()
        {
            UNIPENFile unipenFile = new UNIPENFile();
            Assert.Equal(1, CloseBoxes(() => unipenFile.ReadUNIPENFile(Path.Combine(Path.GetTempPath(), "missing.dat"))));
        }

        [Fact]
        public void IncludePathsAreRecordedAndShownInFileOrder()
        {
            UNIPENFile unipenFile = new UNIPENFile();
            // Only the two .INCLUDE lines produce boxes. The path is trimmed at both ends but
            // keeps its inner spaces.
            string filename = WriteFile(".INCLUDE lexicon/words.lex", "no keyword here", ".COMMENT text", ".INCLUDE   data dir/file two.dat  ");
            Assert.Equal(2, CloseBoxes(() => unipenFile.ReadUNIPENFile(filename)));
            Assert.Equal(new[] { "lexicon/words.lex", "data dir/file two.dat" }, unipenFile.m_UpIncludePaths);

            // A bare .INCLUDE has no path: its exception is shown and the read ends there.
            unipenFile = new UNIPENFile();
            // The first line shows one box and the bare .INCLUDE shows a second. The third line is
            // never read.
            filename = WriteFile(".INCLUDE first.dat", ".INCLUDE", ".INCLUDE never.dat");
            Assert.Equal(2, CloseBoxes(() => unipenFile.ReadUNIPENFile(filename)));
            Assert.Equal(new[] { "first.dat" }, unipenFile.m_UpIncludePaths);
        }

        [Fact]
        public void CoordNotesEveryDeclaredChannel()
        {
            UNIPENFile unipenFile = new UNIPENFile();
            unipenFile.ReadUNIPENFile(WriteFile(".COORD X Y T P"));
            foreach (string flag in new[] { "has_z", "has_b", "has_rho", "has_theta", "has_phi" })
                Assert.Equal(0, Flag(unipenFile, flag));
            Assert.Equal(1, Flag(unipenFile, "has_t"));
            Assert.Equal(1, Flag(unipenFile, "has_p"));

            unipenFile = new UNIPENFile();
            unipenFile.ReadUNIPENFile(WriteFile(".COORD X Y THETA PHI RHO"));
            // Assert.Equal compares the array with the Select result as sequences.
            Assert.Equal(new[] { 0, 0, 1, 1, 1 }, new[] { "has_t", "has_p", "has_theta", "has_phi", "has_rho" }.Select(flag => Flag(unipenFile, flag)));
        }
    }

    public class UpLibTests
    {
        [Fact]
        public void SubstringSearchSkipsIgnoredCharactersAndRestartsInsideADroppedMatch()
        {
            string result;
            // The 'x' fails at once and is skipped. The space is ignored while matching, but it
            // stays in the result.
            Assert.True("x.CO ORD".SubstringSearch(".COORD", new[] { ' ' }, out result));
            Assert.Equal(".CO ORD", result);
            // The second '.' fails where 'C' is expected, so matching restarts there and finds
            // ".COORD" at index 1.
            Assert.True("..COORD".SubstringSearch(".COORD", null, out result));
            Assert.Equal(".COORD", result);
            Assert.True("a.C.CO ORD".SubstringSearch(".COORD", new[] { ' ' }, out result));
            Assert.Equal(".CO ORD", result);
            // '-' is not ignored, so there is no match and result is null.
            Assert.False(".CO-ORD".SubstringSearch(".COORD", new[] { ' ' }, out result));
            Assert.Null(result);
            Assert.Throws<ArgumentException>(() => "x".SubstringSearch("", null, out result));
        }

        [Fact]
        public void SubStringExistRemovesIgnoredStringsFirst()
        {
            // Removing "_" turns "PEN_DOWN" into "PENDOWN".
            Assert.True(UpLib.subStringExist(new List<string> { "_" }, "PEN_DOWN", "PENDOWN"));
            Assert.False(UpLib.subStringExist(null, "PEN_DOWN", "PENDOWN"));
        }
    }
}
