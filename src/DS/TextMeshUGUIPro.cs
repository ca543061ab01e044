/*
 * Declares an empty internal class in the DS namespace, with no members.
 */
using UnityEngine;
using UnityEngine.UI;
using DS;
using TMPro;

namespace DS
{
    class TextMeshUGUIPro
    {
    }

}
