using System;
using System.Windows.Forms;

namespace UNIPENviewer
{
    /// <summary>
    /// Starts the viewer: reads the pen-data file named by the first argument, or else the one
    /// chosen in an Open dialog. Cancel ends the program.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string filename;
            if (args.Length > 0)
                filename = args[0];
            else
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                filename = openFileDialog.FileName;
            }

            UNIPENFile unipenFile = new UNIPENFile();
            unipenFile.ReadUNIPENFile(filename);
        }
    }
}
