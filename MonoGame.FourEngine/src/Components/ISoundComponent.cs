/*
 * Declares play and stop operations for a sound-producing component.
 */
namespace MonoGame.FourEngine.Components
{
	interface ISoundComponent
	{
		void Play();

		void Stop();
	}
}
