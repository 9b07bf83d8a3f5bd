/*
 * Names the embedded file, matched by name suffix, that Music decodes.
 */
namespace MonoGame.FourEngine.Resources
{
    public class MusicDefinition : IResourceDefinition
    {
        public string FileName { get; set;}
    }
}
