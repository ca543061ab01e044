using System;
using System.Collections.Generic;
using UnityEngine;

namespace ralriro.belterio.data.appearance
{
    /// <summary>
    /// Avatar model with one body per gender; each body carries its own eye, top and clothes
    /// variants, of which one of each is shown. Both bodies hold the same number of eye variants,
    /// so the eye choice survives a gender change while top and clothes restart at the first.
    /// </summary>
    public class AvatarAppearance : MonoBehaviour
    {
        [Serializable]
        private class Body
        {
            public GameObject root;
            public Renderer skin;
            public List<GameObject> eyes, tops, clothes;
        }

        [SerializeField] private Body boyBody, girlBody;
        [SerializeField] private Color[] skinColors = new Color[3];

        public int clothe { get; private set; }
        public int top { get; private set; }
        public int eyes { get; private set; }

        private bool boy = true;
        private int skin;

        private Body body => boy ? boyBody : girlBody;

        private void Awake() => Apply();

        public void ChangeClothes(bool next)
        {
            clothe = Step(clothe, body.clothes.Count, next);
            Apply();
        }

        public void ChangeTop(bool next)
        {
            top = Step(top, body.tops.Count, next);
            Apply();
        }

        public void ChangeEyes(bool next)
        {
            eyes = Step(eyes, body.eyes.Count, next);
            Apply();
        }

        /// <summary>
        /// id 0..2 indexes skinColors.
        /// </summary>
        public void SetSkin(int id)
        {
            skin = id;
            Apply();
        }

        public void SetGender(bool boy)
        {
            this.boy = boy;
            top = clothe = 0;
            Apply();
        }

        /// <summary>
        /// Wraps around both ends, e.g. next from the last variant gives the first.
        /// </summary>
        private static int Step(int index, int count, bool next) => (index + (next ? 1 : count - 1)) % count;

        private void Apply()
        {
            boyBody.root.SetActive(boy);
            girlBody.root.SetActive(!boy);
            body.skin.material.color = skinColors[skin];
            Show(body.eyes, eyes);
            Show(body.tops, top);
            Show(body.clothes, clothe);
        }

        private static void Show(List<GameObject> variants, int index)
        {
            for (int i = 0; i < variants.Count; i++)
                variants[i].SetActive(i == index);
        }
    }
}
