/*
 * Builds the sled hill and the terrain around it from a height-map texture, and also keeps input
 * history and saves best times. In the map, red is height. A pixel whose green differs from red by
 * more than 5 marks a tree, a checkpoint or a sign. LoadVertices runs the pipeline. LoadHeightData
 * fills and smooths heightData, storeNormals records per-triangle slope normals for
 * getlocalheight, and the hill and a coarse 48x48 outer grid are turned into GPU vertex and index
 * buffers. The outer grid must come after the hill because it samples hill heights through
 * getlocalheight. Best times travel as XML-serialized GameData in a storage container.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using CustomAvatarAnimation;

#endregion


namespace Sledder
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		#region Fields

        // time vars
        float popup = 0;

        // state consts
        const int DAY    = 0;
        const int SNOW   = 1;
        const int DUSK   = 2;
        const int NIGHT  = 3;

        // particles
        public ParticleSystem2D sparkles;
        public ParticleSystem2D sparkles2;
        public ParticleSystem snowparticles;

        // rendering stuff
        const int InitialInstanceCount = 1000;
		/// <summary>
		/// LoadHeightData clears this list and adds one entry per hill tree, with the flag false.
		/// SetUpTerrainGreaterVertices then adds scattered trees on the outer terrain, with the
		/// flag true.
		/// </summary>
		List<TreeInstance> treeInstances = new List<TreeInstance>();
        Matrix[] instanceTransforms;
        InstancedModel instancedTreeModel;

        // menus
        Texture2D instructions;
		Texture2D ACHBG;
        Texture2D CO;
        Texture2D COcursor;
		Texture2D locked;
		Texture2D newmedal;
		Texture2D nextmedal;
		Texture2D skipped;
		Texture2D pauseoverlay;
		Texture2D purchase;
		Texture2D noSD;
		Texture2D winner, loser;
        Texture2D cdh;
        Texture2D notavailable;
        Texture2D controls;
		Texture2D lsPane;

        // anything camera related
        Vector3 cameraVelocity;
		public SpriteBatch spriteBatch;
		// Rotation speed.
        const float rotationSpeed = 0.3f;
        // Movement speed.
        const float moveSpeed = 30.0f;

		// audio
		float introT = 0;
		SoundEffect soundEffect;
		SoundEffectInstance noway;
		SoundEffectInstance count;
		SoundEffectInstance go;
		SoundEffectInstance select;
		SoundEffectInstance theme;
		SoundEffectInstance serrasong;
		SoundEffectInstance frontsound;
        SoundEffectInstance sidesound;
		SoundEffectInstance gamesong;
        SoundEffectInstance cheer;
        SoundEffectInstance weee;
        SoundEffectInstance smack;

        GraphicsDeviceManager graphics;
        GraphicsDevice device;

        Texture2D shader;
        Texture2D finish;
        Texture2D retry;
		Texture2D quit;
        Texture2D one;
        Texture2D two;
        Texture2D three;
        Texture2D timer;
        Texture2D boostbar;
        Texture2D boostmeter;
        Texture2D menuboard;
		Texture2D murder;
		Texture2D pointer;
		Texture2D credits;

		#region terrain

        /// <summary>
        /// Height-map size in pixels. Column x maps to world x, and row y maps to world z = -y.
        /// </summary>
        int terrainWidth;
        int terrainLength;
        /// <summary>
        /// Vertices per side of the outer grid, set to 48 in LoadVertices. They are 32 units apart,
        /// starting at x = -512 and z = 512.
        /// </summary>
        int terrainGreaterWidth;
        int terrainGreaterLength;
        /// <summary>
        /// Hill heights indexed [column, row], after LoadHeightData has scaled them to 0..190 and
        /// smoothed them.
        /// </summary>
        float[,] heightData;

        VertexBuffer terrainVertexBuffer;
        IndexBuffer terrainIndexBuffer;
        VertexDeclaration terrainVertexDeclaration;

        VertexBuffer terrainGreaterVertexBuffer;
        IndexBuffer terrainGreaterIndexBuffer;
        VertexDeclaration terrainGreaterVertexDeclaration;

        Effect effect;
        Matrix projectionMatrix;
        Matrix halfprojectionMatrix;

        MouseState originalMouseState;

        Texture2D greaterHillTexture;

		#endregion terrain

		#region big graphics

        Texture2D speedometer;
        Texture2D needle;
        Texture2D logo;
        Texture2D airtime;

        // buildings
        Model banner;
        // whee
        Model sled;
        Model sled2;
        // PEW

        Model ball;
        Model domeDusk;
        Model domeDay;
        Model domeNight;
        // AIAIA
        Model flag;

        Model CW;
        Model CCW;

        // big mountain range
        Model mountains;

        // snow man
        Model snowman;

        IAsyncResult result;
		StorageDevice DEVICE;

		/// <summary>
		/// Current and previous pad and keyboard states, shifted each time poll runs so that a
		/// press can be found by comparing the pair.
		/// </summary>
		GamePadState PAD;
		GamePadState LASTPAD;
		GamePadState PAD2;
		GamePadState LASTPAD2;
		KeyboardState KEYS;
		KeyboardState LASTKEYS;
		SpriteFont Font2;
		SpriteFont Font3;
		SpriteFont Font4;
		SpriteFont Font5;
		SpriteFont Font6;
		SpriteFont gothFont;
		SpriteFont digital;
		SpriteFont introFont;
		GameData gameData;
		ParticleSystem2D introParticles;
		Viewport defaultViewport;
		Viewport topViewport;
		Viewport bottomViewport;
		Texture2D loadscreen;
		public sled SLED;
		public sled SLED2;
		float xdiff;
		float zdiff;
		AvatarRenderer avatarRenderer;
		AvatarRenderer avatarRenderer2;
		AvatarBlendedAnimation blendedAnimation;
		AvatarBlendedAnimation blendedAnimation2;
		IList<Matrix> currentBoneTransforms;

		float menuCamAngle = 0;

		#endregion

        #region pad

        /// <summary>
        /// Refreshes the main input, then scans pads One to Four, skipping controllingPlayer, for
        /// one holding Start. The first such pad becomes controllingPlayer2 and gets its PAD2
        /// history primed. If no gamer is signed in on it, the one-pane sign-in guide opens.
        /// Returns true when a second player joined this way, false otherwise.
        /// </summary>
        bool pollP2()
        {
            poll();
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                GamePadState g = GamePad.GetState(i);
                if (i != controllingPlayer)
                {
                    if (g.Buttons.Start == ButtonState.Pressed)
                    {
                        controllingPlayer2 = i;
                        var d = Gamer.SignedInGamers[controllingPlayer2];
                        if (d == null)
                            Guide.ShowSignIn(1, false);
                        LASTPAD2 = PAD2;
                        PAD2 = GamePad.GetState(controllingPlayer2);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the current state into the LAST field before reading a new one, so each call
        /// yields exactly one step of history. On Xbox it reads the controlling pad, and the second
        /// pad only once player2registered is set. Elsewhere it reads the keyboard.
        /// </summary>
        public void poll()
        {
            if (Xbox)
            {
                LASTPAD = PAD;
                PAD = GamePad.GetState(controllingPlayer);

                if (player2registered)
                {
                    LASTPAD2 = PAD2;
                    PAD2 = GamePad.GetState(controllingPlayer2);
                }
            }
            else
            {
                LASTKEYS = KEYS;
                KEYS = Keyboard.GetState();
            }

        }

        #endregion

        /// <summary>
        /// Builds both terrains for the level whose height map is named filename. storeNormals must
        /// follow LoadHeightData because it reads heightData.
        /// </summary>
        void LoadVertices(string filename)
        {
            Texture2D heightMap = Content.Load<Texture2D>(filename);
            LoadHeightData(heightMap);

            //compute the normals of the terrain 
            storeNormals();

            VertexPositionNormalTexture[] vertices = SetUpTerrainVertices();

            int[] indices = SetUpTerrainIndices();

            // These smoothed per-vertex normals are for rendering only; getlocalheight uses the
            // per-triangle ones from storeNormals.
            vertices = CalculateNormals(vertices, indices);

            CopyToTerrainBuffers(vertices, indices);
            terrainVertexDeclaration = new VertexDeclaration(device, VertexPositionNormalTexture.VertexElements);

            // Covers x from -512 to 992 and z from 512 to -992, since 47 steps of 32 is 1504.
            terrainGreaterWidth = 48;
            terrainGreaterLength = 48;

            VertexPositionNormalTexture[] verticesGreater = SetUpTerrainGreaterVertices();

            int[] indicesGreater = SetUpTerrainGreaterIndices();

            verticesGreater = CalculateNormals(verticesGreater, indicesGreater);

            CopyToTerrainGreaterBuffers(verticesGreater, indicesGreater);
            terrainGreaterVertexDeclaration = new VertexDeclaration(device, VertexPositionNormalTexture.VertexElements);
        }

        /// <summary>
        /// The order of hillTexture entries follows the level order: six hill textures, plus one
        /// texture for the outer terrain.
        /// </summary>
        void LoadTextures()
        {
            hillTexture[0] = Content.Load<Texture2D>("snow");
            hillTexture[1] = Content.Load<Texture2D>("level2");
            hillTexture[2] = Content.Load<Texture2D>("level3");
            hillTexture[3] = Content.Load<Texture2D>("level4");
            hillTexture[4] = Content.Load<Texture2D>("level5");
            hillTexture[5] = Content.Load<Texture2D>("level6");

            greaterHillTexture = Content.Load<Texture2D>("bigsnow");
        }

        /// <summary>
        /// For each interior cell, stores two triangle normals, matching the two triangles
        /// getlocalheight picks between. Triangle 0 uses corners (x, y), (x + 1, y) and (x + 1, y -
        /// 1), and triangle 1 uses (x + 1, y - 1), (x, y - 1) and (x, y). Negating the cross
        /// product always leaves the Y component at exactly 1, so X and Z hold the slopes and the
        /// vector is not normalized. Border cells are skipped, and getlocalheight treats a zero
        /// normal as straight up.
        /// </summary>
        void storeNormals()
        {
            float[] heights = new float[4];
            Vector3[] verts = new Vector3[4];
            for (int x = 1; x < terrainWidth - 1; x++)
            {
                for (int y = 1; y < terrainLength - 1; y++)
                {
                    heights[0] = heightData[x, y];
                    heights[1] = heightData[x + 1, y];
                    heights[2] = heightData[x, y - 1];
                    heights[3] = heightData[x + 1, y - 1];
                    verts[0] = new Vector3(x, heights[0], y);
                    verts[1] = new Vector3(x + 1, heights[1], y);
                    verts[2] = new Vector3(x, heights[2], y + 1);
                    verts[3] = new Vector3(x + 1, heights[3], y + 1);

                    Vector3 v1 = verts[1] - verts[0];
                    Vector3 v2 = verts[3] - verts[1];
                    terrainNormals.setNormal(x, y, 0, -Vector3.Cross(v1, v2));

                    v1 = verts[2] - verts[3];
                    v2 = verts[0] - verts[2];
                    terrainNormals.setNormal(x, y, 1, -Vector3.Cross(v1, v2));
                }
            }
        }

        /// <summary>
        /// Decodes the map, which heightMap's pixel count must match. Counts of trees and signs
        /// restart at zero, so a reload replaces the previous level's objects.
        /// </summary>
        void LoadHeightData(Texture2D heightMap)
        {
            bool[] checkpointSeen = new bool[10];
            // clear trees
            treeInstances.Clear();
            numOfTrees = 0;
            numOfSigns = 0;

            float minimumHeight = float.MaxValue;
            float maximumHeight = float.MinValue;

            terrainWidth = heightMap.Width;

            terrainLength = heightMap.Height;

            Color[] heightMapColors = new Color[terrainWidth * terrainLength];
            heightMap.GetData<Color>(heightMapColors);

            heightData = new float[terrainWidth, terrainLength];
            for (int x = 0; x < terrainWidth; x++)
            {
                for (int y = 0; y < terrainLength; y++)
                {
                    heightData[x, y] = heightMapColors[x + y * terrainWidth].R;
                    if (heightData[x, y] < minimumHeight) minimumHeight = heightData[x, y];
                    if (heightData[x, y] > maximumHeight) maximumHeight = heightData[x, y];
                    // A marker pixel keeps its meaning in green but takes its height from the red
                    // of the pixel to its right, so objects do not dent the hill.
                    if (Math.Abs(heightMapColors[x + y * terrainWidth].G - heightMapColors[x + y * terrainWidth].R) > 5)
                    {
                        heightData[x, y] = heightMapColors[x + 1 + y * terrainWidth].R;

                        // Green 255 is a tree, green below 50 is a checkpoint whose index is the
                        // green value, and anything else is a sign. Every position uses z = -row
                        // to match the vertex layout.
                        if (heightMapColors[x + y * terrainWidth].G == 255)
                        {
                            TREE[numOfTrees].position = new Vector3(x, 0, -y);
                            numOfTrees++;
                            treeInstances.Add(new TreeInstance(new Vector3(x, 0, -y), 0, false));
                        }
                        else if (heightMapColors[x + y * terrainWidth].G < 50)
                        {
                            // Each checkpoint index takes two points. The first pixel met in scan
                            // order, column by column, goes to slot 0 and the second goes to slot
                            // 1.
                            if (checkpointSeen[heightMapColors[x + y * terrainWidth].G])
                            {
                                HILL.checkpoint[heightMapColors[x + y * terrainWidth].G, 1] = new Vector2(x, -y);
                            }
                            else
                            {
                                HILL.checkpoint[heightMapColors[x + y * terrainWidth].G, 0] = new Vector2(x, -y);
                                checkpointSeen[heightMapColors[x + y * terrainWidth].G] = true;
                            }
                        }
                        else
                        {
                            // Greens 100 to 105 choose sign models 0 to 5.
                            if (heightMapColors[x + y * terrainWidth].G == 100)
                                SIGN[numOfSigns].model = 0;
                            else if (heightMapColors[x + y * terrainWidth].G == 101)
                                SIGN[numOfSigns].model = 1;
                            else if (heightMapColors[x + y * terrainWidth].G == 102)
                                SIGN[numOfSigns].model = 2;
                            else if (heightMapColors[x + y * terrainWidth].G == 103)
                                SIGN[numOfSigns].model = 3;
                            else if (heightMapColors[x + y * terrainWidth].G == 104)
                                SIGN[numOfSigns].model = 4;
                            else if (heightMapColors[x + y * terrainWidth].G == 105)
                                SIGN[numOfSigns].model = 5;

                            SIGN[numOfSigns].position = new Vector3(x, 0, -y);
                            numOfSigns++;
                        }

                    }
                }
            }

            // Rescales heights linearly to 0..190. For example, with min 20 and max 220, red 120
            // becomes 100 / 200 * 190 = 95.
            for (int x = 0; x < terrainWidth; x++)
                for (int y = 0; y < terrainLength; y++)
                    heightData[x, y] = (heightData[x, y] - minimumHeight) / (maximumHeight - minimumHeight) * 190f;

            // Each call makes two smoothing passes, so these nine calls smooth the hill 18 times.
            relaxHeightData();
            relaxHeightData();
            relaxHeightData();
            relaxHeightData();
            relaxHeightData();
            relaxHeightData();
            relaxHeightData();
            relaxHeightData();
            relaxHeightData();

            // Trees sit 2 units above the smoothed ground and get rotation index / 3.2. The model
            // cycles 0, 1, 2: for example, tree 7 gets 7 - 3 - 3 = 1.
            for (int x = 0; x < numOfTrees; x++)
            {
                TREE[x].position.Y = 2.0f + getlocalheight(TREE[x].position.X, TREE[x].position.Z);
                TREE[x].rotation = x / 3.2f;
                TREE[x].model = x;
                while (TREE[x].model > 2)
                    TREE[x].model -= 3;
            }
        }

        // anything involving terrain

        void relaxHeightData()
        {
            // relax terrain
            for (int x = 1; x < terrainWidth - 1; x++)
            {
                // Each interior cell becomes the mean of itself and its +x, +y and +x+y
                // neighbours. The loops reach those three only after this cell, so the pass reads
                // their values from before the pass. The last row and column are never rewritten.
                for (int y = 1; y < terrainLength - 1; y++)
                {
                    heightData[x, y] = (heightData[x + 1, y] + heightData[x, y + 1] + heightData[x, y] + heightData[x + 1, y + 1]) / 4f;
                }
            }

            // A second identical pass, so one call smooths twice.
            for (int x = 1; x < terrainWidth - 1; x++)
            {
                for (int y = 1; y < terrainLength - 1; y++)
                {
                    heightData[x, y] = (heightData[x + 1, y] + heightData[x, y + 1] + heightData[x, y] + heightData[x + 1, y + 1]) / 4f;
                }
            }
        }

        /// <summary>
        /// The ground's height under world (x, z), on the plane of the map triangle there, and
        /// that triangle's normal, from storeNormals, in lastNormal. The map row is -z. Off the
        /// map the height is 0, and where no normal was stored lastNormal is straight up.
        /// </summary>
        float getlocalheight(float x, float z)
        {
            lastNormal = Vector3.UnitY;
            float row = -z;
            int c = (int)Math.Floor(x);
            // y is the grid row just past the point on the +row side, so the cell spans rows y - 1
            // to y. The bounds check keeps c + 1 and y - 1 inside the arrays.
            int y = (int)Math.Floor(row) + 1;
            if (c < 0 || y < 1 || c + 1 >= terrainWidth || y >= terrainLength)
                return 0;

            // u runs from column c to c + 1 and v from row y to row y - 1. The cell's diagonal
            // from (c, y) to (c + 1, y - 1) splits it: triangle 0 holds (c + 1, y), triangle 1
            // holds (c, y - 1).
            float u = x - c;
            float v = y - row;
            int triangle;
            float height;
            // For example, x = 10.25 and z = -20.6 give c = 10, y = 21, u = 0.25 and v = 0.4.
            // Since v > u this is triangle 1, and the height is h[10,21] + 0.4 * (h[10,20] -
            // h[10,21]) + 0.25 * (h[11,20] - h[10,20]).
            if (v <= u)
            {
                triangle = 0;
                height = heightData[c, y] + u * (heightData[c + 1, y] - heightData[c, y]) + v * (heightData[c + 1, y - 1] - heightData[c + 1, y]);
            }
            else
            {
                triangle = 1;
                height = heightData[c, y] + v * (heightData[c, y - 1] - heightData[c, y]) + u * (heightData[c + 1, y - 1] - heightData[c, y - 1]);
            }
            if (terrainNormals.normal[c, y, triangle] != Vector3.Zero)
                lastNormal = terrainNormals.normal[c, y, triangle];
            return height;
        }

        /// <summary>
        /// Whether the sled is against a tree trunk. A sled that meets one during the race, while
        /// it has neither crashed nor finished, bails.
        /// </summary>
        bool treeCollisions(sled s)
        {
            // The point overload does the geometry; this overload adds the race-time bail.
            bool hit = treeCollisions(s.position, s);
            if (hit && levelStage == 2 && !s.crashed && !s.completed)
            {
                wipeOut(s);
                switchAnimation(s, 9); //BAIL
            }
            return hit;
        }

        /// <summary>
        /// Whether the point is within a trunk's radius of one of the hill's trees, on the ground
        /// plane.
        /// </summary>
        bool treeCollisions(Vector3 point, sled s)
        {
            // Compares squared distances on X and Z only, so height above the ground never
            // matters, and returns at the first tree hit. For example, a tree at (40, -60) and a
            // point at (41.5, -61) give 2.25 + 1 = 3.25 < 4, which is a hit.
            const float trunkRadius = 2.0f;
            for (int i = 0; i < numOfTrees; i++)
            {
                float dx = point.X - TREE[i].position.X;
                float dz = point.Z - TREE[i].position.Z;
                if (dx * dx + dz * dz < trunkRadius * trunkRadius)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Vertex index x + y * terrainWidth is the layout SetUpTerrainIndices assumes. The texture
        /// coordinate grows by 1/510 per cell, so x = 254 maps to 0.5.
        /// </summary>
        private VertexPositionNormalTexture[] SetUpTerrainVertices()
        {
            VertexPositionNormalTexture[] terrainVertices = new VertexPositionNormalTexture[terrainWidth * terrainLength];

            for (int x = 0; x < terrainWidth; x++)
            {
                for (int y = 0; y < terrainLength; y++)
                {
                    terrainVertices[x + y * terrainWidth].Position = new Vector3(x, heightData[x, y], -y);
                    terrainVertices[x + y * terrainWidth].TextureCoordinate.X = (x+1) / 510f;
                    terrainVertices[x + y * terrainWidth].TextureCoordinate.Y = (y + 1) / 510f;

                }
            }

            return terrainVertices;
        }

        private VertexPositionNormalTexture[] SetUpTerrainGreaterVertices()
        {
            VertexPositionNormalTexture[] terrainVertices = new VertexPositionNormalTexture[terrainGreaterWidth * terrainGreaterLength];
            for (int x = 0; x < terrainGreaterWidth; x++)
            {
                for (int y = 0; y < terrainGreaterLength; y++)
                {
                    float sX = -512 + (x * 32);
                    float sZ = 512 - (y * 32);
                    float height = 0;
                    // Vertices strictly inside the hill's square take the hill height less 60, so
                    // the outer mesh stays under the hill mesh there. Outside it, the ground is a
                    // ramp 220 - sX / 2.5 plus up to 5 at random: for example, sX = -512 gives
                    // 424.8, and sX = 992 gives -176.8.
                    if ((sZ < -10 && sZ > -502) && (sX > 10 && sX < 502))
                        height = getlocalheight(sX, sZ) - 60;
                    else
                    {
                        height = (220 - sX / 2.5f);
                        height += (float)random.NextDouble() * 5f;
                        // About one in ten ramp vertices past these limits gets a tree, flagged
                        // true.
                        if ((random.NextDouble() > 0.9) && (sZ > 0 || sZ < -502 || sX < 0 || sX > 582))
                        {
                            treeInstances.Add(new TreeInstance(new Vector3(sX, height, sZ), 0, true));
                        }
                    }
                    // Vertices on the hill's west and east edge lines take the hill height so the
                    // two meshes meet there. Where getlocalheight returns 0, as it does off the
                    // map, they fall back to the ramp value with no random part.
                    if (sX == 0 || sX == 512)
                    {
                        if (sZ <= 0 && sZ >= -512)
                        {
                            height = getlocalheight(sX, sZ);
                            if (height == 0)
                            {
                                height = (220 - sX / 2.5f);
                                if (random.NextDouble() > 0.95)
                                {
                                }
                            }
                        }
                    }
                    // The same edge matching for the hill's north and south lines.
                    if (sZ == 0 || sZ == -512)
                    {
                        if (sX >= 0 && sX <= 512)
                        {
                            height = getlocalheight(sX, sZ);
                            if (height == 0)
                            {
                                height = 220 - sX / 2.5f;
                                if (random.NextDouble() > 0.8f)
                                {
                                }
                            }
                        }
                    }
                    terrainVertices[x + y * terrainGreaterWidth].Position = new Vector3(sX, height, sZ);
                    terrainVertices[x + y * terrainGreaterWidth].TextureCoordinate.X = (float)x / terrainGreaterWidth;
                    terrainVertices[x + y * terrainGreaterWidth].TextureCoordinate.Y = (float)y / terrainGreaterLength;
                }
            }
            // Each interior vertex becomes the mean of its four side neighbours, updated in place.
            // Its -x and -y neighbours have already been rewritten in this pass, while the +x and
            // +y ones have not.
            for (int x = 1; x < terrainGreaterWidth - 1; x++)
            {
                for (int y = 1; y < terrainGreaterLength - 1; y++)
                {
                    float n = (terrainVertices[x + 1 + y * terrainGreaterWidth].Position.Y + terrainVertices[x - 1 + y * terrainGreaterWidth].Position.Y + terrainVertices[x + (y + 1) * terrainGreaterWidth].Position.Y + terrainVertices[x + (y - 1) * terrainGreaterWidth].Position.Y)/4f;
                    terrainVertices[x + y * terrainGreaterWidth].Position.Y = n;
                }
            }

            return terrainVertices;
        }

        /// <summary>
        /// Two triangles per cell, six indices each. A 512 by 512 map gives 511 * 511 * 6 =
        /// 1,566,726 indices. The shared diagonal runs from (x + 1, y) to (x, y + 1), the same
        /// split getlocalheight uses, so the drawn surface matches the sampled height.
        /// </summary>
        private int[] SetUpTerrainIndices()
        {
            int[] indices = new int[(terrainWidth - 1) * (terrainLength - 1) * 6];
            int counter = 0;
            for (int y = 0; y < terrainLength - 1; y++)
            {
                for (int x = 0; x < terrainWidth - 1; x++)
                {
                    int lowerLeft = x + y * terrainWidth;
                    int lowerRight = (x + 1) + y * terrainWidth;
                    int topLeft = x + (y + 1) * terrainWidth;
                    int topRight = (x + 1) + (y + 1) * terrainWidth;

                    indices[counter++] = topLeft;
                    indices[counter++] = lowerRight;
                    indices[counter++] = lowerLeft;

                    indices[counter++] = topLeft;
                    indices[counter++] = topRight;
                    indices[counter++] = lowerRight;
                }
            }

            return indices;
        }

        /// <summary>
        /// The same cell layout for the outer grid: 47 * 47 * 6 = 13,254 indices.
        /// </summary>
        private int[] SetUpTerrainGreaterIndices()
        {
            int[] indices = new int[(terrainGreaterWidth - 1) * (terrainGreaterLength - 1) * 6];
            int counter = 0;
            for (int y = 0; y < terrainGreaterLength - 1; y++)
            {
                for (int x = 0; x < terrainGreaterWidth - 1; x++)
                {
                    int lowerLeft = x + y * terrainGreaterWidth;
                    int lowerRight = (x + 1) + y * terrainGreaterWidth;
                    int topLeft = x + (y + 1) * terrainGreaterWidth;
                    int topRight = (x + 1) + (y + 1) * terrainGreaterWidth;

                    indices[counter++] = topLeft;
                    indices[counter++] = lowerRight;
                    indices[counter++] = lowerLeft;

                    indices[counter++] = topLeft;
                    indices[counter++] = topRight;
                    indices[counter++] = lowerRight;
                }
            }

            return indices;
        }

        /// <summary>
        /// Clears all normals, adds each triangle's unnormalized face normal to its three vertices,
        /// and then normalizes. Larger triangles therefore weigh more, since a cross product's
        /// length is twice the triangle's area. The array is changed in place and also returned.
        /// </summary>
        private VertexPositionNormalTexture[] CalculateNormals(VertexPositionNormalTexture[] vertices, int[] indices)
        {
            for (int i = 0; i < vertices.Length; i++)
                vertices[i].Normal = new Vector3(0, 0, 0);

            for (int i = 0; i < indices.Length / 3; i++)
            {
                int index1 = indices[i * 3];
                int index2 = indices[i * 3 + 1];
                int index3 = indices[i * 3 + 2];

                Vector3 side1 = vertices[index1].Position - vertices[index3].Position;
                Vector3 side2 = vertices[index1].Position - vertices[index2].Position;
                Vector3 normal = Vector3.Cross(side1, side2);

                vertices[index1].Normal += normal;
                vertices[index2].Normal += normal;
                vertices[index3].Normal += normal;
            }

            for (int i = 0; i < vertices.Length; i++)
                vertices[i].Normal.Normalize();

            return vertices;
        }

        private void CopyToTerrainBuffers(VertexPositionNormalTexture[] vertices, int[] indices)
        {
            terrainVertexBuffer = new VertexBuffer(device, vertices.Length * VertexPositionNormalTexture.SizeInBytes, BufferUsage.WriteOnly);
            terrainVertexBuffer.SetData(vertices);

            // 32-bit indices, because a hill grid can exceed the 65,535 vertices a 16-bit index
            // can address; 512 * 512 is 262,144.
            terrainIndexBuffer = new IndexBuffer(device, typeof(int), indices.Length, BufferUsage.WriteOnly);
            terrainIndexBuffer.SetData(indices);
        }

        private void CopyToTerrainGreaterBuffers(VertexPositionNormalTexture[] vertices, int[] indices)
        {
            terrainGreaterVertexBuffer = new VertexBuffer(device, vertices.Length * VertexPositionNormalTexture.SizeInBytes, BufferUsage.WriteOnly);
            terrainGreaterVertexBuffer.SetData(vertices);

            terrainGreaterIndexBuffer = new IndexBuffer(device, typeof(int), indices.Length, BufferUsage.WriteOnly);
            terrainGreaterIndexBuffer.SetData(indices);
        }

		/// <summary>
		/// Reads besttimes.sav from the "Bail - Save Data" container into gameData and recomputes
		/// completion. Loads default scores when the file does not exist. Any exception while
		/// opening or deserializing is caught and ignored, so gameData keeps whatever it held
		/// before.
		/// </summary>
		protected void DoLoadGame(StorageDevice storageDevice)
		{
			try
			{
				using (StorageContainer container = storageDevice.OpenContainer("Bail - Save Data"))
				{
					string filename = Path.Combine(container.Path, "besttimes.sav");
					if (File.Exists(filename))
					{
						using (FileStream stream = File.Open(filename, FileMode.Open))
						{
							XmlSerializer serializer = new XmlSerializer(typeof(GameData));
							gameData = (GameData)serializer.Deserialize(stream);
							stream.Close();
							completion = percentcomplete();
						}
					}
					else
					{
						loadDefaultScores();
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes gameData to the same container and file name DoLoadGame reads; FileMode.Create
		/// replaces any earlier file. Exceptions here are not caught and reach the caller.
		/// </summary>
		protected void DoSaveGame(StorageDevice storageDevice)
		{
			using (StorageContainer container = storageDevice.OpenContainer("Bail - Save Data"))
			{
				string filename = Path.Combine(container.Path, "besttimes.sav");

				using (FileStream fs = File.Open(filename, FileMode.Create))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(GameData));
					serializer.Serialize(fs, gameData);
					fs.Close();
				}
			}
		}
		
		#endregion
	}
}
