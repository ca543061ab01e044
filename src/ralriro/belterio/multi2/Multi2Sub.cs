namespace ralriro.belterio.multi2 {
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Used to control the particles that come with the sub dragging.
    /// </summary>
    public class Multi2Sub : MonoBehaviour {
        /// <summary>
        /// Five particles per press on the sub.
        /// </summary>
        public ParticleSystem subBubbles;
        public Button sub;

        private void Start() {
            sub.onClick.AddListener(()=> {
                subBubbles.Emit(5);
            });
        }
    }
}
