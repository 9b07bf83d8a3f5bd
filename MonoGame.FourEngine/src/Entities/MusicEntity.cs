/*
 * Entity that owns at most one music component at a time and replaces it each time a new piece is
 * played.
 */
using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Resources;

namespace MonoGame.FourEngine.Entities
{
    public class MusicEntity : Entity
    {
        /// <summary>
        /// Null until the first Play, so Pitch, Pan and Volume need Play to have run.
        /// </summary>
        protected MusicComponent Component { get; set; }

        public float Pitch
        {
            get { return Component.Pitch; }
            set { Component.Pitch = value; }
        }


        public float Pan
        {
            get { return Component.Pan; }
            set { Component.Pan = value; }
        }


        public float Volume
        {
            get { return Component.Volume; }
            set { Component.Volume = value; }
        }


        public MusicEntity()
        {

        }

        public void Play(string fileName)
        {
            Play(new MusicDefinition {FileName = fileName});
        }

        public void Play(MusicDefinition def)
        {
            // The old sound is stopped and every component removed before the new one is added, so
            // the entity keeps exactly one. The new component starts at default pitch, pan and
            // volume, not the previous values.
            Component?.Dispose();
            Components.Clear();
            CreateComponent(def);
            Component.Play();
        }

        protected virtual void CreateComponent(
            MusicDefinition def)
        {
            Components.Add(Component = new MusicComponent(def));
        }

        public override void Dispose()
        {
            base.Dispose();

            Component?.Dispose();
        }
    }
}
