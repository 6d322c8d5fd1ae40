/*
 * Builds in code the scenes the game expects: the main menu at build index 0 and two levels.
 * Register makes a single LevelData with two LevelInfo entries and hands the host one builder per
 * index. Each builder runs when its index is loaded. The builders create objects with Make and
 * then set the game classes' fields by name through Set and Host.Set, in name and value pairs.
 * Several steps depend on order: icons are found by name after they are made, and a level button
 * gets its LevelButton before MakeButton runs. The menu and both levels share the one LevelData.
 */
using System;
using LanreVio;
using LanreVio.Options;
using LanreVio.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the scenes that Unity would load from scene files: the main menu (build index 0) and
    /// the two levels, with the game's own classes wired as the scenes wire them. Art and sound are
    /// blank placeholders.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// These layers both place objects and build the masks below. The player's dash-through
        /// mask uses EnemyLayer and GlassLayer, its wall mask uses WallLayer, and enemy detection
        /// uses PlayerLayer and WallLayer, so a change here changes every mask.
        /// </summary>
        public const int PlayerLayer = 8, EnemyLayer = 9, WallLayer = 10, GlassLayer = 11;

        /// <summary>
        /// Made once per Register and handed to every level button, pause menu and level manager
        /// built later, so they all read the same level infos.
        /// </summary>
        static LevelData levelData;

        public static void Register()
        {
            levelData = new LevelData { name = "Level Data Object" };
            // One entry per level, in order. The arguments are awards required, par time, par kill
            // score and par overall score. The main menu makes one level button for each entry.
            levelData.levelInfos = new[] { Level(0, 10000, 2500, 100000), Level(1, 5000, 900, 50000) };
            Host.AddScene(0, BuildMainMenu);
            Host.AddScene(1, () => BuildLevel(1));
            Host.AddScene(2, () => BuildLevel(2));
        }

        static LevelInfo Level(int awardsRequired, int parTime, int parKillScore, int parOverallScore)
        {
            // Held as object so that every named field is written into this one instance and read
            // back by the cast; this holds even when LevelInfo is a value type.
            object info = new LevelInfo();
            Set(info, "awardsRequired", awardsRequired, "parTime", parTime, "parKillScore", parKillScore, "parOverallScore", parOverallScore);
            return (LevelInfo)info;
        }

        #region Main menu
        static void BuildMainMenu()
        {
            MakeCamera();
            Add<MusicManager>(Make("Music Manager"), "mainMenuMusic", new AudioClip("Menu Theme", 90), "levelMusic", new AudioClip("Level Theme", 90));

            Transform canvas = Make("Canvas").transform;
            GameObject mainView = Make("Main View", canvas);
            // The info and options views start inactive, so objects under them are hidden from
            // Find and Show until the menu navigates to them.
            GameObject infoView = Make("Level Info View", canvas, false);
            GameObject optionsView = Make("Options View", canvas, false);
            GameObject menuObject = Make("Main Menu");
            MainMenu menu = menuObject.AddComponent<MainMenu>();
            // The options component sits on the menu object, while its widgets are made under the
            // options view.
            LanreVioOptions options = MakeOptions(menuObject, optionsView.transform);

            ScrollRect worlds = Make("Worlds", mainView.transform).AddComponent<ScrollRect>();
            // Three world containers are made to match worldCount 3, but every level button goes
            // under "World 1".
            for (int world = 1; world <= 3; world++)
                Make("World " + world, worlds.transform);
            // Levels are numbered from 1, so two infos give "Level 1 Button" and "Level 2 Button",
            // with levelIndex 1 and 2, the build indexes the levels are registered under.
            for (int level = 1; level <= levelData.levelInfos.Length; level++)
            {
                GameObject buttonObject = Make("Level " + level + " Button", worlds.transform.Find("World 1"));
                Image locked = MakeImage("Level " + level + " Lock", buttonObject.transform, "sLock");
                // Starts disabled, so Show leaves it out. The same image is also handed to the
                // button as awardImage2.
                locked.enabled = false;
                // The LevelButton is added before MakeButton is called, so MakeButton finds it and
                // adds no second label over the "Level N Text" child.
                LevelButton levelButton = Add<LevelButton>(buttonObject, "levelIndex", level, "buttonText", MakeText("Level " + level + " Text", buttonObject.transform, "" + level),
                    "mainMenu", menu, "levelInfoView", infoView, "levelData", levelData,
                    "awardImage", MakeImage("Level " + level + " Award", buttonObject.transform, null), "awardImage2", locked,
                    "awardSprite1", new Sprite("sParEmpty"), "awardSprite2", new Sprite("sParAward"),
                    "awards", new[] { new Sprite("sAwards0"), new Sprite("sAwards1"), new Sprite("sAwards2"), new Sprite("sAwards3") });
                MakeButton(buttonObject, levelButton.ButtonSelectLevel);
            }

            // Set only after the level buttons exist. currentView starts as the main view, the one
            // view that is active at load.
            Set(menu, "worldCount", 3, "worldViewRect", worlds, "counterText", MakeText("Counter Text", mainView.transform, "0"),
                "nextButton", MakeButton(Make("Next World Button", mainView.transform), menu.ButtonNextWorld),
                "prevButton", MakeButton(Make("Prev World Button", mainView.transform), menu.ButtonPrevWorld),
                "transitionAnimator", MakeTransition(canvas), "currentView", mainView);
            // The click first navigates to the options view and then calls GetOptions, in that
            // order.
            MakeButton(Make("Options Button", mainView.transform), () => { menu.ButtonNavigate(optionsView); options.GetOptions(); });
            MakeButton(Make("Options Back Button", optionsView.transform), menu.ButtonReturn);

            AddScoreTexts(menu, infoView.transform);
            foreach (string icon in new[] { "Time Par Icon", "Kill Par Icon", "Overall Par Icon" })
                MakeImage(icon, infoView.transform, "sParEmpty");
            // Icons under the inactive info view are still found with transform.Find. Every
            // LevelButton gets these same three icon objects.
            foreach (LevelButton levelButton in UnityEngine.Object.FindObjectsOfType<LevelButton>())
                Set(levelButton, "timeParImage", infoView.transform.Find("Time Par Icon").gameObject,
                    "killParImage", infoView.transform.Find("Kill Par Icon").gameObject, "overallParImage", infoView.transform.Find("Overall Par Icon").gameObject);
            MakeButton(Make("Play Button", infoView.transform), menu.ButtonLoadLevel);
            MakeButton(Make("Back Button", infoView.transform), menu.ButtonReturn);
        }
        #endregion

        #region Levels
        static void BuildLevel(int index)
        {
            Add<LanreVioCamera>(MakeCamera());

            GameObject playerObject = Make("Player");
            // The player gets the tag "Player" and PlayerLayer, the layer in the enemies'
            // detection mask.
            playerObject.tag = "Player";
            playerObject.layer = PlayerLayer;
            Player player = playerObject.AddComponent<Player>();
            // No CapsuleCollider2D is added here, so this line relies on one being present once
            // Player is added.
            player.GetComponent<CapsuleCollider2D>().size = new Vector2(0.5f, 0.5f);

            Transform canvas = Make("Canvas").transform;
            GameObject hud = Make("HUD", canvas);
            // The dash-through mask has bits 9 and 11 set, which is 512 + 2048 = 2560, and the
            // wall mask has bit 10, which is 1024.
            Set(player, "distance", 4f, "speed", 20f, "dashThrougMask", (LayerMask)((1 << EnemyLayer) | (1 << GlassLayer)), "wallMask", (LayerMask)(1 << WallLayer),
                "aimLine", MakeSprite("Aim Line", playerObject.transform), "aimLineEnd", MakeSprite("Aim Line End", playerObject.transform),
                "size", new Vector2(0.8f, 0.8f), "duration", 2f, "animator", Make("sPlayer", playerObject.transform).AddComponent<Animator>(),
                "alertMeter", MakeImage("Alert Meter", hud.transform, "sAlert"),
                "dashSound", new AudioClip("Dash", 0.2f), "deathSound", new AudioClip("Death", 1), "hitSound", new AudioClip("Hit", 0.2f));

            // Index 1 gets the first layout, and every other index, including 2, gets the target
            // layout.
            if (index == 1)
            {
                MakeEnemy("Enemy 1", new Vector2(3, 0), 2, null);
                // Enemy 2 patrols between its own start (8, 1) and (-3, 1). Enemy 1 passes null,
                // so it does not patrol.
                MakeEnemy("Enemy 2", new Vector2(8, 1), 3, new[] { new Vector2(8, 1), new Vector2(-3, 1) });
                // The glass lies between the player, who stays at the origin, and Enemy 1 at (3,
                // 0).
                MakeGlass(new Vector2(1.5f, 0));
                // Only this box is put on WallLayer, so only it matches the player's wall mask.
                // The laser wall and the pit keep the default layer.
                MakeBox("Wall", new Vector2(-3, 0), new Vector2(1, 4)).layer = WallLayer;
                MakeBox("Laser Wall", new Vector2(0, -3), new Vector2(4, 0.3f)).AddComponent<LaserWall>();
                MakeBox("Pit", new Vector2(0, 3.5f), new Vector2(2, 1)).AddComponent<PitFall>();
                Make("Cloud", canvas).AddComponent<Cloud>().transform.position = new Vector3(0, 600, 0);
            }
            else
            {
                // The level 2 target enemy also gets a KillTarget, with its own marker sprite as
                // targetObject.
                Enemy target = MakeEnemy("Target Enemy", new Vector2(3, 0), 2, null);
                Make("sTarget", target.transform);
                Add<KillTarget>(target.gameObject, "targetObject", MakeSprite("Target Marker", target.transform).gameObject);
                MakeEnemy("Guard Enemy", new Vector2(-4, 3), 1.5f, null);
            }

            Text objective = MakeText("Objective Text", hud.transform, "");
            objective.gameObject.AddComponent<Outline>();
            Text score = MakeText("Score Text", hud.transform, "00000000");
            score.gameObject.AddComponent<Animator>();
            Text combo = MakeText("Combo Text", hud.transform, "0 x ");
            combo.gameObject.AddComponent<Animator>();

            GameObject pauseButton = Make("Pause Button", canvas);
            // Both menu views start inactive. Only the HUD and the pause button are active at
            // load.
            GameObject pauseView = Make("Pause View", canvas, false);
            GameObject menuView = Make("Menu View", canvas, false);
            GameObject pauseObject = Make("Pause Menu");
            PauseMenu pauseMenu = pauseObject.AddComponent<PauseMenu>();
            LanreVioOptions options = MakeOptions(pauseObject, pauseView.transform);
            LevelManager manager = Make("Level Manager").AddComponent<LevelManager>();

            // Pausing stops the level manager first, then shows the pause view, then calls
            // GetOptions.
            MakeButton(pauseButton, () => { manager.PauseGame(); pauseMenu.ButtonNavigate(pauseView); options.GetOptions(); });
            GameObject resume = Make("Resume Button", pauseView.transform);
            // Resume undoes the pause in reverse order: it leaves the view, then unpauses the
            // manager.
            MakeButton(resume, () => { pauseMenu.ButtonReturn(); manager.UnpauseGame(); });
            MakeButton(Make("Restart Button", pauseView.transform), pauseMenu.ButtonReloadLevel);
            // Index 0 is the main menu registered in Register.
            MakeButton(Make("Menu Button", pauseView.transform), () => pauseMenu.ButtonLoadLevel(0));

            AddScoreTexts(pauseMenu, menuView.transform);
            // currentView starts as the pause button rather than one of the views.
            Set(pauseMenu, "levelData", levelData, "totalAwardsComponent", MakeText("Total Awards Text", menuView.transform, "0"), "awardIcon", new Sprite("sParAward"),
                "timeIconObject", MakeImage("Time Par Icon", menuView.transform, "sParEmpty").gameObject,
                "killIconObject", MakeImage("Kill Par Icon", menuView.transform, "sParEmpty").gameObject,
                "overallIconObject", MakeImage("Overall Par Icon", menuView.transform, "sParEmpty").gameObject, "currentView", pauseButton);
            // The next button starts inactive and is handed to the manager as nextButton.
            GameObject next = Make("Next Button", menuView.transform, false);
            MakeButton(next, pauseMenu.ButtonLoadNextLevel);
            MakeButton(Make("Restart Button", menuView.transform), pauseMenu.ButtonReloadLevel);
            MakeButton(Make("Menu Button", menuView.transform), () => pauseMenu.ButtonLoadLevel(0));

            // The manager's three par icons are the objects made just above for the pause menu,
            // found by name. That is why the pause menu's Set has to run first. returnButton is
            // the resume button.
            Set(manager, "levelData", levelData, "objectiveDisplayText", objective, "scoreDisplayText", score,
                "timeDisplayText", MakeText("Time Text", hud.transform, "0:00.000"), "comboText", combo,
                "titleText", MakeText("Title Text", menuView.transform, ""), "timeScoreText", MakeText("Time Score Text", menuView.transform, ""),
                "killScoreText", MakeText("Kill Score Text", menuView.transform, ""), "overallScoreText", MakeText("Overall Score Text", menuView.transform, ""),
                "HUD", hud, "menuView", menuView, "nextButton", next, "pauseButton", pauseButton, "returnButton", resume,
                "timeBestIcon", MakeImage("Time Best Icon", menuView.transform, "sBestEmpty").gameObject,
                "killBestIcon", MakeImage("Kill Best Icon", menuView.transform, "sBestEmpty").gameObject,
                "overallBestIcon", MakeImage("Overall Best Icon", menuView.transform, "sBestEmpty").gameObject,
                "timeParIcon", menuView.transform.Find("Time Par Icon").gameObject, "killParIcon", menuView.transform.Find("Kill Par Icon").gameObject,
                "overallParIcon", menuView.transform.Find("Overall Par Icon").gameObject, "pauseMenuScript", pauseMenu,
                "newBestSprite", new Sprite("sNewBest"), "awardSprite", new Sprite("sParAward"));
            MakeTransition(canvas);
        }

        static Enemy MakeEnemy(string name, Vector2 position, float detectionRange, Vector2[] patrolNodes)
        {
            GameObject go = Make(name);
            go.layer = EnemyLayer;
            go.transform.position = position;
            Enemy enemy = go.AddComponent<Enemy>();
            go.GetComponent<CapsuleCollider2D>().size = new Vector2(0.5f, 0.5f);
            CapsuleCollider2D detection = go.AddComponent<CapsuleCollider2D>();
            detection.isTrigger = true;
            // A trigger twice as wide as the range and as tall as it, so a range of 2 gives 4 by
            // 2. DashState's hurt box skips triggers, so only the 0.5 by 0.5 body is hit.
            detection.size = new Vector2(detectionRange * 2, detectionRange);

            GameObject body = Make("sEnemy", go.transform);
            Make("Dust Particle Object", body.transform).AddComponent<ParticleSystem>();
            Make("Spark Particle Object", body.transform).AddComponent<ParticleSystem>();
            GameObject radius = Make("Detection Radius", go.transform);
            // The radius display is scaled by the same range, with z set to 0.
            radius.transform.localScale = new Vector3(detectionRange, detectionRange, 0);
            GameObject slice = Make("Slice FX", go.transform, false);
            slice.AddComponent<Animator>();
            // isPatrolling is true only when nodes are given. The detection mask has bits 8 and 10
            // set, which is 256 + 1024 = 1280.
            Set(enemy, "detectionRange", detectionRange, "isPatrolling", patrolNodes != null, "patrolNodes", patrolNodes,
                "detectionMask", (LayerMask)((1 << PlayerLayer) | (1 << WallLayer)), "animator", body.AddComponent<Animator>(),
                "sprite", body.AddComponent<SpriteRenderer>(), "detectionRadiusObj", radius, "alertMarkObj", Make("Alert Mark", go.transform, false),
                "sliceFXObj", slice, "gibsGameObject", MakeGibs(go.transform),
                "alertSound", new AudioClip("Alert", 0.5f), "attackSound", new AudioClip("Attack", 0.5f), "deathSound", new AudioClip("Enemy Death", 0.5f));
            return enemy;
        }

        static void MakeGlass(Vector2 position)
        {
            // A thin 0.3 by 1.5 box on GlassLayer, which is in the player's dash-through mask.
            GameObject go = MakeBox("Glass", position, new Vector2(0.3f, 1.5f));
            go.layer = GlassLayer;
            Add<Glass>(go, "glass", MakeSprite("Glass Pane", go.transform).gameObject, "glassBroken", Make("Glass Broken", go.transform, false),
                "gibs", MakeGibs(go.transform), "glassBreakSound", new AudioClip("Glass Break", 0.5f));
        }

        static GameObject MakeGibs(Transform parent)
        {
            // The container starts inactive and holds three Gib objects, each with a Rigidbody2D.
            GameObject gibs = Make("Gibs", parent, false);
            for (int i = 1; i <= 3; i++)
            {
                GameObject gib = Make("Gib " + i, gibs.transform);
                gib.AddComponent<Rigidbody2D>();
                gib.AddComponent<Gib>();
            }
            return gibs;
        }

        static GameObject MakeBox(string name, Vector2 position, Vector2 size)
        {
            GameObject go = Make(name);
            go.transform.position = position;
            go.AddComponent<BoxCollider2D>().size = size;
            return go;
        }
        #endregion

        #region Shared parts
        static GameObject MakeCamera()
        {
            GameObject go = Make("Main Camera");
            // The "MainCamera" tag makes it Camera.main, through which ReadyState maps the pointer
            // into the world. The z of -10 puts it in front of objects at z 0.
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 0, -10);
            go.AddComponent<Camera>();
            go.AddComponent<AudioListener>();
            return go;
        }

        /// <summary>
        /// The five option widgets, each calling the options as the scene's event wiring does.
        /// </summary>
        static LanreVioOptions MakeOptions(GameObject host, Transform view)
        {
            // Each widget's listener writes into the options as it changes. Sound also calls
            // UpdateSoundListener. The dropdown's listener drops the index and only calls
            // SaveControls, and ReadyState rereads the "ControlScheme" preference each time it is
            // entered.
            LanreVioOptions options = host.AddComponent<LanreVioOptions>();
            Toggle sound = Make("Sound Toggle", view).AddComponent<Toggle>();
            sound.onValueChanged.AddListener(on => { options.Sound = on; options.UpdateSoundListener(); });
            Toggle music = Make("Music Toggle", view).AddComponent<Toggle>();
            music.onValueChanged.AddListener(on => options.Music = on);
            Slider shake = Make("Shake Slider", view).AddComponent<Slider>();
            shake.onValueChanged.AddListener(value => options.ScreenShake = value);
            Slider freeze = Make("Freeze Slider", view).AddComponent<Slider>();
            freeze.onValueChanged.AddListener(value => options.FreezeFrame = value);
            Dropdown controls = Make("Control Dropdown", view).AddComponent<Dropdown>();
            controls.onValueChanged.AddListener(value => options.SaveControls());
            // The widgets are handed to the options after their listeners are attached.
            Set(options, "soundToggle", sound, "musicToggle", music, "shakeSlider", shake, "freezeSlider", freeze, "controlDropdown", controls);
            return options;
        }

        static void AddScoreTexts(MenuBase menu, Transform view)
        {
            // MainMenu and PauseMenu are both passed in here as MenuBase, so both get the same
            // seven empty texts under the given view.
            Set(menu, "levelTitleComponent", MakeText("Level Title", view, ""), "timeComponent", MakeText("Best Time", view, ""),
                "killScoreComponent", MakeText("Best Kill Score", view, ""), "overallScoreComponent", MakeText("Best Overall Score", view, ""),
                "timeParComponent", MakeText("Par Time", view, ""), "killScoreParComponent", MakeText("Par Kill Score", view, ""),
                "overallScoreParComponent", MakeText("Par Overall Score", view, ""));
        }

        static Animator MakeTransition(Transform canvas)
        {
            Animator animator = Make("Transition View", canvas).AddComponent<Animator>();
            animator.SetClipLength("aTransitionIn", 0.5f);
            return animator;
        }

        static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            // A null parent leaves the object at the root. The parent is set before the active
            // state.
            go.transform.SetParent(parent);
            // An inactive object is hidden from GameObject.Find and FindObjectsOfType, and so from
            // Show and from Game's click and set.
            go.SetActive(active);
            return go;
        }

        static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T component = go.AddComponent<T>();
            Set(component, fields);
            return component;
        }

        /// <summary>
        /// Sets fields from name and value pairs, as a scene file does.
        /// </summary>
        static void Set(object target, params object[] fields)
        {
            // Even indexes hold names, cast to string, and odd indexes hold their values, so the
            // arguments have to come in pairs.
            for (int i = 0; i < fields.Length; i += 2)
                Host.Set(target, (string)fields[i], fields[i + 1]);
        }

        static Text MakeText(string name, Transform parent, string text)
        {
            Text component = Make(name, parent).AddComponent<Text>();
            component.text = text;
            return component;
        }

        static Image MakeImage(string name, Transform parent, string sprite)
        {
            Image image = Make(name, parent).AddComponent<Image>();
            // A null name leaves the image with no sprite, so Show does not list it.
            image.sprite = sprite == null ? null : new Sprite(sprite);
            return image;
        }

        static SpriteRenderer MakeSprite(string name, Transform parent)
        {
            return Make(name, parent).AddComponent<SpriteRenderer>();
        }

        /// <summary>
        /// A button; one without a label of its own is labelled with its name.
        /// </summary>
        static Button MakeButton(GameObject go, UnityAction onClick)
        {
            // A button without a LevelButton gets a Text of its own: "Play Button" shows "Play",
            // which Show prints as "Play Button: Play".
            if (!go.GetComponent<LevelButton>())
                go.AddComponent<Text>().text = go.name.Replace(" Button", "");
            Button button = go.AddComponent<Button>();
            // This is the listener that Game's click command runs through onClick.Invoke.
            button.onClick.AddListener(onClick);
            return button;
        }
        #endregion
    }
}
