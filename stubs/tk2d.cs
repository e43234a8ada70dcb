// Stand-in for 2D Toolkit: a text mesh component that holds its text, and the tile map
// namespace that LayzerGun.cs names.
using UnityEngine;

public class tk2dTextMesh : Component
{
    public string text = "";
}

namespace tk2dRuntime.TileMap
{
}
