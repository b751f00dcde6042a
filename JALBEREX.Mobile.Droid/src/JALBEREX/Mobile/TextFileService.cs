/*
 * Implements ITextFileService by running synchronous System.IO.File calls through Task.Run, so
 * callers can await existence checks, whole-file reads and whole-file writes off the calling
 * thread.
 */
using JALBEREX.Common;
using System.IO;
using System.Threading.Tasks;

namespace JALBEREX.Mobile
{
    public class TextFileService : ITextFileService
    {
        public async Task<bool> Exists(string filename)
        {
            bool f = await Task.Run<bool>(() =>
            {
                return File.Exists(filename);
            });
            return f;
        }

        public async Task<string> Load(string filename)
        {
            string f = await Task.Run<string>(() =>
            {
                // Reads the whole file into one string, and a missing or unreadable file faults
                // the returned task.
                return File.ReadAllText(filename);
            });
            return f;
        }

        public async Task Save(string filename, string text)
        {
            await Task.Run(() =>
            {
                File.WriteAllText(filename, text);
            });
        }
    }
}
