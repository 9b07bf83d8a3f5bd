/*
 * Names the embedded file, matched by name suffix, that Sfx decodes.
 */
namespace MonoGame.FourEngine.Resources
{
    public class SfxDefinition : IResourceDefinition
    {
        public string FileName { get; set;}
    }
}
