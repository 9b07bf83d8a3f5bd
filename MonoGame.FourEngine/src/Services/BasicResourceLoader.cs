/*
 * Finds a file among the embedded resources of ServiceLocator.Assemblies, searching assemblies in
 * order. It returns the stream of the first manifest name ending with fileName, so "sprites.png"
 * matches "Game.Content.sprites.png". The caller disposes the stream, and a file that is not found
 * throws FileNotFoundException.
 */
using System;
using System.IO;
using System.Linq;

namespace MonoGame.FourEngine.Services
{
    public class BasicResourceLoader : IResourceLoader
    {
        public Stream GetStream(string fileName)
        {
            foreach (var assembly in ServiceLocator.Assemblies)
            {
                var names = assembly.GetManifestResourceNames();
                var name = names.FirstOrDefault(n => n.EndsWith(fileName));
                if (name != null)
                {
                    return assembly.GetManifestResourceStream(name);
                }   
            }

            throw new FileNotFoundException($"File [{fileName}] not found.");
        }
    }
}
