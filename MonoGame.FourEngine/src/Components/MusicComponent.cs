/*
 * Plays a looping piece of music loaded through the resource manager, keeping pitch, pan and
 * volume in range and mirrored onto the live sound instance. Settings can change at any time. They
 * are stored, pushed to the instance only while one exists, and reapplied by Play to each new
 * instance. A static Mute flag, shared by all music components and separate from the sound-effect
 * one, forces instance volume to zero while keeping each stored Volume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using MonoGame.FourEngine.Resources;
using SoundState = Microsoft.Xna.Framework.Audio.SoundState;

namespace MonoGame.FourEngine.Components
{
    public class MusicComponent : Component, ISoundComponent, IDisposable
    {
        private SoundEffectInstance _instance;
        private float _pitch;
        private float _pan;
        private float _volume = 1;
        private static bool _mute;

        public MusicComponent(MusicDefinition def)
        {
            // The definition is registered before the lookup so Get can find the music by file
            // name; a null or empty file name leaves Music null.
            ServiceLocator.ResourceManager.Add(ResourceTypes.Music, def);
            if (!string.IsNullOrEmpty(def?.FileName))
                Music = ServiceLocator.ResourceManager.Get<Music>(def.FileName);
        }

        public Music Music { get; }

        public float Pitch
        {
            get { return _pitch; }
            set
            {
                if (_pitch == value)
                    return;

                _pitch = value;
                // Out-of-range values are clamped to -1..1; for example, setting 1.5 stores 1.
                if (_pitch < -1)
                    _pitch = -1;
                if (_pitch > 1)
                    _pitch = 1;

                OnPitchChanged(_pitch);
            }
        }


        public float Pan
        {
            get { return _pan; }
            set
            {
                if (_pan == value)
                    return;

                _pan = value;

                if (_pan < -1)
                    _pan = -1;
                if (_pan > 1)
                    _pan = 1;

                OnPanChanged(_pan);
            }
        }


        public float Volume
        {
            get { return _volume; }
            set
            {
                if (_volume == value)
                    return;

                _volume = value;

                // Clamped to 0..1, so setting -0.3 stores 0.
                if (_volume < 0)
                    _volume = 0;
                if (_volume > 1)
                    _volume = 1;

                OnVolumeChanged(_volume);
            }
        }
        public void Play()
        {
            // Any previous instance is stopped and released first, so calling Play twice restarts
            // the music instead of layering two copies.
            Dispose();
            _instance = Music.SoundEffect.CreateInstance();
            _instance.IsLooped = true;
            _instance.Play();

            // A fresh instance starts with its own defaults, so the stored settings are reapplied
            // once it is playing.
            OnPitchChanged(Pitch);
            OnPanChanged(Pan);
            OnVolumeChanged(Volume);
        }

        public void Stop() => Dispose();

        private void OnPitchChanged(float value)
        {
            if (_instance == null)
                return;
            _instance.Pitch = value;
        }

        private void OnPanChanged(float value)
        {
            if (_instance == null)
                return;
            _instance.Pan = value;
        }

        private void OnVolumeChanged(float value)
        {
            if (_instance == null)
                return;
            // Muting overrides only the level sent to the instance and leaves _volume alone, so
            // unmuting restores the previous level.
            _instance.Volume = Mute ? 0 : value;
        }

        public void Dispose()
        {
            if (_instance == null)
                return;
            // Stop(true) halts at once. The instance is then released and the field cleared, so
            // setters stop reaching any instance until the next Play.
            if (_instance.State != SoundState.Stopped)
                _instance.Stop(true);
            _instance.Dispose();
            _instance = null;
        }

        #region Static members

        public static bool Mute
        {
            get { return _mute; }
            set
            {
                _mute = value;
                OnMuteChanged();
            }
        }

        private static void OnMuteChanged()
        {
            // Walks every component of every entity in every scene of the current game and
            // reapplies volume, so the new mute state reaches music already playing.
            IEnumerable<MusicComponent> components = FourEngineGame.Current
                                                                   .GetScenes()
                                                                   .SelectMany(x => x.Entities)
                                                                   .SelectMany(x => x.Components)
                                                                   .Where(x => x is MusicComponent)
                                                                   .Cast<MusicComponent>();
            foreach (MusicComponent component in components)
            {
                component.OnVolumeChanged(component.Volume);
            }
        }

        #endregion
    }
}
