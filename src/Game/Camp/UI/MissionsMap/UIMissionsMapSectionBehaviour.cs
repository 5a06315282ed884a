/*
 * An empty marker component that mission slots find through a parent lookup.
 */
using UnityEngine;

namespace Terminus.Game.Camp.UI.MissionsMap
{
    public sealed class UIMissionsMapSectionBehaviour : MonoBehaviour
    {
    }
}
