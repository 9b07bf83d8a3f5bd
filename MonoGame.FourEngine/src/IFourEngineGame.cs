/*
 * Game-level display settings: full screen mode, target frame rate and resolution, all settable.
 */
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine
{
    public interface IFourEngineGame
    {
        bool FullScreen { get; set; }

        int TargetFps { get; set; }

        Point Resolution { get; set; }
    }
}
