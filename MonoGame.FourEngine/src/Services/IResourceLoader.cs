/*
 * Service that opens a stream for a resource file name.
 */
using MonoGame.FourEngine.Attributes;
using System.IO;
 
namespace MonoGame.FourEngine.Services
{
    [Service]
    public interface IResourceLoader
    {
        Stream GetStream(string fileName);
    }
}
