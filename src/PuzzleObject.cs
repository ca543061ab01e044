/*
 * Holds one puzzle's images and its drag and drop piece lists, with no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleObject : MonoBehaviour
{
    public Image startImage;
    public Image finalImage;
    public Image textImage;
    public List<DragObject> dragPieces;
    public List<DropObject> dropPieces;
}
