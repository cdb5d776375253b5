/*
 * Implements IIOHelper by passing the path straight to File.Exists.
 */
using System.IO;

namespace JaltaVan.Shared
{
    public class IOHelper : IIOHelper
    {
        public bool FileExists(string file)
        {
            return (File.Exists(file));
        }
    }
}
