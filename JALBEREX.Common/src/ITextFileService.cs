/*
 * Asynchronous text persistence: save a string under a filename, load it back, or check that it
 * exists.
 */
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    public interface ITextFileService
    {
        Task Save(string filename, string text);

        Task<string> Load(string filename);

        Task<bool> Exists(string filename);
    }
}
