/*
 * Wraps a sound effect decoded from a stream provided by the resource loader. The stream is closed
 * after decoding, and Dispose releases the effect. Permanent stays false unless a subclass sets
 * it, so the manager's Clear disposes it.
 */
using Microsoft.Xna.Framework.Audio;

namespace MonoGame.FourEngine.Resources
{
    public class Music : IResource
    {
        public bool Permanent { get; protected set; }
        public SoundEffect SoundEffect { get; }

        public Music(MusicDefinition def)
        {
            SoundEffect = ReadSoundEffect(def.FileName);
        }
        
        private SoundEffect ReadSoundEffect(string fileName)
        {
            using (var stream = ServiceLocator.ResourceLoader.GetStream(fileName))
            {
                return SoundEffect.FromStream(stream);
            }
        }
        
        public void Dispose()
        {
            SoundEffect?.Dispose();
        }
    }
}
