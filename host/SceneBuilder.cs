// The scene, built in code: what the game's scene file would hold. Every scene-level MonoBehaviour of the
// game gets an object; each field its code reads is wired to an object of the scene (a manager of that
// type, a child made for it, an inactive prefab template, or a ScriptableObject asset with blank
// placeholder art).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class SceneBuilder {
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Assembly game = typeof(GameManagerSingleton).Assembly;
    static readonly Dictionary<Type, Component> managers = new();
    static readonly Dictionary<Type, Component> templates = new();
    static Transform prefabs, canvas, world;

    /// <summary>How many hands and cards a hand the scene holds: the maximum levels of NumHands and NumCardsInHand.</summary>
    const int HandCount = 10, CardsPerHand = 7;

    public static void Build(string sceneName) {
        managers.Clear();
        templates.Clear();
        var roots = new List<GameObject>();
        GameObject Root(string name, params Type[] types) {
            var go = new GameObject(name, types);
            go.SetActive(false);
            roots.Add(go);
            return go;
        }
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        Root("EventSystem", typeof(EventSystem));
        var rig = Root("Camera Rig");
        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.SetParent(rig.transform, false);
        camera.transform.localPosition = new Vector3(0, 0, -60);
        var canvasGo = Root("Canvas", typeof(RectTransform), typeof(Canvas));
        canvas = canvasGo.transform;
        world = Root("World").transform;

        foreach (var type in SceneTypes()) {
            var parent = type == typeof(CameraMover) || type == typeof(FreeFlyCamera) ? null : IsUi(type) ? canvas : world;
            var go = type == typeof(CameraMover) ? rig : parent == null ? camera : new GameObject(type.Name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var required in type.GetCustomAttributes<RequireComponent>())
                if (go.GetComponent(required.m_Type0) == null) go.AddComponent(required.m_Type0);
            managers[type] = go.AddComponent(type);
            Dress(managers[type]);
        }
        managers[typeof(Camera)] = camera.GetComponent<Camera>();
        // A developer's tool nothing turns on: left on, each pointer move would turn the fixed view.
        camera.GetComponent<FreeFlyCamera>().enabled = false;
        foreach (var c in managers.Values.ToList()) Wire(c, 0);
        // Game time starts before the rest, as the scene's script execution order has it, so the pause of a
        // dialog that opens on starting holds.
        var time = Manager<GameTimeManager>().gameObject;
        time.SetActive(false);
        time.transform.SetParent(null, false);
        roots.Insert(0, time);
        Specials();
        foreach (var root in roots) root.SetActive(true);
    }

    /// <summary>The game's concrete MonoBehaviours that are not parts of another: the scene's own objects. A part
    /// is what a prefab or list field holds, and whatever a part holds. Managers (a static instance) come first,
    /// so they are awake before the parts that call them on waking; the save loads last, once every part
    /// listens for the change its loading announces.</summary>
    static IEnumerable<Type> SceneTypes() {
        var all = game.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters).ToList();
        var parts = new HashSet<Type>();
        foreach (var t in all)
            foreach (var f in SerializedFields(t))
                if (IsPrefab(f.Name) || ElementType(f.FieldType) != f.FieldType) parts.UnionWith(all.Where(ElementType(f.FieldType).IsAssignableFrom));
        for (int added = 1; added > 0;) {
            added = 0;
            foreach (var t in all.Where(parts.Contains).ToList())
                foreach (var f in SerializedFields(t))
                    foreach (var held in all.Where(f.FieldType.IsAssignableFrom))
                        if (held != t && parts.Add(held)) added++;
        }
        foreach (var t in all)
            parts.UnionWith(SerializedFields(t).GroupBy(f => f.FieldType).Where(g => g.Count() > 1 && all.Contains(g.Key)).Select(g => g.Key));
        return all.Where(t => (!parts.Contains(t) || HasStaticInstance(t)) && !PlacedBySpecials.Contains(t)).OrderBy(t => t == typeof(AutoSaveManager) ? 2 : HasStaticInstance(t) ? 0 : 1).ThenBy(t => t.Name);
    }

    /// <summary>Parts the scene holds in given places (texts with keys, the upgrade trees of their screens, the
    /// pausing dialog, the paying props) and what the code adds itself.</summary>
    static readonly Type[] PlacedBySpecials = { typeof(StaticTextLocalizer), typeof(UpgradeGraphRenderer), typeof(PauseGameOnEnable), typeof(RunLambdaOnUpdate),
        typeof(GlobeController), typeof(CrystalBallGlobeController), typeof(HornController), typeof(SpringAnimatorInteractable), typeof(TriggerParticlesInteractable) };

    static bool IsPrefab(string fieldName) => fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;

    static bool HasStaticInstance(Type t) => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Any(f => f.FieldType == t);

    static bool IsUi(Type t) =>
        typeof(UIBehaviour).IsAssignableFrom(t) || typeof(IEventSystemHandler).IsAssignableFrom(t)
        || SerializedFields(t).Any(f => { var ft = ElementType(f.FieldType); return typeof(Graphic).IsAssignableFrom(ft) || typeof(Selectable).IsAssignableFrom(ft) || ft == typeof(TMP_Text) || ft == typeof(RectTransform); });

    static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;

    static IEnumerable<FieldInfo> SerializedFields(Type type) {
        for (var t = type; t != null && t.Assembly == game; t = t.BaseType)
            foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsLiteral && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    yield return f;
    }

    /// <summary>Fills each empty reference field of a game object or asset. A list of serializable entries keyed
    /// by an enum (a lookup table such as CardData's sprites per suit) gets one entry per enum value.</summary>
    static void Wire(object target, int depth, Transform owner = null) {
        owner ??= (target as Component)?.transform;
        foreach (var f in SerializedFields(target.GetType())) {
            var value = f.GetValue(target);
            if (value is Object o && o != null) continue;
            var et = ElementType(f.FieldType);
            if (value == null && f.FieldType.IsGenericType && !f.FieldType.IsArray && et != f.FieldType)
                f.SetValue(target, value = Activator.CreateInstance(f.FieldType));
            if (value == null && f.FieldType.Assembly == typeof(Object).Assembly && f.FieldType.IsClass && !typeof(Object).IsAssignableFrom(f.FieldType)
                && f.FieldType.Namespace.StartsWith("UnityEngine") && f.FieldType.GetConstructor(Type.EmptyTypes) != null) {
                f.SetValue(target, Activator.CreateInstance(f.FieldType));
                continue;
            }
            if (value is IList list && !f.FieldType.IsArray) {
                if (list.Count > 0 || depth > 3) continue;
                if (IsAsset(et) && f.Name.EndsWith("s")) list.Add(Make(et, f.Name, owner, depth));
                else if (et == typeof(Color)) list.Add(Color.white);
                else if (typeof(Component).IsAssignableFrom(et) && et != typeof(Transform) && et.Assembly != game && owner != null)
                    for (int i = 0; i < 4; i++) list.Add(Make(et, f.Name + i, owner, depth));
                else if (IsEntry(et) && SerializedFields(et).FirstOrDefault() is { FieldType.IsEnum: true } key)
                    foreach (var k in Enum.GetValues(key.FieldType)) {
                        var entry = Activator.CreateInstance(et);
                        key.SetValue(entry, k);
                        Wire(entry, depth + 1, owner);
                        list.Add(entry);
                    }
                continue;
            }
            if (value == null && IsEntry(f.FieldType) && depth < 3) {
                var entry = Activator.CreateInstance(f.FieldType);
                Wire(entry, depth + 1, owner);
                f.SetValue(target, entry);
                continue;
            }
            if (value != null) continue;
            var made = Make(f.FieldType, f.Name, owner, depth);
            if (made != null) f.SetValue(target, made);
        }
    }

    static bool IsEntry(Type t) => t.Assembly == game && t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute)) && t.GetConstructor(Type.EmptyTypes) != null;

    static bool IsAsset(Type t) => typeof(ScriptableObject).IsAssignableFrom(t) || t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Texture2D) || t == typeof(Material);

    static object Make(Type type, string fieldName, Transform owner, int depth) {
        bool prefab = IsPrefab(fieldName);
        if (type == typeof(Sprite)) {
            var s = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            s.name = "Placeholder";
            return s;
        }
        if (type == typeof(Texture2D)) return new Texture2D(64, 64);
        if (type == typeof(AudioClip)) return AudioClip.Create("Placeholder", 22050, 1, 44100, false);
        if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = fieldName };
        if (type == typeof(AudioMixerGroup)) return new AudioMixerGroup { name = fieldName, audioMixer = new AudioMixer() };
        if (type == typeof(AudioMixer)) return new AudioMixer();
        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) {
            var so = ScriptableObject.CreateInstance(type);
            so.name = fieldName;
            Wire(so, Math.Min(depth + 1, 3)); // an asset is whole however deep its holder sits (none holds another asset)
            Keys(so);
            return so;
        }
        if (owner == null || depth > 3) return null;
        if (type == typeof(GameObject)) return prefab ? Template(typeof(Transform)).gameObject : Child(fieldName, owner).gameObject;
        if (!typeof(Component).IsAssignableFrom(type)) return null;
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Child(fieldName, owner);
        if (managers.TryGetValue(type, out var manager) && !prefab) return manager;
        var concrete = Concrete(type);
        if (concrete == null) return null;
        if (prefab) return Template(concrete);
        var child = Child(fieldName, owner);
        var c = child.gameObject.AddComponent(concrete);
        Dress(c);
        if (concrete.Assembly == game) Wire(c, depth + 1);
        return c;
    }

    /// <summary>The string table's keys an asset gives each enum value: BUFF_CRUSHING_WOUND_NAME, CARD_POWER_TYPE_MELEE.</summary>
    static void Keys(ScriptableObject asset) {
        foreach (var info in (asset as BuffData)?.buffInfos ?? new()) {
            var key = "BUFF_" + Regex.Replace(info.buffType.ToString(), "(?<=.)(?=[A-Z])", "_").ToUpperInvariant();
            info.nameLocalizationKey = key + "_NAME";
            info.descriptionLocalizationKey = key + "_DESCRIPTION";
        }
        foreach (var power in (asset as CardData)?.cardPowerTypeSprites ?? new())
            if (power.cardPowerType != CardPowerType.None) power.localizationKey = "CARD_POWER_TYPE_" + power.cardPowerType.ToString().ToUpperInvariant();
    }

    /// <summary>Blank placeholders a component of the engine needs to work: a material, a clip.</summary>
    static void Dress(Component c) {
        if (c is Renderer r) r.sharedMaterial = new Material(Shader.Find("Standard")) { name = c.name };
        if (c is AudioSource a) a.clip = (AudioClip)Make(typeof(AudioClip), "clip", null, 0);
        if (c is ParticleSystem p) { var main = p.main; main.startLifetime = 1f; }
    }

    static Type Concrete(Type type) {
        if (type == typeof(TMP_Text)) return typeof(TextMeshProUGUI);
        if (type == typeof(Graphic)) return typeof(Image);
        if (type == typeof(Collider)) return typeof(BoxCollider);
        if (!type.IsAbstract) return type;
        return game.GetTypes().FirstOrDefault(t => type.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
    }

    static Transform Child(string name, Transform parent) {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    /// <summary>An inactive template the code instantiates: one per component type.</summary>
    static Component Template(Type type) {
        if (templates.TryGetValue(type, out var t)) return t;
        var go = new GameObject(type.Name, typeof(RectTransform));
        go.transform.SetParent(prefabs, false);
        var c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
        Dress(c);
        templates[type] = c;
        if (type.Assembly == game) Wire(c, 1);
        return c;
    }

    static T Manager<T>() where T : Component => managers.TryGetValue(typeof(T), out var c) ? (T)c : null;

    /// <summary>What the generic wiring can't tell: the hands on their world-space canvas, with their cards and
    /// jokers; the screens, closed until their buttons open them; the world props spread in front of the camera.</summary>
    static void Specials() {
        Hands();
        Screens();
        Props();
    }

    static void Hands() {
        var hands = Manager<HandsController>();
        hands.transform.localPosition = new Vector3(0, -15, 0);
        hands.gameObject.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        for (int i = 0; i < HandCount; i++) {
            var hand = (CardHandController)Make(typeof(CardHandController), $"Hand{i + 1}", hands.transform, 0);
            hand.buyButton.gameObject.SetActive(false);
            for (int c = 0; c < CardsPerHand; c++)
                hand.cards.Add((CardController)Make(typeof(CardController), $"Card{c + 1}", hand.cardParent, 1));
            // The hand's expedition parts are the ones its expedition control drives.
            foreach (var f in SerializedFields(typeof(ExpeditionButton))) {
                var field = typeof(CardHandController).GetField(f.Name);
                var made = field?.GetValue(hand);
                if (made is Component part) Object.Destroy(part.gameObject);
                if (made is GameObject partObject) Object.Destroy(partObject);
                field?.SetValue(hand, f.GetValue(hand.expeditionButton));
            }
            hand.jokerController.transform.localPosition = new Vector3(0, 5, -1);
            hand.jokerController.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 3, 1);
            hands.handControllers.Add(hand);
        }
    }

    static void Screens() {
        var dialog = Manager<DialogController>();
        dialog.gameObject.SetActive(false);
        dialog.gameObject.AddComponent<PauseGameOnEnable>();
        var generic = Manager<GenericDialogController>();
        foreach (Transform part in generic.transform.Cast<Transform>().ToList())
            if (part.gameObject != generic.root) part.SetParent(generic.root.transform, false);

        // A control's options and a dialog's buttons sit inside what shows and hides them.
        foreach (var expedition in Object.FindObjectsOfType<ExpeditionButton>(true))
            foreach (var option in new[] { expedition.exploreExpeditionButton, expedition.destroyExpeditionButton, expedition.mergeExpeditionButton, expedition.upgradeExpeditionButton })
                option.transform.SetParent(expedition.expeditionOptions.transform, false);
        var settings = Manager<SettingsController>();
        settings.restartNowButton.transform.SetParent(settings.restartDialog.transform, false);
        settings.restartLaterButton.transform.SetParent(settings.restartDialog.transform, false);
        Open(Button("SettingsButton", canvas), settings.gameObject);
        Close(settings.gameObject);
        Label(settings.saveButton, "SETTINGS_SAVE_BUTTON_DEFAULT");
        Label(settings.resetButton, "SETTINGS_RESET_BUTTON_DEFAULT");
        settings.wishlistButton.onClick.AddPersistentListener(LinkHelper.OpenWishlistPage);
        Button("DiscordButton", settings.transform).onClick.AddPersistentListener(LinkHelper.OpenDiscordLink);
        Button("YoutubeButton", settings.transform).onClick.AddPersistentListener(LinkHelper.OpenYoutubeLink);

        // The HUD parts StaticUIManager reveals sit in its containers; the tooltip's texts in its root;
        // floating texts and the buff row on the canvas they are placed on.
        Manager<BuffRowController>().transform.SetParent(canvas, false);
        var hud = Manager<StaticUIManager>();
        Manager<RuneUIController>().transform.SetParent(hud.runesContainer.transform, false);
        Manager<JesterHealthGoalController>().transform.SetParent(hud.jesterHpContainer.transform, false);
        Manager<AscendGoalController>().transform.SetParent(hud.chipContainer.transform, false);
        Manager<GameTimer>().transform.SetParent(hud.timerContainer.transform, false);
        var tooltip = Manager<TooltipManager>();
        tooltip.titleText.transform.SetParent(tooltip.tooltipRoot.transform, false);
        tooltip.bodyText.transform.SetParent(tooltip.tooltipRoot.transform, false);
        Manager<FloatingTextController>().transform.SetParent(canvas, false);

        var stats = Manager<StatsScreenController>();
        stats.transform.SetParent(canvas, false);
        stats.gameObject.SetActive(false);
        Close(stats.gameObject);
        Open(Manager<StatsObjectManager>().unlockedObject, stats.gameObject);

        var globalTree = Tree(UpgradeType.Global, canvas);
        Open(Manager<UpgradeContainerButton>().button, globalTree);
        var board3D = Manager<UpgradeContainerButton3D>();
        board3D.transform.SetParent(world, false);
        Open(board3D.gameObject, globalTree);
        Open(Button("RuneUpgradesButton", Manager<RuneUIController>().transform), Tree(UpgradeType.Rune, canvas));

        var ascension = Manager<AscensionScreenController>();
        ascension.transform.SetParent(canvas, false);
        ascension.gameObject.SetActive(false);
        Manager<AscensionManager>().ascensionScreen = ascension.gameObject;
        var ascensionTree = Tree(UpgradeType.Ascension, ascension.transform);
        ascensionTree.SetActive(true);
        var finish = Button("FinishAscensionButton", ascension.transform);
        finish.onClick.AddPersistentListener(() => ascension.gameObject.SetActive(false));
        finish.onClick.AddPersistentListener(ascension.FinishAscension);
        Button("AscendButton", Manager<AscendGoalController>().transform).onClick.AddPersistentListener(Manager<DialogManager>().ShowAscendDialog);

        var viewer = Manager<DeckViewerController>();
        foreach (Suit suit in Enum.GetValues(typeof(Suit)))
            viewer.rows.Add(new DeckViewerRowInfo { container = Child("Row" + suit, viewer.transform), suits = new List<Suit> { suit } });
        viewer.rows.Add(new DeckViewerRowInfo { container = Child("RowWildcard", viewer.transform), suits = new List<Suit>(), forWildcard = true });
        // The explore chest, on the card picker, with its phases: four clicks turn its lid past
        // maxRotationToTrigger, the last plays as it opens.
        var chest = Manager<CardPickerChestController>();
        chest.transform.SetParent(Manager<UI.CardPicker.CardPickerController>().transform, false);
        for (int i = 0; i < 5; i++) {
            var phase = new CardPickerChestVfxPhase();
            Wire(phase, 1, chest.transform);
            chest.vfxPhases.Add(phase);
        }

        var shop = Manager<JokerShopController>();
        Gate<JokerObjectManager>(canvas, shop);
        Gate<AchievementObjectManager>(world, Manager<AchievementUIController>(), Manager<AchievementTrophyController>());
        Gate<BeatGameObjectManager>(world, Manager<JokerPlushieManager>());
        var slots = (IList)typeof(JokerShopController).GetField("jokerSlots", Fields).GetValue(shop);
        for (int i = 0; i < JokerShopManager.GetJokerCountForLevel(Upgrades.Get(UpgradeKey.JokerShopMoreChoices).maxLevel(null)); i++)
            slots.Add(Make(typeof(JokerControllerShopContainer), $"Slot{i + 1}", shop.transform, 1));
        var quests = Manager<QuestUIController>();
        // The quest and achievement rows take clicks on a canvas of their own.
        quests.gameObject.AddComponent<Canvas>();
        Manager<AchievementUIController>().gameObject.AddComponent<Canvas>();
        for (int i = 0; i < QuestManager.GetQuestSlots(Upgrades.Get(UpgradeKey.QuestSlots).maxLevel(null)); i++)
            quests.questRows.Add((QuestRowUIController)Make(typeof(QuestRowUIController), $"Quest{i + 1}", quests.transform, 1));
    }

    /// <summary>A screen, closed, with the upgrade tree of one container and a close button.</summary>
    static GameObject Tree(UpgradeType type, Transform parent) {
        var screen = Child(type + "Upgrades", parent).gameObject;
        screen.SetActive(false);
        var scroll = screen.AddComponent<ScrollRect>();
        var tree = (UpgradeGraphRenderer)Make(typeof(UpgradeGraphRenderer), "tree", screen.transform, 1);
        tree.upgradeType = type;
        tree.nodeParent = tree.transform;
        tree.scrollRect = scroll;
        scroll.content = (RectTransform)tree.transform;
        Close(screen);
        return screen;
    }

    /// <summary>What a gate's unlock names sits under its unlocked object, which shows it only once the gate opens.</summary>
    static void Gate<T>(Transform place, params Component[] parts) where T : GatedObjectManager {
        var gate = Manager<T>();
        gate.transform.SetParent(place, false);
        foreach (var part in parts) part.transform.SetParent(gate.unlockedObject.transform, false);
    }

    static MButton Button(string name, Transform parent) => (MButton)Make(typeof(MButton), name, parent, 1);

    static void Open(Button button, GameObject screen) => button.onClick.AddPersistentListener(() => screen.SetActive(true));

    /// <summary>A world object that opens the screen when clicked.</summary>
    static void Open(GameObject board, GameObject screen) {
        var interactable = board.AddComponent<UnityEventInteractable>();
        Wire(interactable, 1);
        interactable.onInteracted.AddPersistentListener(() => screen.SetActive(true));
    }

    static void Close(GameObject screen) => Button("CloseButton", screen.transform).onClick.AddPersistentListener(() => screen.SetActive(false));

    static void Label(MButton button, string key) {
        button.buttonText.gameObject.AddComponent<StaticTextLocalizer>().localizationKey = key;
    }

    /// <summary>The props that pay, one per payout type: the class that plays it and the quest objective it counts for.</summary>
    static readonly (PayoutObjectType payout, Type type, QuestObjectiveType quest)[] PayingProps = {
        (PayoutObjectType.Globe, typeof(GlobeController), QuestObjectiveType.SpinGlobe),
        (PayoutObjectType.Planetarium, typeof(GlobeController), QuestObjectiveType.SpinPlanetarium),
        (PayoutObjectType.CrystalBall, typeof(CrystalBallGlobeController), QuestObjectiveType.SpinCrystalBall),
        (PayoutObjectType.Horn, typeof(HornController), QuestObjectiveType.TriggerHorn),
        (PayoutObjectType.Mask, typeof(SpringAnimatorInteractable), QuestObjectiveType.TriggerMask),
        (PayoutObjectType.JackInABox, typeof(SpringAnimatorInteractable), QuestObjectiveType.TriggerJackInTheBox),
        (PayoutObjectType.Birdhouse, typeof(SpringAnimatorInteractable), QuestObjectiveType.TriggerBirdhouse),
        (PayoutObjectType.Monkey, typeof(SpringAnimatorInteractable), QuestObjectiveType.TriggerMonkey),
        (PayoutObjectType.Darts, typeof(TriggerParticlesInteractable), QuestObjectiveType.TriggerDarts),
        (PayoutObjectType.Confetti, typeof(TriggerParticlesInteractable), QuestObjectiveType.TriggerConfetti),
    };

    /// <summary>The clickable world props, side by side above the hands, each with a collider the pointer's ray can
    /// hit. A globe turns one rotator a full turn per trigger; a spring-animated prop plays one animator from its rest
    /// frame to a frame that pays.</summary>
    static void Props() {
        foreach (var (payout, type, quest) in PayingProps) {
            var prop = (Interactable)Make(type, payout.ToString(), world, 0);
            object payer = prop;
            if (prop is GlobeController globe) {
                globe.rotators.Add(new RotatorController { maxRotationTrigger = 360 });
                Wire(payer = globe.rotators[0], 1, globe.transform);
            }
            if (prop is SpringAnimatorInteractable springs) {
                var animator = (SpringAnimator)Make(typeof(SpringAnimator), "springAnimator", prop.transform, 1);
                foreach (var pays in new[] { false, true }) {
                    animator.frames.Add(new SpringAnimatorFrame { triggerPayout = pays });
                    Wire(animator.frames[^1], 2, animator.transform);
                }
                springs.springAnimators.Add(animator);
                payer = animator;
            }
            // Each tap plays its effects once; the next pays once they have ended.
            foreach (var particles in (prop as TriggerParticlesInteractable)?.particles ?? new()) {
                var main = particles.main;
                main.loop = false;
            }
            foreach (var f in SerializedFields(payer.GetType())) {
                if (f.GetValue(payer) is PayoutObject payoutObject) payoutObject.payoutObjectType = payout;
                if (f.FieldType == typeof(QuestObjectiveType)) f.SetValue(payer, quest);
            }
        }
        var props = world.GetComponentsInChildren<Interactable>(true);
        props = props.Where(p => p.transform.parent.GetComponentInParent<Interactable>() == null).ToArray();
        for (int i = 0; i < props.Length; i++) {
            props[i].transform.position = new Vector3((i - props.Length / 2) * 5, 20, 0);
            props[i].gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
            // A board's own size at rest, a little larger under the pointer, a little smaller while pressed.
            if (props[i] is UnityEventInteractable board) {
                board.defaultScale = board.transform.localScale.x;
                board.hoverScale = board.defaultScale * 1.1f;
                board.clickScale = board.defaultScale * 0.9f;
            }
        }
        // Focusing brings the camera to a zoom level within CameraMover's range (its widest view to maxZoomZ).
        Manager<ObjectZoomHelper>().zoomLevel = -20;
    }
}
