/*
 * Subscribes, in the static constructor, to sceneLoaded, so that each load of the scene named
 * "Stage" builds a fresh instance and stores it in Current, while any other scene leaves Current
 * null. The constructor makes the scene's root objects inactive. It then fills the LevelManager's
 * references with the sound, camera, tilemap sections, player prefabs and canvas animators, and
 * only after that switches the roots on. The static helpers build on each other: Enemy uses Node,
 * Box, Area, Bullet and Gun; Player uses Slider and a stand builder; the sections use Ground and
 * Enemy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: builds the "Stage" scene and its prefabs in code, with the values the editor
/// would have saved, each time that scene loads. Scenes themselves are not written.
/// </summary>
public class StageScene
{
    /// <summary>
    /// Set inside SceneManager.LoadScene, after the old scene's root objects are destroyed, so it
    /// never points at the previous load's objects once the new load finishes.
    /// </summary>
    public static StageScene Current;

    public SoundManager soundManager;
    public InputManager control;
    public CameraController cameraController;
    public LevelManager levelManager;
    public TilemapManager tilemapManager;

    /// <summary>
    /// Calling Load runs this first, so the handler is attached before the load it starts raises
    /// sceneLoaded; a Stage load made through SceneManager before StageScene is touched builds
    /// nothing.
    /// </summary>
    static StageScene()
    {
        SceneManager.sceneLoaded += scene => Current = scene.name == "Stage" ? new StageScene() : null;
    }

    public static void Load()
    {
        SceneManager.LoadScene("Stage");
    }

    StageScene()
    {
        GameObject sound = Root("SoundManager");
        // This is the AudioSource that SoundManager.Awake picks up with GetComponent for the
        // music; the clip names are the keys PlayBGM and PlaySystemSE search, so any other name
        // finds no clip.
        sound.AddComponent<AudioSource>();
        soundManager = sound.AddComponent<SoundManager>();
        soundManager.bgmClips = new[] { new AudioClip("stage0"), new AudioClip("stageClear"), new AudioClip("lose") };
        soundManager.systemClips = new[] { new AudioClip("menu"), new AudioClip("ok") };

        control = Root("Control").AddComponent<InputManager>();

        GameObject mainCamera = Root("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        cameraController = mainCamera.AddComponent<CameraController>();

        GameObject level = Root("LevelManager");
        levelManager = level.AddComponent<LevelManager>();
        tilemapManager = level.AddComponent<TilemapManager>();
        levelManager.soundManager = soundManager;
        levelManager.cameraController = cameraController;
        levelManager.tilemapManager = tilemapManager;
        // Each prefab carries its own companion: StarP's shoots Star bullets and has four melee
        // Damagers, and HGreen's shoots Emeralds and holds two spell prefabs.
        levelManager.playerPrefab = new[] { Player("StarP", StarP), Player("HGreen", HGreen) };
        tilemapManager.Tilemaps = new[] { Section0(), Section1() };

        GameObject canvas = Root("Canvas");
        // The canvas children are bare nodes; only an Animator is added, and Bg starts hidden.
        levelManager.bg = Node("Bg", canvas);
        levelManager.bg.SetActive(false);
        levelManager.animWinUI = Node("WinUI", canvas).AddComponent<Animator>();
        levelManager.animLoseUI = Node("LoseUI", canvas).AddComponent<Animator>();
        levelManager.animMenu = Node("Menu", canvas).AddComponent<Animator>();
        levelManager.animControl = Node("ControlUI", canvas).AddComponent<Animator>();
        levelManager.animTips = Node("Tips", canvas).AddComponent<Animator>();
        levelManager.animCharacterSelect = Node("CharacterSelect", canvas).AddComponent<Animator>();

        // Switched on in creation order: SoundManager, Control, Main Camera, LevelManager, then
        // Canvas.
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    /// <summary>
    /// Filled by Root while the constructor runs; the constructor's last loop is its only reader.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();

    // A scene object, woken once the whole scene is built.
    GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    /// <summary>
    /// A new object under parent, or in the scene when parent is null, at a local position.
    /// </summary>
    public static GameObject Node(string name, GameObject parent, float x = 0, float y = 0, string layer = "Default")
    {
        GameObject node = new GameObject(name);
        node.layer = LayerMask.NameToLayer(layer);
        node.transform.parent = parent == null ? null : parent.transform;
        // Set after parenting, so x and y are relative to the parent; for example, ShootPoint at
        // (0.8, 1.2) sits that far right of and above its enemy's origin.
        node.transform.localPosition = new Vector3(x, y, 0);
        return node;
    }

    public static BoxCollider2D Box(GameObject owner, float width, float height, float offsetY = 0, bool isTrigger = false)
    {
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Only a vertical offset is possible; with Box(enemy, 1.5, 2.5, 1.25) the offset is half
        // the height, so the box spans y 0 to 2.5 and stands on the owner's origin.
        box.offset = new Vector2(0, offsetY);
        box.isTrigger = isTrigger;
        return box;
    }

    public static T Area<T>(GameObject owner, string layer, float width, float height, float offsetY = 0) where T : OverlapArea2D, new()
    {
        T area = owner.AddComponent<T>();
        // GetMask turns the one layer name into a mask with just that layer; size and offset
        // follow Box's convention.
        area.Layers = LayerMask.GetMask(layer);
        area.size = new Vector2(width, height);
        area.offset = new Vector2(0, offsetY);
        return area;
    }

    public static Gun Gun(GameObject shootPoint, Rigidbody2D bullet, int angle, float speed)
    {
        // Every gun fires one bullet with an AngleDistance of 15; the angle and speed are the only
        // values that differ between guns.
        return new Gun { Bullet = bullet, ShootPoint = shootPoint.transform, ShootAngle = angle, Speed = speed, NumberOfBullet = 1, AngleDistance = 15, BulletAudio = new AudioClip("shot") };
    }

    /// <summary>
    /// A bullet prefab that hurts the target layer once and goes, or goes after 3 s.
    /// </summary>
    public static Rigidbody2D Bullet(string name, string target)
    {
        GameObject bullet = Engine.Prefab(name);
        Rigidbody2D body = bullet.AddComponent<Rigidbody2D>();
        // Being kinematic, the bullet is not pulled by gravity; the Damager and the Destroyer
        // share one 0.5 by 0.5 area on the target layer.
        body.bodyType = RigidbodyType2D.Kinematic;
        Area<Damager>(bullet, target, 0.5f, 0.5f);
        Destroyer destroyer = Area<Destroyer>(bullet, target, 0.5f, 0.5f);
        destroyer.HitDestruction = true;
        destroyer.TimeBeforeDestruction = 3;
        destroyer.DestroySfx = new AudioClip("hit");
        return body;
    }

    /// <summary>
    /// An enemy on the Player2 layer with its body box, contact Damager and Shoot. In the scene it
    /// wakes once built; under a prefab, with its copy.
    /// </summary>
    public static T Enemy<T>(string name, GameObject parent, float x, float y, int health) where T : AI, new()
    {
        GameObject enemy = Node(name, parent, x, y, "Player2");
        enemy.SetActive(parent != null);
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<Animator>();
        Box(enemy, 1.5f, 2.5f, 1.25f);
        // A 0.1 margin on each side of the 1.5 by 2.5 body box, with the same offset, so touching
        // the body means touching the Damager.
        Area<Damager>(enemy, "Player1", 1.7f, 2.7f, 1.25f).damage = 2;
        GameObject shootPoint = Node("ShootPoint", enemy, 0.8f, 1.2f);
        // Each call makes a new bullet prefab, shared by all four guns of this enemy.
        Rigidbody2D bullet = Bullet("EnemyBullet", "Player1");
        enemy.AddComponent<Shoot>().guns = new[] { Gun(shootPoint, bullet, 0, 8), Gun(shootPoint, bullet, 0, 8), Gun(shootPoint, bullet, 45, 8), Gun(shootPoint, bullet, 0, 8) };
        T ai = enemy.AddComponent<T>();
        ai.MaximumHealth = health;
        ai.moveSpeed = 4;
        ai.DamageSfx = new AudioClip("enemyDamage");
        ai.attackSpeed = new[] { 3f, 3f };
        // Sized to match attackSpeed's two entries.
        ai.attackTimer = new float[2];
        ai.itemArray = new GameObject[] { null };
        enemy.SetActive(true);
        return ai;
    }

    static UISlider Slider(GameObject parent, string name, bool boss)
    {
        GameObject node = Node(name, parent);
        UISlider slider = node.AddComponent<UISlider>();
        slider.bg = Node("Bg", node).AddComponent<RectTransform>();
        slider.fill = Node("Fill", node).AddComponent<RectTransform>();
        slider.bossHpSlider = boss;
        // Four empty sprites with no image data.
        slider.sliderSprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        slider.bg.gameObject.AddComponent<UnityEngine.UI.Image>();
        slider.fill.gameObject.AddComponent<UnityEngine.UI.Image>();
        return slider;
    }

    static GameObject Player(string name, Func<GameObject, PlayerStand> makeStand)
    {
        GameObject player = Engine.Prefab(name);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player1");
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>().gravityScale = 4;
        // With height 2 and offset 1, the box spans y 0 to 2, so the ground checks at y -0.1 sit
        // just below its bottom edge, 0.4 in from each side of its 1-unit width.
        Box(player, 1, 2, 1);
        PlayerControl control = player.AddComponent<PlayerControl>();
        control.MaximumHealth = 20;
        control.moveSpeed = 6;
        control.invincibilityDuration = 1;
        control.damageAnim = true;
        control.jumpVelocity = 15;
        control.DamageSfx = new AudioClip("damage");
        control.groundSfx = new AudioClip("land");
        control.getItemSfx = new AudioClip("item");
        control.groundCheck = new[] { Node("GroundCheck0", player, -0.4f, -0.1f).transform, Node("GroundCheck1", player, 0.4f, -0.1f).transform };
        control.hpSlider = Slider(player, "HP", false);
        PlayerWeapon weapon = player.AddComponent<PlayerWeapon>();
        weapon.maxValue = 10;
        // Five entries each, indexed by AttackAction: Spell costs 5 mana and takes 1 s, JumpJump
        // costs 2, and the other attacks cost 1 and take 0.3 s.
        weapon.cost = new[] { 1, 1, 1, 2, 5 };
        weapon.attackSpeed = new[] { 0.3f, 0.3f, 0.3f, 0.3f, 1f };
        weapon.manaRegen = 0.5f;
        weapon.mpSlider = Slider(player, "MP", false);
        // The companion floats one unit behind the player, on its left.
        GameObject stand = Node("Stand", player, -1, 0);
        stand.AddComponent<Animator>();
        weapon.playerStand = makeStand(stand);
        control.playerWeapon = weapon;
        return player;
    }

    static PlayerStand StarP(GameObject stand)
    {
        Rigidbody2D star = Bullet("Star", "Player2");
        // Four guns at 0, 20, -20 and 90 degrees, all firing the same Star prefab at speed 12.
        stand.AddComponent<Shoot>().guns = new[] { Gun(stand, star, 0, 12), Gun(stand, star, 20, 12), Gun(stand, star, -20, 12), Gun(stand, star, 90, 12) };
        StandStarP starP = stand.AddComponent<StandStarP>();
        // The node names match the AttackAction names and the triggers Director turns into "Anim"
        // + state + "0" and "1" messages.
        starP.damagerAttack = Melee(stand, "Attack");
        starP.damagerMoveAttack = Melee(stand, "MoveAttack");
        starP.damagerJumpAttack = Melee(stand, "JumpAttack");
        starP.damagerJumpJump = Melee(stand, "JumpJump");
        return starP;
    }

    static Damager Melee(GameObject stand, string name)
    {
        GameObject node = Node(name, stand, 2.2f, 1);
        // Off until switched on, so it hurts nothing until then; it sits 2.2 ahead of the stand
        // and 1 up.
        node.SetActive(false);
        Damager damager = Area<Damager>(node, "Player2", 2.4f, 2);
        damager.meleeAttack = true;
        damager.damage = 4;
        return damager;
    }

    static PlayerStand HGreen(GameObject stand)
    {
        Rigidbody2D emerald = Bullet("Emerald", "Player2");
        Shoot shoot = stand.AddComponent<Shoot>();
        // Five guns at 0, 10, -45, 90 and 270 degrees.
        shoot.guns = new[] { Gun(stand, emerald, 0, 12), Gun(stand, emerald, 10, 12), Gun(stand, emerald, -45, 12), Gun(stand, emerald, 90, 12), Gun(stand, emerald, 270, 12) };
        StandHGreen hGreen = stand.AddComponent<StandHGreen>();
        hGreen.HGreenSpellWeb = Engine.Prefab("HGreenSpellWeb");
        hGreen.HGreenSpellArtistic = Engine.Prefab("HGreenSpellArtistic");
        return hGreen;
    }

    static void Ground(GameObject section, float fromX, float toX)
    {
        // A 2-high box centred at y -1 puts the top surface at y 0; for example, Ground(section,
        // -12, 14) is centred at x 1 and is 26 wide.
        GameObject ground = Node("Ground", section, (fromX + toX) / 2, -1, "Platforms");
        Box(ground, toX - fromX, 2);
    }

    /// <summary>
    /// The start: the player spawns inside the trigger that sets up the boss's section 12 units on.
    /// </summary>
    static GameObject Section0()
    {
        GameObject section = Engine.Prefab("Section0");
        Ground(section, -12, 14);
        GameObject zone = Node("CameraZone", section, 0, 7);
        // Centred at (0, 7), the 26 by 16 zone spans x -13 to 13 and y -1 to 15.
        Box(zone, 26, 16, 0, true);
        zone.AddComponent<CameraTrigger>().right = 0.5f;
        GameObject next = Node("NextSection", Node("Triggers", section), 2, 1);
        // Placed at (2, 1) under a Triggers node, the 2 by 4 box spans x 1 to 3 and y -1 to 3,
        // around where the player spawns.
        Box(next, 2, 4, 0, true);
        TTSetupTilemap setup = next.AddComponent<TTSetupTilemap>();
        setup.ID = 1;
        setup.v2 = new Vector2(12, 0);
        return section;
    }

    /// <summary>
    /// The boss's arena, with Avdol and the UnitDeath that wins the stage.
    /// </summary>
    static GameObject Section1()
    {
        GameObject section = Engine.Prefab("Section1");
        Ground(section, 0, 24);
        GameObject zone = Node("CameraZone", section, 12, 7);
        // The zone spans x 0 to 24 and matches the ground beneath it.
        Box(zone, 24, 16, 0, true);
        zone.AddComponent<CameraTrigger>();
        // Avdol stands at x 14 on the ground line, with 40 health against the players' 20.
        AIAvdol avdol = Enemy<AIAvdol>("Avdol", section, 14, 0, 40);
        avdol.damageAnim = true;
        // Placed under the section rather than under Avdol, so it stays put while he moves.
        avdol.hpSlider = Slider(section, "BossHP", true);
        // The three edge points are at x 2, 22 and 12, on the ground line.
        avdol.EdgePoint = new[] { Node("Edge0", section, 2), Node("Edge1", section, 22), Node("Edge2", section, 12) };
        UnitDeath death = Node("BossDeath", section).AddComponent<UnitDeath>();
        death.unit = avdol;
        death.type = UnitDeath.Type.Victory;
        return section;
    }
}
