/*
 * Holds the sledding game's shared state and runs its XNA lifecycle: the constructor creates the
 * graphics manager and gamer services, Initialize builds the sleds, particle components, tree and
 * sign pools and the medal threshold table, and LoadContent loads every animation, texture, font,
 * model and sound. In XNA, base.Initialize calls LoadContent, so everything set before that call
 * is ready when assets load. UnloadContent disposes most of those assets. Draw chooses a screen
 * from the shared gamestate value, splits the screen into two viewports when two players race, and
 * draws the pause overlay last.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using CustomAvatarAnimation;
using System.Xml.Serialization;
#endregion

namespace Sledder
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        float completion = 0;
        achievmentDisplay ACHDISPLAY = new achievmentDisplay();
        /// <summary>
        /// Both light vectors start at full white on all three channels; nothing in these lifecycle
        /// methods changes them.
        /// </summary>
        Vector3 ambientLight = new Vector3(1f, 1f, 1f);
        Vector3 mountainAmbientLight = new Vector3(1f, 1f, 1f);
        Vector3 lightPosition = new Vector3(-0.5f, -0.5f, -0.0f);
        float terrainLight = 0.3f;
        float treeAmbientLight = 0.9f;
        /// <summary>
        /// The starting weather matches defaultConditions[0], the first hill's default.
        /// </summary>
        int conditions = SNOW;
        // Each hill's default weather, in menu order.
        int[] defaultConditions = { SNOW, DAY, DUSK, SNOW, NIGHT, DAY };
        bool snowfalling = true;
        /// <summary>
        /// Nine rows by five columns. Rows 0–5 are the six hills in menu order, and rows 6, 7 and 8
        /// hold bail, jump and speed values. Columns line up with the medal textures loaded in
        /// LoadContent: 0 no medal, 1 bronze, 2 silver, 3 gold, 4 platinum.
        /// </summary>
        float[,] medalTimes = new float[9, 5];
        float currentBest = 0;
        float nextMedal = 0;
        public bool paused = false;
        public float pausetransition = 0;
        public Vector2 cursorpos = new Vector2();
        /// <summary>
        /// Six screen positions, one per hill, filled in Initialize; the cursor starts on entry 0.
        /// </summary>
        public Vector2[] levelLocation = new Vector2[6];
        Texture2D[] medal = new Texture2D[5];
        Texture2D[] levelscene = new Texture2D[6];
        Texture2D[] hillpic = new Texture2D[6];
        float signRotCounter = 0;
        public int pauseSelection = 0;
        float treehorizon = 100;
        int nextCP = 9;
        int players = 1;
        Texture2D[] hillTexture = new Texture2D[6];
        int menuselection = 1;
        int purchaseHoldState = 0;
        /// <summary>
        /// Five slots, but LoadContent fills only indices 0–2, and the same holds for billboard.
        /// </summary>
        Model[] treeModel = new Model[5];
        Model[] billboard = new Model[5];
        Model[] chunk = new Model[3];
        /// <summary>
        /// Sized ten, but Initialize assigns only indices 0 through 8, so index 9 stays 0.
        /// </summary>
        int[] selectionsOnMenu = new int[10];
        /// <summary>
        /// Both pools are filled once in Initialize and reused after that. numOfSigns and
        /// numOfTrees count how many entries are in use, so the arrays are never resized.
        /// </summary>
        sign[] SIGN = new sign[50];
        int numOfSigns = 0;
        /// <summary>
        /// Draw reads gamestate as ranges: 0 is the intro, values below 20 are menus, and values
        /// from 20 to 49 are on the hill.
        /// </summary>
        int gamestate = 0, nextgamestate = 0, holdgamestate = 0;
        bool GameLoadRequested = false;
        bool noSaveFile = false;
        float textPop = 0;
        bool GameSaveRequested = false;
        bool wasTrialMode = true;
        bool Xbox = false;
        bool soundOn = true;
        bool rumbleOn = true;
        bool player2registered = false;
        float transition = 0, transitionrate = 0.034f;
        bool savesDisabled = false;
        //Save file stuff
        PlayerIndex controllingPlayer = PlayerIndex.One;
        /// <summary>
        /// Starts as PlayerIndex.Four, which keeps it distinct from the first player's
        /// PlayerIndex.One.
        /// </summary>
        PlayerIndex controllingPlayer2 = PlayerIndex.Four;
        bool waitingOnDevice = false;
        float g = .015f;
        Vector3 lastNormal = new Vector3();
        vCalc VCALC = new vCalc();
        public tree[] TREE = new tree[250];
        public int numOfTrees = 0;
        float leveltime = 0;
        public int levelStage = 0;
        /// <summary>
        /// The position given here is replaced in Initialize, which calls HILL.reset with a
        /// different position, the same rotation and a third argument of 0.
        /// </summary>
        hill HILL = new hill(new Vector3(123f, 144f, -110f), new Vector3(0, MathHelper.Pi, 0));
        /// <summary>
        /// Ten slots, and LoadContent fills every one: 0 ride, 1 leanright, 2 leanleft, 3
        /// leanhardright, 4 leanhardleft, 5 ready, 6 push, 7 win, 8 float, 9 bail.
        /// </summary>
        CustomAvatarAnimationPlayer[] customAnimations = new CustomAvatarAnimationPlayer[10];
        AvatarExpression customExpression = new AvatarExpression();
        normals terrainNormals = new normals();
        bool loading = false;
        bool showInstructions = false;
        public Random random = new Random();
        public float lastbailtime = 0;
        bool newMedal = false;
        public bool newtopspeed = false;
        bool newBestTime = false;
        float recordswitch = 1;
        float HUDpos = 0;

        public Game1()
            : base()
        {
            // XNA requires the GraphicsDeviceManager to be created in the constructor, before the
            // device exists. Adding GamerServicesComponent to Components lets the framework update
            // it every frame without any explicit calls.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            Components.Add(new GamerServicesComponent(this));
            treeInstances = new List<TreeInstance>() { };
        }


        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Map coordinates for each hill, in the same order as hillpic and defaultConditions.
            levelLocation[0] = new Vector2(47, 125);
            levelLocation[1] = new Vector2(68, 48);
            levelLocation[2] = new Vector2(91, 64);
            levelLocation[3] = new Vector2(77, 80);
            levelLocation[4] = new Vector2(84, 62);
            levelLocation[5] = new Vector2(44, 115);        
            cursorpos = levelLocation[0];
            // Each particle system is added to Components, so the framework initializes and
            // updates it along with the game.
            snowparticles = new FallingSnowParticleSystem(this, Content);
            Components.Add(snowparticles);
            sparkles = new sparkleParticles(this, 1);
            Components.Add(sparkles);
            sparkles2 = new sparkleParticles(this, 1);
            Components.Add(sparkles2);
            // The two sleds start 3 units apart on X at the same height and depth, so a second
            // player does not overlap the first.
            SLED = new sled(new Vector3(40f, 191f, -100f), this);
            SLED2 = new sled(new Vector3(43f, 191f, -100f), this);
            introParticles = new introParticles(this, 250);
            Components.Add(introParticles);
            HILL.reset(new Vector3(93f, 144f, -73f), new Vector3(0, MathHelper.Pi, 0), 0);
            // One loop fills both pools. The j < 50 guard keeps SIGN, which holds only 50 entries,
            // in range while TREE gets all 250.
            for (int j = 0; j < 250; j++)
            {
                TREE[j] = new tree();
                if (j < 50)
                    SIGN[j] = new sign();
            }
            // ApplyChanges makes the graphics settings take effect before the window title is set
            // and content loads.
            graphics.ApplyChanges();
            Window.Title = "Avatar Sledding";

            selectionsOnMenu[0] = 1;
            selectionsOnMenu[1] = 5;
            selectionsOnMenu[2] = 1;
            selectionsOnMenu[3] = 6;
            selectionsOnMenu[4] = 1;
            selectionsOnMenu[5] = 3;
            selectionsOnMenu[6] = 2;
            selectionsOnMenu[7] = 3;
            selectionsOnMenu[8] = 6;

            //Medals;
            //First row is Durango
            medalTimes[0,0]=600;
            medalTimes[0,1]=22;
            medalTimes[0,2]=19.5f;
            medalTimes[0,3]=17.5f;
            medalTimes[0,4]=16.5f;
            //Second row is Purg
            medalTimes[1,0]=600;
            medalTimes[1,1]=42;
            medalTimes[1,2]=35f;
            medalTimes[1,3]=30f;
            medalTimes[1,4]=29.0f;
            //Third row is SIlverton
            medalTimes[2,0]=600;
            medalTimes[2,1]=32;
            medalTimes[2,2]=27.5f;
            medalTimes[2,3]=23.5f;
            medalTimes[2,4]=22f;
            //Fourth row is Pagosa
            medalTimes[3,0]=600;
            medalTimes[3,1]=22;
            medalTimes[3,2]=19.5f;
            medalTimes[3,3]=17.5f;
            medalTimes[3,4]=16.5f;
            //Fifth row is Hesperus
            medalTimes[4,0]=600;
            medalTimes[4,1]=44;
            medalTimes[4,2]=34.0f;
            medalTimes[4,3]=30f;
            medalTimes[4,4]=28f;
            //sixth row is the townsite
            medalTimes[5,0]=600;
            medalTimes[5,1]=36;
            medalTimes[5,2]=29f;
            medalTimes[5,3]=25f;
            medalTimes[5,4]=22f;
            //seventh row is the longest bail
            medalTimes[6,0]=0;
            medalTimes[6,1]=1.0f;
            medalTimes[6,2]=1.75f;
            medalTimes[6,3]=2.25f;
            medalTimes[6,4]=2.6f;
            //Eighth row is the longest jump
            medalTimes[7,0]=0;
            medalTimes[7,1]=1.0f;
            medalTimes[7,2]=1.3f;
            medalTimes[7,3]=1.6f;
            medalTimes[7,4]=2.0f;
            //ninth row is the speed
            medalTimes[8,0]=0;
            medalTimes[8,1]=1.2f;
            medalTimes[8,2]=2.0f;
            medalTimes[8,3]=2.3f;
            medalTimes[8,4]=2.8f;
            
            // Default scores are written before GameLoadRequested is set, so the game already has
            // values for all six hills before a load is attempted or if no save exists.
            loadDefaultScores();
            GameLoadRequested = true;
            // This call initializes the added components and then triggers LoadContent, so the
            // fields set above are ready for it.
            base.Initialize();
        }

        /// <summary>
        /// Sets all six hill best times to 599.995, just under the 600 entry in column 0 of medal
        /// rows 0–5. An untouched score therefore sits just inside that baseline.
        /// </summary>
        protected void loadDefaultScores()
        {
            gameData.L1 = (599.995f);
            gameData.L2 = (599.995f);
            gameData.L3 = (599.995f);
            gameData.L4 = (599.995f);
            gameData.L5 = (599.995f);
            gameData.L6 = (599.995f);
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // The instanced tree model must be initialized with the graphics device before it can
            // be drawn.
            instancedTreeModel = Content.Load<InstancedModel>("treev2");
            instancedTreeModel.Initialize(GraphicsDevice);

            // clipData is reused for each clip. The animation players keep the name, length and
            // keyframes passed to them, and their index order is the one listed on the
            // customAnimations field.
            CustomAvatarAnimationData clipData = Content.Load<CustomAvatarAnimationData>("ride");
            customAnimations[0] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);

            clipData = Content.Load<CustomAvatarAnimationData>("leanright");
            customAnimations[1] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);

            clipData = Content.Load<CustomAvatarAnimationData>("leanleft");
            customAnimations[2] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);

            clipData = Content.Load<CustomAvatarAnimationData>("leanhardright");
            customAnimations[3] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);

            clipData = Content.Load<CustomAvatarAnimationData>("leanhardleft");
            customAnimations[4] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);
            
            clipData = Content.Load<CustomAvatarAnimationData>("ready");
            customAnimations[5] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);

            clipData = Content.Load<CustomAvatarAnimationData>("push");
            customAnimations[6] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);

            clipData = Content.Load<CustomAvatarAnimationData>("win");
            customAnimations[7] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);

            clipData = Content.Load<CustomAvatarAnimationData>("float");
            customAnimations[8] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);

            clipData = Content.Load<CustomAvatarAnimationData>("bail");
            customAnimations[9] = new CustomAvatarAnimationPlayer(clipData.Name, clipData.Length, clipData.Keyframes);
            
            // Both players' blended animations start from the ride clip in slot 0.
            blendedAnimation = new AvatarBlendedAnimation(customAnimations[0]);
            blendedAnimation2 = new AvatarBlendedAnimation(customAnimations[0]);
            
            hillpic[0] = Content.Load<Texture2D>("durango");
            hillpic[1] = Content.Load<Texture2D>("purgatory");
            hillpic[2] = Content.Load<Texture2D>("silverton");
            hillpic[3] = Content.Load<Texture2D>("pagosa");
            hillpic[4] = Content.Load<Texture2D>("hesperus");
            hillpic[5] = Content.Load<Texture2D>("ouray");

            
            COcursor = Content.Load<Texture2D>("COcursor");
            CO = Content.Load<Texture2D>("colorado");
            ACHBG = Content.Load<Texture2D>("ACHBG");
            instructions = Content.Load<Texture2D>("instructions");
            locked = Content.Load<Texture2D>("locked");
            newmedal = Content.Load<Texture2D>("newmedal");
            nextmedal = Content.Load<Texture2D>("nextmedal");
            skipped = Content.Load<Texture2D>("skipped");
            pauseoverlay = Content.Load<Texture2D>("pauseoverlay");
            noSD = Content.Load<Texture2D>("noSD");
            purchase = Content.Load<Texture2D>("purchase");
            shader = Content.Load<Texture2D>("shader");
            finish = Content.Load<Texture2D>("finish");
            winner = Content.Load<Texture2D>("winner");
            loser = Content.Load<Texture2D>("loser");
            cdh = Content.Load<Texture2D>("cdh");
            controls = Content.Load<Texture2D>("controls");
            notavailable = Content.Load<Texture2D>("notavailable");
            // medal is indexed by the same column numbers as medalTimes, from nomedal at 0 to
            // platinum at 4.
            medal[0] = Content.Load<Texture2D>("nomedal");
            medal[1] = Content.Load<Texture2D>("bronze");
            medal[2] = Content.Load<Texture2D>("silver");
            medal[3] = Content.Load<Texture2D>("gold");
            medal[4] = Content.Load<Texture2D>("platinum");
            lsPane = Content.Load<Texture2D>("lvlselectpanel");
            // All six levelscene slots load the same asset, so each hill shows the same scene
            // picture.
            levelscene[0] = Content.Load<Texture2D>("durangoscene");
            levelscene[1] = Content.Load<Texture2D>("durangoscene");
            levelscene[2] = Content.Load<Texture2D>("durangoscene");
            levelscene[3] = Content.Load<Texture2D>("durangoscene");
            levelscene[4] = Content.Load<Texture2D>("durangoscene");
            levelscene[5] = Content.Load<Texture2D>("durangoscene");
            retry = Content.Load<Texture2D>("retry");
            quit = Content.Load<Texture2D>("quit");
            one = Content.Load<Texture2D>("one");
            two = Content.Load<Texture2D>("two");
            three = Content.Load<Texture2D>("three");
            timer = Content.Load<Texture2D>("timer");
            boostmeter = Content.Load<Texture2D>("boostmeter");
            boostbar = Content.Load<Texture2D>("boostbar");
            menuboard = Content.Load<Texture2D>("menuboard");
            pointer = Content.Load<Texture2D>("pointer");
            murder = Content.Load<Texture2D>("murder");
            credits = Content.Load<Texture2D>("credits");
            // The SpriteBatch is registered as a service, so any component with access to the
            // game's services can get it by type.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Services.AddService(typeof(SpriteBatch), spriteBatch);
            Font2 = Content.Load<SpriteFont>("Font2");
            Font3 = Content.Load<SpriteFont>("Font3");
            Font4 = Content.Load<SpriteFont>("Font4");
            Font5 = Content.Load<SpriteFont>("Font5");
            Font6 = Content.Load<SpriteFont>("Font6");
            gothFont = Content.Load<SpriteFont>("goth");
            digital = Content.Load<SpriteFont>("digital");
            introFont = Content.Load<SpriteFont>("intro");
            banner = Content.Load<Model>("banner");
            sled = Content.Load<Model>("sled");
            sled2 = Content.Load<Model>("sled2");
            ball = Content.Load<Model>("chunk");
            domeDusk = Content.Load<Model>("domev2");
            domeDay = Content.Load<Model>("domev3");
            domeNight = Content.Load<Model>("domev4");
            flag = Content.Load<Model>("flag");
            // Slots 1 and 2 load the same asset; treeModel 3 and 4 stay null.
            treeModel[0] = Content.Load<Model>("pine");
            treeModel[1] = Content.Load<Model>("tree3");
            treeModel[2] = Content.Load<Model>("tree3");
            CW = Content.Load<Model>("CW1");
            CCW = Content.Load<Model>("CCW");
            mountains = Content.Load<Model>("mountains");
            billboard[0] = Content.Load<Model>("dervishsign");
            billboard[1] = Content.Load<Model>("akimbosign");
            billboard[2] = Content.Load<Model>("akimbosign");
            snowman = Content.Load<Model>("snowman");
            // chunk 0 and 1 share the chunk1 asset, and chunk 2 uses chunk2.
            chunk[0] = Content.Load<Model>("chunk1");
            chunk[1] = Content.Load<Model>("chunk1");
            chunk[2] = Content.Load<Model>("chunk2");
            device = GraphicsDevice;
            airtime = Content.Load<Texture2D>("airtime");
            loadscreen = Content.Load<Texture2D>("loadscreen");
            logo = Content.Load<Texture2D>("ixvevan");
            effect = Content.Load<Effect>("Series4Effects");
            speedometer = Content.Load<Texture2D>("speedometer");
            needle = Content.Load<Texture2D>("needle");
            // Both halves start as copies of the full viewport. Each then gets half the height,
            // and the bottom half begins where the top ends. Example: a 720-pixel viewport gives a
            // top of Y 0, height 360 and a bottom of Y 360, height 360. Integer division drops the
            // extra row when the height is odd.
            defaultViewport = graphics.GraphicsDevice.Viewport;
            topViewport = defaultViewport;
            bottomViewport = defaultViewport;
            topViewport.Height /= 2;
            bottomViewport.Height /= 2;
            bottomViewport.Y = topViewport.Height;
            // Both projections use a 60-degree field of view, near 0.25 and far 15000. The full
            // screen uses a 4:3 aspect ratio. The half-height split view uses 4:6, because each
            // half is as wide but only half as tall.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.Pi / 3.0f, 4.0f / 3.0f, 0.25f, 15000f);
            halfprojectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.Pi / 3.0f, 4.0f / 6.0f, 0.25f, 15000f);

            soundEffect = Content.Load<SoundEffect>("321");
            // The field soundEffect is reused for each SoundEffect. Each instance plays and loops
            // independently of the others.
            count = soundEffect.CreateInstance();
            count.IsLooped = false;
            count.Volume = .5f;

            soundEffect = Content.Load<SoundEffect>("noway");
            noway = soundEffect.CreateInstance();
            noway.IsLooped = false;
            noway.Volume = .5f;

            soundEffect = Content.Load<SoundEffect>("go");
            go = soundEffect.CreateInstance();
            go.IsLooped = false;
            go.Volume = .5f;

            soundEffect = Content.Load<SoundEffect>("select2");
            select = soundEffect.CreateInstance();
            select.IsLooped = false;
            select.Volume = .25f;

            soundEffect = Content.Load<SoundEffect>("everythingbegins");
            theme = soundEffect.CreateInstance();
            theme.IsLooped = true;
            theme.Volume = .5f;
            soundEffect = Content.Load<SoundEffect>("CDHsong");
            serrasong = soundEffect.CreateInstance();
            serrasong.IsLooped = true;
            serrasong.Volume = .5f;

            // frontsound and sidesound loop from the start at volume 0, so they stay silent until
            // other code raises their volume.
            soundEffect = Content.Load<SoundEffect>("frontsound");
            frontsound = soundEffect.CreateInstance();
            frontsound.IsLooped = true;
            frontsound.Volume = 0.0f;

            soundEffect = Content.Load<SoundEffect>("sidesound");
            sidesound = soundEffect.CreateInstance();
            sidesound.IsLooped = true;
            sidesound.Volume = 0.0f;

            soundEffect = Content.Load<SoundEffect>("artofgardens");
            gamesong = soundEffect.CreateInstance();
            gamesong.IsLooped = true;
            gamesong.Volume = .5f;
            soundEffect = Content.Load<SoundEffect>("cheer");
            cheer = soundEffect.CreateInstance();
            cheer.IsLooped = false;
            cheer.Volume = .5f;            
            soundEffect = Content.Load<SoundEffect>("weee");
            weee = soundEffect.CreateInstance();
            weee.IsLooped = false;
            weee.Volume = .5f;            
            soundEffect = Content.Load<SoundEffect>("smack");
            smack = soundEffect.CreateInstance();
            smack.IsLooped = false;
            smack.Volume = .5f;

            // The terrain vertices and textures load last, after the device, effect and models
            // they may use are in place.
            LoadVertices("heightmap");
            LoadTextures();            
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Every hillpic entry was set in LoadContent, so each Dispose call here has an object
            // to act on.
            hillpic[0].Dispose();
            hillpic[1].Dispose();
            hillpic[2].Dispose();
            hillpic[3].Dispose();
            hillpic[4].Dispose();
            hillpic[5].Dispose();
            
            newmedal.Dispose();
            nextmedal.Dispose();
            skipped.Dispose();
            pauseoverlay.Dispose();
            noSD.Dispose();
            purchase.Dispose();
            shader.Dispose();
            finish.Dispose();
            winner.Dispose();
            loser.Dispose();
            cdh.Dispose();
            controls.Dispose();
            notavailable.Dispose();
            medal[0].Dispose();
            medal[1].Dispose();
            medal[2].Dispose();
            medal[3].Dispose();
            medal[4].Dispose();
            retry.Dispose();
            quit.Dispose();
            one.Dispose();
            two.Dispose();
            three.Dispose();
            timer.Dispose();
            boostmeter.Dispose();
            boostbar.Dispose();
            menuboard.Dispose();
            pointer.Dispose();
            murder.Dispose();
            loadscreen.Dispose();
            logo.Dispose();
            effect.Dispose();
            speedometer.Dispose();
            needle.Dispose();
            // soundEffect holds only the last asset loaded into it, smack. The individual
            // instances are disposed one by one below.
            soundEffect.Dispose();
            count.Dispose();
            go.Dispose();
            select.Dispose();
            theme.Dispose();
            frontsound.Dispose();
            sidesound.Dispose();
            gamesong.Dispose();
            cheer.Dispose();
            noway.Dispose();
            serrasong.Dispose();
            weee.Dispose();
            smack.Dispose();
        }
 
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The screens are checked in order: intro, then menus, then hill play. Any negative
            // gamestate also falls into the menu branch, because it is below 20. Values of 50 or
            // more draw nothing here.
            if (gamestate == 0)
                drawIntro(gameTime);
            else if (gamestate < 20 || gamestate == -1)
            {
                // The viewport is reset to full screen because a previous split-screen frame may
                // have left bottomViewport set.
                graphics.GraphicsDevice.Viewport = defaultViewport;
                drawMenu(gameTime);
            }
            else if (gamestate < 50)
            {
                // With one player the hill fills the screen. With two, each sled gets its own
                // half. Example: with gamestate 25 and players 2, SLED draws in the top half, then
                // SLED2 in the bottom half.
                if (players == 1)
                {
                    graphics.GraphicsDevice.Viewport = defaultViewport;
                    drawHill(SLED, gameTime);
                }
                else
                {
                    graphics.GraphicsDevice.Viewport = topViewport;
                    drawHill(SLED, gameTime);
                    graphics.GraphicsDevice.Viewport = bottomViewport;
                    drawHill(SLED2, gameTime);
                }
                // The pause menu draws after both views and on the full viewport, so it covers
                // both halves in split screen.
                if (paused)
                {
                    graphics.GraphicsDevice.Viewport = defaultViewport;
                    drawPauseMenu();
                }
                
            }
        }
    }
}
