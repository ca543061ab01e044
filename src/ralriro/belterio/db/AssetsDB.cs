/*
 * Declares an empty MonoBehaviour component that holds no data or logic.
 */
using UnityEngine;

namespace ralriro.belterio.db
{
    public class AssetsDB : MonoBehaviour
    {
    }
}
