using UnityEngine;

namespace ralriro.belterio.mission
{
    /// <summary>
    /// Guide toward the next mission target: the marker stands on the next waypoint given by
    /// LocationPathFinder, and is hidden when there is no target, while the scene lists are rebuilt,
    /// while ForceOff is set, or when no route is found.
    /// </summary>
    public class HelperTrail : Singleton<HelperTrail>
    {
        [SerializeField] private Transform marker;

        /// <summary>
        /// Set while the player is inside a quest area.
        /// </summary>
        public bool ForceOff { get; set; }

        private void Update()
        {
            var target = MissionManager.nextTargetInteractionInfo.Item1;
            bool show = target != null && LocationsHelper.isReady && !ForceOff;

            if (show)
            {
                // The path finder throws when the target or a route to it is not found.
                try { marker.position = LocationPathFinder.FindTargetPosition(target); }
                catch (UnityException) { show = false; }
            }

            marker.gameObject.SetActive(show);
        }
    }
}
