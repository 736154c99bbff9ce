// The mission scenes (GameScene with the additive GameUIScene and SkyBoxMgr) and the prefabs a
// sortie loads: terrain, spot sets, NPCs, bullets, effects, pickups and the bomb marker.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Called from Register. Each Scene call ties a scene name to a builder. Each Prefabs call ties
    /// a Resources folder to a builder that receives the prefab path. Whatever a builder leaves
    /// null is filled with blanks afterwards.
    /// </summary>
    static void RegisterGame()
    {
        Scene(LoadingMgr.SCENE_GAME, GameScene);
        Scene("GameUIScene", GameUIScene);
        // Reuses GameCamera without the FPS node and puts the terrain and spot set into the scene
        // at build time. Row reads 0 from terrain_00 and 1 from spot_01, so the spot set takes
        // SpotSet's dogfight branch.
        Scene(LoadingMgr.SCENE_MULTIPLAY, () =>
        {
            // The arena holds its terrain and its spot set (ten start spots) itself.
            GameCamera();
            Terrain("05_terrain/terrain_00");
            SpotSet("06_spot/spot_01");
        });
        // Each of the three arrays gets exactly one entry, at index 0.
        Scene("SkyBoxMgr", () =>
        {
            SkyBoxMgr sky = Node("SkyBoxMgr", null, typeof(SkyBoxMgr)).GetComponent<SkyBoxMgr>();
            sky.Objects = new[] { new Material { name = "sky_day" } };
            sky.FogColors = new[] { Color.gray };
            sky.TerrainColors = new[] { Color.white };
        });
        Prefabs("05_terrain", Terrain);
        Prefabs("06_spot", SpotSet);
        // The NPC fields listed here stay null through Fill, while any other null public object
        // field gets a blank child.
        Prefabs("04_npc", Npc, "mark", "hpbar", "npcHpBar", "icon", "dropItem", "nextMovePos", "npcTarget", "airplaneTarget");
        Prefabs("02_bullet", Bullet);
        // Effects get only an EffectCtl, and the 08_etc objects nothing but their transform; both
        // take their name from the path.
        Prefabs("03_effect", path => Node(Name(path), null, typeof(EffectCtl)));
        Prefabs("08_etc", path => Node(Name(path), null));
        Prefabs("09_dropitem", DropItem);
    }

    /// <summary>
    /// Returns the text after the last '/': 05_terrain/terrain_00 gives terrain_00. With no '/',
    /// LastIndexOf returns -1 and the whole path comes back.
    /// </summary>
    static string Name(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

    /// <summary>
    /// Returns the number after the last '_' as a table row: 06_spot/spot_01 gives 1. int.Parse
    /// throws a FormatException when that tail is not a number, so every path passed to Row must
    /// end in an underscore and digits.
    /// </summary>
    static int Row(string path) { return int.Parse(path.Substring(path.LastIndexOf('_') + 1)); }

    // ---- scenes --------------------------------------------------------------------------------

    static void GameScene()
    {
        // The single-player scene: the manager and camera, plus an FPS counter drawn through a
        // GUIText.
        GameCamera();
        Node("FPS", null, typeof(GUIText), typeof(FPS));
    }

    /// <summary>The game manager and the camera: the dogfight's scene, and the mission's with FPS.</summary>
    static void GameCamera()
    {
        Node("GameMgr", null, typeof(GameMgr));
        // ani and planeCamera are set to the components made here; if left null, Fill would give
        // them blank child objects instead.
        CameraCtl camera = Node("CameraCtl", null, typeof(CameraCtl), typeof(Animation)).GetComponent<CameraCtl>();
        camera.ani = camera.GetComponent<Animation>();
        GameObject lens = Node("planeCamera", camera.transform, typeof(Camera));
        // Tagged MainCamera so that lookups of the main camera by tag find this lens, a child of
        // the CameraCtl node that carries the Animation.
        lens.tag = "MainCamera";
        camera.planeCamera = lens.GetComponent<Camera>();
    }

    static void GameUIScene()
    {
        // Everything except the popup prefabs hangs under the manager's transform, so filling that
        // one root covers the whole UI. Asset builds the popups and bars as prefabs, filled as
        // they are made.
        GameUIMgr ui = Node("GameUIMgr", null, typeof(GameUIMgr)).GetComponent<GameUIMgr>();
        Transform root = ui.transform;
        Node("Camera", root, typeof(Camera));
        ui.Anchor = Node("Anchor", root).transform;
        ui._Popup = Asset("Popup", typeof(Popup));
        ui._WaitPopup = Asset("WaitPopup", typeof(WaitPopup));
        ui._PopupIngame = Asset("PopupIngame", typeof(PopupIngame));
        // Four children, icon0 to icon3, under the PopupIngame prefab itself.
        ui._PopupIngame.GetComponent<PopupIngame>().icons = Enumerable.Range(0, 4).Select(i => Node("icon" + i, ui._PopupIngame.transform)).ToArray();
        ui._DropItemText = Asset("DropItemText", typeof(DropItemText));
        ui.npcHpGreenBar = Asset("npcHpGreenBar", typeof(NpcHpBar));
        ui.npcHpRedBar = Asset("npcHpRedBar", typeof(NpcHpBar));

        ui.touchScreen = Node("TouchScreen", root, typeof(TouchScreen));
        ui.inGame = Node("InGame", root);
        Transform hud = ui.inGame.transform;
        Node("BtnGun", hud, typeof(BtnGun));
        ui.autoCannon = Node("BtnAutoCannon", hud, typeof(BtnAutoCannon));
        Node("BtnMissile", hud, typeof(BtnMissile));
        Node("BtnBomb", hud, typeof(BtnBomb));
        Node("BtnDummy", hud, typeof(BtnDummy));
        Node("BtnBoosterUp", hud, typeof(BtnBoosterUp));
        Node("AirPlaneHP", hud, typeof(AirPlaneHP));
        Node("MissionTimer", hud, typeof(TweenScale), typeof(MissionTimer));
        Node("MissionClear", hud, typeof(MissionClear));
        Map map = Node("Map", hud, typeof(Map)).GetComponent<Map>();
        map.mark = Asset("mark", typeof(UISprite), typeof(TweenColor));
        map.point1 = Asset("point1", typeof(UISprite));
        map.point2 = Asset("point2", typeof(UISprite));
        map.point3 = Asset("point3", typeof(UISprite));
        map.missionTarget = Asset("missionTarget", typeof(UISprite));
        ui.npcHP = Node("npcHP", hud);
        ui.GameText = Node("GameText", hud, typeof(GameText));
        // This field is a GameText while the other five empty texts are GameObjects, so the loop
        // below takes its gameObject to treat all six alike.
        ui.autoCannon_empty_text = Node("autoCannon_empty_text", hud, typeof(GameText)).GetComponent<GameText>();
        ui.Bomb_empty_text = Node("Bomb_empty_text", hud, typeof(GameText));
        ui.rocket_empty_text = Node("rocket_empty_text", hud, typeof(GameText));
        ui.refresh_empty_text = Node("refresh_empty_text", hud, typeof(GameText));
        ui.gun_empty_text = Node("gun_empty_text", hud, typeof(GameText));
        // All six texts start hidden; the buttons, timer and map of the HUD stay active.
        foreach (GameObject text in new[] { ui.GameText, ui.autoCannon_empty_text.gameObject, ui.Bomb_empty_text, ui.rocket_empty_text, ui.refresh_empty_text, ui.gun_empty_text }) text.SetActive(false);

        ui.landing = Node("Landing", root, typeof(Landing));
        ui.pause = Node("Pause", root, typeof(Pause));
        ui.tutorial = Node("Tutorial", root, typeof(Tutorial));
        ui.store_02 = Node("store_02", root);
        ui.UIGrid_G = Node("UIGrid_G", ui.store_02.transform);
        ui.UIGrid_M = Node("UIGrid_M", ui.store_02.transform);
        // Both grids get the same six children, exchange_0 to exchange_5, whose idx is their
        // position 0 to 5, so the same idx values repeat between the two grids.
        foreach (GameObject grid in new[] { ui.UIGrid_G, ui.UIGrid_M })
            for (int i = 0; i < 6; i++) Node("exchange_" + i, grid.transform, typeof(ExchangeOnClick)).GetComponent<ExchangeOnClick>().idx = i;
        ui.reward = Node("reward", root);
        // Tutorial, store and reward start hidden; Landing and Pause are left active.
        foreach (GameObject panel in new[] { ui.tutorial, ui.store_02, ui.reward }) panel.SetActive(false);

        // Built the same way as in MainUIScene: the panel starts hidden, seven labels come in the
        // order given, then the three mode nodes in the order tilt, tiltPad, pad.
        VirtualPADSetting pad = Node("VirtualPADSetting", root, typeof(VirtualPADSetting)).GetComponent<VirtualPADSetting>();
        pad._Visible = Node("panel", pad.transform);
        pad._Visible.SetActive(false);
        pad._Label = Labels(pad._Visible.transform, "mode", "hint1", "hint2", "hint3", "hint4", "hint5", "ok");
        pad._Type = new[] { Node("tilt", pad._Visible.transform), Node("tiltPad", pad._Visible.transform), Node("pad", pad._Visible.transform) };
    }

    // ---- prefabs -------------------------------------------------------------------------------

    static GameObject Terrain(string path)
    {
        // A 6000 by 6000 square centred on the origin, with no parent, bounded by four fences.
        // tableIndex comes from the path, so terrain_00 gives 0.
        GameObject terrain = Node(Name(path), null, typeof(TerrainCtl), typeof(MeshRenderer));
        terrain.tag = "TerrainCtl";
        terrain.GetComponent<TerrainCtl>().tableIndex = Row(path);
        // The Terrain and Ground boxes are the same slab and differ only in tag. Centred at y -1
        // and 2 thick, their top face lies at y 0.
        Box("terrain", terrain.transform, "Terrain", new Vector3(0, -1, 0), new Vector3(6000, 2, 6000));
        Box("ground", terrain.transform, "Ground", new Vector3(0, -1, 0), new Vector3(6000, 2, 6000));
        // Each fence stands on an edge at plus or minus 3000. It is 2 thick and centred at height
        // 100 with height 200, so it spans y 0 to 200.
        Box("fenceNorth", terrain.transform, "Fence", new Vector3(0, 100, 3000), new Vector3(6000, 200, 2));
        Box("fenceSouth", terrain.transform, "Fence", new Vector3(0, 100, -3000), new Vector3(6000, 200, 2));
        Box("fenceEast", terrain.transform, "Fence", new Vector3(3000, 100, 0), new Vector3(2, 200, 6000));
        Box("fenceWest", terrain.transform, "Fence", new Vector3(-3000, 100, 0), new Vector3(2, 200, 6000));
        return terrain;
    }

    static void Box(string name, Transform parent, string tag, Vector3 position, Vector3 size)
    {
        // One BoxCollider child, tagged, placed in the parent's local space and sized; the box
        // stays centred on the node's position.
        GameObject box = Node(name, parent, typeof(BoxCollider));
        box.tag = tag;
        box.transform.localPosition = position;
        box.GetComponent<BoxCollider>().size = size;
    }

    /// <summary>A spot set: the start, the NPCs (some on paths, some spawned later) and the
    /// pickups of a mission; spot_01 is the dogfight's, with ten start spots.</summary>
    static GameObject SpotSet(string path)
    {
        GameObject set = Node(Name(path), null, typeof(SpotCtl));
        set.tag = "SpotCtl";
        set.GetComponent<SpotCtl>().tableIndex = Row(path);
        // Row 1, spot_01, is the dogfight set and stays at the origin. Its ten spots alternate
        // between x -300 with heading 90 and x 300 with heading -90. Even i runs z from -400 to
        // 400 in steps of 200, and odd i runs the other way. So spot 0 at (-300, 80, -400) and
        // spot 9 at (300, 80, -400) share a line.
        if (Row(path) == 1)
        {
            // The time limit is set to 120 for this set only; mission sets leave NormalLimitedTime
            // as SpotCtl has it.
            set.GetComponent<SpotCtl>().NormalLimitedTime = 120;
            // Spot i faces spot 9 - i across the arena: the first and second players meet head on.
            for (int i = 0; i < 10; i++) Spot(set.transform, 0, -1, new Vector3((i % 2 == 0 ? -1 : 1) * 300, 80, ((i % 2 == 0 ? i : 9 - i) / 2 - 2) * 200), i % 2 == 0 ? 90 : -90);
            return set;
        }
        // A mission's world lies inside the area the minimap shows (world x and z 50 to 1950).
        set.transform.position = new Vector3(1000, 0, 1000);
        // The spots are local to the set, so after the move this start spot (type 0, index -1,
        // node spot_0_-1) lies at world (1000, 60, 700).
        Spot(set.transform, 0, -1, new Vector3(0, 60, -300), 0);
        // Three spots of type 1 and index 0 at x -40, 0 and 40. They are turned by 180 so they
        // face towards negative z, where the start is.
        for (int i = 0; i < 3; i++) Spot(set.transform, 1, 0, new Vector3(-40 + 40 * i, 0, 200), 180);
        Spot(set.transform, 1, 1, new Vector3(30, 0, 350), 180);
        Spot(set.transform, 1, 3, new Vector3(-60, 0, 450), 180);
        Spot(set.transform, 1, 5, new Vector3(80, 0, 500), 180);
        // The convoy starts 200 behind the set's centre, and its path leads forward through z 0 to
        // z 200.
        Spot convoy = Spot(set.transform, 1, 4, new Vector3(-30, 0, -200), 0);
        convoy.movePosition = MovePath(set.transform, "convoyPath", new Vector3(-30, 0, 0), new Vector3(-30, 0, 200));
        // The patrol sits at height 90, starting at z 900, with a path back through z 300 to z
        // -100.
        Spot patrol = Spot(set.transform, 1, 2, new Vector3(0, 90, 900), 180);
        patrol.movePosition = MovePath(set.transform, "patrolPath", new Vector3(0, 90, 300), new Vector3(0, 90, -100));
        // spawnTime and spawnMax are set only on this spot; its path has a single point, at local
        // z 300.
        Spot reinforcement = Spot(set.transform, 1, 0, new Vector3(0, 0, 600), 180);
        reinforcement.spawnTime = 20;
        reinforcement.spawnMax = 3;
        reinforcement.movePosition = MovePath(set.transform, "reinforcementPath", new Vector3(0, 0, 300));
        // Two type 3 spots at height 60 on the centre line, at z 100 and z 400.
        Spot(set.transform, 3, 0, new Vector3(0, 60, 100), 0);
        Spot(set.transform, 3, 0, new Vector3(0, 60, 400), 0);
        return set;
    }

    static Spot Spot(Transform set, int type, int index, Vector3 position, float heading)
    {
        // The node is named spot_ plus type, underscore, index, so the three type 1 index 0 spots
        // share one name. All three difficulty flags are set, and the heading turns the spot about
        // y only.
        Spot spot = Node("spot_" + type + "_" + index, set, typeof(Spot)).GetComponent<Spot>();
        spot.type = type;
        spot.index = index;
        spot.normal = spot.hard = spot.extreme = true;
        spot.transform.localPosition = position;
        spot.transform.localRotation = Quaternion.Euler(0, heading, 0);
        return spot;
    }

    /// <summary>A chain of MovePosition points; the first one.</summary>
    static MovePosition MovePath(Transform set, string name, params Vector3[] points)
    {
        // Walks the points back to front so that each new point can take the one already made as
        // next. With two points, name1 is made with next null, then name0 with next set to name1,
        // and name0 is returned. With no points it returns null.
        MovePosition next = null;
        for (int i = points.Length - 1; i >= 0; i--)
        {
            MovePosition point = Node(name + i, set, typeof(MovePosition)).GetComponent<MovePosition>();
            point.transform.localPosition = points[i];
            point.next = next;
            next = point;
        }
        return next;
    }

    static GameObject Npc(string path)
    {
        // The NPC gets a collider of radius 4 and a body child with a MeshRenderer; tableIndex
        // comes from the number in the path.
        GameObject npc = Node(Name(path), null, typeof(NPCCtl), typeof(SphereCollider));
        npc.GetComponent<NPCCtl>().tableIndex = Row(path);
        npc.GetComponent<SphereCollider>().radius = 4;
        Node("body", npc.transform, typeof(MeshRenderer));
        // The gun points stand where a unit's guns are, above its base.
        NPCCtl ctl = npc.GetComponent<NPCCtl>();
        ctl.weapon1 = Node("weapon1", npc.transform).transform;
        ctl.weapon2 = Node("weapon2", npc.transform).transform;
        ctl.weapon1.localPosition = ctl.weapon2.localPosition = new Vector3(0, 3, 0);
        return npc;
    }

    static GameObject Bullet(string path)
    {
        GameObject bullet = Node(Name(path), null, typeof(BulletCtl), typeof(SphereCollider), typeof(Rigidbody));
        BulletCtl ctl = bullet.GetComponent<BulletCtl>();
        ctl.tableIndex = Row(path);
        // 3 is the rocket, 4 the bomb (falling), 5 the cannon shell.
        ctl.speed = ctl.tableIndex == 4 ? 60 : ctl.tableIndex == 3 ? 150 : 250;
        ctl.deleteTime = ctl.tableIndex == 4 ? 5 : 2;
        ctl.effectIndex = ctl.tableIndex >= 3 ? 10 : 0;
        // A trigger collider on a kinematic Rigidbody: physics does not push the bullet, yet it
        // still raises trigger events on what it touches.
        bullet.GetComponent<SphereCollider>().isTrigger = true;
        bullet.GetComponent<SphereCollider>().radius = 1.5f;
        bullet.GetComponent<Rigidbody>().isKinematic = true;
        return bullet;
    }

    static GameObject DropItem(string path)
    {
        // A trigger sphere of radius 8, twice the NPC's radius, with no Rigidbody added here; the
        // row comes from the path.
        GameObject item = Node(Name(path), null, typeof(DropItemCtl), typeof(SphereCollider));
        item.GetComponent<DropItemCtl>().tableIndex = Row(path);
        item.GetComponent<SphereCollider>().isTrigger = true;
        item.GetComponent<SphereCollider>().radius = 8;
        return item;
    }
}
