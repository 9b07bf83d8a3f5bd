/*
 * Map projections accepted from a Tiled map's orientation attribute.
 */
namespace MonoGame.FourEngine.Tiled
{
    public enum MapOrientation
    {
        Orthogonal,
        Isometric
    }
}
