/*
 * Applies the player's saved appearance choices to the character model and lets them be changed.
 * The values live in the save data's character record. Equip writes one value, dispatches
 * GameDataChanged and redraws through the nested handler, which picks per-gender textures, meshes
 * and accessory objects by index. Start runs the equipment loader, draws once and subscribes to
 * teleports, so the Astroquarium sub-locations swap a fixed suit in and out.
 */
using ralriro.belterio.db;
using System.Collections.Generic;
using ralriro.belterio.managers;
using UnityEngine;
using ralriro.belterio.uei;

namespace ralriro.belterio.ui {
    public class PlayerEquipmentManager : MonoBehaviour {
        /// <summary>
        /// Menu sprites per gender, held apart from the in-game textures below.
        /// </summary>
        [System.Serializable]
        public class PerGenderAppearanceUI {
            public List<Sprite> UI_Hairs;
            public List<Sprite> UI_Faces;
            public List<Sprite> UI_Bodies;
            public List<Sprite> UI_Accessories;
        }

        /// <summary>
        /// In-game assets for one gender; Faces and Bodies are flat lists addressed by combined
        /// indices in UpdatePlayerVisuals.
        /// </summary>
        [System.Serializable]
        public class PerGenderAppearance {
            public List<Texture> Faces;
            public List<Texture> ClosedEyesFaces;
            public List<Texture> Bodies;
            public List<Texture> Hairs;

            public List<GameObject> HairMeshes;
            public List<GameObject> Accessories;
            
            public Mesh BodyMesh;
            public Avatar playerAvatar;
        }

        public PerGenderAppearanceUI maleData, femaleData;

        #region Character visuals
        /// <summary>
        /// Serialized helper that writes to the renderers; it reaches saved values and scene
        /// components through the outer singleton, so it works only after Awake has set instance.
        /// </summary>
        [System.Serializable]
        public class PlayerVisualsHandler {
            [SerializeField]
            private Renderer skin, hair, body;

            [Header("In-game visuals")]
            public PerGenderAppearance maleAppearance;
            public PerGenderAppearance femaleAppearance;

            /// <summary>
            /// Redraws from scratch: all hair and accessory objects of both genders are hidden,
            /// then the chosen ones are re-enabled. The Faces index is skinColorID*8 + eyeColorID*2
            /// + faceID, so skin 1, eye colour 2 and face 1 give 8+4+1 = 13. The Bodies index is
            /// clothesID*5 + skinColorID, so clothes 2 and skin 3 give 13.
            /// </summary>
            public void UpdatePlayerVisuals() {

                PlayerVisuals visuals = instance.visuals;

                // genderID 0 selects male, any other value female. If the chosen accessory carries
                // a HatAccessory component, hair mesh 0 is shown instead of the chosen style.
                PerGenderAppearance appearance = visuals.genderID == 0 ? maleAppearance : femaleAppearance;

                //enable accessories'n stuff
                bool isBaldAccessory = appearance.Accessories[visuals.accessoriesID].GetComponent<HatAccessory>();

                //disable all options
                DisableHair();

                //enable chosen hair/mesh  
                appearance.HairMeshes[isBaldAccessory ? 0 : visuals.hairID].SetActive(true);

                //and colour it
                Material selectedMat = appearance.HairMeshes[isBaldAccessory ? 0 : visuals.hairID].GetComponent<MeshRenderer>().material;

                // The hair colour texture goes to both the main and the emission map; assigning
                // through .material works on a per-renderer material copy.
                selectedMat.SetTexture("_MainTex", appearance.Hairs[visuals.hairColorID]);
                selectedMat.SetTexture("_EmissionMap", appearance.Hairs[visuals.hairColorID]);

                //skin Renderer, hair, eyeshape, eye colour
                skin.material.mainTexture = appearance.Faces[(visuals.skinColorID * 8) + (visuals.eyeColorID * 2) + visuals.faceID];

                //Clothes
                body.material.mainTexture = appearance.Bodies[visuals.clothesID * 5 + visuals.skinColorID];

                //Winking mechanic
                PlayerEquipmentManager.instance.GetComponentInChildren<EyeWink>().UpdateSprites(skin.material.mainTexture, appearance.ClosedEyesFaces[visuals.skinColorID]);

                //Accessories           
                appearance.Accessories[visuals.accessoriesID].SetActive(true);

                //Per gender base
                body.GetComponent<SkinnedMeshRenderer>().sharedMesh = appearance.BodyMesh;
                // The body mesh and the animator avatar are swapped with gender as well.
                PlayerEquipmentManager.instance.GetComponentInChildren<Animator>().avatar = appearance.playerAvatar;
            }

            /// <summary>
            /// Shows hair mesh 0, accessory 1 and body 0 of the current gender; the face and skin
            /// textures stay as they were.
            /// </summary>
            public void EquipAstroquariumSuit() {
                PerGenderAppearance appearance = instance.visuals.genderID == 0 ? maleAppearance : femaleAppearance;

                DisableHair();
                appearance.HairMeshes[0].SetActive(true);
                appearance.Accessories[1].SetActive(true);
                body.material.mainTexture = appearance.Bodies[0];
            }

            /// <summary>
            /// Covers both genders, so a gender switch leaves no object from the other gender
            /// active.
            /// </summary>
            private void DisableHair() {
                foreach(var o in maleAppearance.HairMeshes)
                    o.SetActive(false);
                foreach(var o in maleAppearance.Accessories)
                    o.SetActive(false);
                foreach(var o in femaleAppearance.HairMeshes)
                    o.SetActive(false);
                foreach(var o in femaleAppearance.Accessories)
                    o.SetActive(false);
            }
        }

        [Space]
        public PlayerVisualsHandler visualsHandler;

        public GameObject headAccessoriesParent;
        public GameObject bodyAccessoriesParent;

        /// <summary>
        /// Default sizes 6, 4 and 4 hold until the Inspector serializes other arrays.
        /// </summary>
        [Space]
        public Color[] skinTones = new Color[6];
        public Color[] eyeColors = new Color[4];
        public Color[] hairColors = new Color[4];
        #endregion

        [SerializeField]
        private EquipmentLoadHelper equipmentHelper = new EquipmentLoadHelper();

        /// <summary>
        /// Read from save data on each access, so Equip writes straight into the saved record.
        /// </summary>
        public PlayerVisuals visuals => SaveLoadManager.data.characterData.playerVisuals;
        public bool isMale => visuals.genderID == 0;

        public static PlayerEquipmentManager instance { get; private set; }

        private void Awake() {
            instance = this;
        }

        /// <summary>
        /// Start runs after every Awake, so instance is already set when the handler reads it.
        /// </summary>
        private void Start() {
            equipmentHelper.Initialize();

            visualsHandler.UpdatePlayerVisuals();

            // Removed again in OnDestroy.
            LocationManager.onPlayerTeleported += EquipAstroquariumSuit;
        }

        private void OnDestroy() {
            LocationManager.onPlayerTeleported -= EquipAstroquariumSuit;
        }

        /// <summary>
        /// Unknown types throw before anything is written or dispatched; values are stored as
        /// given, and the redraw indexes the asset lists with them.
        /// </summary>
        public void Equip(PlayerVisualType type, int value) {

            switch(type) {

                case PlayerVisualType.Gender:
                    visuals.genderID = value;
                    break;

                case PlayerVisualType.Clothes:
                    visuals.clothesID = value;
                    break;

                case PlayerVisualType.Accessories:
                    visuals.accessoriesID = value;
                    break;

                case PlayerVisualType.EyeShape:
                    visuals.faceID = value;
                    break;

                case PlayerVisualType.HairStyle:
                    visuals.hairID = value;
                    break;

                case PlayerVisualType.SkinColor:
                    visuals.skinColorID = value;
                    break;

                case PlayerVisualType.EyeColor:
                    visuals.eyeColorID = value;
                    break;

                case PlayerVisualType.HairColor:
                    visuals.hairColorID = value;
                    break;

                default:
                    throw new UnityException("Unimplemented visual type.");
            }

            // Listeners hear of the change before the model is redrawn.
            SignalControl.GameDataChanged.Dispatch();
            visualsHandler.UpdatePlayerVisuals();
        }

        /// <summary>
        /// Gender is kept. Each call dispatches and redraws, so a reset fires seven signals and
        /// seven redraws.
        /// </summary>
        public void ResetAppearance() {
            instance.Equip(PlayerVisualType.Clothes, 0);
            instance.Equip(PlayerVisualType.Accessories, 0);
            instance.Equip(PlayerVisualType.SkinColor, 0);
            instance.Equip(PlayerVisualType.EyeShape, 0);
            instance.Equip(PlayerVisualType.HairStyle, 0);
            instance.Equip(PlayerVisualType.EyeColor, 0);
            instance.Equip(PlayerVisualType.HairColor, 0);
        }

        /// <summary>
        /// Mirrors Equip's mapping from visual type to saved field.
        /// </summary>
        public int GetSelectedIndex(PlayerVisualType type) {

            switch(type) {

                case PlayerVisualType.Gender:
                    return instance.visuals.genderID;

                case PlayerVisualType.Clothes:
                    return instance.visuals.clothesID;

                case PlayerVisualType.Accessories:
                    return instance.visuals.accessoriesID;

                case PlayerVisualType.EyeShape:
                    return instance.visuals.faceID;

                case PlayerVisualType.HairStyle:
                    return instance.visuals.hairID;
                
                case PlayerVisualType.SkinColor:
                    return instance.visuals.skinColorID;

                 case PlayerVisualType.EyeColor:
                    return instance.visuals.eyeColorID;

                case PlayerVisualType.HairColor:
                    return instance.visuals.hairColorID;

                default:
                    throw new UnityException("Unimplemented visual type.");
            }
        }

        /// <summary>
        /// Runs after each teleport. Arriving on the Astroquarium first floor shows the suit,
        /// reaching the aquarium restores the saved looks, and other sub-locations leave the model
        /// as it is.
        /// </summary>
        public void EquipAstroquariumSuit() {
            bool isArrivingAtAstroquarium = LocationManager.currentSubLocation == SubLocation.AstroquariumFirstFloor;
            bool isLeavingAtAstroquarium = LocationManager.currentSubLocation == SubLocation.AstroquariumAquarium;

            if(isArrivingAtAstroquarium)
                visualsHandler.EquipAstroquariumSuit();
            else if(isLeavingAtAstroquarium)
                visualsHandler.UpdatePlayerVisuals();

            
            // Dispatched even when neither sub-location matched.
            SignalControl.GameDataChanged.Dispatch();
        }
    }
}
