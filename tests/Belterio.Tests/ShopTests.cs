/*
 * Runs the shop, avatar appearance, avatar editors, face capture, inventory grid and pet features
 * inside built scenes. Game seeds a fresh save with a token amount and creates the core managers
 * and an active player. ShopScene adds the shop UI and a desk on top of Game. Avatar and
 * AvatarPanel add the appearance manager and the clothes panel. Click and TextOf drive and read
 * the UI by object name, so the names given in the builders are what the tests look up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ralriro.belterio.characters.other;
using ralriro.belterio.data.appearance;
using ralriro.belterio.data.inventory;
using ralriro.belterio.db;
using ralriro.belterio.interactions.location;
using ralriro.belterio.main;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using ralriro.belterio.uei;
using ralriro.belterio.ui;
using ralriro.belterio.ui.panels;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopTests : World
{
    [Fact] // J44
    public void DeskOpensShopMarkingUnlockedStockNewWithCameraLerp()
    {
        // The player starts with 50 tokens. The Lamp stock is locked behind "isDormitoryUnlocked"
        // until the unlock signal below.
        var desk = ShopScene(50);
        SignalControl.GameSignal.Dispatch("unlock:Dormitory");
        var cam = PlayerCamera.instance.transform;
        cam.position = new Vector3(0, 1, -3);
        desk.Interact();
        Assert.Equal(("Fashion", "50"), (TextOf("ShopName"), TextOf("Tokens")));
        var buttons = GameObject.Find("Items").GetComponentsInChildren<ShopButtonUI>();
        Assert.Equal(new[] { "Hat", "Bookcase", "Lamp" }, buttons.Select(b => b.name));
        // Only the Lamp, which came from the locked list, is marked new.
        Assert.Equal(new[] { false, false, true }, buttons.Select(b => b.newItem.gameObject.activeSelf));
        Assert.Equal(new[] { false, true, false }, buttons.Select(b => b.transform.Find("Tick").gameObject.activeSelf));
        Assert.True(PlayerController.instance.disableInput);
        Assert.False(InteractionManager.instance.CanInteract);
        Engine.RunSeconds(1);
        // After one second the camera is expected at the desk view point set in ShopScene.
        Assert.Equal(new Vector3(5, 2, 5), cam.position);
        // ~(1 << 31) sets every bit except bit 31, so layer 31 is culled while the shop is open.
        // The -1 checked after closing shows every layer again.
        Assert.Equal(~(1 << 31), cam.GetComponent<Camera>().cullingMask);
        ShopUI.instance.Close();
        // Closing gives control back to PlayerCamera, which should restore the old position (0, 1,
        // -3), input and interaction.
        Assert.True(Engine.RunUntil(() => PlayerCamera.instance.enabled, 2));
        Assert.Equal(new Vector3(0, 1, -3), cam.position);
        Assert.Equal(-1, cam.GetComponent<Camera>().cullingMask);
        Assert.False(PlayerController.instance.disableInput);
        Assert.True(InteractionManager.instance.CanInteract);
    }

    [Fact] // J45
    public void BuyingTakesTokensKeepsItemAndSignalsOrIsRefused()
    {
        var desk = ShopScene(30);
        SignalControl.GameSignal.Dispatch("unlock:Dormitory");
        var signals = new List<string>();
        SignalControl.GameSignal.AddListener(signals.Add);
        desk.Interact();
        var b = GameObject.Find("Items").GetComponentsInChildren<ShopButtonUI>();
        // The Lamp costs 40 but only 30 tokens are held, so the warning popup appears and the
        // confirm panel stays inactive. GameObject.Find only finds active objects.
        Click(b[2].button);
        Assert.Equal("You do not have enough tokens. \n Play an exercise to win more tokens.", TextOf("PopupText"));
        Assert.False(GameObject.Find("Confirm"));
        Click(b[0].button);
        Assert.Equal("Are you sure you want to purchase Hat?", TextOf("Question"));
        // While the confirm question is open, the other item buttons stop taking raycasts.
        // Answering No gives them back.
        Assert.False(b[2].button.image.raycastTarget);
        Click("No");
        Assert.True(b[2].button.image.raycastTarget);
        Click(b[0].button);
        Click("Yes");
        // Buying the Hat takes its cost: 30 - 20 = 10 tokens are left. The item is saved and two
        // signals are sent, "purchased:" and then "bought:".
        Assert.Equal(10, ServerSimulator.tokenAmount);
        Assert.Equal("10", TextOf("Tokens"));
        Assert.Contains("Hat", SaveLoadManager.data.characterData.inventoryData.itemIDs);
        Assert.Equal(new[] { "purchased:Hat", "bought:Hat" }, signals);
        Assert.True(b[0].transform.Find("Tick").gameObject.activeSelf);
        ShopUI.instance.Close();
        desk.Interact();
        // Reopening the shop after the purchase is expected to clear the Lamp's new mark.
        Engine.Frame();
        b = GameObject.Find("Items").GetComponentsInChildren<ShopButtonUI>();
        Assert.False(b[2].newItem.gameObject.activeSelf);
    }

    [Fact] // J46
    public void SavedLookIsDrawnBlinksAndWearsSuitOnAstroquariumFloor()
    {
        Game();
        var look = SaveLoadManager.data.characterData.playerVisuals;
        (look.genderID, look.hairID, look.hairColorID, look.skinColorID, look.eyeColorID, look.faceID, look.clothesID, look.accessoriesID) = (1, 1, 1, 1, 1, 1, 1, 2);
        var pem = Avatar();
        Engine.Frame();
        var f = pem.visualsHandler.femaleAppearance;
        var face = GameObject.Find("Face").GetComponent<MeshRenderer>();
        var body = GameObject.Find("Body").GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(new[] { true, false }, f.HairMeshes.Select(h => h.activeSelf));
        Assert.Same(f.Hairs[1], f.HairMeshes[0].GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Same(f.Faces[11], face.material.mainTexture);
        Assert.Same(f.Bodies[6], body.material.mainTexture);
        Assert.Same(f.BodyMesh, body.sharedMesh);
        Assert.Equal(new[] { false, false, true }, f.Accessories.Select(a => a.activeSelf));
        // The blink is expected within six seconds as a switch to a closed-eyes face, and the open
        // face comes back within one more second.
        Assert.True(Engine.RunUntil(() => face.material.mainTexture == f.ClosedEyesFaces[1], 6));
        Assert.True(Engine.RunUntil(() => face.material.mainTexture == f.Faces[11], 1));
        var gate = Make<Teleporter>("Gate");
        // The gate is registered as the only teleporter. Its fromLocation decides which floor
        // onPlayerTeleported reacts to.
        LocationsHelper.teleporters = new List<Teleporter> { gate };
        gate.fromLocation = SubLocation.AstroquariumFirstFloor;
        LocationManager.onPlayerTeleported();
        // On the Astroquarium first floor the second accessory and the first body texture are
        // worn. The saved accessoriesID stays 2, so the suit is not saved.
        Assert.Equal(new[] { false, true, false }, f.Accessories.Select(a => a.activeSelf));
        Assert.Same(f.Bodies[0], body.material.mainTexture);
        Assert.Equal(2, look.accessoriesID);
        gate.fromLocation = SubLocation.AstroquariumAquarium;
        LocationManager.onPlayerTeleported();
        Assert.Same(f.Bodies[6], body.material.mainTexture);
        // Destroying the manager is expected to unsubscribe it, which leaves onPlayerTeleported
        // null.
        UnityEngine.Object.Destroy(pem);
        Engine.Frame();
        Assert.Null(LocationManager.onPlayerTeleported);
    }

    [Fact] // J47
    public void BoughtSuitBecomesSlotAndTickedSlotsAreSaved()
    {
        Game();
        // The bought suit is a male clothes item with five textures. The avatar is built with it
        // as loadable stock.
        var suit = Item<ClothesItem>("Suit", 30);
        suit.isMale = true;
        suit.clothes = Tex("suit", 5).ToArray();
        var pem = Avatar(suit);
        Engine.Frame();
        GameManager.instance.inventoryManager.AddItem("Suit");
        var ui = AvatarPanel();
        ui.Open();
        Engine.Frame();
        var clothes = GameObject.Find("Clothes").GetComponentsInChildren<Toggle>();
        // For male, the two built-in clothes slots plus the owned suit make three toggles, and the
        // suit's sprite is shown in the third.
        Assert.Equal(3, clothes.Length);
        Assert.True(clothes[0].isOn);
        Assert.Same(suit.sprite, clothes[2].GetComponent<Image>().sprite);
        Click(clothes[2]);
        var look = SaveLoadManager.data.characterData.playerVisuals;
        Assert.Equal(2, look.clothesID);
        Assert.False(clothes[0].isOn);
        var body = GameObject.Find("Body").GetComponent<SkinnedMeshRenderer>();
        Assert.Same(suit.clothes[0], body.material.mainTexture);
        // Switching to Female resets clothesID to 0 and swaps to the female body mesh. The suit is
        // male only, so two slots are left.
        Click("Female");
        Engine.Frame();
        Assert.Equal((1, 0), (look.genderID, look.clothesID));
        Assert.Same(pem.visualsHandler.femaleAppearance.BodyMesh, body.sharedMesh);
        clothes = GameObject.Find("Clothes").GetComponentsInChildren<Toggle>();
        Assert.Equal(2, clothes.Length);
        Assert.True(clothes[0].isOn);
        Click("Close");
        Assert.False(ui.isOpen);
        Assert.False(PlayerController.instance.disableInput);
    }

    [Fact] // J48
    public void SecondEditorStepsVariantsAndSetsGenderAndSkin()
    {
        var avatar = Make<AvatarAppearance>("Avatar", null, false);
        // Builds one gender's body under the avatar, with three eyes, two tops and two clothes.
        // Each part is named gender + part + index, which Shown looks up.
        object Body(string g)
        {
            var root = Make<MeshRenderer>(g, avatar);
            List<GameObject> Parts(string p, int n) => Enumerable.Range(0, n).Select(i => Make<MeshRenderer>(g + p + i, root).gameObject).ToList();
            return Rows<AvatarAppearance>("boyBody", new { root = root.gameObject, skin = root, eyes = Parts("eye", 3), tops = Parts("top", 2), clothes = Parts("clothes", 2) })[0];
        }
        avatar.Set("boyBody", Body("boy")).Set("girlBody", Body("girl")).Set("skinColors", new[] { Color.white, Color.yellow, Color.black });
        avatar.gameObject.SetActive(true);
        var ui = Make<EditAvatarUI>("Editor", null, false);
        Toggle[] Toggles(string p, int n) => Enumerable.Range(0, n).Select(i => Make<Toggle>(p + i, ui)).ToArray();
        ui.Set("avatar", avatar).Set("gender", Toggles("gender", 2)).Set("skinColors", Toggles("skin", 3));
        foreach (var n in new[] { "nextEye", "prevEye", "nextTop", "prevTop", "nextClothes", "prevClothes", "close" }) ui.Set(n, Make<Button>(n, ui));
        foreach (var n in new[] { "eyes", "clothes", "top" }) ui.Set(n, Make<TextMeshProUGUI>(n, ui));
        bool closed = false;
        ui.onClose += () => closed = true;
        ui.gameObject.SetActive(true);
        // GameObject.Find only returns active objects, so Shown tells whether that variant is
        // visible.
        bool Shown(string name) => GameObject.Find(name);
        Assert.True(Shown("boyeye0") && Shown("boytop0") && !Shown("girl"));
        // Going back from the first of three eyes wraps to the last, which the text shows as "3".
        Click("prevEye");
        Assert.Equal("3", TextOf("eyes"));
        Assert.True(Shown("boyeye2") && !Shown("boyeye0"));
        Click("nextTop");
        Click("nextClothes");
        Click("nextClothes");
        // One step on two tops gives "2". Two steps on two clothes wrap 0 to 1 to 0, which shows
        // "1". The texts count from 1.
        Assert.Equal(("2", "1"), (TextOf("top"), TextOf("clothes")));
        Assert.True(Shown("boytop1") && Shown("boyclothes0"));
        Click("gender1");
        Assert.True(Shown("girleye2") && Shown("girltop0") && !Shown("boy"));
        // Switching gender resets top and clothes to 1 and keeps eye 3.
        Assert.Equal(("1", "1", "3"), (TextOf("top"), TextOf("clothes"), TextOf("eyes")));
        Click("skin2");
        Assert.Equal(Color.black, GameObject.Find("girl").GetComponent<MeshRenderer>().material.color);
        Click("close");
        Assert.True(closed);
    }

    [Fact] // J49
    public void EditAvatarSnapsFaceToPngAndShowsIt()
    {
        // A 64 by 64 PNG is written before the capture component activates. It is expected to load
        // that file as the first 64-wide sprite.
        File.WriteAllBytes(Path.Combine(dataPath, "icon-face.png"), new Texture2D(64, 64).EncodeToPNG());
        var capture = Make<CaptureTest>("Capture", null, false);
        capture.playerImage = Make<Image>("Face", capture);
        capture.editAvatar = Make<Button>("Edit", capture);
        capture.faceCamera = Make<Camera>("FaceCamera", capture, false);
        capture.gameObject.SetActive(true);
        Assert.Equal(64, capture.playerImage.sprite.rect.width);
        Click(capture.editAvatar);
        // After editing, the new face snapshot is expected to be a 256 by 256 sprite and the face
        // camera to be turned off again.
        Assert.Equal(new Rect(0, 0, 256, 256), capture.playerImage.sprite.rect);
        Assert.False(capture.faceCamera.gameObject.activeSelf);
    }

    [Fact] // J50
    public void InventoryGridShowsViewedTypeWithStacks()
    {
        var inv = Make<InventoryUI>("Inventory", null, false);
        var grid = Make<RectTransform>("Grid", Make<RectTransform>("Panel", inv));
        Make<Image>("Placeholder", grid);
        var slot = Make<Image>("Slot", Make<RectTransform>("Prefabs", null, false)).gameObject.AddComponent<ItemSlotUI>();
        var empty = new Sprite();
        slot.img = slot.GetComponent<Image>();
        slot.Set("Empty", empty).Set("stackText", Make<TextMeshProUGUI>("Stack", slot)).Set("itemName", Make<TextMeshProUGUI>("Name", slot));
        inv.Set("layoutGroup", grid).Set("itemSlotPrefab", slot).gameObject.SetActive(true);
        Engine.Frame();
        var slots = grid.GetComponentsInChildren<ItemSlotUI>(true);
        // Activating the inventory is expected to fill the grid with 100 slots. Viewing the Food
        // type leaves 20 of them active.
        Assert.Equal(100, grid.childCount);
        inv.DisplayInventoryForType(ItemType.Food);
        var food = slots.Where(s => s.gameObject.activeSelf).ToArray();
        Assert.Equal(20, food.Length);
        ItemData Food(string name) { var d = ScriptableObject.CreateInstance<ItemData>(); (d.name, d.type, d.spr) = (name, ItemType.Food, new Sprite()); return d; }
        // Returns a slot's child text only when it is active, so null means the label is hidden.
        TMP_Text Label(ItemSlotUI s, string part) { var t = s.transform.Find(part).GetComponent<TMP_Text>(); return t.gameObject.activeSelf ? t : null; }
        var apple = Food("Apple");
        var pear = Food("Pear");
        Assert.True(inv.AddItem(apple, 3));
        inv.AddItem(pear, 1);
        // The second Apple stacks onto the first slot, giving 3 + 1 = 4. A single Pear shows no
        // stack number.
        Assert.True(inv.AddItem(apple, 1));
        Assert.Same(apple.spr, food[0].img.sprite);
        Assert.Equal(("Apple", "4"), (Label(food[0], "Name").text, Label(food[0], "Stack").text));
        Assert.Equal("Pear", Label(food[1], "Name").text);
        Assert.Null(Label(food[1], "Stack"));
        // Removing 5 from a stack of 4 is refused. Removing exactly 4 empties the slot back to the
        // Empty sprite.
        Assert.False(inv.RemoveItem(apple, 5));
        Assert.True(inv.RemoveItem(apple, 4));
        Assert.Same(empty, food[0].img.sprite);
        Assert.Null(Label(food[0], "Name"));
        inv.SwapItems(0, 1);
        Assert.Equal("Pear", Label(food[0], "Name").text);
        inv.Toggle();
        Assert.False(GameObject.Find("Panel"));
    }

    [Fact] // J51
    public void BoughtPetFollowsPlayerAndIsWarpedWithIt()
    {
        Game();
        var dog = Make<Animator>("Dog", Make<RectTransform>("Prefabs", null, false)).gameObject;
        dog.AddComponent<NavMeshAgent>();
        Make<PetManager>("Pets", null, false).Set("petPrefabs", new List<Pet> { dog.AddComponent<Pet>() }).gameObject.SetActive(true);
        // Buying the pet is expected to spawn it about 1 unit from the player and not to add it to
        // the inventory.
        Make<Shop>().PurchaseItem(Item<PetItem>("Dog", 50));
        var pet = UnityEngine.Object.FindObjectOfType<Pet>().transform;
        var player = PlayerController.instance.transform;
        Assert.Equal(1, (pet.position - player.position).magnitude, 3);
        Assert.DoesNotContain("Dog", SaveLoadManager.data.characterData.inventoryData.itemIDs);
        Input.SetAxis("Vertical", 1);
        Engine.RunSeconds(2);
        Input.SetAxis("Vertical", 0);
        Engine.RunSeconds(5);
        // At speed 5 for 2 seconds the player moves about 10 units along z. Then it stops, and the
        // pet waits behind it about 2.5 units away and idle.
        Assert.InRange(player.position.z, 9.5f, 10.5f);
        Assert.InRange((pet.position - player.position).magnitude, 2.4f, 2.7f);
        Assert.True(pet.position.z < player.position.z);
        Assert.True(pet.GetComponent<Animator>().GetBool("isIdle"));
        var exit = new GameObject("Exit").transform;
        exit.position = new Vector3(50, 0, 50);
        player.gameObject.layer = 31;
        // The player is put on layer 31 to match the detector's mask. The trigger message is sent
        // by hand with the player's controller.
        Make<StuckDetector>().Set("destination", exit).Set("layerMask", (LayerMask)(1 << 31)).gameObject.SendMessage("OnTriggerEnter", PlayerController.instance.characterController);
        Engine.Frame();
        Assert.Equal(exit.position, player.position);
        // The warp moves the player to the exit and places the pet 2 units to its right.
        Assert.Equal(exit.position + 2 * Vector3.right, pet.position);
        Engine.RunSeconds(0.2f);
        player.position += new Vector3(0, 0, 40);
        Input.SetAxis("Vertical", 1);
        Engine.Frame();
        // With the player at z 50 + 40 = 90, the pet is expected at 87.5, 2.5 units behind.
        Assert.Equal(new Vector3(50, 0, 87.5f), pet.position);
    }

    /// <summary>
    /// The Jetpack type is looked up by name through reflection in the player assembly and added as
    /// a component in Game.
    /// </summary>
    static readonly Type Jetpack = typeof(PlayerController).Assembly.GetType("ralriro.belterio.player.Jetpack");

    static void Game(int tokens = 0)
    {
        // The fresh save holds only the token amount and an empty session.
        SaveLoadManager.LoadGame(new GameData { characterData = { TokenAmount = tokens }, currentGameSessionData = new GameSessionData() });
        Make<GameManager>("Game");
        Make<DialogueUI>();
        Make<MobileUIController>();
        // The interaction manager exists but is disabled. Tests that need interaction go through
        // the desk or the UI instead.
        Make<InteractionManager>().enabled = false;
        var pc = Make<PlayerController>("Player", null, false);
        // The player is wired while inactive with an animator child, a jetpack and speed 5, which
        // the pet test uses for distance.
        pc.Set("animator", Make<Animator>("Model", pc)).Set("jetpack", pc.gameObject.AddComponent(Jetpack)).Set("speed", 5f);
        pc.gameObject.SetActive(true);
        GameManager.instance.player = pc;
    }

    static ShopDesk ShopScene(int tokens)
    {
        Game(tokens);
        Sounds();
        Make<FeatureUnlock>();
        var prefabs = Make<RectTransform>("Prefabs", null, false);
        var popup = Make<Image>("Popup", prefabs);
        var hud = Make<MainUI>("HUD", null, false);
        // The only popup template is a Warning popup whose text is named PopupText, as read in the
        // refused purchase test.
        hud.Set("popupPrefabs", Rows<MainUI>("popupPrefabs", new { type = PopupType.Warning, prefab = popup.gameObject.AddComponent<FloatingPopup>().Set("Background", popup).Set("Text", Make<TextMeshProUGUI>("PopupText", popup)) }));
        hud.gameObject.SetActive(true);
        GameManager.instance.mainUI = hud;
        var button = Make<Image>("ItemButton", prefabs).gameObject.AddComponent<Button>();
        // Each item button has an icon, a cost, a Tick that starts hidden and a New mark. These
        // are the parts the shop tests read.
        var item = button.gameObject.AddComponent<ShopButtonUI>().Set("itemImage", Make<Image>("Icon", button)).Set("costText", Make<TextMeshProUGUI>("Cost", button)).Set("checkmark", Make<Image>("Tick", button, false));
        (item.newItem, item.button) = (Make<Image>("New", button), button);
        var ui = Make<ShopUI>("ShopUI", null, false);
        var panel = Make<RectTransform>("ShopPanel", ui, false);
        var confirm = Make<ConfirmPanelUI>("Confirm", ui, false);
        confirm.Set("messageText", Make<TextMeshProUGUI>("Question", confirm)).Set("yesButton", Make<Button>("Yes", confirm)).Set("noButton", Make<Button>("No", confirm));
        ui.Set("basePanel", panel.gameObject).Set("confirmPanel", confirm).Set("buttonsParent", Make<RectTransform>("Items", panel)).Set("label", Make<TextMeshProUGUI>("ShopName", panel))
            .Set("shopImage", Make<Image>("ShopIcon", panel)).Set("playerToken", Make<TextMeshProUGUI>("Tokens", panel)).Set("buttonPrefab", item).gameObject.SetActive(true);
        var shop = Make<Shop>("Shop");
        (shop.shopName, shop.shopIcon, shop.items) = ("Fashion", new Sprite(), new List<ShopItem> { Item<ShopItem>("Hat", 20), Item<ShopItem>("Bookcase", 10) });
        // Lamp is only offered once the key "isDormitoryUnlocked" holds.
        shop.Set("lockedItemsLists", Rows<Shop>("lockedItemsLists", new { key = "isDormitoryUnlocked", items = new List<ShopItem> { Item<ShopItem>("Lamp", 40) } }));
        var view = new GameObject("DeskView").transform;
        view.SetPositionAndRotation(new Vector3(5, 2, 5), Quaternion.Euler(0, 90, 0));
        // The curve runs in a straight line from 0 at time 0 to 1 at time 1. The shop test expects
        // the camera at the view point after one second.
        var desk = Make<ShopDesk>("Desk", null, false).Set("shop", shop).Set("cameraPosition", view)
            .Set("animationCurve", new AnimationCurve { keys = new[] { new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1) } });
        desk.gameObject.SetActive(true);
        var cam = Make<Camera>("Camera", null, false);
        cam.gameObject.AddComponent<PlayerCamera>().Set("player", PlayerController.instance.transform);
        cam.gameObject.SetActive(true);
        return desk;
    }

    /// <summary>
    /// Builds a PlayerEquipmentManager on the player's model with texture and mesh lists for each
    /// gender: 16 faces, 2 closed-eye faces, 10 bodies, 2 hairs, and three accessories (none,
    /// helmet, hat). The given stock goes to the equipment helper.
    /// </summary>
    static PlayerEquipmentManager Avatar(params ShopItem[] stock)
    {
        var model = PlayerController.instance.GetComponentInChildren<Animator>();
        PlayerEquipmentManager.PerGenderAppearance Look(string g) => new()
        {
            Faces = Tex(g + "face", 16), ClosedEyesFaces = Tex(g + "shut", 2), Bodies = Tex(g + "body", 10), Hairs = Tex(g + "hair", 2),
            HairMeshes = new() { Make<MeshRenderer>(g + "hair0", model).gameObject, Make<MeshRenderer>(g + "hair1", model).gameObject },
            Accessories = new() { Make<MeshRenderer>(g + "none", model).gameObject, Make<MeshRenderer>(g + "helmet", model).gameObject, Make<HatAccessory>(g + "hat", model).gameObject },
            BodyMesh = new Mesh(), playerAvatar = new Avatar(),
        };
        PlayerEquipmentManager.PerGenderAppearanceUI Ui() => new() { UI_Hairs = Sprites(2), UI_Faces = Sprites(2), UI_Bodies = Sprites(2), UI_Accessories = Sprites(3) };
        var face = Make<MeshRenderer>("Face", model);
        face.gameObject.AddComponent<EyeWink>().Set("face", face);
        var pem = model.gameObject.AddComponent<PlayerEquipmentManager>();
        pem.visualsHandler = new PlayerEquipmentManager.PlayerVisualsHandler { maleAppearance = Look("m"), femaleAppearance = Look("f") }
            .Set("skin", face).Set("body", Make<SkinnedMeshRenderer>("Body", model));
        (pem.maleData, pem.femaleData, pem.headAccessoriesParent, pem.bodyAccessoriesParent) = (Ui(), Ui(), model.gameObject, model.gameObject);
        return pem.Set("equipmentHelper", new EquipmentLoadHelper { items = stock.ToList() });
    }

    static AvatarUI AvatarPanel()
    {
        // Builds the avatar panel with gender toggles named Male and Female in one group, a close
        // button and a single Clothes slot panel that is filled from the slot template.
        var ui = Make<AvatarUI>("AvatarUI", null, false);
        var panel = Make<RectTransform>("AvatarPanel", ui, false);
        var slot = Make<Image>("Slot", Make<RectTransform>("Prefabs", null, false));
        slot.gameObject.AddComponent<Toggle>();
        var genders = Make<ToggleGroup>("Genders", panel);
        foreach (var g in new[] { "Male", "Female" })
        {
            var image = Make<Image>(g, genders);
            image.sprite = new Sprite();
            image.gameObject.AddComponent<Toggle>().group = genders;
            image.gameObject.AddComponent<EquipmentSlotUI>().Set("image", image);
        }
        ui.Set("basePanel", panel.gameObject).Set("closeButton", Make<Button>("Close", panel)).Set("slotPrefab", slot.gameObject.AddComponent<EquipmentSlotUI>().Set("image", slot));
        ui.Set("slotPanels", Rows<AvatarUI>("slotPanels", new { type = PlayerVisualType.Clothes, content = Make<ToggleGroup>("Clothes", panel).transform })).gameObject.SetActive(true);
        return ui;
    }

    static T Item<T>(string id, int cost) where T : ShopItem
    {
        var item = ScriptableObject.CreateInstance<T>();
        (item.ID, item.displayName, item.cost, item.sprite) = (id, id, cost, new Sprite());
        return item;
    }

    /// <summary>
    /// Each texture is named after its list plus its index, for example "mface3".
    /// </summary>
    static List<Texture> Tex(string name, int n) => Enumerable.Range(0, n).Select(i => (Texture)new Texture2D(1, 1) { name = name + i }).ToList();

    static List<Sprite> Sprites(int n) => Enumerable.Range(0, n).Select(_ => new Sprite()).ToList();

    /// <summary>
    /// The cast throws if the control does not handle pointer clicks.
    /// </summary>
    static void Click(Component control) => ((IPointerClickHandler)control).OnPointerClick(new PointerEventData(EventSystem.current));

    /// <summary>
    /// Only active objects are found, so clicking a hidden control fails.
    /// </summary>
    static void Click(string name) => Click(GameObject.Find(name).GetComponent<Selectable>());
}
