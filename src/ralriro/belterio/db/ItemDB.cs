/*
 * Declares an empty MonoBehaviour component; it has no fields or methods.
 */
using UnityEngine;
using ralriro.belterio.ui;

namespace ralriro.belterio.db
{
    public class ItemDB : MonoBehaviour
    {
    }
}
