// Stand-in for IndieStudio.EnglishTracingBook.Game.ShapesManager: the list of shapes a tracing game goes through, found by the name of the object holding it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IndieStudio.EnglishTracingBook.Game
{
    public class ShapesManager : MonoBehaviour
    {
        /// <summary>Name of the GameObject holding the scene's ShapesManager (set by the game before it starts).</summary>
        public static string shapesManagerReference;
        public List<Shape> shapes = new List<Shape>();

        public static ShapesManager GetCurrentShapesManager() => GameObject.Find(shapesManagerReference)?.GetComponent<ShapesManager>();
        public Shape GetCurrentShape() => shapes[Shape.selectedShapeID];

        /// <summary>One entry of the book: its picture and the prefab (a CompoundShape of stroke Shapes) to trace.</summary>
        [Serializable]
        public class Shape
        {
            public static int selectedShapeID;
            public Sprite picture;
            public GameObject gamePrefab;
        }
    }
}
