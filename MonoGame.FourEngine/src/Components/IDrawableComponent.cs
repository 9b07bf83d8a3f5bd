/*
 * Exposes a component's last sprite draw arguments and its manipulation flag.
 */
namespace MonoGame.FourEngine.Components
{
    interface IDrawableComponent
    {
        SpriteDrawEventArgs DrawArgs { get; }

        bool ManipulationEnabled { get; }
    }
}
