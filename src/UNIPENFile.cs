/*
 * Reads a UNIPEN text file one line at a time and records what some of its keyword lines declare.
 * Each line that contains a dot has its first space-delimited token compared with the names in
 * UpLib.keywordNames. A matching .INCLUDE line adds its path to the include list and shows it in a
 * message box. A matching .COORD line sets the has_ flags for the channels it names. The
 * properties expose the file name, contents, path and include list to callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace UNIPENviewer
{
    /// <summary>
    /// Holds the parse state for one file; of the fields, shown code writes only the include list
    /// and the has_ flags.
    /// </summary>
    internal class UNIPENFile
    {
        private int nunipens;
        private List<string> file_contents;
        private string cur_path;
        private string cur_file_open;
        private List<string> upIncludePaths;
        private int NrIncludePaths;
        private int NrOfKeywords;
        private List<KEYWORD> Keywords;
        private int NrOfMandatoryKeywords;
        private string MandatoryKeywords;
        private int SetId;
        private int HierarchyId;
        private int CoordId;
        private int SegmentId;
        private int IncludeId;
        private int SampleRateId;
        private int PenDownId;
        private int PenUpId;
        private int PenLapseId;
        private int bounded_delineation;
        private int unknown_delineation;
        private int TotalNrOfEntries;
        private int[] NrOfEntries;
        private int[] CurrOffsetEntries;
        private int remembered_current_offset;
        private List<_tUPEntry_> Entries;
        private List<_tUPEntry_> entry_sequence;
        private int NrOfLevels;
        private int[] NrOfSegmentsInLevel;
        private string Levels;
        private int NrOfCoords;
        private string Coords;
        private int cur_level;
        private int has_z;
        private int has_p;
        private int has_t;
        private int has_b;
        private int has_rho;
        private int has_theta;
        private int has_phi;
        private int verbosity;

        /// <summary>
        /// The guarded setters skip assignment when the value is equal, which for strings is by
        /// value and for lists by reference.
        /// </summary>
        public string m_Cur_file_open
        {
            get { return cur_file_open; }
            set
            {
                if (cur_file_open == value)
                    return;
                cur_file_open = value;
            }
        }

        public List<string> m_File_contents
        {
            get { return file_contents; }
            set
            {
                if (file_contents == value)
                    return;
                file_contents = value;
            }
        }

        public string m_Cur_path
        {
            get { return cur_path; }
            set
            {
                if (cur_path == value)
                    return;
                cur_path = value;
            }
        }

        public List<string> m_UpIncludePaths
        {
            get { return upIncludePaths; }
            set
            {
                if (upIncludePaths == value)
                    return;
                upIncludePaths = value;
            }
        }

        /// <summary>
        /// Only the include list is created here, so ReadUNIPENFile can append to it; the contents
        /// list stays null until it is set through its property.
        /// </summary>
        public UNIPENFile()
        {
            upIncludePaths = new List<string>();
        }

        /// <summary>
        /// State carries over between calls: include paths keep accumulating and a has_ flag set by
        /// one file stays at 1 for the next.
        /// </summary>
        public void ReadUNIPENFile(string filename)
        {
            try
            {
                using (StreamReader reader = new StreamReader(filename))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // A null ignore list makes this a plain Contains test, so lines without a
                        // dot anywhere are skipped before any keyword lookup.
                        if (!UpLib.subStringExist(null, line, "."))
                            continue;

                        // The keyword is the text before the first space, so ".COORD X Y" gives
                        // ".COORD"; with no space, or a space at index 0, the whole line is used.
                        string keyword = "";
                        if (line.IndexOf(" ") > 0)
                            keyword = line.Substring(0, line.IndexOf(" "));
                        else
                            keyword = line;

                        // Only a token equal to a list entry reaches the switch; list entries with
                        // no case below are matched and then ignored.
                        foreach (string keyName in UpLib.keywordNames)
                        {
                            if (keyword.CompareTo(keyName) != 0)
                                continue;

                            switch (keyName)
                            {
                                case UpLib.keyInclude:
                                    // The path is everything after the first space, trimmed, so
                                    // ".INCLUDE   dir/a.def" yields "dir/a.def".
                                    string includePath = line.Substring(line.IndexOf(" ")).Trim();
                                    upIncludePaths.Add(includePath);
                                    MessageBox.Show(includePath);
                                    break;
                                case UpLib.keyCoord:
                                    // Every channel named on the line is recorded. The line is split
                                    // into whole names, so ".COORD X Y T P" sets has_t and has_p,
                                    // and the T inside THETA does not set has_t.
                                    string[] coordNames = line.Split(UpLib.cScheiders.ToCharArray());
                                    // Flags are only ever set to 1 here and are never cleared.
                                    if (coordNames.Contains("T"))
                                        has_t = 1;
                                    if (coordNames.Contains("P"))
                                        has_p = 1;
                                    if (coordNames.Contains("Z"))
                                        has_z = 1;
                                    if (coordNames.Contains("B"))
                                        has_b = 1;
                                    if (coordNames.Contains("RHO"))
                                        has_rho = 1;
                                    if (coordNames.Contains("THETA"))
                                        has_theta = 1;
                                    if (coordNames.Contains("PHI"))
                                        has_phi = 1;
                                    break;
                                case UpLib.keyHierarchy:
                                    string hierarchyLevels = line.Substring(line.IndexOf(" ")).Trim();
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the read, and its full text, stack trace included, is shown;
                // entries recorded before the failure are kept.
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
