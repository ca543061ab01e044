/*
 * Decoration hotspot that shows one chosen item from its list. The choice is kept, by item name,
 * in the character's saved hotspot data keyed by this hotspot's id name. Interacting opens the
 * hotspot UI. A static toggle event shows or hides the particle object and collider of every
 * enabled hotspot at once. Targeting raises the particle cap from 3 to 40.
 */
using System;
using ralriro.belterio.db;
using ralriro.belterio.interactions;
using ralriro.belterio.managers;
using ralriro.belterio.ui;
using System.Collections.Generic;
using UnityEngine;

namespace ralriro.belterio.interactions.objects
{
    public class InteractibleHotspot : InteractibleObject
    {
        [SerializeField] private ParticleSystem ps;
        [SerializeField] private GameObject psObj;
        [SerializeField] private Collider col;
        public List<GameObject> items;
        public static Action<bool> OnHotspotToggle;
        public GameObject SelectedItem { get; private set; }
        public override bool CanInteract => canInteract && enabled;
        public override string InteractMessage => "Decorate";

        private void OnEnable()
        {
            OnHotspotToggle +=SetPSState;
        }
        private void OnDisable()
        {
            OnHotspotToggle -=SetPSState;
        }

        private void SetPSState(bool state)
        {
            psObj.SetActive(state);
            col.enabled = state;
        }

        /// <summary>
        /// Linear search on each access; it returns null until Start has added a record for this
        /// id.
        /// </summary>
        HotspotData data => SaveLoadManager.data.characterData.miscData.hotspotDatas.Find(x => x.ID == id.name);

        protected override void Start()
        {
            // This Start does not call the base Start, so the temporary-object check and the
            // default colour capture are skipped.
            if (this.data == null)
                SaveLoadManager.data.characterData.miscData.hotspotDatas.Add(new HotspotData()
                {
                    ID = id.name
                });

            // An empty or unmatched stored name finds null, which leaves nothing selected; this
            // call also sends the change signals at load.
            SelectItem(items.Find(x => x.name == this.data.itemID));
            OnUntarget();
            SetPSState(false);
        }

        public override void OnTarget()
        {
            SetMaxParticles(40);

        }

        public override void OnUntarget()
        {
            SetMaxParticles(3);

        }

        public override void Interact()
        {
            HotspotUI.instance.Open(this);
        }

        public void SelectItem(GameObject item)
        {
            if (SelectedItem != null)
            {
                SelectedItem.SetActive(false);
                data.itemID = "";
            }

            SelectedItem = item;
            if (SelectedItem != null)
            {
                SelectedItem.SetActive(true);
                data.itemID = item.name;
            }

            SignalControl.GameDataChanged.Dispatch();
            // After clearing with null, the signal is "customized:" with an empty suffix.
            SignalControl.GameSignal.Dispatch("customized:" + data.itemID);
        }

        private void SetMaxParticles(int amount)
        {
            var main = ps.main;
            main.maxParticles = amount;
        }
    }
}
