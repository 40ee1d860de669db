// The host's scenes and the assets that Resources.Load hands out, built in code from the real
// classes of src/ with the inspector references wired. Art is blank:
// textures, clips and sprites are placeholders with names only, and the designed level chunks
// have no content.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds each scene as a delegate that creates its objects and fills the public fields src/
    /// components read, and answers Resources.Load paths with new prefab objects; every call makes
    /// fresh objects, nothing is cached.
    /// </summary>
    public static class Scenes
    {
        // Half the view's height in world units: with a 720x1280 screen the view is ±4.2 wide.
        public const float ViewHalfHeight = 7.5f;
        // The UI sits far from the play field, as NGUI's own layer would, so no trigger reaches it.
        private const float UiY = 10000;

        // How to build the named scene; null for a name the build doesn't hold.
        public static Action Build(string scene)
        {
            // Menu and Game are returned uncalled, as method groups, so the objects are made only
            // when the delegate runs; the loading scene holds just its GameSceneLoading component.
            switch (scene)
            {
                case "MenuSceneLoading":
                    return Menu;
                case "GameSceneLoading":
                    return () => Make("GameSceneLoading").AddComponent<GameSceneLoading>();
                case "GameScene":
                    return Game;
            }
            return null;
        }

        /// <summary>
        /// The parent is set before localPosition, so x and y are relative to that parent; the tag
        /// is only set when one is given.
        /// </summary>
        private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = null)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, 0);
            if (tag != null)
                go.tag = tag;
            return go;
        }

        /// <summary>
        /// A label made with enabled false keeps its object but is not printed by Show, which skips
        /// disabled labels.
        /// </summary>
        private static UILabel Label(string name, Transform parent, string text = "", bool enabled = true)
        {
            UILabel label = Make(name, parent).AddComponent<UILabel>();
            label.text = text;
            label.enabled = enabled;
            return label;
        }

        private static UISprite Sprite(string name, Transform parent, string spriteName, bool enabled = true)
        {
            UISprite sprite = Make(name, parent).AddComponent<UISprite>();
            sprite.spriteName = spriteName;
            sprite.enabled = enabled;
            return sprite;
        }

        // A button taps through to its public method, as NGUI's inspector wiring would.
        private static GameObject Button(string name, Transform parent, Action onTap)
        {
            // The collider is what Tap checks before sending OnClick; with a null onTap no
            // UIEventListener.Get call is made here, so Show does not list the object as a button.
            // The handler ignores the tapped object and just calls onTap.
            GameObject button = Make(name, parent);
            button.AddComponent<Collider>();
            if (onTap != null)
                UIEventListener.Get(button).onClick += go => onTap();
            return button;
        }

        private static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        /// <summary>
        /// Tagged "GamDatMan" because MenuButtonEvent's Awake finds GameData through FindWithTag
        /// with that tag.
        /// </summary>
        private static GameData GamDatMan()
        {
            GameObject go = Make("GamDatMan", null, 0, 0, "GamDatMan");
            GameData gameData = go.AddComponent<GameData>();
            go.AddComponent<UnityApplication>();
            return gameData;
        }

        /// <summary>
        /// A looping AudioSource for BackGroundMusic's clip; the MusicController is returned so the
        /// game scene can give it to ButtonEvent.
        /// </summary>
        private static MusicController BackgroundMusic()
        {
            GameObject go = Make("BackGroundMusic");
            go.AddComponent<AudioSource>().loop = true;
            go.AddComponent<BackGroundMusic>().backGroundMusic = Clip("background_music");
            go.AddComponent<AudioController>();
            return go.AddComponent<MusicController>();
        }

        /// <summary>
        /// Builds the menu: the game data, a UI root holding the sound, network-time, shop,
        /// leaderboard and menu components with their labels and buttons, then the music,
        /// background, particle and YDMM objects.
        /// </summary>
        private static void Menu()
        {
            // GamDatMan comes first, so the tagged GameData is in the scene before MenuButtonEvent
            // is added below.
            GamDatMan();
            GameObject ui = Make("Camera", null, 0, UiY);
            // MenuButtonEvent plays its button sound through audio, the AudioSource on this same
            // object.
            ui.AddComponent<AudioSource>();
            ui.AddComponent<AudioContoller1>();
            ui.AddComponent<AccessNetworkTime>();
            SkillUpgradePower shop = ui.AddComponent<SkillUpgradePower>();
            Leaderboard board = ui.AddComponent<Leaderboard>();
            MenuButtonEvent menu = ui.AddComponent<MenuButtonEvent>();
            menu.buttonClip = Clip("button");
            menu.candyNumLabel = Label("CandyNumLabel", ui.transform);
            menu.eggNumLabel = Label("EggNumLabel", ui.transform);

            // The shop's label and background slots: 0 candybag, 1 bubbleGum, 2 jellyGreen,
            // 3 magnetCandy, 4 soda, 5 egg, 6 pitaya, 7 fruit.
            string[] skills = { "Candybag", "BubbleGum", "JellyGreen", "MagnetCandy", "Soda", "Egg", "Pitaya", "Fruit" };
            // Index i pairs skills[i] with upgrades[i] and with slot i of the label and background
            // arrays; reordering one array alone wires a button to another skill's upgrade.
            Action[] upgrades = { shop.CandyBagUpgrade, shop.BubbleGumUpGrade, shop.JellyGreenUphrade, shop.MagnetCandyUpgrade,
                shop.SodaUpgrade, shop.EggUpgrade, shop.PitayaUpgrade, shop.FruitUpgrade };
            shop.upgradeButtonLables = new UILabel[8];
            shop.upgrateButtonBackground = new UISprite[8];
            // Five level pips per skill, named like CandybagLevel1 to CandybagLevel5, all made
            // disabled and handed out below by the same index as skills.
            UISprite[][] pips = new UISprite[8][];
            for (int i = 0; i < skills.Length; i++)
            {
                GameObject button = Button(skills[i] + "Upgrade", ui.transform, upgrades[i]);
                shop.upgradeButtonLables[i] = Label(skills[i] + "Price", button.transform);
                shop.upgrateButtonBackground[i] = Sprite(skills[i] + "UpgradeBackground", button.transform, "buyskill");
                pips[i] = new UISprite[5];
                for (int j = 0; j < 5; j++)
                    pips[i][j] = Sprite(skills[i] + "Level" + (j + 1), button.transform, "level", false);
            }
            shop.candybagLevelUIs = pips[0];
            shop.bubbleGumLevelUIs = pips[1];
            shop.jellyGreenLevelUIs = pips[2];
            shop.magnetCandyLevelUIs = pips[3];
            shop.sodaLevelUIs = pips[4];
            shop.eggLevelUIs = pips[5];
            shop.pitayaLevelUIs = pips[6];
            shop.fruitLevelUIs = pips[7];
            // Seven choices in alphabetical order, not the slot order above, and without Egg, so
            // choiseSprite[0] is BubbleGum's; their buttons get no handler.
            string[] choices = { "BubbleGum", "Candybag", "Fruit", "JellyGreen", "MagnetCandy", "Pitaya", "Soda" };
            // ToArray runs the Select now, so each choice object is made once, here.
            shop.choiseSprite = choices.Select(c => Sprite(c + "ChoiseSprite", Button(c + "Choise", ui.transform, null).transform, "choise")).ToArray();

            board.firsLabel = Label("FirstHeight", ui.transform);
            board.secondLabel = Label("SecondHeight", ui.transform);
            board.thirdLabel = Label("ThirdHeight", ui.transform);
            Button("UploadScore", ui.transform, board.UpLoadScore);
            Button("ShowLeaderboard", ui.transform, board.ShowGameLeaderboard);

            // The menu keeps no reference to its music controller.
            BackgroundMusic();
            Make("MenuBackground", ui.transform).AddComponent<UIScaleStrech>();
            GameObject particle = Make("MenuParticle", ui.transform);
            particle.AddComponent<ParticleSystem>();
            particle.AddComponent<Renderer>().sharedMaterial = new Material { name = "particle" };
            particle.AddComponent<SZUIRenderQueue>();
            Make("YDMM").AddComponent<YDMM>();
        }

        /// <summary>
        /// Builds the game: game data, a camera carrying the scene logic, the player and its
        /// skills, the spawner, the background, music, and a UI root whose pause, resurrection and
        /// end panels start hidden.
        /// </summary>
        private static void Game()
        {
            GameData gameData = GamDatMan();
            GameObject cam = Make("Main Camera", null, 0, 0, "MainCamera");
            cam.transform.localPosition = new Vector3(0, 0, -10);
            cam.AddComponent<Camera>().orthographicSize = ViewHalfHeight;
            // Both markers are children of the camera, so they move with it: CameraBottom sits at
            // local y -7.5, and CameraTop at local 0 under CameraTopParent at +7.5, so its world y
            // is the camera's plus 7.5.
            Transform bottom = Make("CameraBottom", cam.transform, 0, -ViewHalfHeight, "CameraBottom").transform;
            Transform top = Make("CameraTop", Make("CameraTopParent", cam.transform, 0, ViewHalfHeight).transform).transform;
            GameScene scene = cam.AddComponent<GameScene>();
            cam.AddComponent<AdMobController>();
            cam.AddComponent<AdMobPlugin>();
            SocialShare share = cam.AddComponent<SocialShare>();

            // The player starts 2 units below the camera's centre, with a collider and the Player
            // tag.
            GameObject playerObject = Make("Player", null, 0, -2, "Player");
            Player player = playerObject.AddComponent<Player>();
            ControllerSkills skills = playerObject.AddComponent<ControllerSkills>();
            playerObject.AddComponent<Collider>();
            player.cameraTransform = cam.transform;
            player.cameraBottom = bottom;
            player.controller = skills;
            // The four parts and their animators share an index: 0 Body, 1 Head, 2 Wag, 3 Hand,
            // matching the field pairs below.
            tk2dSprite[] parts = new[] { "Body", "Head", "Wag", "Hand" }.Select(p => Make(p, playerObject.transform).AddComponent<tk2dSprite>()).ToArray();
            tk2dSpriteAnimator[] animators = parts.Select(p => p.gameObject.AddComponent<tk2dSpriteAnimator>()).ToArray();
            player.bodySprite = parts[0];
            player.headSprite = parts[1];
            player.wagSprite = parts[2];
            player.handSprite = parts[3];
            player.bodyAnmaitor = animators[0];
            player.headAnmaitor = animators[1];
            player.wagAnmaitor = animators[2];
            player.handAnmaitor = animators[3];
            // The order decides which field gets which: 0 candyMoonParticle, 1 chongchiParticle, 2
            // mangetCandyParticle, 3 fruitParticle, 4 mushroom_poiParticle, 5 ice_particle.
            ParticleSystem[] particles = new[] { "CandyMoonParticle", "ChongchiParticle", "MagnetCandyParticle", "FruitParticle",
                "Mushroom_poiParticle", "IceParticle" }.Select(p => Make(p, playerObject.transform).AddComponent<ParticleSystem>()).ToArray();
            skills.candyMoonParticle = particles[0];
            skills.chongchiParticle = particles[1];
            skills.mangetCandyParticle = particles[2];
            skills.fruitParticle = particles[3];
            skills.mushroom_poiParticle = particles[4];
            skills.ice_particle = particles[5];
            skills.cameraTransform = cam.transform;
            GameObject sound = Make("AudioSource", playerObject.transform);
            PlayerSkillMusic music = sound.AddComponent<PlayerSkillMusic>();
            // Two AudioSources on one object, and 18 clips named skill_0 to skill_17.
            music.audios = new[] { sound.AddComponent<AudioSource>(), sound.AddComponent<AudioSource>() };
            music.skillMusic = Enumerable.Range(0, 18).Select(i => Clip("skill_" + i)).ToArray();
            sound.AddComponent<LongAudioSize>();
            // This MusicController, on the skill sound object, is the one ButtonEvent gets as
            // longSkillAudioMusicCOntroller.
            MusicController longMusic = sound.AddComponent<MusicController>();
            skills.playermusic = music;

            SpawnPlatform spawn = Make("SpwanPlatform", null, 0, 0, "SpwanPlatform").AddComponent<SpawnPlatform>();
            spawn.cameraBottom = bottom;
            spawn.cameraTop = top;
            spawn.gameScene = scene;
            spawn.player = playerObject;

            // The tiles' parent is scaled down, so a tile's local height moves as far as the player climbs.
            GameObject background = Make("BackGround", cam.transform);
            // The camera is at z -10, so local z 20 puts the tiles at world z 10, beyond the play
            // field at 0; with scale 0.01 a local offset of 100 is one world unit.
            background.transform.localPosition = new Vector3(0, 0, 20);
            background.transform.localScale = Vector3.one * 0.01f;
            BackGround backGround = background.AddComponent<BackGround>();
            // Five textures named map_001 to map_005.
            backGround.backgroundtextures = Enumerable.Range(1, 5).Select(i => new Texture2D { name = "map_00" + i }).ToArray();
            backGround.backGround0 = Make("BackGround0", background.transform).transform;
            backGround.backGround1 = Make("BackGround1", background.transform).transform;
            backGround.mesh0 = Make("mesh", backGround.backGround0).AddComponent<MeshRenderer>();
            backGround.mesh1 = Make("mesh1", backGround.backGround1).AddComponent<MeshRenderer>();
            // Each tile gets its own material object, so setting one does not change the other.
            backGround.mesh0.sharedMaterial = new Material { name = "background0" };
            backGround.mesh1.sharedMaterial = new Material { name = "background1" };
            backGround.gamedata = gameData;
            MusicController backgroundMusic = BackgroundMusic();

            // The game's UI root, at UiY like the menu's.
            GameObject ui = Make("Camera", null, 0, UiY);
            ui.AddComponent<AudioSource>();
            ButtonEvent buttons = ui.AddComponent<ButtonEvent>();
            ui.AddComponent<AudioContoller1>();
            buttons.mainCamera = cam;
            buttons.player = player;
            buttons.playercontroller = skills;
            buttons.buttonClip = Clip("button");
            buttons.backGroundMusicController = backgroundMusic;
            buttons.longSkillAudioMusicCOntroller = longMusic;
            // Three skill bars, each a tappable button with no handler of its own.
            buttons.leftSkillUIButton = SkillButton("LeftSkill_1", ui.transform);
            buttons.rightSkill1UIButton = SkillButton("RightSkill_1", ui.transform);
            buttons.rightSkill2UIButton = SkillButton("RightSkill_2", ui.transform);
            buttons.leftSkillButtonChildTransform = new Transform[1];
            buttons.rightSkill1ButtonChildTransform = new Transform[1];
            buttons.rightSkill2ButtonChildTransform = new Transform[1];
            buttons.skillMask = Sprite("SkillMask", ui.transform, "mask");
            // Each panel gets its children while active and is switched off after, so Show lists
            // none of its labels or buttons until src/ code activates it.
            buttons.pauseButton = Button("PauseButton", ui.transform, buttons.ButtonPauseEvent);
            buttons.pauseMenue = Make("PauseMenu", ui.transform);
            Button("ContinueButton", buttons.pauseMenue.transform, buttons.ButtonContinueEvent);
            buttons.pauseMenue.SetActive(false);
            buttons.continueGame = Make("ResurrectionPanel", ui.transform);
            // The resurrection panel holds the wait slider, the eggs sprite set to "One" and the
            // button that calls ResurrectionPlayerEvent.
            buttons.waitTimeslider = Make("WaitTimeSlider", buttons.continueGame.transform).AddComponent<UISlider>();
            buttons.resetEggsUI = Sprite("ResetEggs", buttons.continueGame.transform, "One");
            Button("ResurrectionButton", buttons.continueGame.transform, buttons.ResurrectionPlayerEvent);
            buttons.continueGame.SetActive(false);
            buttons.gameEnd = Make("GameEnd", ui.transform);
            buttons.highScore = Label("HighScore", buttons.gameEnd.transform);
            buttons.candyNum = Label("CandyNum", buttons.gameEnd.transform);
            Button("RestartButton", buttons.gameEnd.transform, buttons.ButtonSatrtGame);
            Button("MenuButton", buttons.gameEnd.transform, buttons.ButtonBackMenuEvent);
            // The three share buttons go to SocialShare with no handler of their own.
            share.xinlang = Button("Xinlang", buttons.gameEnd.transform, null);
            share.tengxun = Button("Tengxun", buttons.gameEnd.transform, null);
            share.weixin = Button("Weixin", buttons.gameEnd.transform, null);
            share.sharelable = Label("ShareLabel", buttons.gameEnd.transform);
            buttons.gameEnd.SetActive(false);

            scene.playerTransform = playerObject.transform;
            scene.uiButtonEvent = buttons;
            scene.skillbarsLeft = buttons.leftSkillUIButton.transform;
            scene.skillbarsRight = new[] { buttons.rightSkill1UIButton.transform, buttons.rightSkill2UIButton.transform };
            // The height and candy labels start at "0"; the egg label starts empty.
            scene.highlyLabel = Label("HeightLabel", ui.transform, "0");
            scene.eatCandySumLabel = Label("CandyLabel", ui.transform, "0");
            scene.eggNumLable = Label("EggLabel", ui.transform);
            scene.readyObjects = new GameObject[0];
        }

        // Each skill button holds one child already, so a bar with two children is full.
        private static GameObject SkillButton(string name, Transform parent)
        {
            GameObject button = Button(name, parent, null);
            Sprite(name + "Frame", button.transform, "skillframe");
            return button;
        }

        // ---- Assets for Resources.Load: blank but for what src/ looks up ----

        public static UnityEngine.Object Load(string path)
        {
            // "SpacePlatform/SpacePlatformCandy" gives folder "SpacePlatform" and name
            // "SpacePlatformCandy"; a path without a slash has an empty folder and gets null, and
            // "A/B/C" has folder "A/B", which no case matches.
            string folder = path.Contains('/') ? path.Substring(0, path.LastIndexOf('/')) : string.Empty;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // In each folder only the listed names are made; any other name, or an unknown folder,
            // gives null.
            switch (folder)
            {
                case "DailyLogin":
                    return name == "DailyBonus" ? DailyBonus() : null;
                case "GameReadySprites":
                    // GameQuit's yes and no buttons have no handlers.
                    if (name == "GameQuit")
                    {
                        GameObject quit = Make(name);
                        Button("ButtonYes", quit.transform, null);
                        Button("ButtonNo", quit.transform, null);
                        return quit;
                    }
                    if (name != "ReadySprite" && name != "GoSprite")
                        return null;
                    GameObject ready = Make(name);
                    // ReadySprite and GoSprite share one shape: a bare object with a tk2dSprite.
                    ready.AddComponent<tk2dSprite>();
                    return ready;
                case "SkillUIIcon":
                    // Each icon is tagged with its own name.
                    return new[] { "Candybag", "BubbleGum", "Soda", "JellyGreen", "MagnetCandy" }.Contains(name) ? Make(name, null, 0, 0, name) : null;
                case "SpacePlatform":
                    string[] chunks = { "SpacePlatformCandy", "SpacePlatformEgg", "SpacePlatformFence", "SpacePlatformProps" };
                    string[] tags = { "SpaceCandy", "FuhuoEgg", "SpaceFence", "SpaceProps" };
                    // chunks[i] and tags[i] go together, so SpacePlatformEgg is tagged FuhuoEgg.
                    int chunk = Array.IndexOf(chunks, name);
                    if (chunk < 0)
                        return null;
                    GameObject space = Chunk(name);
                    space.tag = tags[chunk];
                    // FindChild gets the TheHighestPosition marker that Chunk makes at local y 5.
                    space.AddComponent<SpacePlatform>().myHighestPosition = space.transform.FindChild("TheHighestPosition");
                    return space;
                case "platform_candy":
                case "platform_fence":
                case "platform_props":
                    // These three folders check no name: any name gives an empty chunk with a
                    // PlatformScript.
                    GameObject designed = Chunk(name);
                    designed.AddComponent<PlatformScript>();
                    return designed;
                case "CircularMoonCandy":
                    return CircularMoonCandy(name);
                case "Obstacles":
                    return Obstacle(name);
                case "Props":
                    return Prop(name);
                case "Specialeffects":
                    // Effects are bare objects, with no components.
                    return new[] { "CandyBagEffects", "SodaEffects", "PitayaEffects", "SnickersEffects", "IceEffects",
                        "Mushroom_rev_Effects", "JumpRedParticle" }.Contains(name) ? Make(name) : null;
            }
            return null;
        }

        /// <summary>
        /// Three gift buttons, each with a "Background" sprite and a disabled "Label"; they share
        /// those child names, so Show prefixes them, e.g. ButtonOne/Background.
        /// </summary>
        private static GameObject DailyBonus()
        {
            GameObject panel = Make("DailyBonus");
            foreach (string name in new[] { "ButtonOne", "ButtonTwo", "ButtonThree" })
            {
                GameObject button = Button(name, panel.transform, null);
                Sprite("Background", button.transform, "gift");
                Label("Label", button.transform, "", false);
            }
            Button("ButtonClose", panel.transform, null);
            foreach (string name in new[] { "DailParticle", "DailParticle1", "DailParticle2" })
                Make(name, panel.transform).AddComponent<ParticleSystem>();
            return panel;
        }

        private static GameObject Chunk(string name)
        {
            GameObject chunk = Make(name);
            // The markers at local y 5 and -5 make every chunk ten units tall.
            Make("TheHighestPosition", chunk.transform, 0, 5);
            Make("TheLowestPosition", chunk.transform, 0, -5);
            return chunk;
        }

        private static GameObject Pickup(string name, string tag)
        {
            // Pickups get a collider and a tag, and sit at the origin until placed.
            GameObject pickup = Make(name, null, 0, 0, tag);
            pickup.AddComponent<Collider>();
            return pickup;
        }

        private static GameObject CircularMoonCandy(string name)
        {
            // Only suffixes 1 to 5 match: MoonCandy_3 is tagged mooncandy, CircularCandy_3
            // Xingren, and CircularCandy_6 falls through to null.
            for (int i = 1; i <= 5; i++)
            {
                if (name == "CircularCandy_" + i || name == "MoonCandy_" + i)
                {
                    GameObject candy = Pickup(name, name.StartsWith("Moon") ? "mooncandy" : "Xingren");
                    candy.AddComponent<CandyMoveTo>();
                    return candy;
                }
            }
            if (name == "zhenzi")
                return Pickup(name, "Zhenzi");
            // The three jump pads are tagged with their own names; only the blue one gets a child
            // particle.
            if (name != "JumpPlatformYellow" && name != "JumpPlatformRed" && name != "JumpPlatformBlue")
                return null;
            GameObject pad = Pickup(name, name);
            pad.AddComponent<JellyGreen>();
            pad.AddComponent<tk2dSprite>();
            pad.AddComponent<tk2dSpriteAnimator>();
            if (name == "JumpPlatformBlue")
                Make("BlueParticle", pad.transform).AddComponent<ParticleSystem>();
            return pad;
        }

        private static GameObject Obstacle(string name)
        {
            // These two are bare objects, with no tag, collider or ObstaclesAlarm.
            if (name == "ObstacleAlarm" || name == "Snickers_slow")
                return Make(name);
            if (!new[] { "Ice", "Mushroom_poi", "Mushroom_rev", "Snickers", "Thorn", "zhangai_cloud" }.Contains(name))
                return null;
            // zhangai_cloud is tagged Cloud; the others carry their own name as tag.
            GameObject obstacle = Pickup(name, name == "zhangai_cloud" ? "Cloud" : name);
            obstacle.AddComponent<ObstaclesAlarm>();
            return obstacle;
        }

        private static GameObject Prop(string name)
        {
            if (new[] { "FuhuoEgg", "BubbleGum", "Candybag", "JellyGreen", "MagnetCandy", "Soda", "Pitaya" }.Contains(name))
                return Pickup(name, name);
            // All four fruits share the Fruit tag.
            if (new[] { "cherry", "Kiwi", "Lemon", "Strawberry" }.Contains(name))
                return Pickup(name, "Fruit");
            if (name == "JellyGreenSafe")
            {
                GameObject safe = Pickup(name, "SafetyCushion");
                safe.AddComponent<JellyGreen>();
                // The safety cushion's sprite starts disabled.
                safe.AddComponent<tk2dSprite>().enabled = false;
                safe.AddComponent<tk2dSpriteAnimator>();
                return safe;
            }
            if (name != "BubbleGumBlow")
                return null;
            // BubbleGumBlow has an Animation but no collider, so it is not a pickup.
            GameObject blow = Make(name, null, 0, 0, "BubbleGumBlow");
            blow.AddComponent<Animation>();
            return blow;
        }
    }
}
