// Stand-in for 2D Toolkit's tk2dRuntime.TileMap namespace: the scripts import it and use nothing from it.
namespace tk2dRuntime.TileMap
{
    internal static class Namespace { }
}
