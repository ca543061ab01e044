/*
 * Extension helpers for UI layout: random placement of items onto placeholder slots, and sprite
 * assignment at native or scaled size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public static class UIExtensions
{
    public static void ShufflePositions(this List<Transform> transforms, List<Transform> placeholderPositions)
    {
        // Works on a copy so each slot is used once and the caller's list stays unchanged;
        // placeholderPositions needs at least as many entries as transforms.
        List<Transform> tempPlaceholder = new List<Transform>(placeholderPositions);

        foreach (var item in transforms)
        {
            var rand = Random.Range(0, tempPlaceholder.Count);

            RectTransform itemRect = item.GetComponent<RectTransform>();
            RectTransform phRect = tempPlaceholder[rand].GetComponent<RectTransform>();

            itemRect.anchorMin = phRect.anchorMin;
            itemRect.anchorMax = phRect.anchorMax;

            // The item takes the slot's anchors, sibling order and world position.
            item.transform.SetSiblingIndex(tempPlaceholder[rand].GetSiblingIndex());
            item.transform.position = tempPlaceholder[rand].position;
            tempPlaceholder.Remove(tempPlaceholder[rand]);
        }


    }

    public static void AssignSpriteToImage(this Image img, Sprite spr)
    {
        img.sprite = spr;
        img.SetNativeSize();
    }

    public static void AssignSpriteToImage(this Image img, Sprite spr, Vector2 sizeScaler)
    {
        img.sprite = spr;
        img.SetNativeSize();

        var rect = img.GetComponent<RectTransform>();
        Vector2 v = rect.sizeDelta;
        // Scaled per axis: a 200 by 100 native size with scaler (0.5, 2) becomes 100 by 200.
        v *= sizeScaler;

        rect.sizeDelta = v;
    }
}
