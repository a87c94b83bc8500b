using System;
using System.Collections.Generic;
using System.Linq;

namespace UNIPENviewer
{
    /// <summary>
    /// Shared constants and helpers for the pen-data text format: keywords, quality labels, error
    /// message templates and substring tests that can skip over chosen characters.
    /// </summary>
    public static class UpLib
    {
        public const bool cTrue  = true;
        public const bool cFalse = false;
        public const string cUnipenDefinition  = "UNIPEN_DEFINITION_FILE";
        public const string cUnipenIncludePath  = "UNIPEN_INCLUDE_PATH";
        /***************************************************************\
        *       UNIPEN Specification Keywords                       *
        \***************************************************************/
        public const string cIncludeInheritanceKey = ".INHERIT";

        /********************************************************************
        *** Error handling String definitions                            ***
        ********************************************************************/
        public const string errOutOfMemory = "Out of memory";
        /// <summary>
        /// The placeholders are numbered from 1, so string.Format needs an argument at index 0 as
        /// well, even though the text never shows it. The file or keyword goes in {1} and the
        /// detail in {2}.
        /// </summary>
        public const string errInvalidKeyword = "in [{1}]: request for keyword \"{2}\" unsucessful (not found)\n";
        public const string errMultipleCoords = "in [{1}]: Multiple coordinates ({2})\n";
        public const string errMultipleHierarchies = "in [{1}]: Multiple hierarchies ({2})\n";
        public const string errMultipleSets = "in [{1}]: Multiple sets ({2})\n";
        public const string errNoCoord = "in [{1}]: No coordinates ({2})\n";
        public const string errNoHierarchy = "in [{1}]: No hierarchy ({2})\n";

        /********************************************************************
        *** Quality definitions                                          ***
        ********************************************************************/
        //  /* legacy definitions [begin] */
        public const string qUnknown   = "?";
        /// <summary>
        /// The text labels "BAD", "OK" and "GOOD" pair in order with Q_BAD, Q_OK and Q_GOOD below,
        /// and "?" pairs with Q_UNKNOWN.
        /// </summary>
        public const string qBad       = "BAD";
        public const string qOk        = "OK";
        public const string qGood      = "GOOD";
        public const int Q_UNKNOWN    = 0x00;
        public const int Q_BAD        = 0x01;
        public const int Q_OK         = 0x02;
        public const int Q_GOOD       = 0x03;

        //    /* legacy definitions [end] */

        public const string qLbl       = "LBL";
        public const string qLbr       = "LBR";
        public const string qLbg       = "LBG";
        public const string qLbs       = "LBS";
        /// <summary>
        /// These codes do not follow declaration order: LBR is 1, LBL is 2 and LBS is 4. Compare
        /// them by name, not by their position in the list.
        /// </summary>
        public const int Q_LBL         = 0x02; /* large but IS readable; EASILY readable */
        public const int Q_LBR         = 0x01; /* large but NOT readable; might be readable */
        public const int Q_LBS         = 0x04; /* not readable at all */

        /********************************************************************
        *** Definitions                                                  ***
        ********************************************************************/
        public const string cScheiders = "\t\n\r ";
        public const string cDefFile   = "unipen.def";

        public const  string keyCoord = ".COORD";
        public const  string keyHierarchy = ".HIERARCHY";
        public const  string keyInclude = ".INCLUDE";
        public const  string keyKeyword = ".KEYWORD";
        public const  string keyPenDown = ".PEN_DOWN";
        public const  string keyPenLapse = ".DT";
        public const  string keyPenUp = ".PEN_UP";
        public const  string keyReserve = ".RESERVE";
        public const  string keySegment = ".SEGMENT";
        public const  string keySampleRate = ".POINTS_PER_SECOND";
        public const  string keySet = ".START_SET";
        /// <summary>
        /// Negative on purpose, so it cannot be mistaken for a valid index into the keyword list.
        /// </summary>
        public const int cPenAdded = -1;

        /// <summary>
        /// Removes every string in ignoredCharacters from myString, then tests for toMatch. With
        /// ignoredCharacters null the test is a plain Contains. For example, ignoring "_" makes
        /// "PEN_DOWN" match "PENDOWN".
        /// </summary>
        public static bool subStringExist(List<string> ignoredCharacters, string myString, string toMatch)
        {
            string strToSearchIn = myString;
            if (ignoredCharacters != null)
            {
                foreach (string currentChar in ignoredCharacters)
                {
                    // Each removal works on the result of the one before, so a removal can join
                    // pieces into text that a later entry then removes.
                    strToSearchIn = strToSearchIn.Replace(currentChar, "");
                }
            }
            return strToSearchIn.Contains(toMatch);
        }

        /// <summary>
        /// Searches s for value, letting characters from ignoreChars appear between matched
        /// characters, but only after the first character has matched. On success, result is the
        /// span of s actually covered, ignored characters included. For example, s "x.CO ORD",
        /// value ".COORD" and ignoreChars { ' ' } give ".CO ORD".
        /// </summary>
        public static bool SubstringSearch(this string s, string value, char[] ignoreChars, out string result)
        {
            // An empty value is rejected because value[0] is read below.
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("Search value cannot be null or empty.", "value");

            bool isFound = false;
            int sidx = 0;
            int startidx = -1;
            // Counts every character of s inside the current match, ignored ones included. It can
            // therefore exceed sidx, which counts only the characters of value.
            int actLength = 0;
            for (int i = 0; i < s.Length && !isFound; i++)
            {
                if (startidx == -1)
                {
                    if (s[i] == value[0])
                    {
                        startidx = i;
                        sidx++;
                        actLength++;
                    }
                }
                else
                {
                    if (s[i] == value[sidx])
                    {
                        sidx++;
                        actLength++;
                    }
                    else
                    {
                        // A character that neither continues the match nor is ignored discards the
                        // partial match, and the search starts over at the character after the one
                        // where that match began.
                        if (ignoreChars != null && ignoreChars.Contains(s[i]))
                        {
                            actLength++;
                        }
                        else
                        {
                            i = startidx;
                            startidx = -1;
                            sidx = 0;
                            actLength = 0;
                        }
                    }
                }
                // Checked after each character so the loop stops as soon as every character of
                // value has been matched.
                isFound = (sidx == value.Length);
            }

            // result is null whenever the method returns false.
            result = isFound ? s.Substring(startidx, actLength) : null;
            return isFound;
        }

        /* the number of entries below must agree with ‘NrOfKeywords’ as parsed form default defintiion file */
        public static List<string> keywordNames = new List<string>(46) {
            ".COMMENT",
            ".KEYWORD",
            ".INCLUDE",
            ".VERSION",
            ".DATA_SOURCE",
            ".DATA_ID",
            ".COORD",
            ".HIERARCHY",
            ".DATA_CONTACT",
            ".DATA_INFO",
            ".SETUP",
            ".PAD",
            ".ALPHABET",
            ".ALPHABET_FREQ",
            ".LEXICON_SOURCE",
            ".LEXICON_ID",
            ".LEXICON_CONTACT",
            ".LEXICON_INFO",
            ".LEXICON",
            ".LEXICON_FREQ",
            ".X_DIM",
            ".Y_DIM",
            ".H_LINE",
            ".V_LINE",
            ".X_POINTS_PER_INCH",
            ".Y_POINTS_PER_INCH",
            ".Z_POINTS_PER_INCH",
            ".X_POINTS_PER_MM",
            ".Y_POINTS_PER_MM",
            ".Z_POINTS_PER_MM", /* 30 */
            ".POINTS_PER_GRAM",
            ".POINTS_PER_SECOND",
            ".PEN_DOWN",
            ".PEN_UP",
            ".DT",
            ".DATE",
            ".STYLE",
            ".WRITER",
            ".COUNTRY",
            ".HAND", /* 40 */
            ".AGE",
            ".SEX",
            ".SKILL",
            ".WRITER_INFO",
            ".RESERVE", /* 45 */
            ".SEGMENT", /* 46 */
        };

        /// <summary>
        /// Parser state for one file. The counted arrays must hold NrOfLevels+1 entries, one for
        /// each hierarchy level plus one.
        /// </summary>
        public struct _tUPUnipen_
        {
        private int NrOfKeywords; /* in default definition file or user defined */
        private List<KEYWORD> Keywords; /* keyword list with info as defined in default definition file or user defined */
        private int NrOfMandatoryKeywords; /* number of keywords that need to be in a file as defined in default definition file or user defined */
        private String MandatoryKeywords; /* keyword names as defined in default definition file or user defined [ count MUST be equal to ‘NrOfMandatoryKeywords’ ] */
        private int SetId; /* Index into keyword list of '.START_SET' */
        private int HierarchyId; /* Index into keyword list of '.HIERARCHY' */
        private int CoordId; /* Index into keyword list of '.COORD' */
        private int SegmentId; /* Index into keyword list of '.SEGMENT' */
        private int IncludeId; /* Index into keyword list of '.INCLUDE' */
        private int SampleRateId; /* Index into keyword list of '.POINTS_PER_SECOND' */
        private int PenDownId; /* Index into keyword list of '.PEN_DOWN' */
        private int PenUpId; /* Index into keyword list of '.PEN_UP' */
        private int PenLapseId; /* Index into keyword list of '.DT' */
        private int bounded_delineation;
        private int unknown_delineation;
        private int TotalNrOfEntries;
        private int[] NrOfEntries; /* Array of int’s containing number of entries for each level in hierarchical structure [ count MUST be equal to ‘NrOfLevels+1’ ] */
        private int[] CurrOffsetEntries; /* Array of int’s containing current offset in each entry [ count MUST be equal to ‘NrOfLevels+1’ ] */
        private int remembered_current_offset; /* Same as ‘CurrOffsetEntries’ - except used to calculate the average num bytes per data structure for each entry */
        private List<_tUPEntry_> Entries; /* A UNIPEN data file only */
        private List<_tUPEntry_> entry_sequence; /* A UNIPEN data file only */
        private int NrOfLevels;
        private int[] NrOfSegmentsInLevel;
        private String Levels; /* Array of keywords in ‘.HIERARCHY’ keyword */
        private int NrOfCoords;
        private String Coords; /* Array of keywords in ‘.COORD’ keyword */
        private int cur_level;
        private int has_z;
        private int has_p;
        private int has_t;
        private int has_b;
        private int has_rho;
        private int has_theta;
        private int has_phi;
        private int verbosity;
        };

    }

    /// <summary>
    /// One keyword occurrence: the line it came from, its name and its content strings.
    /// </summary>
    public struct KEYWORD
    {
    private int      line;
    private List<string> strContent;
    private string      keyName;
    };
     


    /// <summary>
    /// A node in the tree built from the .HIERARCHY levels. Level 0 is the root.
    /// </summary>
    public struct UPHIERARCHY
    {
    string name; /* name of hierarchical level */
	int level;   /* level number (counts from the root --> the root is always A (aka level = 0x00) ) */
	int level_idx;   /* actual hierarchy level [index in hierarchy array] */
	int administrated;  /* status of the use of this component in the entire hierarchical structure of the file */
	int nchildren;  /* number of children associated with this component in the entire hierarchical structure of the file */
	UPHIERARCHY []parent; /* a pointer 'towards' the parent of this level/component in hierarchical structure */
    UPHIERARCHY []children;  /* an array of pointers 'towards' the children of this level/component in hierarchical structure */
    _tUPEntry_ [] entry; /* Structure to contain the entire sampled values per segment */
    int entry_allocated;
    };

    public struct _tUPEntry_ /* A UNIPEN data file only */
    {
    private int Count;
    private List<string> Entry;
    };

    public struct _tUPSubString_
    {
    private string String;
    private int    Length;
    private int    Offset;
    };
     
}
