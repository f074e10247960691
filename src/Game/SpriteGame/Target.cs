/*
 * Marker component whose isDefense flag changes how Tile tints the tile beneath it.
 */
using Game.Controller;
using Game.Model;
using UnityEngine;
using Game.Manager;

namespace Game.SpriteGame
{
    public class Target : MonoBehaviour
    {
        public bool isDefense = false;
    }
}
