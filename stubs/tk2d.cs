// Stand-in for 2D Toolkit: the button script the game reads, and the namespace ShareCtrl names.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour { }

namespace tk2dRuntime.TileMap { }
