using System.IO;
using System.Text;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Writes and reads the licence state file as plain text.
    /// </summary>
    public static class FileReadWrite
    {
        public static void WriteFile(string path, string text)
        {
            File.WriteAllText(path, text, Encoding.UTF8);
        }

        public static string ReadFile(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }
    }
}
