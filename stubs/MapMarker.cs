// Stand-in for the minimap asset's marker component: it holds the sprite that the minimap, a
// renderer that is not rebuilt here, draws for its object.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public Sprite markerSprite;
}
